using System.Windows.Forms;
using A;

namespace Explorer
{
    /// <summary>
    /// What the program is: its title, versions, languages, help file and own forms.
    /// </summary>
    public interface IProvider
    {
        /// <summary>The title.</summary>
        string GetTitle();
        /// <summary>The help file's name.</summary>
        string GetHelpFile();
        /// <summary>Major version.</summary>
        int GetMajorVersion();
        /// <summary>Minor version.</summary>
        int GetMinorVersion();
        /// <summary>The language at start.</summary>
        HostState GetDefaultLanguage();
        /// <summary>The languages offered.</summary>
        HostState[] GetLanguages();
        VersionType GetVersionType();
        /// <summary>Whether the full view is the one at start.</summary>
        bool IsFullViewAtStart();
        /// <summary>Whether the view mode can be chosen.</summary>
        bool CanChooseViewMode();
        /// <summary>Its own splash form, or null.</summary>
        Form GetSplashForm();
        /// <summary>Its default panel, or null.</summary>
        UserControl GetDefaultPanel();
        /// <summary>Its options form, or null.</summary>
        Form GetOptionsForm();
        /// <summary>Its extra form, or null.</summary>
        Form GetExtraForm();
        /// <summary>Its service form, or null.</summary>
        Form GetServiceForm();
        /// <summary>Takes the settings.</summary>
        void SetSettings(FolderSettings settings);
        /// <summary>Takes the language.</summary>
        void SetLanguage(HostState state);
    }

    /// <summary>
    /// The program's provider. It has no options, extra or service form, no splash and no
    /// default panel of its own.
    /// </summary>
    public class ExplorerProvider : IProvider
    {
        private FolderSettings settings;
        private HostState language;

        public string GetTitle() => "Card Explorer";
        public string GetHelpFile() => "explorer.rtf";
        public int GetMajorVersion() => 1;
        public int GetMinorVersion() => 0;
        public HostState GetDefaultLanguage() => HostState.Russia;
        public HostState[] GetLanguages() => new[] { HostState.Russia, HostState.English };
        public VersionType GetVersionType() => VersionType.Type10;
        public bool IsFullViewAtStart() => true;
        public bool CanChooseViewMode() => true;
        public Form GetSplashForm() => null;
        public UserControl GetDefaultPanel() => null;
        public Form GetOptionsForm() => null;
        public Form GetExtraForm() => null;
        public Form GetServiceForm() => null;

        public void SetSettings(FolderSettings settings)
        {
            this.settings = settings;
        }

        public void SetLanguage(HostState state)
        {
            language = state;
        }
    }
}
