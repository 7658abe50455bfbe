using System;
using System.Collections.Generic;
using System.IO;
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
        public List<an> GN = new List<an>();

        public FolderSettings(string title, int major, int minor)
        {
            this.title = title;
            this.major = major;
            this.minor = minor;
        }

        /// <summary>
        /// What joins a path and a name.
        /// </summary>
        public static string G()
        {
            return Path.DirectorySeparatorChar.ToString();
        }

        public void A(HostState state)
        {
            language = state;
        }

        public HostState I()
        {
            return language;
        }

        public void A(VersionType type)
        {
            versionType = type;
        }

        /// <summary>
        /// Sets the full (true) or short view.
        /// </summary>
        public void A(bool full)
        {
            fullView = full;
        }

        public bool E()
        {
            return fullView;
        }

        /// <summary>
        /// Sets the folder of the help files.
        /// </summary>
        public void a(string folder)
        {
            helpFolder = folder;
        }

        /// <summary>
        /// The folder of the help files, ending in a separator.
        /// </summary>
        public string F()
        {
            return helpFolder;
        }

        /// <summary>
        /// Sets the data folder.
        /// </summary>
        public void B(string folder)
        {
            dataFolder = folder;
        }

        /// <summary>
        /// Sets the program's version text.
        /// </summary>
        public void A(string text)
        {
            version = text;
        }

        public void B(int libraryMajor)
        {
            this.libraryMajor = libraryMajor;
        }

        public void b(int libraryMinor)
        {
            this.libraryMinor = libraryMinor;
        }

        /// <summary>
        /// Sets the major version of the card's operating system.
        /// </summary>
        public void A(int cardMajor)
        {
            this.cardMajor = cardMajor;
        }

        public void a(int cardMinor)
        {
            this.cardMinor = cardMinor;
        }

        public override bool ContainsAID(string aid)
        {
            return GN.Any(r => string.Equals(r.AID, aid, StringComparison.OrdinalIgnoreCase));
        }
    }
}
