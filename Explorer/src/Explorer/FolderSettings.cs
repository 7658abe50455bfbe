using System;
using System.Collections.Generic;
using System.Linq;
using A;
using a;
using libSmartCard;

namespace Explorer
{
    /// <summary>
    /// The program's settings and what is known of the opened card; handed to the plug-ins.
    /// </summary>
    public class FolderSettings : VersionInformation
    {
        private readonly string title;
        private readonly int major;
        private readonly int minor;
        private HostState language;
        private VersionType versionType;
        private bool fullView;
        private string helpFolder = string.Empty;
        private string dataFolder = string.Empty;
        private string version = string.Empty;
        private int libraryMajor;
        private int libraryMinor;
        private int cardMajor;
        private int cardMinor;

        /// <summary>
        /// The records (applications) of the opened card.
        /// </summary>
        public List<ApplicationRecord> Applications = new List<ApplicationRecord>();

        public FolderSettings(string title, int major, int minor)
        {
            this.title = title;
            this.major = major;
            this.minor = minor;
        }

        public void SetLanguage(HostState state)
        {
            language = state;
        }

        public HostState GetLanguage()
        {
            return language;
        }

        public void SetVersionType(VersionType type)
        {
            versionType = type;
        }

        /// <summary>
        /// Sets the full (true) or short view.
        /// </summary>
        public void SetFullView(bool full)
        {
            fullView = full;
        }

        public bool IsFullView()
        {
            return fullView;
        }

        /// <summary>
        /// Sets the folder of the help files.
        /// </summary>
        public void SetHelpFolder(string folder)
        {
            helpFolder = folder;
        }

        /// <summary>
        /// The folder of the help files, ending in a separator.
        /// </summary>
        public string GetHelpFolder()
        {
            return helpFolder;
        }

        /// <summary>
        /// Sets the data folder.
        /// </summary>
        public void SetDataFolder(string folder)
        {
            dataFolder = folder;
        }

        /// <summary>
        /// Sets the program's version text.
        /// </summary>
        public void SetVersionText(string text)
        {
            version = text;
        }

        public void SetLibraryMajor(int libraryMajor)
        {
            this.libraryMajor = libraryMajor;
        }

        public void SetLibraryMinor(int libraryMinor)
        {
            this.libraryMinor = libraryMinor;
        }

        /// <summary>
        /// Sets the major version of the card's operating system.
        /// </summary>
        public void SetCardMajor(int cardMajor)
        {
            this.cardMajor = cardMajor;
        }

        public void SetCardMinor(int cardMinor)
        {
            this.cardMinor = cardMinor;
        }

        public override bool ContainsAID(string aid)
        {
            return Applications.Any(r => string.Equals(r.AID, aid, StringComparison.OrdinalIgnoreCase));
        }
    }
}
