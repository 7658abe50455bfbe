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

        /// <summary>Whether the card reports its operating system's version.</summary>
        public bool HasOsVersion()
        {
            return getMajorVersion() > 0;
        }

        /// <summary>The card's applications.</summary>
        public ApplicationRecord[] GetApplications()
        {
            return Applications.Select(aid => new ApplicationRecord(aid)).ToArray();
        }

        /// <summary>Applications named by key slots that the application list lacks.</summary>
        public ApplicationRecord[] GetKeySlotApplications()
        {
            return KeySlots.Select(k => k.Aid).Distinct().Except(Applications).Select(aid => new ApplicationRecord(aid)).ToArray();
        }
    }
}
