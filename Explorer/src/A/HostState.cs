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
            : base((Languages)state)
        {
        }

        public void SetLanguage(HostState state)
        {
            Language = (Languages)state;
        }

        public HostState GetLanguage()
        {
            return (HostState)Language;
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
