// Build task: writes a .resources file holding one ImageListStreamer of blank 16x16 images, the
// placeholders for the image lists of MainForm and RecordGridControl. Mono cannot serialize an
// ImageListStreamer, so its serialized form is written here byte by byte in the layout Mono reads
// back: the binary formatter's record of the class with its "Data" byte array, where Data is
// "MSFt" followed by run-length pairs (count, byte) of the image list header and a 24-bit bitmap.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

public class BlankImageListResources : Task
{
    [Required] public string OutputFile { get; set; }
    [Required] public string ResourceName { get; set; }
    [Required] public int ImageCount { get; set; }

    public override bool Execute()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(OutputFile));
        File.WriteAllBytes(OutputFile, ResourcesFile(ResourceName,
            "System.Windows.Forms.ImageListStreamer, " + WinForms, Serialized(StreamerData(ImageCount))));
        return true;
    }

    private const string WinForms = "System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
    private const int Side = 16, Columns = 16;

    private static byte[] StreamerData(int count)
    {
        int rows = (count + Columns - 1) / Columns, width = Columns * Side, height = rows * Side;
        int stride = (width * 3 + 3) & ~3, pixels = stride * height;
        MemoryStream plain = new MemoryStream();
        BinaryWriter w = new BinaryWriter(plain);
        w.Write((ushort)0x4C49); w.Write((ushort)0x0101);          // "IL", version
        w.Write((ushort)count); w.Write((ushort)count); w.Write((ushort)Columns);
        w.Write((ushort)Side); w.Write((ushort)Side);
        w.Write(0xFFFFFFFF); w.Write((ushort)0x0021);                // no background colour, flags
        for (int i = 0; i < 4; i++) w.Write((short)-1);              // overlays
        w.Write((byte)'B'); w.Write((byte)'M'); w.Write(54 + pixels); w.Write(0); w.Write(54);
        w.Write(40); w.Write(width); w.Write(height); w.Write((short)1); w.Write((short)24);
        w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
        for (int i = 0; i < pixels; i++) w.Write((byte)0xFF);        // blank (white)
        w.Flush();
        List<byte> data = new List<byte>(Encoding.ASCII.GetBytes("MSFt"));
        byte[] bytes = plain.ToArray();
        for (int i = 0; i < bytes.Length;)
        {
            int run = 1;
            while (run < 255 && i + run < bytes.Length && bytes[i + run] == bytes[i]) run++;
            data.Add((byte)run); data.Add(bytes[i]);
            i += run;
        }
        return data.ToArray();
    }

    /// <summary>The binary formatter's stream of one ImageListStreamer whose Data is the given bytes.</summary>
    private static byte[] Serialized(byte[] data)
    {
        MemoryStream s = new MemoryStream();
        BinaryWriter w = new BinaryWriter(s, Encoding.UTF8);
        w.Write((byte)0); w.Write(1); w.Write(-1); w.Write(1); w.Write(0);   // header, root object 1
        w.Write((byte)12); w.Write(2); w.Write(WinForms);                      // library 2
        w.Write((byte)5); w.Write(1); w.Write("System.Windows.Forms.ImageListStreamer");
        w.Write(1); w.Write("Data"); w.Write((byte)7); w.Write((byte)2); w.Write(2);   // byte[] member
        w.Write((byte)9); w.Write(3);                                          // Data: object 3
        w.Write((byte)15); w.Write(3); w.Write(data.Length); w.Write((byte)2); w.Write(data);
        w.Write((byte)11);                                                     // end
        return s.ToArray();
    }

    /// <summary>A .resources file (version 2) with one entry of a serialized user type.</summary>
    private static byte[] ResourcesFile(string name, string typeName, byte[] value)
    {
        MemoryStream s = new MemoryStream();
        BinaryWriter w = new BinaryWriter(s, Encoding.UTF8);
        MemoryStream header = new MemoryStream();
        BinaryWriter h = new BinaryWriter(header, Encoding.UTF8);
        h.Write("System.Resources.ResourceReader, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
        h.Write("System.Resources.RuntimeResourceSet");
        w.Write(unchecked((int)0xBEEFCACE)); w.Write(1); w.Write((int)header.Length); w.Write(header.ToArray());
        w.Write(2); w.Write(1); w.Write(1); w.Write(typeName);
        while (s.Position % 8 != 0) w.Write((byte)'P');
        uint hash = 5381;
        foreach (char c in name) hash = ((hash << 5) + hash) ^ c;
        w.Write(unchecked((int)hash));
        w.Write(0);                                                            // name offset
        byte[] nameBytes = Encoding.Unicode.GetBytes(name);
        w.Write((int)s.Position + 4 + 1 + nameBytes.Length + 4);               // data section
        w.Write((byte)nameBytes.Length); w.Write(nameBytes); w.Write(0);        // name, data offset
        w.Write((byte)0x40); w.Write(value);                                   // first user type
        return s.ToArray();
    }
}
