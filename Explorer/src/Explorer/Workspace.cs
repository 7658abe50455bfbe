using System;
using System.IO;
using libSmartCard;

namespace Explorer
{
    /// <summary>
    /// The card readers and the card opened in one of them.
    /// </summary>
    public class Workspace
    {
        private FileSystemWatcher watcher;
        private Document opened;

        /// <summary>
        /// Raised with the reader whose opened card left it.
        /// </summary>
        public event EventHandler<NameChangedArgs> CardRemoved;

        /// <summary>
        /// Raised when a card comes or goes.
        /// </summary>
        public event EventHandler<RefreshRequest> ReadersChanged;

        /// <param name="watch">Whether to watch the readers for cards coming and going.</param>
        public Workspace(bool watch)
        {
            if (watch && Directory.Exists(SmartCard.Folder))
            {
                watcher = new FileSystemWatcher(SmartCard.Folder, "*.xml");
                watcher.Created += (s, e) => ReadersChanged?.Invoke(this, new RefreshRequest());
                watcher.Renamed += (s, e) => OnGone(e.OldFullPath);
                watcher.Deleted += (s, e) => OnGone(e.FullPath);
                watcher.EnableRaisingEvents = true;
            }
        }

        private void OnGone(string file)
        {
            Document document = opened;
            if (document != null && Path.GetFullPath(file) == Path.GetFullPath(document.CardFile))
            {
                opened = null;
                CardRemoved?.Invoke(this, new NameChangedArgs(document.ReaderName));
            }
            ReadersChanged?.Invoke(this, new RefreshRequest());
        }

        /// <summary>
        /// The readers that hold a card.
        /// </summary>
        public string[] Readers()
        {
            return SmartCard.ListReaders();
        }

        /// <summary>
        /// Opens the card in the reader.
        /// </summary>
        public Document Open(string reader)
        {
            opened = new Document(reader);
            return opened;
        }

        /// <summary>
        /// Stops watching the readers.
        /// </summary>
        public void Release()
        {
            if (watcher != null)
            {
                watcher.Dispose();
                watcher = null;
            }
            opened = null;
        }
    }
}
