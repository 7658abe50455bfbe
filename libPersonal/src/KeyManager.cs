using System.Security.Cryptography;
using libASN1std;
using libSmartCard;

namespace libPersonal
{
    /// <summary>
    /// Reads what the card holds about a key slot.
    /// </summary>
    public static class KeyManager
    {
        /// <summary>
        /// The slot's public key from its file on the card: DER RSAPublicKey, or the EC point.
        /// Without it the answer is null, or an exception when the key is required.
        /// </summary>
        public static byte[] getPublicKeyData(SmartCard card, KeyInfo key, bool bRequired)
        {
            CardResponse r = readFile(card, key.Aid, key.PublicKeyFile);
            if (r.Success && r.Response.Length > 0)
            {
                return r.Response;
            }
            if (bRequired)
            {
                throw new Exception("Public key not found on the card: " + r.SW.ToString("X4"));
            }
            return null;
        }

        /// <summary>
        /// Reads a file of an application on the card, in one transaction.
        /// </summary>
        internal static CardResponse readFile(SmartCard card, string aid, string fid)
        {
            card.BeginTransaction();
            try
            {
                CardResponse r = card.SelectApplicationbyAppID(aid);
                return r.Success ? card.ReadFile(fid) : r;
            }
            finally
            {
                card.EndTransaction();
            }
        }

        private static KeySlot slotOf(SmartCard card, KeyInfo key)
        {
            return card.KeySlots.First(s => s.Id == key.IdByte && s.Aid == key.Aid);
        }

        public static bool isECCKey(SmartCard card, KeyInfo key)
        {
            return slotOf(card, key).IsEC;
        }

        /// <summary>
        /// The content bytes of the slot's curve OID.
        /// </summary>
        public static byte[] getCurveOID(SmartCard card, KeyInfo key)
        {
            return new asn1ObjectIdentifier(slotOf(card, key).Curve).asArray.Skip(2).ToArray();
        }

        /// <summary>
        /// A new RSA key pair of the given size; answers its public key as DER RSAPublicKey.
        /// </summary>
        public static byte[] GenerateKeyPair(int bits)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(bits))
            {
                RSAParameters p = rsa.ExportParameters(false);
                return new asn1Sequence(new asn1Integer(new byte[] { 0x00 }.Concat(p.Modulus).ToArray()), new asn1Integer(p.Exponent)).asArray;
            }
        }
    }
}
