using System;
using System.Windows.Forms;

namespace Explorer
{
    /// <summary>
    /// The reader selector in the menu bar. Choosing a reader closes the card that was open and
    /// opens the chosen one.
    /// </summary>
    public class ToolbarExtension : ToolStripComboBox
    {
        private readonly Workspace workspace;
        private readonly EventHandler<NameChangedArgs> opened;
        private readonly EventHandler<NameChangedArgs> closed;
        private string current;
        private bool listing;

        public ToolbarExtension(Workspace workspace, EventHandler<NameChangedArgs> opened, EventHandler<NameChangedArgs> closed, EventHandler<RefreshRequest> refresh)
        {
            this.workspace = workspace;
            this.opened = opened;
            this.closed = closed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            AutoSize = false;
            Width = 200;
            workspace.CardRemoved += (s, e) =>
            {
                current = null;
                closed(this, e);
            };
            workspace.ReadersChanged += (s, e) => refresh(this, e);
            SelectedIndexChanged += OnSelected;
            RefreshReaders();
        }

        /// <summary>
        /// The reader whose card opens at start: the first one holding a card, or null.
        /// </summary>
        public string SelectStartReader()
        {
            if (Items.Count == 0)
            {
                return null;
            }
            current = (string)Items[0];
            listing = true;
            SelectedIndex = 0;
            listing = false;
            return current;
        }

        /// <summary>
        /// Lists the readers again, keeping the current one selected.
        /// </summary>
        public void RefreshReaders()
        {
            listing = true;
            Items.Clear();
            Items.AddRange(workspace.Readers());
            SelectedIndex = current == null ? -1 : Items.IndexOf(current);
            listing = false;
        }

        private void OnSelected(object sender, EventArgs e)
        {
            string reader = SelectedItem as string;
            if (listing || reader == null || reader == current)
            {
                return;
            }
            if (current != null)
            {
                closed(this, new NameChangedArgs(current));
            }
            current = reader;
            opened(this, new NameChangedArgs(reader));
        }
    }
}
