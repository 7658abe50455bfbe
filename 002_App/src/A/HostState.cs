using libSmartCard.UI;

namespace A
{
    /// <summary>
    /// The host's languages, in the order of the text columns: the first column, then English.
    /// </summary>
    public enum HostState
    {
        Russia,
        English
    }

    public enum VersionType
    {
        Type10
    }

    /// <summary>
    /// The language of a control and the texts it shows.
    /// </summary>
    public class ControlContext : mL
    {
        public ControlContext(HostState state)
            : base((Languages)(int)state)
        {
        }

        public void A(HostState state)
        {
            Language = (Languages)(int)state;
        }

        public HostState a()
        {
            return (HostState)(int)Language;
        }

        /// <summary>
        /// The text of a label key in the current language.
        /// </summary>
        public string A(string key)
        {
            return get(key);
        }
    }

    /// <summary>
    /// The host's labels. It has no rows of its own, so a key stands for itself.
    /// </summary>
    public class LabelTable : ControlContext
    {
        public LabelTable(HostState state)
            : base(state)
        {
        }
    }
}
