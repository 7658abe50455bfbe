/*
 * Shows a grid of entries from the plugin manager, each with an enabled or disabled icon, and lets
 * the user enable an entry, disable it, or open its help file. LoadItems rebuilds both the entry
 * list and the grid from the manager. It runs at construction, after each language change and
 * after every enable toggle. The toolbar buttons act on the selected row, which is found by
 * matching its id cell against the entry list. Editing builds an editor window and passes it to
 * the subscribers of openRequested, so it does nothing until a handler has been added.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace App.Records
{
    public class RecordGridControl : Explorer.BaseControl
    {
        private PluginManager pluginManager;
        /// <summary>
        /// Entries as last loaded from the manager; grid rows are built from this list, and a
        /// selected row is mapped back to it by id.
        /// </summary>
        private List<Explorer.FileEntry> entries = new List<Explorer.FileEntry>();
        private Explorer.FolderSettings folderSettings;
        /// <summary>
        /// These column keys equal the Name values given to the id, name, enabled and link columns
        /// in InitializeComponent, which is how the indexers below find those columns.
        /// </summary>
        private static string IdColumnName = Strings.StringTable.GetText449();
        private static string NameColumnName = Strings.StringTable.GetText403();
        private static string EnabledColumnName = Strings.StringTable.GetText408();
        private static string HrefColumnName = Strings.StringTable.GetText450();
        private System.ComponentModel.IContainer components;
        private DataGridView dataGridView;
        private System.Windows.Forms.Panel resourcesPanel;
        private System.Windows.Forms.Label resourcesLabel;
        private ToolStrip resourcesStrip;
        private ToolStripButton activateToolStripButton;
        private ToolStripButton deactivateToolStripButton;
        private ToolStripButton editToolStripButton;
        private DataGridViewTextBoxColumn nameColumn;
        private DataGridViewImageColumn imageColumn;
        private DataGridViewCheckBoxColumn enabledColumn;
        private DataGridViewTextBoxColumn idColumn;
        private DataGridViewTextBoxColumn issuerColumn;
        private DataGridViewTextBoxColumn cnColumn;
        private DataGridViewLinkColumn hrefColumn;
        private ImageList imageList;
        /// <summary>
        /// Receives each editor opened from the Edit button; it is changed only through
        /// AddOpenRequested and RemoveOpenRequested.
        /// </summary>
        private EventHandler<Explorer.EditorEventArgs> openRequested;
        /// <summary>
        /// InitializeComponent must run first, because LoadItems fills the grid and reads the image
        /// list it creates. The name, enabled and link columns still get values but are hidden.
        /// </summary>
        public RecordGridControl(PluginManager manager, Explorer.FolderSettings settings, A.ControlContext context) : base(context)
        {
            this.InitializeComponent();
            folderSettings = settings;
            context.SetLanguage(folderSettings.GetLanguage());
            pluginManager = manager;
            this.LoadItems();
            dataGridView.Columns[NameColumnName].Visible = false;
            dataGridView.Columns[EnabledColumnName].Visible = false;
            dataGridView.Columns[HrefColumnName].Visible = false;
            this.ApplyCulture(context.GetLanguage());
        }
        /// <summary>
        /// Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls
        /// cannot lose updates to the delegate.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddOpenRequested(EventHandler<Explorer.EditorEventArgs> handler)
        {
            openRequested += handler;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RemoveOpenRequested(EventHandler<Explorer.EditorEventArgs> handler)
        {
            openRequested -= handler;
        }
        /// <summary>
        /// Returns a new array, so callers cannot add to or remove from the list the grid is mapped
        /// against.
        /// </summary>
        public Explorer.FileEntry[] GetItems()
        {
            return entries.ToArray();
        }
        /// <summary>
        /// Clears first, so repeated calls such as the one from ApplyCulture do not duplicate rows.
        /// </summary>
        public void LoadItems()
        {
            dataGridView.Rows.Clear();
            entries.Clear();
            entries.AddRange(pluginManager.GetEntryStates());
            if (entries != null)
            {
                foreach (Explorer.FileEntry entry in entries)
                {
                    System.Drawing.Image image = null;
                    if (entry.IsEnabled())
                    {
                        image = imageList.Images[Strings.StringTable.GetText451()];
                    }
                    else
                    {
                        image = imageList.Images[Strings.StringTable.GetText452()];
                    }

                    // Values are positional and follow the column order: name, icon, enabled, id,
                    // then version in the issuer column, description in the cn column and help
                    // file in the link column.
                    dataGridView.Rows.Add(new object[]
                    {
                        entry.GetName(),
                        image,
                        entry.IsEnabled(),
                        entry.GetId(),
                        entry.GetVersion(),
                        entry.GetDescription(),
                        entry.GetHelpFile()
                    });
                }

                // Sorting by name after each reload keeps the row order independent of the order
                // the manager returns.
                dataGridView.Sort(nameColumn, System.ComponentModel.ListSortDirection.Ascending);
            }
        }
        /// <summary>
        /// Stores the language on the context, relabels the headers and buttons through it, then
        /// reloads the rows.
        /// </summary>
        public override void ApplyCulture(A.HostState state)
        {
            context.SetLanguage(state);
            resourcesLabel.Text = context.get(Strings.StringTable.GetText399());
            nameColumn.HeaderText = context.get(Strings.StringTable.GetText402());
            imageColumn.HeaderText = context.get(Strings.StringTable.GetText404());
            enabledColumn.HeaderText = context.get(Strings.StringTable.GetText407());
            idColumn.HeaderText = context.get(Strings.StringTable.GetText409());
            issuerColumn.HeaderText = context.get(Strings.StringTable.GetText411());
            cnColumn.HeaderText = context.get(Strings.StringTable.GetText413());
            hrefColumn.HeaderText = context.get(Strings.StringTable.GetText414());
            activateToolStripButton.Text = context.get(Strings.StringTable.GetText417());
            deactivateToolStripButton.Text = context.get(Strings.StringTable.GetText418());
            editToolStripButton.Text = context.get(Strings.StringTable.GetText415());
            this.LoadItems();
        }
        private void OnActivateClick(object sender, System.EventArgs args)
        {
            // Row 0 is the fallback when no single row is selected. The index is kept because
            // SetSelectedEnabled rebuilds every row. The sort key is the name, which the toggle
            // does not change, so the same position is selected again afterwards.
            int index = 0;
            if (dataGridView.SelectedRows.Count == 1)
            {
                index = dataGridView.SelectedRows[0].Index;
            }

            this.SetSelectedEnabled(true);
            dataGridView.Rows[index].Selected = true;
        }
        private void OnDeactivateClick(object sender, System.EventArgs args)
        {
            int index = 0;
            if (dataGridView.SelectedRows.Count == 1)
            {
                index = dataGridView.SelectedRows[0].Index;
            }

            this.SetSelectedEnabled(false);
            dataGridView.Rows[index].Selected = true;
        }
        /// <summary>
        /// Changes only the first entry whose id matches the selection, saves the whole array
        /// through the manager, then reloads. For example, with entries A, B and C and B selected,
        /// disabling saves A, B (disabled) and C, and the grid is rebuilt from the manager.
        /// </summary>
        private void SetSelectedEnabled(bool enabled)
        {
            Explorer.FileEntry selected = this.GetSelectedEntry();
            if (selected.GetId() == string.Empty)
            {
                return;
            }

            Explorer.FileEntry[] all = entries.ToArray();
            entries.Clear();
            int i = 0;
            for (i = 0; (i < all.Length); i++)
            {
                if (selected.GetId() == all[i].GetId())
                {
                    all[i].SetEnabled(enabled);
                    break;
                }
            }

            entries.AddRange(all);
            pluginManager.SaveEntries(all);
            this.LoadItems();
        }
        /// <summary>
        /// Matches the id cell value against the loaded entries. When not exactly one row is
        /// selected, or no id matches, it returns the type's default value.
        /// </summary>
        private Explorer.FileEntry GetSelectedEntry()
        {
            if (dataGridView.SelectedRows.Count != 1)
            {
                return default(Explorer.FileEntry);
            }

            string id = (string)dataGridView.SelectedRows[0].Cells[IdColumnName].Value;
            foreach (Explorer.FileEntry entry in entries)
            {
                if (entry.GetId() == id)
                {
                    return entry;
                }
            }

            return default(Explorer.FileEntry);
        }
        private void OnEditClick(object sender, System.EventArgs args)
        {
            Explorer.FileEntry entry = this.GetSelectedEntry();
            if (entry.GetId() == string.Empty)
            {
                return;
            }

            // No editor is built without a subscriber.
            if (openRequested != null)
            {
                // The editor title is the entry id followed by a fixed suffix from the string
                // table.
                Explorer.EditorForm editor = new Explorer.EditorForm(entry.GetId() + Strings.StringTable.GetText453(), this, context);
                editor.SetPanelHandler(openRequested);
                // The path is made by plain string concatenation, so the help folder has to end
                // with a separator for the file to be found; OnSelectionChanged builds the same path.
                editor.LoadFile(folderSettings.GetHelpFolder() + entry.GetHelpFile());
                openRequested(this, new Explorer.EditorEventArgs(editor));
            }
        }
        private void OnSelectionChanged(object sender, System.EventArgs args)
        {
            // All buttons start disabled, so they stay off when the selection is empty or
            // unmatched.
            activateToolStripButton.Enabled = false;
            deactivateToolStripButton.Enabled = false;
            editToolStripButton.Enabled = false;
            Explorer.FileEntry entry = this.GetSelectedEntry();
            if (entry.GetId() == string.Empty)
            {
                return;
            }

            // Exactly one of Activate and Deactivate is enabled, the one opposite to the current
            // state. Edit is offered only when the help file exists at the path that OnEditClick
            // loads.
            activateToolStripButton.Enabled = !entry.IsEnabled();
            deactivateToolStripButton.Enabled = entry.IsEnabled();
            editToolStripButton.Enabled = System.IO.File.Exists(folderSettings.GetHelpFolder() + entry.GetHelpFile());
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Controls are added grid first, then panel, then toolbar; WinForms docks them in reverse
        /// order, so the toolbar takes the top, the panel sits under it and the grid fills the
        /// rest. The image list keys set here are the ones LoadItems looks up. MultiSelect is off
        /// and selection covers full rows, so at most one row is selected.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle alternatingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle issuerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordGridControl));
            dataGridView = new DataGridView();
            nameColumn = new DataGridViewTextBoxColumn();
            imageColumn = new DataGridViewImageColumn();
            enabledColumn = new DataGridViewCheckBoxColumn();
            idColumn = new DataGridViewTextBoxColumn();
            issuerColumn = new DataGridViewTextBoxColumn();
            cnColumn = new DataGridViewTextBoxColumn();
            hrefColumn = new DataGridViewLinkColumn();
            resourcesPanel = new System.Windows.Forms.Panel();
            resourcesLabel = new System.Windows.Forms.Label();
            resourcesStrip = new ToolStrip();
            activateToolStripButton = new ToolStripButton();
            deactivateToolStripButton = new ToolStripButton();
            editToolStripButton = new ToolStripButton();
            imageList = new ImageList(components);
            ((System.ComponentModel.ISupportInitialize)(dataGridView)).BeginInit();
            resourcesPanel.SuspendLayout();
            resourcesStrip.SuspendLayout();
            SuspendLayout();
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            alternatingStyle.BackColor = System.Drawing.Color.BlanchedAlmond;
            dataGridView.AlternatingRowsDefaultCellStyle = alternatingStyle;
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            dataGridView.BackgroundColor = System.Drawing.Color.White;
            dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Sunken;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[]
            {
                nameColumn,
                imageColumn,
                enabledColumn,
                idColumn,
                issuerColumn,
                cnColumn,
                hrefColumn
            });
            dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView.Location = new System.Drawing.Point(0, 78);
            dataGridView.MultiSelect = false;
            dataGridView.Name = Strings.StringTable.GetText454();
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new System.Drawing.Size(707, 326);
            dataGridView.TabIndex = 3;
            dataGridView.SelectionChanged += new System.EventHandler(OnSelectionChanged);
            nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            nameColumn.HeaderText = Strings.StringTable.GetText403();
            nameColumn.MaxInputLength = 6;
            nameColumn.Name = Strings.StringTable.GetText403();
            nameColumn.Width = 72;
            imageColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            imageColumn.HeaderText = Strings.StringTable.GetText455();
            imageColumn.Name = Strings.StringTable.GetText455();
            imageColumn.ReadOnly = true;
            imageColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            imageColumn.Width = 51;
            enabledColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            enabledColumn.HeaderText = Strings.StringTable.GetText408();
            enabledColumn.Name = Strings.StringTable.GetText408();
            enabledColumn.Width = 70;
            idColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            idColumn.HeaderText = Strings.StringTable.GetText410();
            idColumn.Name = Strings.StringTable.GetText449();
            idColumn.ReadOnly = true;
            idColumn.Width = 60;
            issuerColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            issuerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
            issuerColumn.DefaultCellStyle = issuerStyle;
            issuerColumn.HeaderText = Strings.StringTable.GetText412();
            issuerColumn.Name = Strings.StringTable.GetText412();
            issuerColumn.ReadOnly = true;
            issuerColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            issuerColumn.Width = 48;
            cnColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            cnColumn.HeaderText = Strings.StringTable.GetText383();
            cnColumn.Name = Strings.StringTable.GetText383();
            cnColumn.ReadOnly = true;
            cnColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            hrefColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            hrefColumn.HeaderText = Strings.StringTable.GetText450();
            hrefColumn.Name = Strings.StringTable.GetText450();
            hrefColumn.ReadOnly = true;
            hrefColumn.TrackVisitedState = false;
            hrefColumn.Width = 39;
            resourcesPanel.BackColor = System.Drawing.SystemColors.ControlDark;
            resourcesPanel.Controls.Add(resourcesLabel);
            resourcesPanel.Dock = System.Windows.Forms.DockStyle.Top;
            resourcesPanel.Location = new System.Drawing.Point(0, 54);
            resourcesPanel.Name = Strings.StringTable.GetText399();
            resourcesPanel.Size = new System.Drawing.Size(707, 24);
            resourcesPanel.TabIndex = 4;
            resourcesLabel.AutoSize = true;
            resourcesLabel.BackColor = System.Drawing.Color.Transparent;
            resourcesLabel.ForeColor = System.Drawing.Color.White;
            resourcesLabel.Location = new System.Drawing.Point(5, 6);
            resourcesLabel.Name = Strings.StringTable.GetText456();
            resourcesLabel.Size = new System.Drawing.Size(93, 13);
            resourcesLabel.TabIndex = 0;
            resourcesLabel.Text = Strings.StringTable.GetText457();
            resourcesStrip.GripStyle = ToolStripGripStyle.Hidden;
            resourcesStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            resourcesStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                activateToolStripButton,
                deactivateToolStripButton,
                editToolStripButton
            });
            resourcesStrip.Location = new System.Drawing.Point(0, 0);
            resourcesStrip.Name = Strings.StringTable.GetText320();
            resourcesStrip.Size = new System.Drawing.Size(707, 54);
            resourcesStrip.TabIndex = 5;
            resourcesStrip.Text = Strings.StringTable.GetText320();
            activateToolStripButton.Image = (System.Drawing.Image)resources.GetObject(Strings.StringTable.GetText458());
            activateToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            activateToolStripButton.Name = Strings.StringTable.GetText417();
            activateToolStripButton.Size = new System.Drawing.Size(64, 51);
            activateToolStripButton.Text = Strings.StringTable.GetText298();
            activateToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
            activateToolStripButton.Click += new System.EventHandler(OnActivateClick);
            deactivateToolStripButton.Image = (System.Drawing.Image)resources.GetObject(Strings.StringTable.GetText459());
            deactivateToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            deactivateToolStripButton.Name = Strings.StringTable.GetText418();
            deactivateToolStripButton.Size = new System.Drawing.Size(76, 51);
            deactivateToolStripButton.Text = Strings.StringTable.GetText300();
            deactivateToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
            deactivateToolStripButton.Click += new System.EventHandler(OnDeactivateClick);
            editToolStripButton.Image = (System.Drawing.Image)resources.GetObject(Strings.StringTable.GetText460());
            editToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            editToolStripButton.Name = Strings.StringTable.GetText461();
            editToolStripButton.Size = new System.Drawing.Size(94, 51);
            editToolStripButton.Text = Strings.StringTable.GetText415();
            editToolStripButton.TextImageRelation = TextImageRelation.ImageAboveText;
            editToolStripButton.Click += new System.EventHandler(OnEditClick);
            imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject(Strings.StringTable.GetText462());
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            imageList.Images.SetKeyName(0, Strings.StringTable.GetText451());
            imageList.Images.SetKeyName(1, Strings.StringTable.GetText452());
            AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(dataGridView);
            Controls.Add(resourcesPanel);
            Controls.Add(resourcesStrip);
            Name = Strings.StringTable.GetText463();
            Size = new System.Drawing.Size(707, 404);
            ((System.ComponentModel.ISupportInitialize)(dataGridView)).EndInit();
            resourcesPanel.ResumeLayout(false);
            resourcesPanel.PerformLayout();
            resourcesStrip.ResumeLayout(false);
            resourcesStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
