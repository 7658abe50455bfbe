/*
 * Copies a card key slot's description into public fields for the request form; the constructor
 * fills most of them once from the KeySlot.
 */
using libSmartCard;

namespace libPersonal
{
    /// <summary>
    /// A key slot of the card as the request form uses it.
    /// </summary>
    public class KeyInfo
    {
        public string Name;
        public string Aid;
        public byte IdByte;
        public bool isRSA;
        public int KeysizeinBitsRSA;
        public int KeysizeinBitsECC;
        public bool Decrypt;
        public bool setMSEAlgoID;
        public string PublicKeyFile;
        public string CertificateFile;
        /// <summary>
        /// The constructor doesn't set this, so it stays 0, setMSEAlgoID stays false and
        /// CertDeletable stays true.
        /// </summary>
        public int CertificateRecord;
        public bool CertDeletable = true;

        public KeyInfo(KeySlot slot)
        {
            Name = slot.Name;
            Aid = slot.Aid;
            IdByte = slot.Id;
            isRSA = !slot.IsEC;
            // Exactly one size holds the slot size: an EC slot of size 256 gives RSA 0 and ECC
            // 256.
            KeysizeinBitsRSA = isRSA ? slot.Size : 0;
            KeysizeinBitsECC = isRSA ? 0 : slot.Size;
            Decrypt = slot.Decrypt;
            PublicKeyFile = slot.PublicKeyFile;
            CertificateFile = slot.CertificateFile;
        }
    }
}
