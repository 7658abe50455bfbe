/*
 * Shows each key slot of the card with the subject, issuer and expiry of the certificate read from
 * its certificate file. Two buttons open frmRequest for the selected slot, one passing csr true
 * and one false. The constructor only lays out the controls, so init must be called to fill the
 * list. init runs again after each dialog closes, so a certificate written meanwhile appears. Each
 * row's Tag carries its KeyInfo, which the buttons hand to the form.
 */
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using libSmartCard;
using libSmartCard.UI;

namespace libPersonal
{
    /// <summary>
    /// The certificate view: the card's key slots with the certificates they hold, and buttons
    /// that make a request or a certificate for the selected slot.
    /// </summary>
    public class ucPersonal : UserControl
    {
        private readonly SmartCard card;
        private readonly mL language;
        private readonly Label lHeader = new Label();
        private readonly ListView lvKeys = new ListView();
        private readonly FlowLayoutPanel pButtons = new FlowLayoutPanel();
        private readonly Button bCSR = new Button();
        private readonly Button bCRT = new Button();

        public ucPersonal(libPersonal plugin, SmartCard card)
        {
            this.card = card;
            language = plugin.getLanguage();

            lHeader.Text = language.get("Header");
            lHeader.Dock = DockStyle.Top;
            lHeader.Font = new Font(Font, FontStyle.Bold);
            lvKeys.View = View.Details;
            lvKeys.FullRowSelect = true;
            lvKeys.MultiSelect = false;
            lvKeys.HideSelection = false;
            lvKeys.Dock = DockStyle.Fill;
            lvKeys.Columns.Add(language.get("Zertifikat"), 140);
            lvKeys.Columns.Add(language.get("subject"), 200);
            lvKeys.Columns.Add(language.get("issuer"), 200);
            lvKeys.Columns.Add(language.get("date"), 100);
            lvKeys.SelectedIndexChanged += (s, e) => updateButtons();
            bCSR.Text = language.get("CreateCSR");
            bCRT.Text = language.get("CreateCRT");
            bCSR.AutoSize = bCRT.AutoSize = true;
            bCSR.Click += (s, e) => openRequest(true);
            bCRT.Click += (s, e) => openRequest(false);
            pButtons.Dock = DockStyle.Bottom;
            pButtons.Height = 36;
            pButtons.Controls.AddRange(new Control[] { bCSR, bCRT });
            // The Fill list is added first because WinForms docks from the last-added control
            // back: the header and button panel take their edges before the list fills what
            // remains.
            Controls.Add(lvKeys);
            Controls.Add(pButtons);
            Controls.Add(lHeader);
        }

        /// <summary>
        /// The request configuration, shipped beside the plug-in.
        /// </summary>
        public static string ConfigFile
        {
            // The file is looked for in the folder of the plug-in assembly's file.
            get { return Path.Combine(Path.GetDirectoryName(typeof(ucPersonal).Assembly.Location), "RequestConfig.xml"); }
        }

        /// <summary>
        /// Lists the key slots with subject, issuer and expiry of their certificates.
        /// </summary>
        public void init()
        {
            // Clearing first keeps repeated calls from adding duplicate rows.
            lvKeys.Items.Clear();
            foreach (KeySlot slot in card.KeySlots)
            {
                KeyInfo k = new KeyInfo(slot);
                // This reads the card once per slot; a slot whose certificate file is missing or
                // empty shows blank columns, and bytes that aren't a certificate make the
                // X509Certificate2 constructor throw out of init.
                X509Certificate2 cert = readCertificate(k);
                ListViewItem item = new ListViewItem(k.Name) { Tag = k };
                item.SubItems.Add(cert == null ? string.Empty : cert.Subject);
                item.SubItems.Add(cert == null ? string.Empty : cert.Issuer);
                // "d" is the short date pattern of the current culture.
                item.SubItems.Add(cert == null ? string.Empty : cert.NotAfter.ToString("d"));
                lvKeys.Items.Add(item);
            }
            if (lvKeys.Items.Count > 0)
            {
                // Selecting the first row raises SelectedIndexChanged, which enables the buttons.
                lvKeys.Items[0].Selected = true;
            }
            // This is still needed for an empty list, where no selection event fires and the
            // buttons must end up disabled.
            updateButtons();
        }

        private X509Certificate2 readCertificate(KeyInfo k)
        {
            CardResponse r = KeyManager.readFile(card, k.Aid, k.CertificateFile);
            return r.Success && r.Response.Length > 0 ? new X509Certificate2(r.Response) : null;
        }

        private void updateButtons()
        {
            // MultiSelect is false, so the count is 0 or 1 and the buttons are enabled exactly
            // when a row is selected.
            bCSR.Enabled = bCRT.Enabled = lvKeys.SelectedItems.Count == 1;
        }

        private void openRequest(bool csr)
        {
            // This is safe only because updateButtons enables the buttons just when a row is
            // selected.
            KeyInfo k = (KeyInfo)lvKeys.SelectedItems[0].Tag;
            using (frmRequest form = new frmRequest(card, k, ConfigFile, csr, language))
            {
                form.Title = language.get(csr ? "CreateCSR" : "CreateCRT") + " - " + k.Name;
                form.ShowDialog(this);
            }
            // The list is rebuilt and the first row selected again, so the earlier selection isn't
            // kept.
            init();
        }
    }
}
