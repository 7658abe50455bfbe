// Stand-in for a smart card in a reader (a device). Each reader is one XML file in the folder
// that the environment variable SMARTCARD_CARDS names; a file present means a card is in that
// reader. The file holds what the card would hold, and the commands answer from it: selecting
// an application, setting the key, signing with the key material, reading and writing files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.Encoders;

namespace libSmartCard
{
    /// <summary>
    /// A card's answer: the status word and the response data.
    /// </summary>
    public class CardResponse
    {
        public CardResponse(int sw, byte[] response = null)
        {
            SW = sw;
            Response = response ?? new byte[0];
        }

        public int SW { get; }
        public byte[] Response { get; }
        public bool Success
        {
            get { return SW == 0x9000; }
        }
    }

    /// <summary>
    /// A key slot as the card describes it.
    /// </summary>
    public class KeySlot
    {
        internal XmlElement element;

        internal KeySlot(XmlElement e)
        {
            element = e;
        }

        public byte Id
        {
            get { return byte.Parse(element.GetAttribute("id")); }
        }
        public string Aid
        {
            get { return element.GetAttribute("aid"); }
        }
        public string Name
        {
            get { return element.GetAttribute("name"); }
        }
        public bool IsEC
        {
            get { return element.GetAttribute("type") == "EC"; }
        }
        public int Size
        {
            get { return int.Parse(element.GetAttribute("size")); }
        }
        public bool Decrypt
        {
            get { return element.GetAttribute("decrypt") == "true"; }
        }
        /// <summary>
        /// The curve's OID in dotted form (EC keys only).
        /// </summary>
        public string Curve
        {
            get { return element.GetAttribute("curve"); }
        }
        public string PublicKeyFile
        {
            get { return element.GetAttribute("publicKeyFile"); }
        }
        public string CertificateFile
        {
            get { return element.GetAttribute("certificateFile"); }
        }
    }

    public class SmartCard
    {
        public const string FolderVariable = "SMARTCARD_CARDS";

        private readonly string path;
        private readonly XmlDocument doc = new XmlDocument();
        private XmlElement application;
        private KeySlot key;
        private byte template;

