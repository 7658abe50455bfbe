/*
 * A small fixed window, centred on screen and without a control box, showing one centred status
 * line.
 */
using System.Drawing;
using System.Windows.Forms;
using A;

namespace Explorer
{
    /// <summary>
    /// Shown while a card loads or an export is made.
    /// </summary>
    public class SplashForm : Form
    {
        private readonly Label status = new Label();

        public SplashForm(HostState state)
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 60);
            status.Dock = DockStyle.Fill;
            status.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(status);
            SetStatus(state);
        }

        public void SetStatus(HostState state)
        {
            // A new LabelTable is built for each call, so the text always matches the language
            // that was passed in.
            status.Text = new LabelTable(state).get("Loading...");
        }
    }
}
