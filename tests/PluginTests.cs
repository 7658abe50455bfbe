/*
 * Runs the certificate plug-in inside the started program and checks what it writes using outside
 * tools. The openssl command line verifies requests and certificates, and the slot's public key,
 * read from a separate SmartCard object, must appear in them. Request selects a slot, sets up the
 * form handler and then presses the view's button, because the request form opens modally inside
 * that click. The handler fills in the common name, lets the test set up more dialogs, then
 * presses Generate. The last three tests call the plug-in's classes directly, without the tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using libPersonal;
using libSmartCard;
using libSmartCard.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What the plug-in does in the started program: the certificate view, requests and
    /// certificates made with the card's keys.
    /// </summary>
    public class PluginTests : Host
    {
        private ucPersonal OpenView()
        {
            // The toolbar button carries the plug-in's node name, and clicking it shows the
            // certificate view on the right.
            Get<ToolStrip>("toolStrip").Items["Zertifikate"].PerformClick();
            return (ucPersonal)Panel;
        }

        /// <summary>
        /// Opens the request form for a slot, fills in the common name and presses Generate.
        /// </summary>
        private void Request(ucPersonal view, int slot, bool csr, string commonName, Action<frmRequest> before)
        {
            // The selected row picks the key slot for the request.
            view.Field<ListView>("lvKeys").Items[slot].Selected = true;
            Modal.OnNext(f =>
            {
                // The first name attribute is the common name; filling it enables Generate. before
                // runs while the request form is open, so dialogs it sets up ignore that form and
                // catch only the save dialog or message box that Generate opens.
                f.Field<FlowLayoutPanel>("lpNameAttributes").Controls.OfType<ucNameAttribute>().First().Field<TextBox>("tbValue").Text = commonName;
                before((frmRequest)f);
                f.Field<Button>("bGenerate").PerformClick();
            });
            view.Field<Button>(csr ? "bCSR" : "bCRT").PerformClick();
        }

        private static string Openssl(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("openssl", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(start))
            {
                // Both outputs are joined, so a check finds its text whichever stream openssl
                // used.
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        private static byte[] SlotKey(int slot)
        {
            // A separate SmartCard object on the same reader reads the key data from the card, not
            // through the view.
            SmartCard card = new SmartCard(Cards.Personal);
            return KeyManager.getPublicKeyData(card, new KeyInfo(card.KeySlots[slot]), true);
        }

        private static bool Holds(byte[] data, byte[] part)
        {
            // Sliding window: each start from 0 to data.Length - part.Length is compared, e.g. 10
            // bytes and a 4-byte part try starts 0 to 6.
            return Enumerable.Range(0, data.Length - part.Length + 1).Any(i => data.Skip(i).Take(part.Length).SequenceEqual(part));
        }

        [Fact]
        public void CsrForTheRsaSlotIsPemThatOpensslVerifies()
        {
            string file = Path.GetTempFileName() + ".pem";
            Request(OpenView(), 0, true, "Test User", f => Modal.SaveAs(file));
            string text = Openssl("req -in " + file + " -verify -noout -text");
            Assert.Contains("verify OK", text);
            Assert.Contains("Subject: CN = Test User, C = DE", text);
            Assert.Contains("Digital Signature", text);
            Assert.Contains("TLS Web Client Authentication", text);
            string pem = File.ReadAllText(file);
            Assert.StartsWith("-----BEGIN CERTIFICATE REQUEST-----\n", pem);
            // The base64 text between the armour lines decodes to the DER request, which must
            // contain slot 0's public key bytes.
            Assert.True(Holds(Convert.FromBase64String(string.Concat(pem.Split('\n').Where(l => !l.StartsWith("-----")))), SlotKey(0)));
        }

        [Fact]
        public void CsrForTheEcSlotIsDerThatOpensslVerifies()
        {
            string file = Path.GetTempFileName() + ".csr";
            // On the sample card this name's signature has an r that starts with a 0x00 byte.
            Request(OpenView(), 1, true, "EC User 66", f =>
            {
                // DER is chosen before Generate, so the file holds raw bytes, openssl reads it
                // with -inform DER, and Holds searches the file bytes directly.
                f.Field<RadioButton>("rbDER").Checked = true;
                Modal.SaveAs(file);
            });
            string text = Openssl("req -inform DER -in " + file + " -verify -noout -text");
            Assert.Contains("verify OK", text);
            Assert.Contains("ecdsa-with-SHA256", text);
            Assert.Contains("CN = EC User 66", text);
            Assert.True(Holds(File.ReadAllBytes(file), SlotKey(1)));
        }

        [Fact]
        public void SelfSignedCertificateIsStoredOnTheCardAndListed()
        {
            ucPersonal view = OpenView();
            List<string> message = new List<string>();
            Request(view, 0, false, "Self Signed", f =>
            {
                // An earlier attempt that went no further must not leave its extensions behind.
                typeof(frmRequest).GetMethod("generateCertificate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { false });
                // This box is set up after the direct call, so it catches the message from the
                // real Generate.
                Modal.Answer(DialogResult.OK, message);
            });
            Assert.False(File.Exists(@"C:\Temp\CertErr.crt"));
            Assert.Contains(new mlPersonal(Languages.German).get("CertImportSuccess"), message);
            ListViewItem rsa = view.Field<ListView>("lvKeys").Items[0];
            Assert.Contains("CN=Self Signed", rsa.SubItems[1].Text);
            // Subject and issuer columns match for a self-signed certificate; the expiry is one
            // year from today in the current culture's short date format.
            Assert.Equal(rsa.SubItems[1].Text, rsa.SubItems[2].Text);
            Assert.Equal(DateTime.Now.AddYears(1).ToString("d"), rsa.SubItems[3].Text);

            SmartCard card = new SmartCard(Cards.Personal);
            card.SelectApplicationbyAppID(card.KeySlots[0].Aid);
            // The stored certificate is read from the card itself; two extensions show the earlier
            // attempt added none, and its key must be slot 0's.
            X509Certificate2 stored = new X509Certificate2(card.ReadFile(card.KeySlots[0].CertificateFile).Response);
            Assert.Equal(2, stored.Extensions.Count);
            Assert.Equal(SlotKey(0), stored.GetPublicKey());
            string pem = Path.GetTempFileName();
            File.WriteAllText(pem, "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(stored.RawData) + "\n-----END CERTIFICATE-----\n");
            // openssl gets the certificate as PEM and uses it as its own CA, so -check_ss_sig also
            // checks the self-signature.
            Assert.Contains(": OK", Openssl("verify -check_ss_sig -CAfile " + pem + " " + pem));
        }

        [Fact]
        public void ImportingACertificateOfAnotherKeyAsksAndNoLeavesTheCard()
        {
            string file = Path.GetTempFileName();
            // openssl makes a certificate for a new RSA key, so its key does not match slot 0.
            Openssl("req -x509 -newkey rsa:2048 -nodes -subj /CN=Other -keyout " + file + ".key -outform DER -out " + file);
            X509Certificate2 other = new X509Certificate2(File.ReadAllBytes(file));
            SmartCard card = new SmartCard(Cards.Personal);
            KeyInfo slot = new KeyInfo(card.KeySlots[0]);
            // The card file's text is kept so the refused import can be shown to leave it
            // unchanged.
            string before = File.ReadAllText(card.CardFile);

            List<string> question = new List<string>();
            // importCert opens the question modally, so the answer is set up first; No makes it
            // return false, and English is passed so the question text can be matched.
            Modal.Answer(DialogResult.No, question);
            Assert.False(CertificateManager.importCert(other, Languages.English, card, slot.Aid, slot.CertificateFile, slot.PublicKeyFile, slot.CertificateRecord, slot.CertDeletable, slot));
            Assert.Contains("Import to selected slot \"RSA Signature\" anyway?", string.Join("|", question));
            Assert.Equal(before, File.ReadAllText(card.CardFile));
        }

        [Fact]
        public void GenerateIsEnabledOnlyWhileTheMandatoryNameIsFilled()
        {
            SmartCard card = new SmartCard(Cards.Personal);
            // The form is built directly, without the host; Generate starts disabled and one
            // character in the first name attribute enables it.
            using (frmRequest form = new frmRequest(card, new KeyInfo(card.KeySlots[0]), ucPersonal.ConfigFile, true, new mlPersonal(Languages.German)))
            {
                Button generate = form.Field<Button>("bGenerate");
                Assert.False(generate.Enabled);
                form.Field<FlowLayoutPanel>("lpNameAttributes").Controls.OfType<ucNameAttribute>().First().Field<TextBox>("tbValue").Text = "x";
                Assert.True(generate.Enabled);
            }
        }

        [Fact]
        public void InitializeBuildsTheNodeAndButtonOnceAndRefusesTheZCard()
        {
            libPersonal.libPersonal plugin = new libPersonal.libPersonal();
            Explorer.FolderSettings settings = new Explorer.FolderSettings("t", 1, 0);
            Assert.True(plugin.Initialize(new SmartCard(Cards.Personal), settings));
            // Initializing twice must still give one toolbar item and one child node, so setup
            // adds no duplicates; the ZCard makes Initialize return false.
            Assert.True(plugin.Initialize(new SmartCard(Cards.Personal), settings));
            libInterface.IPlugin host = plugin;
            Assert.Single(host.G());
            Assert.Equal(new[] { "Zertifikate" }, host.H().Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.False(plugin.Initialize(new SmartCard(Cards.ZCard), settings));
        }
    }
}
