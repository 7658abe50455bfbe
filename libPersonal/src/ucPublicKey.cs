/*
 * Shows a byte array as spaced hex pairs in a read-only monospace box inside a fixed 480×120 group
 * box. Setting KeyData stores the array and rewrites the text together, and the getter returns
 * that same array.
 */
using System.Drawing;

namespace libPersonal
{
    /// <summary>
    /// Shows a public key's bytes in hex.
    /// </summary>
    public class ucPublicKey : UserControl
    {
        private readonly GroupBox gpTitle = new GroupBox();
        private readonly TextBox tbKey = new TextBox();
        private byte[] keyData;

        public ucPublicKey()
        {
            gpTitle.Text = "Public Key";
            gpTitle.Dock = DockStyle.Fill;
            tbKey.Font = new Font(FontFamily.GenericMonospace, 8F);
            tbKey.Multiline = true;
            tbKey.ReadOnly = true;
            tbKey.ScrollBars = ScrollBars.Vertical;
            tbKey.SetBounds(6, 18, 468, 96);
            gpTitle.Controls.Add(tbKey);
            Controls.Add(gpTitle);
            Size = new Size(480, 120);
        }

        public byte[] KeyData
        {
            get { return keyData; }
            set
            {
                keyData = value;
                // BitConverter.ToString turns 0x0A, 0xFF into "0A-FF", which becomes "0A FF"; null
                // clears the text.
                tbKey.Text = value == null ? string.Empty : BitConverter.ToString(value).Replace("-", " ");
            }
        }
    }
}
