namespace a
{
    /// <summary>
    /// An application on the card, by its AID.
    /// </summary>
    public class ApplicationRecord
    {
        public ApplicationRecord(string aid)
        {
            AID = aid;
        }

        public string AID { get; }
    }
}
