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
        public string GetId() => id ?? string.Empty;
        public string GetName() => name;
        public bool IsEnabled() => enabled;
        /// <summary>The version.</summary>
        public string GetVersion() => version;
        /// <summary>The description.</summary>
        public string GetDescription() => description;
        /// <summary>The help file's name.</summary>
        public string GetHelpFile() => helpFile;

        public void SetEnabled(bool enabled)
        {
            this.enabled = enabled;
        }
    }
}
