// Stand-in for the SDK's plug-in base class: the tree node, toolbar items and panels of a
// plug-in, and how the host drives it through IPlugin.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using libInterface;

namespace libSmartCard.UI
{
    /// <summary>
    /// A panel that a plug-in wants shown in the host's right-hand area.
    /// </summary>
    public class UserControlChangedArgs : EventArgs
    {
        public UserControlChangedArgs(UserControl control)
        {
            Control = control;
        }

        public UserControl Control { get; }
    }

    public abstract class PlugInPin : IPlugin
    {
        private readonly string myName;
        private readonly string myDescription;
        private readonly string myHelpDoc;
        private readonly string myInactive;
        private readonly string myImageKey;
        private TreeNode myInactiveNode;

        protected mL myLanguage;
        protected SmartCard myCard;
        protected VersionInformation v;
        protected TreeNode myTopNode;
        protected List<ToolStripItem> myItems = new List<ToolStripItem>();
        protected bool initialized;
        protected bool needsElevated;

        /// <summary>
        /// Raised with a panel for the host to show.
        /// </summary>
        public event EventHandler<UserControlChangedArgs> UserControlChanged;

        /// <summary>
        /// Raised with a status message for the host.
        /// </summary>
        public event EventHandler<StatusChangedArgs> StatusChanged;

        /// <param name="name">The plug-in's name and the key of its title text.</param>
        /// <param name="description">Key of the description text.</param>
        /// <param name="helpDoc">Key of the help file's name.</param>
        /// <param name="inactive">Key of the text shown on the inactive node.</param>
        /// <param name="id">The plug-in's number.</param>
        /// <param name="imageKey">Image key of the top node.</param>
        /// <param name="language">The plug-in's text table.</param>
        protected PlugInPin(string name, string description, string helpDoc, string inactive, int id, string imageKey, mL language)
        {
            myName = name;
            myDescription = description;
            myHelpDoc = helpDoc;
            myInactive = inactive;
            ID = id;
            myImageKey = imageKey;
            myLanguage = language;
        }

        public string Name
        {
            get { return myName; }
        }

        public int ID { get; }

        public string Description
        {
            get { return myLanguage.get(myDescription); }
        }

        public string HelpDoc
        {
            get { return myLanguage.get(myHelpDoc); }
        }

        public virtual Type getType()
        {
            return GetType();
        }

        /// <summary>
        /// Takes the card and its description; false when there is no card.
        /// </summary>
        public virtual bool Initialize(SmartCard s, VersionInformation ver)
        {
            myCard = s;
            v = ver;
            return s != null;
        }

        public abstract bool isCompatible();

        public abstract bool isInstalled();

        public abstract bool InstallApp();

        public abstract bool UnInstallApp();

        /// <summary>
        /// A new top node, titled and named after the plug-in, without children.
        /// </summary>
        protected void createStandardTopNode()
        {
            myTopNode = new TreeNode(myLanguage.get(myName)) { Name = myName, ImageKey = myImageKey, SelectedImageKey = myImageKey };
        }

        protected TreeNode addChildNode(string text, string name, string imageKey, string toolTip)
        {
            TreeNode node = new TreeNode(text) { Name = name, ImageKey = imageKey, SelectedImageKey = imageKey, ToolTipText = toolTip };
            myTopNode.Nodes.Add(node);
            return node;
        }

        protected bool isDirectChild(TreeNode t)
        {
            return t != null && myTopNode != null && t.Parent == myTopNode;
        }

        /// <summary>
        /// True when the selection is handled here: the inactive node has nothing to show.
        /// </summary>
        public virtual bool NodeSelected(TreeNode t)
        {
            return t != null && t == myInactiveNode;
        }

        protected void throwUserControlChanged(object sender, UserControlChangedArgs args)
        {
            UserControlChanged?.Invoke(sender, args);
        }

        protected void throwStatusChanged(object sender, StatusChangedArgs args)
        {
            StatusChanged?.Invoke(sender, args);
        }

        public mL getLanguage()
        {
            return myLanguage;
        }

        public void setLanguage(Languages l)
        {
            myLanguage.Language = l;
        }

        /// <summary>
        /// Puts the current language's texts back on the top node and the inactive node.
        /// </summary>
        public virtual void updateLanguage()
        {
            if (myTopNode != null)
            {
                myTopNode.Text = myLanguage.get(myName);
            }
            if (myInactiveNode != null)
            {
                myInactiveNode.Text = myLanguage.get(myName);
                myInactiveNode.ToolTipText = myLanguage.get(myInactive);
            }
        }

        bool IPlugin.A(SmartCard card, VersionInformation version)
        {
            return Initialize(card, version);
        }

        TreeNode IPlugin.H()
        {
            return myTopNode;
        }

        TreeNode IPlugin.g()
        {
            if (myInactiveNode == null)
            {
                myInactiveNode = new TreeNode(myLanguage.get(myName)) { Name = myName, ForeColor = Color.Gray, ImageKey = myImageKey, SelectedImageKey = myImageKey };
                updateLanguage();
            }
            return myInactiveNode;
        }

        void IPlugin.h()
        {
            myCard = null;
            v = null;
            myTopNode = null;
        }

        ToolStripItem[] IPlugin.G()
        {
            return myItems.ToArray();
        }

        void IPlugin.I()
        {
            updateLanguage();
        }

        /// <summary>
        /// The base plug-in has no use for the host's messages.
        /// </summary>
        void IPlugin.A(StatusChangedArgs args)
        {
        }
    }
}
