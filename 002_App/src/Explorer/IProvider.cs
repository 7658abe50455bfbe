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
        string A();
        /// <summary>The help file's name.</summary>
        string B();
        /// <summary>Major version.</summary>
        int C();
        /// <summary>Minor version.</summary>
        int c();
        /// <summary>The language at start.</summary>
        HostState D();
        /// <summary>The languages offered.</summary>
        HostState[] d();
        VersionType b();
        /// <summary>Whether the full view is the one at start.</summary>
        bool E();
        /// <summary>Whether the view mode can be chosen.</summary>
        bool e();
        /// <summary>Its own splash form, or null.</summary>
        Form g();
        /// <summary>Its default panel, or null.</summary>
        UserControl h();
        /// <summary>Its options form, or null.</summary>
        Form F();
        /// <summary>Its extra form, or null.</summary>
        Form G();
        /// <summary>Its service form, or null.</summary>
        Form H();
        /// <summary>Takes the settings.</summary>
        void A(FolderSettings settings);
        /// <summary>Takes the language.</summary>
        void A(HostState state);
    }

    /// <summary>
    /// The program's provider. It has no options, extra or service form, no splash and no
    /// default panel of its own.
    /// </summary>
    public class ExplorerProvider : IProvider
    {
        private FolderSettings settings;
        private HostState language;

        public string A() => "Card Explorer";
        public string B() => "explorer.rtf";
        public int C() => 1;
        public int c() => 0;
        public HostState D() => HostState.Russia;
        public HostState[] d() => new[] { HostState.Russia, HostState.English };
        public VersionType b() => VersionType.Type10;
        public bool E() => true;
        public bool e() => true;
        public Form g() => null;
        public UserControl h() => null;
        public Form F() => null;
        public Form G() => null;
        public Form H() => null;

        public void A(FolderSettings settings)
        {
            this.settings = settings;
        }

        public void A(HostState state)
        {
            language = state;
        }
    }
}
