/*
 * Finds plug-ins among the assemblies in the program's base folder, creates one instance of each,
 * and routes their panel and status events to the two handlers the host passes in. Enabled states
 * live in a dictionary keyed by plug-in name, loaded from plugins.xml at construction and replaced
 * by SaveEntries, which also rewrites the file. A plug-in with no stored state counts as enabled.
 * FindPlugin, GetPlugins and GetEntryStates read the list built by the constructor; the list never
 * changes afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using A;
using Explorer;
using libInterface;
using libSmartCard.UI;

namespace App.Records
{
    /// <summary>
    /// Loads the plug-ins found beside the program, passes their panels and status on, and keeps
    /// which of them are enabled.
    /// </summary>
    public class PluginManager
    {
        private readonly List<PlugInPin> plugins = new List<PlugInPin>();
        private readonly Dictionary<string, bool> enabled = new Dictionary<string, bool>();
        /// <summary>
        /// Kept so that SaveEntries can report the change through the same handler the plug-ins
        /// use.
        /// </summary>
        private readonly EventHandler<StatusChangedArgs> statusHandler;

        /// <summary>
        /// Where the enabled states are kept.
        /// </summary>
        public static string SettingsFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins.xml"); }
        }

        public PluginManager(EventHandler<EditorEventArgs> panelHandler, EventHandler<StatusChangedArgs> statusHandler)
        {
            this.statusHandler = statusHandler;
            // Every .dll in the folder is tried, including the program's own libraries; files that
            // cannot be loaded yield no types and are skipped.
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                foreach (Type type in PluginTypes(file))
                {
                    // Activator.CreateInstance needs a public parameterless constructor; if one
                    // throws, the exception leaves the PluginManager constructor.
                    PlugInPin plugin = (PlugInPin)Activator.CreateInstance(type);
                    // The plug-in's control is rewrapped as EditorEventArgs so the host gets a
                    // single event type for every panel it shows.
                    plugin.UserControlChanged += (s, e) => panelHandler(s, new EditorEventArgs(e.Control));
                    plugin.StatusChanged += (s, e) => statusHandler(s, e);
                    plugins.Add(plugin);
                }
            }
            if (File.Exists(SettingsFile))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(SettingsFile);
                foreach (XmlElement e in doc.SelectNodes("/plugins/plugin"))
                {
                    // Any value other than exactly "true" reads as disabled, and a later element
                    // with the same name overwrites an earlier one.
                    enabled[e.GetAttribute("name")] = e.GetAttribute("enabled") == "true";
                }
            }
        }

        private static IEnumerable<Type> PluginTypes(string file)
        {
            Type[] types;
            try
            {
                types = Assembly.LoadFrom(file).GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            catch (Exception)
            {
                // Any other failure, such as a file that is not a .NET assembly, contributes no
                // plug-ins.
                types = new Type[0];
            }
            // A type qualifies only if it is concrete, derives from PlugInPin, and carries
            // PluginAttribute directly rather than by inheritance.
            return types.Where(t => !t.IsAbstract && typeof(PlugInPin).IsAssignableFrom(t) && t.IsDefined(typeof(PluginAttribute), false));
        }

        public static IProvider FindProvider()
        {
            // Returns a new ExplorerProvider on every call; no plug-in is consulted.
            return new ExplorerProvider();
        }

        public IPlugin FindPlugin(string name)
        {
            return plugins.FirstOrDefault(p => p.Name == name);
        }

        public IPlugin[] GetPlugins()
        {
            return plugins.ToArray();
        }

        public bool IsPluginEnabled(IPlugin plugin)
        {
            // With no stored entry the result is true; with an entry it is the stored value. A
            // plugin that is not a PlugInPin makes the cast throw.
            return !enabled.TryGetValue(((PlugInPin)plugin).Name, out bool on) || on;
        }

        public void SetPluginEnabled(IPlugin plugin, bool on)
        {
            // This changes only the dictionary in memory; plugins.xml is written by SaveEntries.
            enabled[((PlugInPin)plugin).Name] = on;
        }

        /// <summary>
        /// Sets every plug-in's language.
        /// </summary>
        public void BroadcastStatus(HostState state)
        {
            foreach (PlugInPin plugin in plugins)
            {
                plugin.setLanguage((Languages)state);
            }
        }

        /// <summary>
        /// Offers the selected node to the plug-ins until one handles it.
        /// </summary>
        public void NotifyTreeNode(TreeNode node)
        {
            // Any stops at the first plug-in that returns true, so later plug-ins are not offered
            // the node; the result is discarded.
            plugins.Any(p => p.NodeSelected(node));
        }

        public FileEntry[] GetEntryStates()
        {
            // The version shown is that of the assembly the plug-in came from, and the enabled
            // flag follows the same default as IsPluginEnabled.
            return plugins.Select(p => new FileEntry(p.ID.ToString(), p.Name, IsPluginEnabled(p), p.GetType().Assembly.GetName().Version.ToString(), p.Description, p.HelpDoc)).ToArray();
        }

        /// <summary>
        /// Takes and keeps the enabled states, then tells the host that they changed.
        /// </summary>
        public void SaveEntries(FileEntry[] entries)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("plugins"));
            foreach (FileEntry entry in entries)
            {
                // Entries are matched by the plug-in's ID as text; entries matching no plug-in are
                // neither stored nor written. Plug-ins missing from the entries keep their
                // in-memory state but are left out of the file.
                PlugInPin plugin = plugins.FirstOrDefault(p => p.ID.ToString() == entry.GetId());
                if (plugin != null)
                {
                    enabled[plugin.Name] = entry.IsEnabled();
                    XmlElement e = doc.CreateElement("plugin");
                    e.SetAttribute("name", plugin.Name);
                    e.SetAttribute("enabled", entry.IsEnabled() ? "true" : "false");
                    doc.DocumentElement.AppendChild(e);
                }
            }
            // The whole file is replaced, so it holds only the entries matched above.
            doc.Save(SettingsFile);
            statusHandler(this, new StatusChangedArgs(StatusCode.PluginsChanged, null));
        }
    }
}
