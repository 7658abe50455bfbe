// Stand-in for the SDK's multi-language text table that plug-ins derive from.
namespace libSmartCard.UI
{
    /// <summary>
    /// The text columns of a table, in order after the key column.
    /// </summary>
    public enum Languages
    {
        German,
        English
    }

    public class mL
    {
        /// <summary>
        /// Rows of key, then one text per language in the order of Languages.
        /// </summary>
        protected string[,] sData;

        public mL(Languages l)
        {
            Language = l;
        }

        public Languages Language { get; set; }

        /// <summary>
        /// The text of the key in the current language; the key itself when no row has it.
        /// </summary>
        public string get(string key)
        {
            for (int i = 0; sData != null && i < sData.GetLength(0); i++)
            {
                if (sData[i, 0] == key)
                {
                    return sData[i, 1 + (int)Language];
                }
            }
            return key;
        }
    }
}
