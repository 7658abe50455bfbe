/*
 * Builds, signs and delivers either a PKCS#10 certificate request or a self-signed X.509
 * certificate for a key held on a smart card. The constructor reads an XML configuration into
 * attribute arrays, a list of encoded request attributes and an output-format choice. It then
 * fills the flow panel with one control per subject name attribute, the key usage and extended key
 * usage controls and a public key view. Every control's ValueChanged goes to c_ValueChanged, which
 * enables Generate only while all of them are valid. Generate encodes the subject, public key and
 * usage extensions from those controls, hashes the encoding with SHA-256 and has the card sign it
 * inside one transaction. It then either writes the request as DER or PEM, or parses the
 * certificate and imports it onto the card.
 */
using libASN1std;
using libInterface;
using libSmartCard.UI;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using static libASN1std.asn1;

namespace libPersonal
{
    public partial class frmRequest : Form
    {
        /// <summary>
        /// Request attributes from the optional RequestAttribute table, each already encoded.
        /// readConfig fills this list once and both generators only copy it, so every Generate
        /// click starts from the same configured set.
        /// </summary>
        List<asn1> ReqAttributes = new List<asn1>();
        /// <summary>
        /// Controls for the KeyUsage rows and the ExtendedKeyUsage rows. pushAttributes creates
        /// both, c_ValueChanged checks them and both generators read their encodings.
        /// </summary>
        private ucKeyUsage myKeyUsageControl;
        private ucKeyUsage myExtendedKeyUsageControl;
        /// <summary>
        /// Card, key description and configuration path given by the caller. keyinfo supplies the
        /// application ID, key reference and key sizes used when reading the public key and when
        /// signing.
        /// </summary>
        KeyInfo keyinfo;
        libSmartCard.SmartCard myCard;
        string configFile;
        /// <summary>
        /// true: produce a CSR file; false: produce a self-signed certificate and import it onto
        /// the card.
        /// </summary>
        bool bCSRGenerator;
        /// <summary>
        /// Parsed configuration rows, set by readConfig and turned into controls by pushAttributes.
        /// </summary>
        NameAttribute[] myNameAttributes;
        KeyUsageAttribute[] myKeyUsageAttributes;
        ExtendedKeyUsageAttribute[] myExtendedKeyUsageAttributes;

        /// <summary>
        /// Order matters here. The designer controls must exist before readConfig sets tooltips and
        /// may remove pOutputFormat, and the arrays must be read before pushAttributes builds
        /// controls from them. c_ValueChanged runs last, so Generate starts enabled only if the new
        /// controls already pass validation with their default values. Any configuration error
        /// thrown by readConfig escapes the constructor.
        /// </summary>
        public frmRequest(libSmartCard.SmartCard s, KeyInfo k, string config, bool bCreateCSR, mL myLanguage)
        {
            InitializeComponent();

            myCard = s;
            keyinfo = k;
            configFile = config;
            bCSRGenerator = bCreateCSR;
            // The format choice is only offered for CSRs; readConfig can still take the panel off
            // the form entirely.
            pOutputFormat.Visible = bCreateCSR;

            readConfig();
            pushAttributes();

            if (bCreateCSR)
            {
                this.lblContainerHint.Visible = false;
            }
            else
            {
                // In certificate mode the hint is shown in the caller's language, replacing the
                // designer's text.
                this.lblContainerHint.Text = myLanguage.get("ContainerHint");
                this.lblContainerHint.Visible = true;
            }

            c_ValueChanged(this, null);
        }

        /// <summary>
        /// Write-only; replaces the designer caption.
        /// </summary>
        public string Title
        {
            set
            {
                this.Text = value;
            }
        }

