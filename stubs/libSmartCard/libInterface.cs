// Stand-in for the plug-in interface of the host program's SDK (libInterface): what the host
// calls on a plug-in and the status messages passed between them.
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using libSmartCard;

namespace libInterface
{
    /// <summary>
    /// Marks a class that the host loads as a plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAttribute : Attribute
    {
    }

    public enum StatusCode
    {
        Message = 0,
        PluginsChanged = 21
    }

    /// <summary>
    /// A status message: its code (Fh) and named values (FI).
    /// </summary>
    public class StatusChangedArgs : EventArgs
    {
        public StatusChangedArgs(StatusCode code, NameValueCollection values)
        {
            Fh = code;
            FI = values ?? new NameValueCollection();
        }

        public StatusCode Fh { get; }
        public NameValueCollection FI { get; }

        /// <summary>
        /// A message carrying one named value.
        /// </summary>
        public static StatusChangedArgs B(string key, string value)
        {
            return new StatusChangedArgs(StatusCode.Message, new NameValueCollection { { key, value } });
        }
    }

    /// <summary>
    /// What the host calls on a plug-in.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>Sets the plug-in up on the opened card; false when it cannot work there.</summary>
        bool A(SmartCard card, VersionInformation version);
        /// <summary>The plug-in's tree node while it is active.</summary>
        TreeNode H();
        /// <summary>The node shown while it is inactive; always the same node.</summary>
        TreeNode g();
        /// <summary>Lets go of the card.</summary>
        void h();
        /// <summary>The plug-in's toolbar items.</summary>
        ToolStripItem[] G();
        /// <summary>Puts the current language's texts back on nodes and items.</summary>
        void I();
        /// <summary>A status message from the host.</summary>
        void A(StatusChangedArgs args);
    }
}
