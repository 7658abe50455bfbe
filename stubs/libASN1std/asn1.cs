// Stand-in for the ASN.1 library libASN1std that the plug-in uses: the types and helpers it
// calls, encoded as real DER.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace libASN1std
{
    /// <summary>
    /// One DER element: a tag and its content bytes.
    /// </summary>
    public class asn1
    {
        protected byte tag;
        protected byte[] content;

        public asn1(byte tag, byte[] content)
        {
            this.tag = tag;
            this.content = content ?? new byte[0];
        }

        /// <summary>
        /// The whole element: tag, definite length, content.
        /// </summary>
        public byte[] asArray
        {
            get
            {
                List<byte> result = new List<byte> { tag };
                int length = content.Length;
                if (length < 0x80)
                {
                    result.Add((byte)length);
                }
                else
                {
                    List<byte> lengthBytes = new List<byte>();
                    for (; length > 0; length >>= 8)
                    {
                        lengthBytes.Insert(0, (byte)length);
                    }
                    result.Add((byte)(0x80 | lengthBytes.Count));
                    result.AddRange(lengthBytes);
                }
                result.AddRange(content);
                return result.ToArray();
            }
        }

        /// <summary>
        /// The encodings of the children one after another; null children are left out.
        /// </summary>
        protected static byte[] concat(asn1[] children)
        {
            return children.Where(c => c != null).SelectMany(c => c.asArray).ToArray();
        }

        private static asn1Sequence algorithm(string oid, bool withNullParameter)
        {
            return withNullParameter
                ? new asn1Sequence(new asn1ObjectIdentifier(oid), new asn1(0x05, null))
                : new asn1Sequence(new asn1ObjectIdentifier(oid));
        }

        public static asn1Sequence oidRSAEncryption()
        {
            return algorithm("1.2.840.113549.1.1.1", true);
        }

        public static asn1Sequence oidSha256WithRSAEncryption()
        {
            return algorithm("1.2.840.113549.1.1.11", true);
        }

        public static asn1Sequence oidSha256()
        {
            return algorithm("2.16.840.1.101.3.4.2.1", true);
        }

        public static asn1Sequence oidEcdsaWithSHA256()
        {
            return algorithm("1.2.840.10045.4.3.2", false);
        }

        public static asn1Sequence oidECPublicKey(asn1ObjectIdentifier curve)
        {
            return new asn1Sequence(new asn1ObjectIdentifier("1.2.840.10045.2.1"), curve);
        }

        /// <summary>
        /// The keyUsage extension (critical); values[i] is named bit i.
        /// </summary>
        public static asn1Sequence createKeyUsageSequence(bool[] values)
        {
            int bits = Array.LastIndexOf(values, true) + 1;
            byte[] data = new byte[1 + (bits + 7) / 8];
            data[0] = (byte)((8 - bits % 8) % 8);
            for (int i = 0; i < bits; i++)
            {
                if (values[i])
                {
                    data[1 + i / 8] |= (byte)(0x80 >> (i % 8));
                }
            }
            return new asn1Sequence(new asn1ObjectIdentifier("2.5.29.15"), new asn1(0x01, new byte[] { 0xFF }),
                                    new asn1Octetstring(new asn1(0x03, data).asArray));
        }

        /// <summary>
        /// The extKeyUsage extension holding the given purpose OIDs.
        /// </summary>
        public static asn1Sequence createExtendedKeyUsageSequence(asn1[] purposes)
        {
            return new asn1Sequence(new asn1ObjectIdentifier("2.5.29.37"),
                                    new asn1Octetstring(new asn1Sequence(purposes).asArray));
        }

        /// <summary>
        /// The PKCS#9 extensionRequest attribute carrying the given extensions.
        /// </summary>
        public static asn1Sequence createRequestExtension(asn1[] extensions)
        {
            return new asn1Sequence(new asn1ObjectIdentifier("1.2.840.113549.1.9.14"),
                                    new asn1Set(new asn1Sequence(extensions)));
        }
    }

    public class asn1Sequence : asn1
    {
        public asn1Sequence(params asn1[] children) : base(0x30, concat(children)) { }
    }

    public class asn1Set : asn1
    {
        public asn1Set(params asn1[] children) : base(0x31, concat(children)) { }
    }

    /// <summary>
    /// Context-specific constructed tag [n] around the given elements.
    /// </summary>
    public class asn1Choice : asn1
    {
        public asn1Choice(byte number, params asn1[] children) : base((byte)(0xA0 | number), concat(children)) { }
    }

    /// <summary>
    /// An INTEGER whose content bytes are taken as given (two's complement, big-endian).
    /// </summary>
    public class asn1Integer : asn1
    {
        public asn1Integer(byte[] value) : base(0x02, value) { }

        /// <summary>
        /// The X.509 version number of a v3 certificate.
        /// </summary>
        public static asn1Integer v3()
        {
            return new asn1Integer(new byte[] { 0x02 });
        }

        /// <summary>
        /// A positive random integer of the given number of bytes, e.g. a serial number.
        /// </summary>
        public static asn1Integer Random(int length)
        {
            byte[] value = new byte[length];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(value);
            }
            value[0] = (byte)((value[0] & 0x7F) | 0x01);
            return new asn1Integer(value);
        }
    }

    public class asn1BitString : asn1
    {
        public asn1BitString(byte[] value) : base(0x03, new byte[] { 0x00 }.Concat(value).ToArray()) { }
    }

    public class asn1Octetstring : asn1
    {
        public asn1Octetstring(byte[] value) : base(0x04, value) { }
    }

    public class asn1BMPString : asn1
    {
        public asn1BMPString(string value) : base(0x1E, Encoding.BigEndianUnicode.GetBytes(value)) { }
    }

    public class asn1IA5String : asn1
    {
        public asn1IA5String(string value) : base(0x16, Encoding.ASCII.GetBytes(value)) { }
    }

    public class asn1UTCTime : asn1
    {
        public asn1UTCTime(DateTime time)
            : base(0x17, Encoding.ASCII.GetBytes(time.ToUniversalTime().ToString("yyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + "Z")) { }
    }

    public class asn1ObjectIdentifier : asn1
    {
        /// <summary>
        /// From the content bytes of an encoded OID.
        /// </summary>
        public asn1ObjectIdentifier(byte[] value) : base(0x06, value) { }

        /// <summary>
        /// From dotted notation, e.g. "2.5.4.3".
        /// </summary>
        public asn1ObjectIdentifier(string dotted) : base(0x06, encode(dotted)) { }

        private static byte[] encode(string dotted)
        {
            ulong[] arcs = dotted.Split('.').Select(ulong.Parse).ToArray();
            List<byte> result = new List<byte>();
            List<ulong> values = new List<ulong> { arcs[0] * 40 + arcs[1] };
            values.AddRange(arcs.Skip(2));
            foreach (ulong value in values)
            {
                List<byte> group = new List<byte> { (byte)(value & 0x7F) };
                for (ulong rest = value >> 7; rest > 0; rest >>= 7)
                {
                    group.Insert(0, (byte)(0x80 | (rest & 0x7F)));
                }
                result.AddRange(group);
            }
            return result.ToArray();
        }
    }
}