        /// <summary>
        /// bExit also carries DialogResult.Cancel and is the form's CancelButton, so Escape ends
        /// the dialog the same way.
        /// </summary>
        private void bExit_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Loads the XML at configFile through DataSet.ReadXml, which turns each repeated element
        /// into a table with string columns. A required column may be missing from the table or
        /// null in a row; either way the row counts as incomplete and the whole read throws, so a
        /// partial configuration yields no controls.
        /// </summary>
        private void readConfig()
        {
            List<NameAttribute> myNameAttributeList = new List<NameAttribute>();
            List<KeyUsageAttribute> myKeyUsageAttributeList = new List<KeyUsageAttribute>();
            List<ExtendedKeyUsageAttribute> myExtendedKeyUsageAttributeList = new List<ExtendedKeyUsageAttribute>();

            try
            {
                DataSet dataSet1 = new DataSet();
                dataSet1.ReadXml(configFile);

                //Name parsen
                foreach (DataRow dRow in dataSet1.Tables["Name"].Rows)
                {
                    string oid = null;
                    string name = null;
                    string caption = null;
                    string defValue = null;
                    string mand = null;
                    string disp = null;

                    // defaultValue is the only optional column for name rows; the other five must
                    // all be present.
                    if (dRow.Table.Columns.Contains("oid") && dRow["oid"] != DBNull.Value) oid = (string)dRow["oid"];
                    if (dRow.Table.Columns.Contains("name") && dRow["name"] != DBNull.Value) name = (string)dRow["name"];
                    if (dRow.Table.Columns.Contains("caption") && dRow["caption"] != DBNull.Value) caption = (string)dRow["caption"];
                    if (dRow.Table.Columns.Contains("mandatory") && dRow["mandatory"] != DBNull.Value) mand = (string)dRow["mandatory"];
                    if (dRow.Table.Columns.Contains("displayed") && dRow["displayed"] != DBNull.Value) disp = (string)dRow["displayed"];
                    if (dRow.Table.Columns.Contains("defaultValue") && dRow["defaultValue"] != DBNull.Value) defValue = (string)dRow["defaultValue"];

                    if (oid == null || name == null || caption == null || mand == null || disp == null)
                    {
                        throw new Exception("Name Konfiguration fehlerhaft !");
                    }

                    myNameAttributeList.Add(new NameAttribute(oid, name, caption, defValue, mand, disp));
                }

                myNameAttributes = myNameAttributeList.ToArray();

                //KeyUsage parsen
                foreach (DataRow dRow in dataSet1.Tables["KeyUsage"].Rows)
                {
                    string bit = null;
                    string name = null;
                    string caption = null;
                    string selected = null;
                    string disp = null;

                    // KeyUsage rows identify their entry by bit and ExtendedKeyUsage rows by oid;
                    // both kinds also need selected and displayed, which are passed on as strings.
                    if (dRow.Table.Columns.Contains("bit") && dRow["bit"] != DBNull.Value) bit = (string)dRow["bit"];
                    if (dRow.Table.Columns.Contains("name") && dRow["name"] != DBNull.Value) name = (string)dRow["name"];
                    if (dRow.Table.Columns.Contains("caption") && dRow["caption"] != DBNull.Value) caption = (string)dRow["caption"];
                    if (dRow.Table.Columns.Contains("selected") && dRow["selected"] != DBNull.Value) selected = (string)dRow["selected"];
                    if (dRow.Table.Columns.Contains("displayed") && dRow["displayed"] != DBNull.Value) disp = (string)dRow["displayed"];

                    if (bit == null || name == null || caption == null || selected == null || disp == null)
                    {
                        throw new Exception("KeyUsage Konfiguration fehlerhaft !");
                    }

                    myKeyUsageAttributeList.Add(new KeyUsageAttribute(bit, name, caption, selected, disp));
                }

                myKeyUsageAttributes = myKeyUsageAttributeList.ToArray();

                //ExtendedKeyUsage parsen
                foreach (DataRow dRow in dataSet1.Tables["ExtendedKeyUsage"].Rows)
                {
                    string oid = null;
                    string name = null;
                    string caption = null;
                    string selected = null;
                    string disp = null;

                    if (dRow.Table.Columns.Contains("oid") && dRow["oid"] != DBNull.Value) oid = (string)dRow["oid"];
                    if (dRow.Table.Columns.Contains("name") && dRow["name"] != DBNull.Value) name = (string)dRow["name"];
                    if (dRow.Table.Columns.Contains("caption") && dRow["caption"] != DBNull.Value) caption = (string)dRow["caption"];
                    if (dRow.Table.Columns.Contains("displayed") && dRow["displayed"] != DBNull.Value) disp = (string)dRow["displayed"];
                    if (dRow.Table.Columns.Contains("selected") && dRow["selected"] != DBNull.Value) selected = (string)dRow["selected"];

                    if (name == null || caption == null || oid == null || disp == null || selected == null)
                    {
                        throw new Exception("ExtendedKeyUsage Konfiguration fehlerhaft !");
                    }

                    myExtendedKeyUsageAttributeList.Add(new ExtendedKeyUsageAttribute(oid, name, caption, selected, disp));
                }

                myExtendedKeyUsageAttributes = myExtendedKeyUsageAttributeList.ToArray();

                // A format counts as available only when its row has a matching type, compared
                // case-insensitively, and a caption; the caption becomes that radio button's
                // tooltip. Rows of any other type are ignored.
                bool bDERAvail = false;
                bool bPEMAvail = false;

                if (!dataSet1.Tables.Contains("OutputFormat"))
                {
                    throw new Exception("OutputFormat Konfiguration fehlerhaft !");
                }

                foreach (DataRow dRow in dataSet1.Tables["OutputFormat"].Rows)
                {
                    if (dRow.Table.Columns.Contains("type") && dRow["type"] != DBNull.Value)
                    {
                        if (((string)dRow["type"]).Equals("DER", StringComparison.OrdinalIgnoreCase))
                        {
                            if (dRow.Table.Columns.Contains("caption") && dRow["caption"] != DBNull.Value)
                            {
                                ttDER.SetToolTip(this.rbDER, (string)dRow["caption"]);
                                bDERAvail = true;
                            }
                        }
                        else if (((string)dRow["type"]).Equals("PEM", StringComparison.OrdinalIgnoreCase))
                        {
                            if (dRow.Table.Columns.Contains("caption") && dRow["caption"] != DBNull.Value)
                            {
                                ttPEM.SetToolTip(this.rbPEM, (string)dRow["caption"]);
                                bPEMAvail = true;
                            }
                        }
                    }
                }

                // With only one format available there is nothing to choose, so the panel is taken
                // off the form. The matching radio button is still checked below and decides the
                // output.
                if (!bDERAvail || !bPEMAvail)
                {
                    Controls.Remove(pOutputFormat);
                }

                if (!bDERAvail && !bPEMAvail)
                {
                    throw new Exception("OutputFormat Konfiguration fehlerhaft !");
                }

                // PEM wins when both are available. For example, DER and PEM rows that both have
                // captions leave the panel in place with PEM checked.
                if (bPEMAvail)
                {
                    this.rbPEM.Checked = true;
                }
                else if (bDERAvail)
                {
                    this.rbDER.Checked = true;
                }

                //Request Attributes optional einlesen
                if (dataSet1.Tables.Contains("RequestAttribute"))
                {
                    foreach (DataRow dRow in dataSet1.Tables["RequestAttribute"].Rows)
                    {
                        if (dRow.Table.Columns.Contains("oid") && dRow.Table.Columns.Contains("name") && dRow.Table.Columns.Contains("value"))
                        {
                            if (dRow["oid"] == DBNull.Value || dRow["name"] == DBNull.Value || dRow["value"] == DBNull.Value)
                            {
                                throw new Exception("RequestAttribute Konfiguration fehlerhaft !");
                            }

                            // Each row becomes SEQUENCE { OID, SET { SEQUENCE { BMPString name,
                            // BMPString value } } }, the attribute shape of a PKCS#10 attribute
                            // list.
                            asn1Sequence attrName = new asn1Sequence(new asn1BMPString((string)dRow["name"]),
                                                                     new asn1BMPString((string)dRow["value"]));

                            asn1Sequence attr = new asn1Sequence(new asn1ObjectIdentifier((string)dRow["oid"]),
                                                                 new asn1Set(attrName));

                            this.ReqAttributes.Add(attr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Adds controls to lpNameAttributes in a fixed order: name attributes in configuration
        /// order, then key usage, extended key usage and the public key view. The generators walk
        /// this same collection, so this order becomes the order of the subject's RDNs.
        /// </summary>
        private void pushAttributes()
        {
            if (myNameAttributes != null)
            {
                foreach (NameAttribute attr in myNameAttributes)
                {
                    ucNameAttribute ucNE = new ucNameAttribute();
                    ucNE.setData(attr.Caption, attr.Name, attr.Oid, attr.DefaultValue, attr.Mandatory);
                    ucNE.ValueChanged += new EventHandler(c_ValueChanged);
                    // Displayed only sets visibility; a hidden name attribute stays in the
                    // collection, so it is still validated and encoded.
                    ucNE.Visible = attr.Displayed;
                    this.lpNameAttributes.Controls.Add(ucNE);
                }
            }

            // After a successful readConfig both usage arrays are set, even if empty, so both
            // usage controls are created.
            if (myKeyUsageAttributes != null)
            {
                myKeyUsageControl = new ucKeyUsage();
                myKeyUsageControl.setTitle("Key Usage");
                myKeyUsageControl.setData(myKeyUsageAttributes.ToArray());
                myKeyUsageControl.ValueChanged += new EventHandler(c_ValueChanged);
                lpNameAttributes.Controls.Add(myKeyUsageControl);
            }

            if (myExtendedKeyUsageAttributes != null)
            {
                myExtendedKeyUsageControl = new ucKeyUsage();
                myExtendedKeyUsageControl.setTitle("Extended Key Usage");
                myExtendedKeyUsageControl.setData(myExtendedKeyUsageAttributes.ToArray());
                myExtendedKeyUsageControl.ValueChanged += new EventHandler(c_ValueChanged);
                lpNameAttributes.Controls.Add(myExtendedKeyUsageControl);
            }

            ucPublicKey ucPK = new ucPublicKey();

            byte[] keyData;
            // When the card returns no public key data, a new key pair of the configured RSA size
            // is generated and its data is shown instead.
            keyData = KeyManager.getPublicKeyData(myCard, keyinfo, false);
            if (keyData == null)
            {
                ucPK.KeyData = KeyManager.GenerateKeyPair(keyinfo.KeysizeinBitsRSA);
            }
            else
            {
                ucPK.KeyData = keyData;
            }
            lpNameAttributes.Controls.Add(ucPK);
        }

        /// <summary>
        /// Shared handler for every attribute control, also called directly from the constructor
        /// with null event arguments. Generate is disabled at the first invalid name attribute or
        /// usage control and is enabled only when all of them pass. A usage control that was never
        /// created is not checked.
        /// </summary>
        private void c_ValueChanged(object sender, EventArgs e)
        {
            foreach (var ent in this.lpNameAttributes.Controls)
            {
                if (ent is ucNameAttribute)
                {
                    if (((ucNameAttribute)ent) != null && !((ucNameAttribute)ent).isValid)
                    {
                        this.bGenerate.Enabled = false;
                        return;
                    }
                }
            }

            if (this.myKeyUsageControl != null && !this.myKeyUsageControl.isValid)
            {
                this.bGenerate.Enabled = false;
                return;
            }

            if (this.myExtendedKeyUsageControl != null && !this.myExtendedKeyUsageControl.isValid)
            {
                this.bGenerate.Enabled = false;
                return;
            }

            this.bGenerate.Enabled = true;
        }



        /// <summary>
        /// Builds a PKCS#10 CertificationRequest. The info is SEQUENCE { version 0, subject,
        /// SubjectPublicKeyInfo, [0] attributes }; it is signed and wrapped as SEQUENCE { info,
        /// signature algorithm, BIT STRING signature }. The public key is read from the card again
        /// here rather than taken from the view.
        /// </summary>
        private byte[] generateCSR(bool isECCKey)
        {

            asn1Integer version = new asn1Integer(new byte[1] { 0x00 });
            List<asn1> rdn = new List<asn1>();
            System.Text.StringBuilder sbCertName = new System.Text.StringBuilder();

            bool bFirst = false;
            // Each name control contributes its own encoded RDN, in panel order.
            foreach (var ent in this.lpNameAttributes.Controls)
            {
                if (ent is ucNameAttribute)
                {
                    if (((ucNameAttribute)ent) != null)
                    {
                        rdn.Add(((ucNameAttribute)ent).asASN1);
                        sbCertName.Append(((ucNameAttribute)ent).asString);
                        if (!bFirst)
                        {
                            bFirst = true;
                        }
                        else
                        {
                            sbCertName.Append(";");
                        }
                    }
                }
            }

            asn1Sequence subject = new asn1Sequence(rdn.ToArray());

            asn1Sequence subjectPKInfo;
            // EC keys put the curve OID read from the card inside the algorithm identifier; RSA
            // keys use the rsaEncryption identifier alone.
            if (isECCKey)
            {
                byte[] curveOID = KeyManager.getCurveOID(myCard, keyinfo);
                subjectPKInfo = new asn1Sequence(oidECPublicKey(new asn1ObjectIdentifier(curveOID)), new asn1BitString(KeyManager.getPublicKeyData(myCard, keyinfo, false)));
            }
            else
            {
                subjectPKInfo = new asn1Sequence(oidRSAEncryption(), new asn1BitString(KeyManager.getPublicKeyData(myCard, keyinfo, false)));
            }

            // The usage extensions that yield an encoding are bundled into one extension-request
            // attribute, added after the configured ones. When neither yields one,
            // createRequestExtension receives an empty array.
            List<asn1> ReqUsage = new List<asn1>();

            if (this.myKeyUsageControl != null && this.myKeyUsageControl.asASN1 != null)
            {
                ReqUsage.Add(myKeyUsageControl.asASN1);
            }

            if (this.myExtendedKeyUsageControl != null && this.myExtendedKeyUsageControl.asASN1 != null)
            {
                ReqUsage.Add(myExtendedKeyUsageControl.asASN1);
            }

            List<asn1> requestAttributes = new List<asn1>(ReqAttributes);
            requestAttributes.Add(asn1.createRequestExtension(ReqUsage.ToArray()));

            // Only the RSA branch uses this value, as the padded length in bytes; for example
            // KeysizeinBitsRSA 2048 gives 256.
            int iKeyLengthByte = isECCKey ? keyinfo.KeysizeinBitsECC : keyinfo.KeysizeinBitsRSA / 8;

            asn1Sequence certReq = new asn1Sequence(version, subject, subjectPKInfo, new asn1Choice(0x00, requestAttributes.ToArray()));

            // The card signs the encoding of the finished info, so the info must not change after
            // this call.
            byte[] ba = isECCKey ? signRequestECC(certReq.asArray) : signRequest(certReq.asArray, iKeyLengthByte, true);

            asn1Sequence request = new asn1Sequence(certReq, isECCKey ? oidEcdsaWithSHA256() : oidSha256WithRSAEncryption(), new asn1BitString(ba));

            return request.asArray;
        }

        /// <summary>
        /// Maps the length of the public key data read with the flag set to true onto the byte
        /// count used for RSA padding. A length of 270 or 271 gives 256, 398 or 399 gives 384, and
        /// any other length falls back to 256.
        /// </summary>
        private int getPublicKeySizeFromPublicKey(byte[] bPubKey)
        {
            if (bPubKey.Length == 270 || bPubKey.Length == 271)
                return 256;
            if (bPubKey.Length == 398 || bPubKey.Length == 399)
                return 384;
            return 256;
        }

        /// <summary>
        /// Builds a self-signed X.509 v3 certificate whose issuer and subject are the same name and
        /// whose serial comes from asn1Integer.Random(10). The extensions field [3] holds the
        /// configured request attributes followed by the usage extensions. The TBS part is hashed
        /// and signed on the card the same way as a CSR, and the signature algorithm appears both
        /// inside the TBS part and after it.
        /// </summary>
        private byte[] generateCertificate(bool isECCKey)
        {
            List<asn1> rdn = new List<asn1>();

            foreach (var ent in this.lpNameAttributes.Controls)
            {
                if (ent is ucNameAttribute)
                {
                    if (((ucNameAttribute)ent) != null)
                    {
                        rdn.Add(((ucNameAttribute)ent).asASN1);
                    }
                }
            }

            asn1Sequence subject = new asn1Sequence(rdn.ToArray());

            asn1Sequence subjectPKInfo;
            if (isECCKey)
            {
                byte[] curveOID = KeyManager.getCurveOID(myCard, keyinfo);
                subjectPKInfo = new asn1Sequence(oidECPublicKey(new asn1ObjectIdentifier(curveOID)), new asn1BitString(KeyManager.getPublicKeyData(myCard, keyinfo, false)));
            }
            else
            {
                subjectPKInfo = new asn1Sequence(oidRSAEncryption(), new asn1BitString(KeyManager.getPublicKeyData(myCard, keyinfo, false)));
            }

            // Validity starts at the moment of generation and ends one year later, both in UTC.
            asn1Sequence validity = new asn1Sequence(new asn1UTCTime(DateTime.UtcNow), new asn1UTCTime(DateTime.UtcNow.AddYears(1)));

            List<asn1> TemplateAttributes = new List<asn1>();

            if (this.myKeyUsageControl != null && this.myKeyUsageControl.asASN1 != null)
            {
                TemplateAttributes.Add(myKeyUsageControl.asASN1);
            }

            if (this.myExtendedKeyUsageControl != null && this.myExtendedKeyUsageControl.asASN1 != null)
            {
                TemplateAttributes.Add(myExtendedKeyUsageControl.asASN1);
            }

            // Works on a copy, so repeated Generate clicks do not add the usage extensions to the
            // configured attributes more than once.
            List<asn1> extensions = new List<asn1>(ReqAttributes);
            extensions.AddRange(TemplateAttributes.ToArray());

            asn1Sequence tbsCert = new asn1Sequence(new asn1Choice(0x00, asn1Integer.v3()),
                                                    asn1Integer.Random(10),
                                                    isECCKey ? oidEcdsaWithSHA256() : oidSha256WithRSAEncryption(),
                                                    subject,
                                                   validity,
                                                   subject,
                                                    subjectPKInfo,
                                                   new asn1Choice(0x03, new asn1Sequence(extensions.ToArray()))
                                                   );

            asn1Sequence cert = new asn1Sequence(tbsCert,
                                                 isECCKey ? oidEcdsaWithSHA256() : oidSha256WithRSAEncryption(),
                                                 new asn1BitString(isECCKey ? signRequestECC(tbsCert.asArray) : signRequest(tbsCert.asArray, getPublicKeySizeFromPublicKey(KeyManager.getPublicKeyData(myCard, keyinfo, true)), true)));

            return cert.asArray;
        }

        /// <summary>
        /// Returns the RSA key size in bytes, for example 256 for 2048 bits, and returns
        /// KeysizeinBitsECC unchanged for other keys.
        /// </summary>
        private int getPublicKeySize()
        {
            int iKeyLengthByte = keyinfo.isRSA ? keyinfo.KeysizeinBitsRSA / 8 : keyinfo.KeysizeinBitsECC;

            return iKeyLengthByte;
        }

        /// <summary>
        /// Produces an RSA signature on the card with PKCS#1 v1.5 style input. The SHA-256 hash is
        /// wrapped in a DigestInfo and, when padding is set, prefixed with 00 01, 0xFF filler and a
        /// 00 separator so the block fills iKeySize bytes. The card calls run inside one
        /// transaction that is always ended, even when a step throws.
        /// </summary>
        private byte[] signRequest(byte[] bData, int iKeySize, bool padding)
        {
            List<byte> bPlainData = new List<byte>();
            byte[] hash;

            using (var sha256 = System.Security.Cryptography.SHA256.Create())
            {
                hash = sha256.ComputeHash(bData);
            }

            asn1Sequence dInfo = new asn1Sequence(oidSha256(), new asn1Octetstring(hash));

            hash = (byte[])dInfo.asArray.Clone();

            // With iKeySize 256 and a 51-byte DigestInfo, 256 - 3 - 51 = 202 filler bytes give 2 +
            // 202 + 1 + 51 = 256 bytes. When keyinfo.Decrypt is set, one more leading 00 makes
            // 257. If the DigestInfo leaves no room, the loop adds no filler.
            if (padding)
            {
                if (keyinfo.Decrypt)
                {
                    bPlainData.Add(0x00);
                }
                bPlainData.Add(0x00);
                bPlainData.Add(0x01);

                for (int i = 0; i < iKeySize - 3 - hash.Length; i++)
                {
                    bPlainData.Add(0xFF);
                }
                bPlainData.Add(0x00);
                bPlainData.AddRange(hash);
                hash = bPlainData.ToArray();
            }

            try
            {
                // Select, security environment and sign run in this order inside one transaction.
                // Each step checks the card's status and throws with the status word when it
                // fails.
                myCard.BeginTransaction();

                libSmartCard.CardResponse r = myCard.SelectApplicationbyAppID(keyinfo.Aid);
                if (!r.Success)
                {
                    throw new Exception("Fehler beim Selektieren des Requests ! " + r.SW.ToString());
                }

                // The key reference comes from keyinfo.IdByte, and the fifth argument depends on
                // keyinfo.Decrypt, which is also passed to SignData. The algorithm ID is sent only
                // when setMSEAlgoID is set and the card's major version is not 4.
                r = myCard.MSESet(0x0A, keyinfo.IdByte, 0x84, 0x41, (byte)(keyinfo.Decrypt ? 0xb8 : 0xb6), myCard.getMajorVersion() != 4 && keyinfo.setMSEAlgoID);
                if (!r.Success)
                {
                    throw new Exception("Fehler beim Setzen des Keys ! " + r.SW.ToString("X2"));
                }

                r = myCard.SignData(hash, keyinfo.Decrypt);
                if (!r.Success)
                {
                    throw new Exception("Fehler beim Signieren des Requests! " + r.SW.ToString("X2"));
                }

                // The response is copied before the transaction is ended in finally.
                return (byte[])r.Response.Clone();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                myCard.EndTransaction();
            }
        }

        /// <summary>
        /// ECDSA counterpart of signRequest. The bare 32-byte SHA-256 hash goes to the card with no
        /// DigestInfo and no padding. The card's raw 64-byte result is read as r in the first 32
        /// bytes and s in the last 32, then re-encoded as SEQUENCE { INTEGER r, INTEGER s }. Any
        /// other response length throws.
        /// </summary>
        private byte[] signRequestECC(byte[] bData)
        {
            List<byte> bPlainData = new List<byte>();
            byte[] hash;

            using (var sha256 = System.Security.Cryptography.SHA256.Create())
            {
                hash = sha256.ComputeHash(bData);
            }

            try
            {
                myCard.BeginTransaction();

                libSmartCard.CardResponse r = myCard.SelectApplicationbyAppID(keyinfo.Aid);
                if (!r.Success)
                {
                    throw new Exception("Fehler beim Selektieren des Requests !");
                }

                r = myCard.MSESet(0x0A, keyinfo.IdByte, 0x84, 0x41, (byte)(keyinfo.Decrypt ? 0xb8 : 0xb6), myCard.getMajorVersion() != 4 && keyinfo.setMSEAlgoID);
                if (!r.Success)
                {
                    throw new Exception("Fehler beim Setzen des Keys !");
                }

                r = myCard.SignData(hash, keyinfo.Decrypt);
                if (!r.Success)
                {
                    throw new Exception("Fehler beim Signieren des Requests !");
                }

                if (r.Response.Length != 64)
                {
                    throw new Exception("Fehler beim Signieren des Requests !");
                }

                List<byte> r1List = new List<byte>();
                List<byte> s1List = new List<byte>();
                byte[] rHalf = r.Response.Take(32).SkipWhile(b => b == 0x00).ToArray();
                byte[] sHalf = r.Response.Skip(32).SkipWhile(b => b == 0x00).ToArray();

                // DER INTEGERs are minimal and signed. A half first loses its leading zero bytes;
                // if its top bit is then set, it needs a leading 0x00 to stay positive.
                // Example: r starting 0x9A becomes the 33-byte integer 00 9A ..., r starting
                // 00 62 becomes the 31-byte integer 62 ...
                if ((rHalf[0] & 0x80) != 0)
                {
                    r1List.Add(0x00);
                }

                r1List.AddRange(rHalf);

                if ((sHalf[0] & 0x80) != 0)
                {
                    s1List.Add(0x00);
                }

                s1List.AddRange(sHalf);

                return new asn1Sequence(new asn1Integer(r1List.ToArray()), new asn1Integer(s1List.ToArray())).asArray;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                myCard.EndTransaction();
            }
        }

        /// <summary>
        /// Base64-encodes the DER bytes and cuts the text into 64-character lines between BEGIN and
        /// END CERTIFICATE REQUEST markers, ending every line, the last included, with \n. For
        /// example, 100 input bytes give 136 Base64 characters, written as lines of 64, 64 and 8.
        /// Empty input gives only the two marker lines.
        /// </summary>
        private byte[] generatePEM(byte[] bData)
        {
            List<string> sPEM = new List<string>();
            string base64string = Convert.ToBase64String(bData);
            sPEM.Add("-----BEGIN CERTIFICATE REQUEST-----");

            while (base64string.Length > 0)
            {
                if (base64string.Length > 64)
                {
                    sPEM.Add(base64string.Substring(0, 64));
                    base64string = base64string.Remove(0, 64);
                }
                else
                {
                    sPEM.Add(base64string);
                    break;
                }
            }

            sPEM.Add("-----END CERTIFICATE REQUEST-----");
            string s = "";

            foreach (string s2 in sPEM.ToArray())
            {
                s += s2 + "\n";
            }

            return System.Text.Encoding.ASCII.GetBytes(s);
        }

        private void bGenerate_Click(object sender, EventArgs e)
        {
            // The key type is read from the card on each click and decides both the public key
            // encoding and the signing path.
            bool isECCKey = KeyManager.isECCKey(myCard, keyinfo);

            if (bCSRGenerator)
            {
                byte[] certReq = generateCSR(isECCKey);

                // DER is the default and is saved as request.csr; PEM replaces both the bytes and
                // the suggested name. Cancelling the save dialog keeps the form open and discards
                // the signed request, so the next click signs again.
                this.saveFileDialog1.FileName = "request.csr";
                this.saveFileDialog1.Filter = "Request|*.csr";

                if (rbPEM.Checked)
                {
                    certReq = generatePEM(certReq);
                    this.saveFileDialog1.FileName = "request.pem";
                    this.saveFileDialog1.Filter = "Request|*.pem";
                }

                if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    System.IO.File.WriteAllBytes(this.saveFileDialog1.FileName, certReq);
                    this.Close();
                }
            }
            else
            {
                byte[] cert = generateCertificate(isECCKey);
                // Parsing throws on a malformed encoding, so nothing is imported in that case. The
                // rejected encoding is then kept as CertErr.crt in the temp folder.
                X509Certificate2 cc;
                try
                {
                    cc = new X509Certificate2(cert);
                }
                catch
                {
                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "CertErr.crt"), cert);
                    throw;
                }

                // importCert receives the parsed certificate together with the card, application
                // ID and file locations from keyinfo. Its result becomes OK or Abort, and setting
                // DialogResult ends the form when it is shown modally.
                if (CertificateManager.importCert(cc, Languages.German, myCard, keyinfo.Aid, keyinfo.CertificateFile, keyinfo.PublicKeyFile, keyinfo.CertificateRecord, keyinfo.CertDeletable, keyinfo))
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.Abort;
                }

            }
        }
    }
}
