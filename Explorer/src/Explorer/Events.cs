using System;
using System.Windows.Forms;

namespace Explorer
{
    /// <summary>
    /// Names a card by its reader.
    /// </summary>
    public class NameChangedArgs : EventArgs
    {
        private readonly string name;

        public NameChangedArgs(string name)
        {
            this.name = name;
        }

        public string GetName()
        {
            return name;
        }
    }

    /// <summary>
    /// The readers changed and their list wants refreshing.
    /// </summary>
    public class RefreshRequest : EventArgs
    {
    }

    /// <summary>
    /// A panel to show on the right.
    /// </summary>
    public class EditorEventArgs : EventArgs
    {
        public readonly UserControl Control;

        public EditorEventArgs(UserControl control)
        {
            Control = control;
        }
    }
}
