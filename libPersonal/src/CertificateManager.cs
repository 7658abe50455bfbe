/*
 * Writes an X.509 certificate into a slot's certificate file on the card and reports the outcome
 * in message boxes. It first reads the slot's public key through KeyManager.getPublicKeyData and
 * compares it with the certificate's key; on a mismatch it asks whether to go on. It then selects
 * the application and writes the raw DER bytes inside one card transaction. It returns true only
 * when the write succeeded.
 */
using System.Security.Cryptography.X509Certificates;
using libSmartCard;
using libSmartCard.UI;

namespace libPersonal
{
    public static class CertificateManager
    {
        /// <summary>
        /// Writes the certificate into the slot's certificate file. When its key is not the
        /// slot's key, asks first; reports the outcome in the given language.
        /// </summary>
        public static bool importCert(X509Certificate2 cert, Languages language, SmartCard card, string aid, string certFile, string pubKeyFile, int certRecord, bool certDeletable, KeyInfo keyinfo)
        {
            mlPersonal text = new mlPersonal(language);
            try
            {
                // With bRequired false, a missing or empty key file gives null instead of an
                // exception, so it counts as a mismatch and leads to the question rather than to
                // an error.
                byte[] slotKey = KeyManager.getPublicKeyData(card, keyinfo, false);
                if (slotKey == null || !slotKey.SequenceEqual(cert.GetPublicKey()))
                {
                    // %%NAME%% is replaced by the slot name; any answer but Yes returns false
                    // without touching the card or showing another message.
                    if (MessageBox.Show(text.get("CertImportAnyway").Replace("%%NAME%%", keyinfo.Name), text.get("CertImportAnywayHeader"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return false;
                    }
                }

                // EndTransaction in the finally ends the transaction even when selecting or
                // writing throws.
                card.BeginTransaction();
                try
                {
                    CardResponse r = card.SelectApplicationbyAppID(aid);
                    if (r.Success)
                    {
                        r = card.WriteFile(certFile, cert.RawData);
                    }
                    // r holds whichever step failed, select or write; its status word prints as
                    // four hex digits, e.g. 0x6A82 gives "6A82", and the outer catch shows the
                    // message.
                    if (!r.Success)
                    {
                        throw new Exception(text.get("CertImportError") + " " + r.SW.ToString("X4"));
                    }
                }
                finally
                {
                    card.EndTransaction();
                }

                MessageBox.Show(text.get("CertImportSuccess"), text.get("SuccessHeader"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }
            catch (Exception ex)
            {
                // Every exception in the try, including from reading the slot key, ends here as an
                // error box and false.
                MessageBox.Show(ex.Message, text.get("ErrorHeader"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
