using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using A;

namespace Explorer
{
    /// <summary>
    /// A panel showing a help file. Closing it hands the panel back to its owner, or to the
    /// default panel when it has none.
    /// </summary>
    public class EditorForm : BaseControl
    {
        private readonly string title;
        private readonly BaseControl owner;
        private readonly Label titleLabel = new Label();
        private readonly RichTextBox text = new RichTextBox();
        private readonly Button closeButton = new Button();
        private EventHandler<EditorEventArgs> panelHandler;

        public EditorForm(string title, BaseControl owner, ControlContext context)
            : base(context)
        {
            this.title = title;
            this.owner = owner;
            titleLabel.Dock = DockStyle.Top;
            titleLabel.Font = new Font(Font, FontStyle.Bold);
            text.ReadOnly = true;
            text.Dock = DockStyle.Fill;
            closeButton.Dock = DockStyle.Bottom;
            closeButton.Click += (s, e) => panelHandler?.Invoke(this, owner == null ? null : new EditorEventArgs(owner));
            Controls.Add(text);
            Controls.Add(closeButton);
            Controls.Add(titleLabel);
            ApplyCulture(context.GetLanguage());
        }

        public EditorForm(string title, LabelTable labels)
            : this(title, null, labels)
        {
        }

        /// <summary>
        /// Sets who shows the next panel when this one closes.
        /// </summary>
        public void SetPanelHandler(EventHandler<EditorEventArgs> handler)
        {
            panelHandler = handler;
        }

        /// <summary>
        /// Loads the file: rich text by its extension, else plain text.
        /// </summary>
        public void LoadFile(string path)
        {
            if (Path.GetExtension(path).Equals(".rtf", StringComparison.OrdinalIgnoreCase))
            {
                text.Rtf = File.ReadAllText(path);
            }
            else
            {
                text.Text = File.ReadAllText(path);
            }
        }

        public override void ApplyCulture(HostState state)
        {
            base.ApplyCulture(state);
            titleLabel.Text = title;
            closeButton.Text = context.get("Close");
        }
    }
}
