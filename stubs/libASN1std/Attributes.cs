// Stand-in for the attribute descriptions of libASN1std that the request form reads from its
// configuration: subject name fields, key usage bits and extended key usages.
using System;

namespace libASN1std
{
    internal static class Flag
    {
        public static bool Parse(string value)
        {
            return value != null && (value.Trim() == "1" || value.Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
        }
    }

    public class NameAttribute
    {
        public NameAttribute(string oid, string name, string caption, string defaultValue, string mandatory, string displayed)
        {
            Oid = oid;
            Name = name;
            Caption = caption;
            DefaultValue = defaultValue;
            Mandatory = Flag.Parse(mandatory);
            Displayed = Flag.Parse(displayed);
        }

        public string Oid { get; }
        public string Name { get; }
        public string Caption { get; }
        public string DefaultValue { get; }
        public bool Mandatory { get; }
        public bool Displayed { get; }
    }

    public class KeyUsageAttribute
    {
        public KeyUsageAttribute(string bit, string name, string caption, string selected, string displayed)
        {
            Bit = int.Parse(bit);
            Name = name;
            this.caption = caption;
            Selected = Flag.Parse(selected);
            Displayed = Flag.Parse(displayed);
        }

        public int Bit { get; }
        public string Name { get; }
        public string caption { get; }
        public bool Selected { get; }
        public bool Displayed { get; }

        public override string ToString()
        {
            return caption;
        }
    }

    public class ExtendedKeyUsageAttribute
    {
        private readonly string oid;

        public ExtendedKeyUsageAttribute(string oid, string name, string caption, string selected, string displayed)
        {
            this.oid = oid;
            Name = name;
            this.caption = caption;
            Selected = Flag.Parse(selected);
            Displayed = Flag.Parse(displayed);
        }

        public string Name { get; }
        public string caption { get; }
        public bool Selected { get; }
        public bool Displayed { get; }

        /// <summary>
        /// The purpose as an OBJECT IDENTIFIER.
        /// </summary>
        public asn1 asASN1
        {
            get { return new asn1ObjectIdentifier(oid); }
        }

        public override string ToString()
        {
            return caption;
        }
    }
}
