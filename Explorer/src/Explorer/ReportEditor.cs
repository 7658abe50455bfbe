/*
 * Shows a bold title above a two-column list of label and value rows. Labels are looked up by key
 * through the context, so they follow language changes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using A;

namespace Explorer
{
    /// <summary>
    /// A panel of rows of label and value.
    /// </summary>
    public class ReportEditor : BaseControl
    {
        private readonly string title;
        /// <summary>
        /// keys[i] is the label key of rows.Items[i]; the two lists grow together in AddRow.
        /// </summary>
        private readonly List<string> keys = new List<string>();
        private readonly Label titleLabel = new Label();
        private readonly ListView rows = new ListView();

        public ReportEditor(string title, LabelTable labels)
            : base(labels)
        {
            this.title = title;
            titleLabel.Dock = DockStyle.Top;
            titleLabel.Font = new Font(Font, FontStyle.Bold);
            rows.View = View.Details;
            rows.FullRowSelect = true;
            rows.Dock = DockStyle.Fill;
            rows.Columns.Add(string.Empty, 160);
            rows.Columns.Add(string.Empty, 360);
            Controls.Add(rows);
            Controls.Add(titleLabel);
            // At this point there are no rows yet, so only the title is looked up.
            ApplyCulture(labels.GetLanguage());
        }

        /// <summary>
        /// Adds a row; the label is a key of the label table.
        /// </summary>
        public void AddRow(string key, string value)
        {
            keys.Add(key);
            rows.Items.Add(new ListViewItem(new[] { context.get(key), value }));
        }

        public override void ApplyCulture(HostState state)
        {
            base.ApplyCulture(state);
            titleLabel.Text = context.get(title);
            for (int i = 0; i < keys.Count; i++)
            {
                // An item's Text is its first column, the label; the value column is left
                // untouched.
                rows.Items[i].Text = context.get(keys[i]);
            }
        }
    }
}
