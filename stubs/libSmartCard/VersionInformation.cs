// Stand-in for the SDK's description of the opened card that the host hands to a plug-in.
namespace libSmartCard
{
    public abstract class VersionInformation
    {
        /// <summary>
        /// Whether the opened card holds the application with this identifier (hex).
        /// </summary>
        public abstract bool ContainsAID(string aid);
    }
}
