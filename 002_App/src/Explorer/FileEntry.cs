namespace Explorer
{
    /// <summary>
    /// A plug-in as the plug-in list shows it.
    /// </summary>
    public struct FileEntry
    {
        private readonly string id;
        private readonly string name;
        private readonly string version;
        private readonly string description;
        private readonly string helpFile;
        private bool enabled;

        public FileEntry(string id, string name, bool enabled, string version, string description, string helpFile)
        {
            this.id = id;
            this.name = name;
            this.enabled = enabled;
            this.version = version;
            this.description = description;
            this.helpFile = helpFile;
        }

        /// <summary>The id; empty for an entry that is none.</summary>
        public string A() => id ?? string.Empty;
        public string D() => name;
        public bool C() => enabled;
        public bool c() => enabled;
        /// <summary>The version.</summary>
        public string b() => version;
        /// <summary>The description.</summary>
        public string a() => description;
        /// <summary>The help file's name.</summary>
        public string B() => helpFile;

        public void A(bool enabled)
        {
            this.enabled = enabled;
        }
    }
}