        /// <summary>
        /// The folder that holds one file per reader.
        /// </summary>
        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable(FolderVariable) ?? string.Empty; }
        }

        /// <summary>
        /// The readers that hold a card, by the reader name in their file.
        /// </summary>
        public static string[] ListReaders()
        {
            if (!Directory.Exists(Folder))
            {
                return new string[0];
            }
            return Directory.GetFiles(Folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal).Select(ReaderOf).Where(r => r != null).ToArray();
        }

        private static string ReaderOf(string file)
        {
            try
            {
                XmlDocument d = new XmlDocument();
                d.Load(file);
                return d.DocumentElement.SelectSingleNode("reader")?.InnerText;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Connects to the card in the given reader.
        /// </summary>
        public SmartCard(string reader)
        {
            path = Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.xml").FirstOrDefault(f => ReaderOf(f) == reader) : null;
            if (path == null)
            {
                throw new IOException("No card in reader " + reader);
            }
            doc.Load(path);
        }

        /// <summary>
        /// The file that stands for the card.
        /// </summary>
        public string CardFile
        {
            get { return path; }
        }

        /// <summary>
        /// False once the card has left its reader.
        /// </summary>
        public bool IsPresent
        {
            get { return File.Exists(path); }
        }

        private string Text(string name)
        {
            return doc.DocumentElement.SelectSingleNode(name)?.InnerText ?? string.Empty;
        }

        private int Number(string name, string attribute)
        {
            string value = (doc.DocumentElement.SelectSingleNode(name) as XmlElement)?.GetAttribute(attribute);
            return string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
        }

        public string ReaderName
        {
            get { return Text("reader"); }
        }
        public string ATR
        {
            get { return Text("atr"); }
        }
        public string CardName
        {
            get { return Text("name"); }
        }
        public string SerialNumber
        {
            get { return Text("serial"); }
        }
        public int FreeMemory
        {
            get { return Number("memory", "free"); }
        }
        public int TotalMemory
        {
            get { return Number("memory", "total"); }
        }
        public bool IsZCard40
        {
            get { return Text("zcard40") == "true"; }
        }
        /// <summary>
        /// Whether the card offers a full and a short view of its data.
        /// </summary>
        public bool HasViewModes
        {
            get { return Text("viewModes") == "true"; }
        }

        public int getMajorVersion()
        {
            return Number("os", "major");
        }

        public int getMinorVersion()
        {
            return Number("os", "minor");
        }

        public string[] Applications
        {
            get { return doc.SelectNodes("/card/application").Cast<XmlElement>().Select(e => e.GetAttribute("aid")).ToArray(); }
        }

        public KeySlot[] KeySlots
        {
            get { return doc.SelectNodes("/card/key").Cast<XmlElement>().Select(e => new KeySlot(e)).ToArray(); }
        }

        /// <summary>
        /// Ends the connection: the card forgets the selected application and key.
        /// </summary>
        public void Disconnect()
        {
            application = null;
            key = null;
        }

        public void BeginTransaction()
        {
            Monitor.Enter(doc);
        }

        public void EndTransaction()
        {
            Monitor.Exit(doc);
        }

        public CardResponse SelectApplicationbyAppID(string aid)
        {
            if (!IsPresent)
            {
                return new CardResponse(0x6F00);
            }
            XmlElement found = doc.SelectNodes("/card/application").Cast<XmlElement>().FirstOrDefault(e => e.GetAttribute("aid").Equals(aid, StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                return new CardResponse(0x6A82);
            }
            application = found;
            key = null;
            return new CardResponse(0x9000);
        }

        /// <summary>
        /// MANAGE SECURITY ENVIRONMENT, SET: chooses the key of the selected application for the
        /// signature (B6) or confidentiality (B8) template.
        /// </summary>
        public CardResponse MSESet(byte algorithm, byte keyId, byte keyTag, byte p1, byte p2, bool withAlgorithm)
        {
            if (application == null)
            {
                return new CardResponse(0x6985);
            }
            key = KeySlots.FirstOrDefault(k => k.Id == keyId && k.Aid.Equals(application.GetAttribute("aid"), StringComparison.OrdinalIgnoreCase));
            template = p2;
            return new CardResponse(key == null ? 0x6A88 : 0x9000);
        }

        /// <summary>
        /// The private-key operation with the key set by MSESet. RSA: the raw exponentiation of the
        /// block, which on the decipher path starts with a padding-indicator byte that is dropped.
        /// EC: ECDSA over the 32-byte hash, answered as r then s, 32 bytes each.
        /// </summary>
        public CardResponse SignData(byte[] data, bool decipher)
        {
            if (!IsPresent)
            {
                return new CardResponse(0x6F00);
            }
            if (key == null || decipher != (template == 0xB8))
            {
                return new CardResponse(0x6985);
            }
            XmlElement secret = (XmlElement)key.element.SelectSingleNode("private");
            BigInteger d = new BigInteger(secret.GetAttribute("d"), 16);
            if (key.IsEC)
            {
                if (decipher || data.Length != 32)
                {
                    return new CardResponse(0x6700);
                }
                X9ECParameters curve = ECNamedCurveTable.GetByOid(new DerObjectIdentifier(key.Curve));
                ECDsaSigner signer = new ECDsaSigner(new HMacDsaKCalculator(new Sha256Digest()));
                signer.Init(true, new ECPrivateKeyParameters(d, new ECDomainParameters(curve)));
                BigInteger[] rs = signer.GenerateSignature(data);
                return new CardResponse(0x9000, Arrays.Concatenate(BigIntegers.AsUnsignedByteArray(32, rs[0]), BigIntegers.AsUnsignedByteArray(32, rs[1])));
            }
            BigInteger n = new BigInteger(secret.GetAttribute("n"), 16);
            int length = (n.BitLength + 7) / 8;
            if (decipher)
            {
                if (data.Length == 0 || data[0] != 0x00)
                {
                    return new CardResponse(0x6A80);
                }
                data = data.Skip(1).ToArray();
            }
            BigInteger block = new BigInteger(1, data);
            if (data.Length != length || block.CompareTo(n) >= 0)
            {
                return new CardResponse(0x6700);
            }
            return new CardResponse(0x9000, BigIntegers.AsUnsignedByteArray(length, block.ModPow(d, n)));
        }

        private XmlElement FindFile(string fid)
        {
            return application?.SelectNodes("file").Cast<XmlElement>().FirstOrDefault(e => e.GetAttribute("id").Equals(fid, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Reads a file of the selected application.
        /// </summary>
        public CardResponse ReadFile(string fid)
        {
            XmlElement file = FindFile(fid);
            if (!IsPresent || file == null)
            {
                return new CardResponse(IsPresent ? 0x6A82 : 0x6F00);
            }
            return new CardResponse(0x9000, Hex.Decode(file.InnerText.Trim()));
        }

        /// <summary>
        /// Writes a file of the selected application; the card keeps it.
        /// </summary>
        public CardResponse WriteFile(string fid, byte[] data)
        {
            if (!IsPresent || application == null)
            {
                return new CardResponse(IsPresent ? 0x6985 : 0x6F00);
            }
            XmlElement file = FindFile(fid);
            if (file == null)
            {
                file = doc.CreateElement("file");
                file.SetAttribute("id", fid);
                application.AppendChild(file);
            }
            file.InnerText = Hex.ToHexString(data).ToUpperInvariant();
            doc.Save(path);
            return new CardResponse(0x9000);
        }
    }
}
