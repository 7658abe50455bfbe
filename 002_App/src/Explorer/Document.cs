using System.Linq;
using a;
using libSmartCard;

namespace Explorer
{
    /// <summary>
    /// The opened card.
    /// </summary>
    public class Document : SmartCard
    {
        public Document(string reader)
            : base(reader)
        {
        }

        /// <summary>The reader's name.</summary>
        public string e()
        {
            return ReaderName;
        }

        public string E()
        {
            return ATR;
        }

        /// <summary>The card's name.</summary>
        public string P()
        {
            return CardName;
        }

        /// <summary>The serial number.</summary>
        public string N()
        {
            return SerialNumber;
        }

        /// <summary>Free memory.</summary>
        public int m()
        {
            return FreeMemory;
        }

        /// <summary>Total memory.</summary>
        public int M()
        {
            return TotalMemory;
        }

        /// <summary>Major version of the card's operating system.</summary>
        public int O()
        {
            return getMajorVersion();
        }

        public int o()
        {
            return getMinorVersion();
        }

        /// <summary>Whether the card reports its operating system's version.</summary>
        public bool A()
        {
            return O() > 0;
        }

        /// <summary>Whether the card offers a full and a short view.</summary>
        public bool H()
        {
            return HasViewModes;
        }

        /// <summary>The card's applications.</summary>
        public ApplicationRecord[] D()
        {
            return Applications.Select(aid => new ApplicationRecord(aid)).ToArray();
        }

        /// <summary>Applications named by key slots that the application list lacks.</summary>
        public ApplicationRecord[] l()
        {
            return KeySlots.Select(k => k.Aid).Distinct().Except(Applications).Select(aid => new ApplicationRecord(aid)).ToArray();
        }

        /// <summary>Lets go of the card.</summary>
        public void I()
        {
            Disconnect();
        }
    }
}
