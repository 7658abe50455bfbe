/*
 * Runs the main window: it loads settings from a provider found through PluginManager, opens
 * documents through a Workspace, and fills a tree with one node per plugin. The toolbar extension
 * raises the open, close and refresh events. OnDocumentOpened starts LoadDocument on a worker
 * thread and then shows the splash modally until OnWorkCompleted closes it. Calls that may come
 * from a worker thread check InvokeRequired and go through Invoke, so tree, toolbar and panel
 * changes happen on the UI thread. The fields document, settings, documentPath and rootNode are
 * shared across all handlers, and a language change flows from SetLanguage through ApplyLanguage
 * to the plugins and the provider.
 */
namespace Explorer
{
    using A;
    using a;
    using App.Records;
    using libInterface;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;

    public class MainForm : Form
    {
        private bool showToolbar;
        private Workspace workspace;
        /// <summary>
        /// Null when PluginManager.FindProvider finds none. LoadSettings then uses built-in
        /// defaults, and the provider-dependent menu items stay hidden.
        /// </summary>
        private IProvider provider;
        /// <summary>
        /// Set to null if construction fails. Every handler that uses it first checks for null.
        /// </summary>
        private PluginManager pluginManager;
        /// <summary>
        /// The single top tree node created in InitializeComponent and looked up by its key. Plugin
        /// nodes are its children.
        /// </summary>
        private TreeNode rootNode;
        /// <summary>
        /// Shared with the provider through SetSettings and passed to each plugin. Its Applications
        /// list is refilled each time a document is loaded.
        /// </summary>
        private FolderSettings settings;
        /// <summary>
        /// Assigned by LoadDocument on the worker thread. It is null while no document is open.
        /// </summary>
        private Document document;
        /// <summary>
        /// Cached summary panel. Opening or closing a document resets it to null, so the next
        /// ShowDocumentSummary builds it again with the new document's values.
        /// </summary>
        private ReportEditor reportEditor;
        private RecordGridControl recordGrid;
        private ToolbarExtension toolbarExtension;
        private IContainer components;
        private ListView listView;
        private DataSet dataSet;
        private TreeView treeView;
        private SplitContainer splitContainer;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileMenuItem;
        private ToolStripMenuItem toolsMenuItem;
        private StatusStrip statusStrip;
        private ToolStripMenuItem exitMenuItem;
        private ToolStripMenuItem optionsMenuItem;
        private ToolStripMenuItem pluginsMenuItem;
        private ImageList imageList;
        private ToolStripMenuItem exportMenuItem;
        private ToolStripMenuItem reportMenuItem;
        private SaveFileDialog saveFileDialog;
        private ToolStripMenuItem extraFormMenuItem;
        private ToolStripMenuItem serviceFormMenuItem;
        private ToolStripMenuItem viewModeMenuItem;
        private ToolStripMenuItem fullViewMenuItem;
        private ToolStripMenuItem shortViewMenuItem;
        private ToolStripSeparator fileSeparator;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButton;
        private ToolStripMenuItem languageMenuItem;
        private ToolStripMenuItem russianMenuItem;
        private ToolStripMenuItem englishMenuItem;
        /// <summary>
        /// Label lookup used for all visible texts. It starts in Russian until LoadSettings
        /// switches it to the saved language.
        /// </summary>
        private LabelTable labels = new LabelTable(HostState.Russia);
        /// <summary>
        /// The modal form shown while background work runs. CloseSplash replaces it after each
        /// close, so each ShowDialog gets a new form.
        /// </summary>
        private System.Windows.Forms.Form splashForm = new SplashForm(HostState.Russia);
        /// <summary>
        /// An empty string means no document is open. Export enabling and the root node's label
        /// both depend on it.
        /// </summary>
        private string documentPath = string.Empty;

        /// <summary>
        /// InitializeComponent must run first, because LoadSettings sets menu items and rootNode is
        /// taken from the tree it builds.
        /// </summary>
        public MainForm()
        {
            this.InitializeComponent();
            this.toolStrip.Visible = this.showToolbar;
            try
            {
                this.LoadSettings();
                // Finds the root by the same key InitializeComponent gave it as its Name.
                this.rootNode = this.treeView.Nodes[Strings.StringTable.GetText17()];
                this.workspace = new Workspace(true);
                // The handlers it receives check InvokeRequired, so the extension can raise these
                // events from any thread.
                this.toolbarExtension = new ToolbarExtension(this.workspace, new EventHandler<NameChangedArgs>(this.OnDocumentOpened), new EventHandler<NameChangedArgs>(this.OnDocumentClosed), new EventHandler<RefreshRequest>(this.OnRefreshRequested));
                // The menu strip holds file, tools and report at this point. Index 1 therefore
                // places the extension between the file and tools menus.
                this.menuStrip.Items.Insert(1, this.toolbarExtension);
                this.pluginManager = new PluginManager(new EventHandler<EditorEventArgs>(this.OnPanelChanged), new EventHandler<StatusChangedArgs>(this.OnStatusChanged));
            }
            catch (Exception exception)
            {
                // If any step fails, the pluginManager is dropped, so the plugin-based handlers
                // return without doing anything.
                System.Windows.Forms.MessageBox.Show(exception.Message, this.labels.get(Strings.StringTable.GetText18()), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                this.pluginManager = null;
            }
        }

        /// <summary>
        /// Fills settings from the provider, or from fixed defaults when there is none. It then
        /// adds folder and version data, hands the finished settings to the provider, sets menu
        /// visibility and applies the language.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                this.splashForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.provider = PluginManager.FindProvider();
                if (this.provider != null)
                {
                    if (this.provider.GetSplashForm() != null)
                    {
                        this.splashForm = this.provider.GetSplashForm();
                    }
                    this.settings = new FolderSettings(this.provider.GetTitle(), this.provider.GetMajorVersion(), this.provider.GetMinorVersion());
                    this.settings.SetLanguage(this.provider.GetDefaultLanguage());
                    this.settings.SetVersionType(this.provider.GetVersionType());
                    this.settings.SetFullView(this.provider.IsFullViewAtStart());
                    // The language menu appears only when the provider offers more than one language.
                    // The check marks follow the saved language.
                    if (this.provider.GetLanguages().Length > 1)
                    {
                        this.languageMenuItem.Visible = true;
                        this.russianMenuItem.Checked = this.settings.GetLanguage() == HostState.Russia;
                        this.englishMenuItem.Checked = !this.russianMenuItem.Checked;
                    }
                }
                else
                {
                    // Defaults used without a provider: major 0, minor 9, Russian, Type10 and
                    // short view.
                    this.settings = new FolderSettings(Strings.StringTable.GetText20(), 0, 9);
                    this.settings.SetLanguage(HostState.Russia);
                    this.settings.SetVersionType(VersionType.Type10);
                    this.settings.SetFullView(false);
                }
                // The help and data folders are taken relative to the directory of the entry
                // executable.
                FileInfo info = new FileInfo(Assembly.GetEntryAssembly().Location);
                // The folder name is wrapped in directory separators on both sides, so callers can
                // append a file name directly.
                this.settings.SetHelpFolder(info.DirectoryName + Path.DirectorySeparatorChar + Strings.StringTable.GetText21() + Path.DirectorySeparatorChar);
                this.settings.SetDataFolder(info.DirectoryName + Path.DirectorySeparatorChar + Strings.StringTable.GetText22() + Path.DirectorySeparatorChar);
                this.settings.SetVersionText(this.VersionText);
                // The library version is read from the assembly that defines Document, not from
                // this program's assembly.
                this.settings.SetLibraryMajor(Assembly.GetAssembly(typeof(Document)).GetName().Version.Major);
                this.settings.SetLibraryMinor(Assembly.GetAssembly(typeof(Document)).GetName().Version.Minor);

                if (this.provider != null)
                {
                    // This runs only after every settings field above is set, so the provider
                    // receives a complete object.
                    this.provider.SetSettings(this.settings);
                    this.Text = this.provider.GetTitle();
                    if (this.provider.GetDefaultPanel() != null)
                    {
                        // Shows the provider's start panel in the right half before any document
                        // is opened.
                        this.OnPanelChanged(this, new EditorEventArgs(this.provider.GetDefaultPanel()));
                    }
                    // Called only from the constructor, while documentPath still holds its empty
                    // initial value, so export starts disabled.
                    this.exportMenuItem.Enabled = this.documentPath != string.Empty;
                    // The report item is shown only if the provider's help file exists in the help
                    // folder when settings are loaded. OnReportClick checks this again before
                    // opening it.
                    this.reportMenuItem.Visible = File.Exists(this.settings.GetHelpFolder() + this.provider.GetHelpFile());
                    this.extraFormMenuItem.Visible = this.provider.GetExtraForm() != null;
                    this.optionsMenuItem.Visible = this.provider.GetOptionsForm() != null;
                    this.serviceFormMenuItem.Visible = this.provider.GetServiceForm() != null;
                }
                // The label table switches to the loaded language before ApplyLanguage reads texts
                // from it.
                this.labels.SetLanguage(this.settings.GetLanguage());
                this.ApplyLanguage();
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Builds the version of this program's assembly as text.
        /// </summary>
        public string VersionText
        {
            get
            {
                Assembly assembly = Assembly.GetAssembly(typeof(MainForm));
                return (assembly.GetName().Version.Major + Strings.StringTable.GetText19() + assembly.GetName().Version.Minor + Strings.StringTable.GetText19() + assembly.GetName().Version.Build + Strings.StringTable.GetText19() + assembly.GetName().Version.Revision);
            }
        }

        /// <summary>
        /// Dispatches on args.Fh. Code 20 rebuilds the one plugin node named in args.FI.
        /// PluginsChanged resyncs every root child with its plugin's enabled state. Codes 40 and 41
        /// show and close the splash. Any other code is passed to each plugin through
        /// plugin.A(args). Nothing happens while pluginManager is null.
        /// </summary>
        private void OnStatusChanged(object sender, StatusChangedArgs args)
        {
            if (this.pluginManager != null)
            {
                if (this.rootNode.Nodes != null)
                {
                    StatusCode code = args.Fh;
                    if (code == (StatusCode)20)
                    {
                        // The two values read from args.FI name the plugin node under the root and
                        // the child node to select inside it.
                        string pluginName = args.FI.Get(Strings.StringTable.GetText24());
                        string childName = args.FI.Get(Strings.StringTable.GetText25());
                        // The node is reinserted at the index it was removed from, so the tree
                        // order does not change. If plugin.A returns false, the plugin's inactive
                        // node plugin.g() takes its place; without a plugin the node is put back.
                        if (this.rootNode.Nodes.IndexOfKey(pluginName) >= 0)
                        {
                            int index = this.rootNode.Nodes.IndexOfKey(pluginName);
                            TreeNode removed = this.rootNode.Nodes[index];
                            this.rootNode.Nodes.RemoveAt(index);
                            IPlugin plugin = this.pluginManager.FindPlugin(pluginName);
                            if ((plugin != null) && plugin.A(this.document, this.settings))
                            {
                                this.rootNode.Nodes.Insert(index, plugin.H());
                            }
                            else
                            {
                                this.rootNode.Nodes.Insert(index, plugin != null ? plugin.g() : removed);
                            }
                            // Selection moves first to the rebuilt plugin node, then to the named
                            // child if that child exists. The selected node is then expanded.
                            this.treeView.SelectedNode = this.rootNode.Nodes[pluginName];
                            if (this.rootNode.Nodes[pluginName].Nodes[childName] != null)
                            {
                                this.treeView.SelectedNode = this.rootNode.Nodes[pluginName].Nodes[childName];
                            }
                            this.treeView.SelectedNode.Expand();
                        }
                    }
                    else if (code == StatusCode.PluginsChanged)
                    {
                        // Each node is removed and inserted again at the same position, so the
                        // count and the indexes stay stable while the loop walks them.
                        for (int i = 0; i < this.rootNode.Nodes.Count; i++)
                        {
                            string name = this.rootNode.Nodes[i].Name;
                            IPlugin plugin = this.pluginManager.FindPlugin(name);
                            // The position is looked up by key. With unique node names it equals
                            // i.
                            int position = this.rootNode.Nodes.IndexOfKey(name);
                            // A node that is the same reference as plugin.g() is refreshed only if
                            // the plugin is enabled, and stays if the plugin refuses the document.
                            // Any other node is swapped back to plugin.g() once the plugin is
                            // disabled.
                            if (plugin.g() == this.rootNode.Nodes[position])
                            {
                                if (this.pluginManager.IsPluginEnabled(plugin))
                                {
                                    this.rootNode.Nodes.RemoveAt(position);
                                    if (plugin.A(this.document, this.settings))
                                    {
                                        this.rootNode.Nodes.Insert(position, plugin.H());
                                    }
                                    else
                                    {
                                        this.rootNode.Nodes.Insert(position, plugin.g());
                                    }
                                }
                            }
                            else if (!this.pluginManager.IsPluginEnabled(plugin))
                            {
                                this.rootNode.Nodes.RemoveAt(position);
                                // plugin.h() is called after the node is removed and before g()
                                // takes its place.
                                plugin.h();
                                this.rootNode.Nodes.Insert(position, plugin.g());
                            }
                        }
                    }
                    else if (code == (StatusCode)40)
                    {
                        this.ShowSplash();
                    }
                    else if (code == (StatusCode)41)
                    {
                        this.CloseSplash();
                    }
                    else
                    {
                        // Codes not handled above are forwarded unchanged to each plugin.
                        foreach (IPlugin plugin in this.pluginManager.GetPlugins())
                        {
                            plugin.A(args);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marshals to the UI thread and then tears down all per-document state. The splash is
        /// closed first, because a failed load reaches this method while the splash is still
        /// showing.
        /// </summary>
        private void OnDocumentClosed(object sender, NameChangedArgs args)
        {
            if (this.InvokeRequired)
            {
                DocumentEventDelegate method = new DocumentEventDelegate(this.OnDocumentClosed);
                this.Invoke(method, new object[] { sender, args });
            }
            else
            {
                this.CloseSplash();
                this.reportEditor = null;
                // The applications list is replaced by a new empty list, not cleared in place.
                this.settings.Applications = new System.Collections.Generic.List<ApplicationRecord>();
                if (this.document != null)
                {
                    this.document.Disconnect();
                    this.document = null;
                }
                // ResetTree clears the plugin nodes and puts the default panel back.
                this.ResetTree();
                // The status message still carries the old path, so it must be sent before
                // documentPath is cleared on the next line.
                this.OnStatusChanged(this, StatusChangedArgs.B(Strings.StringTable.GetText26(), this.documentPath));
                this.documentPath = string.Empty;
                this.exportMenuItem.Enabled = false;
                this.settings.SetFullView(false);
                this.viewModeMenuItem.Visible = false;
            }
        }

        /// <summary>
        /// Runs RefreshReaders on the UI thread whichever thread raised the request.
        /// </summary>
        private void OnRefreshRequested(object sender, RefreshRequest args)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.toolbarExtension.RefreshReaders));
            }
            else
            {
                this.toolbarExtension.RefreshReaders();
            }
        }

        /// <summary>
        /// Clears the previous document's tree and data, then starts LoadDocument through the
        /// delegate's BeginInvoke. ShowSplash then blocks in a modal loop. That loop still handles
        /// the worker's Invoke calls from AddNode and AddToolbarItems, and it ends when
        /// OnWorkCompleted closes the splash.
        /// </summary>
        private void OnDocumentOpened(object sender, NameChangedArgs args)
        {
            if (this.InvokeRequired)
            {
                DocumentEventDelegate method = new DocumentEventDelegate(this.OnDocumentOpened);
                this.Invoke(method, new object[] { sender, args });
            }
            else
            {
                try
                {
                    // The name from the event is used as both the root text and the path given to
                    // Workspace.Open.
                    string reader = args.GetName();
                    this.rootNode.Text = reader;
                    this.documentPath = reader;
                    this.rootNode.Nodes.Clear();
                    this.treeView.SelectedNode = null;
                    this.settings.Applications.Clear();
                    this.reportEditor = null;
                    try
                    {
                        LoadWorkerDelegate worker = new LoadWorkerDelegate(this.LoadDocument);
                        worker.BeginInvoke(new AsyncCallback(this.OnWorkCompleted), null);
                        this.ShowSplash();
                    }
                    catch (Exception)
                    {
                        // If the worker cannot be started, the same teardown as a normal close is
                        // run.
                        this.OnDocumentClosed(sender, args);
                    }
                    // This runs after the splash closes, when the load has finished.
                    // OnTreeAfterSelect then sees the loaded document and shows its summary.
                    this.treeView.SelectedNode = this.rootNode;
                }
                finally
                {
                    // The finally block runs after loading. If loading failed, documentPath is
                    // empty again, so export is disabled.
                    this.exportMenuItem.Enabled = this.documentPath != string.Empty;
                    this.viewModeMenuItem.Visible = false;
                    this.settings.SetFullView(false);
                    // The view-mode menu appears only for documents that report view modes.
                    // Without a provider, it starts in full view.
                    if ((this.document != null) && this.document.HasViewModes)
                    {
                        this.viewModeMenuItem.Visible = true;
                        if (this.provider != null)
                        {
                            this.viewModeMenuItem.Visible = this.provider.CanChooseViewMode();
                            this.fullViewMenuItem.Checked = this.provider.IsFullViewAtStart();
                            this.shortViewMenuItem.Checked = !this.provider.IsFullViewAtStart();
                        }
                        else
                        {
                            this.fullViewMenuItem.Checked = true;
                            this.shortViewMenuItem.Checked = false;
                        }
                        // The stored mode follows the check mark chosen above.
                        this.settings.SetFullView(this.fullViewMenuItem.Checked);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the reader picked by the toolbar extension at start. If none is picked, it only
        /// rebuilds the splash in the current language, because the provider's splash from
        /// LoadSettings is not needed then.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs args)
        {
            string path = this.toolbarExtension.SelectStartReader();
            if (path != null)
            {
                this.OnDocumentOpened(this, new NameChangedArgs(path));
            }
            else if (this.labels != null)
            {
                this.splashForm = new SplashForm(this.labels.GetLanguage());
            }
            else
            {
                this.splashForm = new SplashForm(HostState.Russia);
            }
        }

        /// <summary>
        /// Sends the close status with an empty path, releases the workspace and disconnects the
        /// document. Errors are swallowed, so closing continues.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs args)
        {
            try
            {
                this.OnStatusChanged(this, StatusChangedArgs.B(Strings.StringTable.GetText26(), string.Empty));
                if (this.workspace != null)
                {
                    this.workspace.Release();
                }
                if (this.document != null)
                {
                    this.document.Disconnect();
                }
                this.CloseSplash();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Order matters: settings and labels change first, then plugins are told, then check marks
        /// are set, then the provider gets the updated settings, and finally ApplyLanguage relabels
        /// everything. Any language other than English checks the Russian item.
        /// </summary>
        private void SetLanguage(HostState state)
        {
            this.settings.SetLanguage(state);
            this.labels.SetLanguage(state);
            if (this.pluginManager != null)
            {
                this.pluginManager.BroadcastStatus(state);
            }
            if (state == HostState.English)
            {
                this.russianMenuItem.Checked = false;
                this.englishMenuItem.Checked = true;
            }
            else
            {
                this.russianMenuItem.Checked = true;
                this.englishMenuItem.Checked = false;
            }
            this.provider.SetSettings(this.settings);
            this.ApplyLanguage();
        }

        private void OnExitClick(object sender, EventArgs args)
        {
            this.Close();
        }

        /// <summary>
        /// Called from LoadDocument on the worker thread. Invoke waits until the UI thread has
        /// added the node.
        /// </summary>
        private void AddNode(TreeNode node)
        {
            if (this.InvokeRequired)
            {
                AddNodeDelegate method = new AddNodeDelegate(this.AddNode);
                this.Invoke(method, new object[] { node });
            }
            else
            {
                this.rootNode.Nodes.Add(node);
            }
        }

        /// <summary>
        /// A null array from a plugin is ignored. Otherwise the items are added on the UI thread.
        /// </summary>
        private void AddToolbarItems(ToolStripItem[] items)
        {
            if (items != null)
            {
                if (this.InvokeRequired)
                {
                    AddItemsDelegate method = new AddItemsDelegate(this.AddToolbarItems);
                    this.Invoke(method, new object[] { items });
                }
                else
                {
                    this.toolStrip.Items.AddRange(items);
                }
            }
        }

        /// <summary>
        /// Replaces the right panel's content with the control in args. With null args it falls
        /// back to the provider's default panel. For example, ResetTree without a provider passes
        /// null, nothing is re-raised, and the panel is just left empty.
        /// </summary>
        private void OnPanelChanged(object sender, EditorEventArgs args)
        {
            if (this.InvokeRequired)
            {
                PanelEventDelegate method = new PanelEventDelegate(this.OnPanelChanged);
                this.Invoke(method, new object[] { sender, args });
            }
            else
            {
                try
                {
                    this.splitContainer.Panel2.Controls.Clear();
                    if (args != null)
                    {
                        if (args.Control != null)
                        {
                            this.ShowControl(args.Control);
                        }
                    }
                    else if (this.provider != null)
                    {
                        this.OnPanelChanged(this, new EditorEventArgs(this.provider.GetDefaultPanel()));
                    }
                }
                catch (Exception exception)
                {
                    System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Checks the control's own thread affinity. Setting Parent adds the control to the right
        /// panel, where it fills the space and takes focus.
        /// </summary>
        private void ShowControl(UserControl control)
        {
            if (control != null)
            {
                if (control.InvokeRequired)
                {
                    ShowControlDelegate method = new ShowControlDelegate(this.ShowControl);
                    this.Invoke(method, new object[] { control });
                }
                else
                {
                    control.Parent = this.splitContainer.Panel2;
                    control.Dock = DockStyle.Fill;
                    control.Focus();
                }
            }
        }

        /// <summary>
        /// Every selection first empties the right panel. The root shows the provider's default
        /// panel when no document is open, or the document summary when one is. Every selected node
        /// is then handed to pluginManager.NotifyTreeNode.
        /// </summary>
        private void OnTreeAfterSelect(object sender, TreeViewEventArgs args)
        {
            try
            {
                this.splitContainer.Panel2.Controls.Clear();
                // Nodes are matched by Name, not by reference.
                if (args.Node.Name == this.rootNode.Name)
                {
                    if (this.document == null)
                    {
                        if (this.provider != null)
                        {
                            this.OnPanelChanged(this, new EditorEventArgs(this.provider.GetDefaultPanel()));
                        }
                    }
                    else
                    {
                        this.ShowDocumentSummary();
                    }
                }
                if (this.pluginManager != null)
                {
                    this.pluginManager.NotifyTreeNode(args.Node);
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        private void OnRussianClick(object sender, EventArgs args)
        {
            this.SetLanguage(HostState.Russia);
        }

        private void OnEnglishClick(object sender, EventArgs args)
        {
            this.SetLanguage(HostState.English);
        }

        /// <summary>
        /// Runs on a worker thread. It opens the document and collects both application lists into
        /// settings along with the card version. Each plugin then gets a node: g() by default, or
        /// H() plus its toolbar items when the plugin is enabled and plugin.A accepts the document.
        /// A plugin that refuses is disabled, keeps g(), and adds no toolbar items. A null node is
        /// skipped.
        /// </summary>
        private void LoadDocument()
        {
            try
            {
                if (this.document != null)
                {
                    this.document.Disconnect();
                }
                // The workspace opens whatever path OnDocumentOpened stored before starting this
                // worker.
                this.document = this.workspace.Open(this.documentPath);
                ApplicationRecord[] records = this.document.GetApplications();
                if (records != null)
                {
                    this.settings.Applications.AddRange(records);
                }
                records = this.document.GetKeySlotApplications();
                if (records != null)
                {
                    this.settings.Applications.AddRange(records);
                }
                // The card version is stored before plugins run, so plugin.A sees it in settings.
                this.settings.SetCardMajor(this.document.getMajorVersion());
                this.settings.SetCardMinor(this.document.getMinorVersion());
                if (this.pluginManager != null)
                {
                    IPlugin[] plugins = this.pluginManager.GetPlugins();
                    if (plugins != null)
                    {
                        foreach (IPlugin plugin in plugins)
                        {
                            TreeNode node = plugin.g();
                            if (this.pluginManager.IsPluginEnabled(plugin))
                            {
                                if (plugin.A(this.document, this.settings))
                                {
                                    node = plugin.H();
                                    this.AddToolbarItems(plugin.G());
                                }
                                else
                                {
                                    this.pluginManager.SetPluginEnabled(plugin, false);
                                }
                            }
                            if (node != null)
                            {
                                this.AddNode(node);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // On any failure the half-opened document is closed, which also clears the tree
                // and the path, and the error is shown on the UI thread.
                this.OnDocumentClosed(this, new NameChangedArgs(this.documentPath));
                this.Invoke(new MethodInvoker(() => System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand)));
            }
        }

        /// <summary>
        /// Builds the summary editor on first use and keeps it. Later calls only switch its
        /// culture, so changing the language does not rebuild the rows.
        /// </summary>
        private void ShowDocumentSummary()
        {
            try
            {
                if (this.document != null)
                {
                    if (this.reportEditor == null)
                    {
                        this.reportEditor = new ReportEditor(Strings.StringTable.GetText27(), new LabelTable(this.labels.GetLanguage()));
                        this.reportEditor.AddRow(Strings.StringTable.GetText28(), this.document.ReaderName);
                        this.reportEditor.AddRow(Strings.StringTable.GetText29(), this.document.ATR);
                        this.reportEditor.AddRow(Strings.StringTable.GetText30(), this.document.CardName);
                        this.reportEditor.AddRow(Strings.StringTable.GetText31(), this.document.SerialNumber);
                        // The two extra rows appear only when the major version is above 2. For
                        // example, version 2 shows four rows plus the version row.
                        if (this.document.getMajorVersion() > 2)
                        {
                            // Memory values are printed followed by the GetText33 suffix.
                            this.reportEditor.AddRow(Strings.StringTable.GetText32(), this.document.FreeMemory.ToString() + Strings.StringTable.GetText33());
                            this.reportEditor.AddRow(Strings.StringTable.GetText34(), this.document.TotalMemory.ToString() + Strings.StringTable.GetText33());
                        }
                        if (this.document.HasOsVersion())
                        {
                            // Joins the major and minor version with GetText19, for example 3 and 1
                            // become "3" + GetText19 + "1".
                            this.reportEditor.AddRow(Strings.StringTable.GetText35(), this.document.getMajorVersion().ToString() + Strings.StringTable.GetText19() + this.document.getMinorVersion().ToString());
                        }
                        else
                        {
                            this.reportEditor.AddRow(Strings.StringTable.GetText35(), Strings.StringTable.GetText36());
                        }
                    }
                    else
                    {
                        this.reportEditor.ApplyCulture(this.labels.GetLanguage());
                    }
                    this.OnPanelChanged(this, new EditorEventArgs(this.reportEditor));
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Relabels menus and the dialog from the label table. It then sets the UI culture, updates
        /// controls in the right panel, calls plugin.I() on each plugin and passes the language to
        /// the provider.
        /// </summary>
        private void ApplyLanguage()
        {
            this.fileMenuItem.Text = this.labels.get(Strings.StringTable.GetText37());
            this.languageMenuItem.Text = this.labels.get(Strings.StringTable.GetText38());
            this.russianMenuItem.Text = this.labels.get(Strings.StringTable.GetText39());
            this.englishMenuItem.Text = this.labels.get(Strings.StringTable.GetText40());
            this.viewModeMenuItem.Text = this.labels.get(Strings.StringTable.GetText41());
            this.fullViewMenuItem.Text = this.labels.get(Strings.StringTable.GetText42());
            this.shortViewMenuItem.Text = this.labels.get(Strings.StringTable.GetText43());
            this.exportMenuItem.Text = this.labels.get(Strings.StringTable.GetText44());
            this.exitMenuItem.Text = this.labels.get(Strings.StringTable.GetText45());
            this.toolsMenuItem.Text = this.labels.get(Strings.StringTable.GetText46());
            this.optionsMenuItem.Text = this.labels.get(Strings.StringTable.GetText47());
            this.pluginsMenuItem.Text = this.labels.get(Strings.StringTable.GetText48());
            this.extraFormMenuItem.Text = this.labels.get(Strings.StringTable.GetText49());
            this.serviceFormMenuItem.Text = this.labels.get(Strings.StringTable.GetText50());
            this.saveFileDialog.Title = this.labels.get(Strings.StringTable.GetText51());
            // The root node shows the placeholder label only when no document is open. Otherwise
            // it keeps the document name.
            if ((this.treeView.Nodes[Strings.StringTable.GetText17()] != null) && (this.documentPath == string.Empty))
            {
                this.treeView.Nodes[Strings.StringTable.GetText17()].Text = this.labels.get(Strings.StringTable.GetText52());
            }
            UICulture.Set(this.labels.GetLanguage());
            foreach (Control control in this.splitContainer.Panel2.Controls)
            {
                try
                {
                    // Walks up the base types until the base is Control. For example, a control of
                    // type D derived from X derived from BaseControl is found on the second step,
                    // then updated. Failures on any one control are ignored, so the others are
                    // still updated.
                    Type type = control.GetType();
                    while (type.BaseType != typeof(Control))
                    {
                        if (type.BaseType == typeof(BaseControl))
                        {
                            ((BaseControl)control).ApplyCulture(this.labels.GetLanguage());
                            break;
                        }
                        type = type.BaseType;
                    }
                }
                catch (Exception)
                {
                }
            }
            if (this.pluginManager != null)
            {
                foreach (IPlugin plugin in this.pluginManager.GetPlugins())
                {
                    plugin.I();
                }
            }
            if (this.provider != null)
            {
                this.provider.SetLanguage(this.labels.GetLanguage());
            }
        }

        /// <summary>
        /// Shows the provider's options form modally each time the item is clicked.
        /// </summary>
        private void OnOptionsClick(object sender, EventArgs args)
        {
            try
            {
                if (this.provider != null)
                {
                    System.Windows.Forms.Form form = this.provider.GetOptionsForm();
                    if (form != null)
                    {
                        form.ShowDialog();
                    }
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Returns the tree to its no-document state and shows the default panel. It checks the
        /// tree view's thread and re-runs itself through Invoke when called from a worker.
        /// </summary>
        private void ResetTree()
        {
            try
            {
                if (this.treeView.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(this.ResetTree));
                }
                else
                {
                    this.rootNode.Nodes.Clear();
                    this.treeView.SelectedNode = null;
                    if (this.labels != null)
                    {
                        this.rootNode.Text = this.labels.get(Strings.StringTable.GetText52());
                    }
                    if (this.provider != null)
                    {
                        this.OnPanelChanged(this, new EditorEventArgs(this.provider.GetDefaultPanel()));
                    }
                    else
                    {
                        this.OnPanelChanged(this, null);
                    }
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        private void OnPluginsClick(object sender, EventArgs args)
        {
            try
            {
                // A new grid is created on every click, and the previous one is disposed. It
                // reuses OnPanelChanged so it can open its own editors in the right panel.
                if (this.recordGrid != null)
                {
                    this.recordGrid.Dispose();
                }
                this.recordGrid = new RecordGridControl(this.pluginManager, this.settings, new LabelTable(this.labels.GetLanguage()));
                this.recordGrid.AddOpenRequested(new EventHandler<EditorEventArgs>(this.OnPanelChanged));
                // Clearing the tree selection means the grid is not paired with any node.
                this.treeView.SelectedNode = null;
                this.OnPanelChanged(this, new EditorEventArgs(this.recordGrid));
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Shows the splash modally, so the calling UI code waits here until CloseSplash closes it.
        /// Only a form of exactly type SplashForm gets the language status. A provider's own form
        /// is shown as it is.
        /// </summary>
        private void ShowSplash()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.ShowSplash));
            }
            else
            {
                HostState state = HostState.Russia;
                if (this.labels != null)
                {
                    state = this.labels.GetLanguage();
                }
                if (this.splashForm.GetType() == typeof(SplashForm))
                {
                    ((SplashForm)this.splashForm).SetStatus(state);
                }
                this.splashForm.ShowDialog();
            }
        }

        /// <summary>
        /// Runs BuildXml on a worker while the modal splash is shown. OnWorkCompleted closes the
        /// splash once the worker is done, so EndInvoke returns the finished result. A null result
        /// is reported as an error. An empty file name from AskFileName means the user cancelled,
        /// and nothing is written.
        /// </summary>
        private void OnExportClick(object sender, EventArgs args)
        {
            try
            {
                if (this.document != null)
                {
                    XmlBuildDelegate builder = new XmlBuildDelegate(this.BuildXml);
                    IAsyncResult ar = builder.BeginInvoke(new AsyncCallback(this.OnWorkCompleted), null);
                    this.ShowSplash();
                    XmlNode node = builder.EndInvoke(ar);
                    if (node == null)
                    {
                        System.Windows.Forms.MessageBox.Show(this.labels.get(Strings.StringTable.GetText53()), this.labels.get(Strings.StringTable.GetText54()), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        string filename = this.AskFileName(this.labels.get(Strings.StringTable.GetText55()));
                        if (filename != string.Empty)
                        {
                            // With a null encoding, XmlTextWriter writes UTF-8 and leaves out the
                            // encoding attribute.
                            XmlTextWriter writer = new XmlTextWriter(filename, null);
                            node.WriteTo(writer);
                            writer.Close();
                            System.Windows.Forms.MessageBox.Show(this.labels.get(Strings.StringTable.GetText56()) + Strings.StringTable.GetText57() + filename, this.labels.get(Strings.StringTable.GetText58()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Completion callback for both background jobs. It runs on the worker thread, and
        /// CloseSplash moves the close to the UI thread.
        /// </summary>
        private void OnWorkCompleted(IAsyncResult result)
        {
            this.CloseSplash();
        }

        private void CloseSplash()
        {
            if (this.splashForm != null)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(this.CloseSplash));
                }
                else
                {
                    // After the first close, the splash is always replaced by a new SplashForm in
                    // the current language. A form from the provider is only used until the first
                    // CloseSplash.
                    this.splashForm.Close();
                    if (this.labels != null)
                    {
                        this.splashForm = new SplashForm(this.labels.GetLanguage());
                    }
                    else
                    {
                        this.splashForm = new SplashForm(HostState.Russia);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null both when no document is open and when building fails. OnExportClick
        /// reports either case with the same message.
        /// </summary>
        private XmlNode BuildXml()
        {
            try
            {
                if (this.document != null)
                {
                    XmlDocument doc = new XmlDocument();
                    return new XmlExporter(this.document).Build(Strings.StringTable.GetText3(), doc);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Disposes the designer container before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, the root tree node keyed GetText17, the image keys and the menus
        /// in the order file, tools, report. It wires the click, load, closing and AfterSelect
        /// handlers. Language, view mode, options, extra form, service form and report items start
        /// hidden, and export starts disabled. LoadSettings and OnDocumentOpened change them later.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            TreeNode node = new TreeNode(string.Empty);
            ComponentResourceManager manager = new ComponentResourceManager(typeof(MainForm));
            this.listView = new ListView();
            this.dataSet = new DataSet();
            this.treeView = new TreeView();
            this.imageList = new ImageList(this.components);
            this.splitContainer = new SplitContainer();
            this.menuStrip = new MenuStrip();
            this.fileMenuItem = new ToolStripMenuItem();
            this.languageMenuItem = new ToolStripMenuItem();
            this.russianMenuItem = new ToolStripMenuItem();
            this.englishMenuItem = new ToolStripMenuItem();
            this.viewModeMenuItem = new ToolStripMenuItem();
            this.fullViewMenuItem = new ToolStripMenuItem();
            this.shortViewMenuItem = new ToolStripMenuItem();
            this.exportMenuItem = new ToolStripMenuItem();
            this.fileSeparator = new ToolStripSeparator();
            this.exitMenuItem = new ToolStripMenuItem();
            this.toolsMenuItem = new ToolStripMenuItem();
            this.optionsMenuItem = new ToolStripMenuItem();
            this.pluginsMenuItem = new ToolStripMenuItem();
            this.extraFormMenuItem = new ToolStripMenuItem();
            this.serviceFormMenuItem = new ToolStripMenuItem();
            this.reportMenuItem = new ToolStripMenuItem();
            this.statusStrip = new StatusStrip();
            this.saveFileDialog = new SaveFileDialog();
            this.toolStrip = new ToolStrip();
            this.toolStripButton = new ToolStripButton();
            this.dataSet.BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            base.SuspendLayout();
            this.listView.Location = new Point(0x1f8, 0x147);
            this.listView.Name = Strings.StringTable.GetText60();
            this.listView.Size = new Size(0x8e, 0x67);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.List;
            this.listView.Visible = false;
            this.dataSet.DataSetName = Strings.StringTable.GetText61();
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.imageList;
            this.treeView.ItemHeight = 20;
            this.treeView.Location = new Point(0, 0);
            this.treeView.Name = Strings.StringTable.GetText62();
            node.ForeColor = Color.Black;
            node.ImageKey = Strings.StringTable.GetText63();
            node.Name = Strings.StringTable.GetText17();
            node.SelectedImageKey = Strings.StringTable.GetText63();
            node.Text = string.Empty;
            this.treeView.Nodes.AddRange(new TreeNode[] { node });
            this.treeView.SelectedImageIndex = 0;
            this.treeView.ShowNodeToolTips = true;
            this.treeView.Size = new Size(0xbc, 0x15c);
            this.treeView.TabIndex = 6;
            this.treeView.AfterSelect += new TreeViewEventHandler(this.OnTreeAfterSelect);
            this.imageList.ImageStream = (ImageListStreamer) manager.GetObject(Strings.StringTable.GetText64());
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, Strings.StringTable.GetText65());
            this.imageList.Images.SetKeyName(1, Strings.StringTable.GetText66());
            this.imageList.Images.SetKeyName(2, Strings.StringTable.GetText67());
            this.imageList.Images.SetKeyName(3, Strings.StringTable.GetText68());
            this.imageList.Images.SetKeyName(4, Strings.StringTable.GetText69());
            this.imageList.Images.SetKeyName(5, Strings.StringTable.GetText70());
            this.imageList.Images.SetKeyName(6, Strings.StringTable.GetText71());
            this.imageList.Images.SetKeyName(7, Strings.StringTable.GetText72());
            this.imageList.Images.SetKeyName(8, Strings.StringTable.GetText73());
            this.imageList.Images.SetKeyName(9, Strings.StringTable.GetText74());
            this.imageList.Images.SetKeyName(10, Strings.StringTable.GetText75());
            this.imageList.Images.SetKeyName(11, Strings.StringTable.GetText76());
            this.imageList.Images.SetKeyName(12, Strings.StringTable.GetText77());
            this.imageList.Images.SetKeyName(13, Strings.StringTable.GetText78());
            this.imageList.Images.SetKeyName(14, Strings.StringTable.GetText79());
            this.imageList.Images.SetKeyName(15, Strings.StringTable.GetText80());
            this.imageList.Images.SetKeyName(0x10, Strings.StringTable.GetText81());
            this.imageList.Images.SetKeyName(0x11, Strings.StringTable.GetText82());
            this.imageList.Images.SetKeyName(0x12, Strings.StringTable.GetText83());
            this.imageList.Images.SetKeyName(0x13, Strings.StringTable.GetText84());
            this.imageList.Images.SetKeyName(20, Strings.StringTable.GetText85());
            this.imageList.Images.SetKeyName(0x15, Strings.StringTable.GetText86());
            this.imageList.Images.SetKeyName(0x16, Strings.StringTable.GetText87());
            this.imageList.Images.SetKeyName(0x17, Strings.StringTable.GetText88());
            this.imageList.Images.SetKeyName(0x18, Strings.StringTable.GetText89());
            this.imageList.Images.SetKeyName(0x19, Strings.StringTable.GetText90());
            this.imageList.Images.SetKeyName(0x1a, Strings.StringTable.GetText91());
            this.imageList.Images.SetKeyName(0x1b, Strings.StringTable.GetText92());
            this.imageList.Images.SetKeyName(0x1c, Strings.StringTable.GetText93());
            this.imageList.Images.SetKeyName(0x1d, Strings.StringTable.GetText94());
            this.imageList.Images.SetKeyName(30, Strings.StringTable.GetText95());
            this.imageList.Images.SetKeyName(0x1f, Strings.StringTable.GetText96());
            this.imageList.Images.SetKeyName(0x20, Strings.StringTable.GetText97());
            this.imageList.Images.SetKeyName(0x21, Strings.StringTable.GetText98());
            this.imageList.Images.SetKeyName(0x22, Strings.StringTable.GetText99());
            this.imageList.Images.SetKeyName(0x23, Strings.StringTable.GetText100());
            this.imageList.Images.SetKeyName(0x24, Strings.StringTable.GetText101());
            this.imageList.Images.SetKeyName(0x25, Strings.StringTable.GetText102());
            this.imageList.Images.SetKeyName(0x26, Strings.StringTable.GetText103());
            this.imageList.Images.SetKeyName(0x27, Strings.StringTable.GetText104());
            this.imageList.Images.SetKeyName(40, Strings.StringTable.GetText105());
            this.imageList.Images.SetKeyName(0x29, Strings.StringTable.GetText106());
            this.imageList.Images.SetKeyName(0x2a, Strings.StringTable.GetText107());
            this.imageList.Images.SetKeyName(0x2b, Strings.StringTable.GetText108());
            this.imageList.Images.SetKeyName(0x2c, Strings.StringTable.GetText109());
            this.imageList.Images.SetKeyName(0x2d, Strings.StringTable.GetText110());
            this.imageList.Images.SetKeyName(0x2e, Strings.StringTable.GetText111());
            this.imageList.Images.SetKeyName(0x2f, Strings.StringTable.GetText112());
            this.imageList.Images.SetKeyName(0x30, Strings.StringTable.GetText113());
            this.imageList.Images.SetKeyName(0x31, Strings.StringTable.GetText63());
            this.imageList.Images.SetKeyName(50, Strings.StringTable.GetText114());
            this.imageList.Images.SetKeyName(0x33, Strings.StringTable.GetText115());
            this.imageList.Images.SetKeyName(0x34, Strings.StringTable.GetText116());
            this.imageList.Images.SetKeyName(0x35, Strings.StringTable.GetText117());
            this.imageList.Images.SetKeyName(0x36, Strings.StringTable.GetText118());
            this.imageList.Images.SetKeyName(0x37, Strings.StringTable.GetText119());
            this.imageList.Images.SetKeyName(0x38, Strings.StringTable.GetText120());
            this.imageList.Images.SetKeyName(0x39, Strings.StringTable.GetText121());
            this.imageList.Images.SetKeyName(0x3a, Strings.StringTable.GetText122());
            this.imageList.Images.SetKeyName(0x3b, Strings.StringTable.GetText123());
            this.imageList.Images.SetKeyName(60, Strings.StringTable.GetText124());
            this.imageList.Images.SetKeyName(0x3d, Strings.StringTable.GetText125());
            this.imageList.Images.SetKeyName(0x3e, Strings.StringTable.GetText126());
            this.imageList.Images.SetKeyName(0x3f, Strings.StringTable.GetText127());
            this.imageList.Images.SetKeyName(0x40, Strings.StringTable.GetText128());
            this.imageList.Images.SetKeyName(0x41, Strings.StringTable.GetText129());
            this.imageList.Images.SetKeyName(0x42, Strings.StringTable.GetText130());
            this.imageList.Images.SetKeyName(0x43, Strings.StringTable.GetText131());
            this.imageList.Images.SetKeyName(0x44, Strings.StringTable.GetText132());
            this.imageList.Images.SetKeyName(0x45, Strings.StringTable.GetText133());
            this.imageList.Images.SetKeyName(70, Strings.StringTable.GetText134());
            this.imageList.Images.SetKeyName(0x47, Strings.StringTable.GetText135());
            this.imageList.Images.SetKeyName(0x48, Strings.StringTable.GetText136());
            this.imageList.Images.SetKeyName(0x49, Strings.StringTable.GetText137());
            this.imageList.Images.SetKeyName(0x4a, Strings.StringTable.GetText138());
            this.imageList.Images.SetKeyName(0x4b, Strings.StringTable.GetText139());
            this.imageList.Images.SetKeyName(0x4c, Strings.StringTable.GetText140());
            this.imageList.Images.SetKeyName(0x4d, Strings.StringTable.GetText141());
            this.imageList.Images.SetKeyName(0x4e, Strings.StringTable.GetText142());
            this.imageList.Images.SetKeyName(0x4f, Strings.StringTable.GetText143());
            this.imageList.Images.SetKeyName(80, Strings.StringTable.GetText144());
            this.imageList.Images.SetKeyName(0x51, Strings.StringTable.GetText145());
            this.imageList.Images.SetKeyName(0x52, Strings.StringTable.GetText146());
            this.imageList.Images.SetKeyName(0x53, Strings.StringTable.GetText147());
            this.imageList.Images.SetKeyName(0x54, Strings.StringTable.GetText148());
            this.imageList.Images.SetKeyName(0x55, Strings.StringTable.GetText149());
            this.imageList.Images.SetKeyName(0x56, Strings.StringTable.GetText150());
            this.imageList.Images.SetKeyName(0x57, Strings.StringTable.GetText151());
            this.imageList.Images.SetKeyName(0x58, Strings.StringTable.GetText152());
            this.imageList.Images.SetKeyName(0x59, Strings.StringTable.GetText153());
            this.imageList.Images.SetKeyName(90, Strings.StringTable.GetText154());
            this.imageList.Images.SetKeyName(0x5b, Strings.StringTable.GetText155());
            this.imageList.Images.SetKeyName(0x5c, Strings.StringTable.GetText156());
            this.imageList.Images.SetKeyName(0x5d, Strings.StringTable.GetText157());
            this.imageList.Images.SetKeyName(0x5e, Strings.StringTable.GetText158());
            this.imageList.Images.SetKeyName(0x5f, Strings.StringTable.GetText159());
            this.imageList.Images.SetKeyName(0x60, Strings.StringTable.GetText160());
            this.imageList.Images.SetKeyName(0x61, Strings.StringTable.GetText161());
            this.imageList.Images.SetKeyName(0x62, Strings.StringTable.GetText162());
            this.imageList.Images.SetKeyName(0x63, Strings.StringTable.GetText163());
            this.imageList.Images.SetKeyName(100, Strings.StringTable.GetText164());
            this.imageList.Images.SetKeyName(0x65, Strings.StringTable.GetText165());
            this.imageList.Images.SetKeyName(0x66, Strings.StringTable.GetText166());
            this.imageList.Images.SetKeyName(0x67, Strings.StringTable.GetText167());
            this.imageList.Images.SetKeyName(0x68, Strings.StringTable.GetText168());
            this.imageList.Images.SetKeyName(0x69, Strings.StringTable.GetText169());
            this.imageList.Images.SetKeyName(0x6a, Strings.StringTable.GetText170());
            this.imageList.Images.SetKeyName(0x6b, Strings.StringTable.GetText171());
            this.imageList.Images.SetKeyName(0x6c, Strings.StringTable.GetText172());
            this.imageList.Images.SetKeyName(0x6d, Strings.StringTable.GetText173());
            this.imageList.Images.SetKeyName(110, Strings.StringTable.GetText174());
            this.imageList.Images.SetKeyName(0x6f, Strings.StringTable.GetText175());
            this.imageList.Images.SetKeyName(0x70, Strings.StringTable.GetText176());
            this.imageList.Images.SetKeyName(0x71, Strings.StringTable.GetText177());
            this.imageList.Images.SetKeyName(0x72, Strings.StringTable.GetText178());
            this.imageList.Images.SetKeyName(0x73, Strings.StringTable.GetText179());
            this.imageList.Images.SetKeyName(0x74, Strings.StringTable.GetText180());
            this.imageList.Images.SetKeyName(0x75, Strings.StringTable.GetText181());
            this.imageList.Images.SetKeyName(0x76, Strings.StringTable.GetText182());
            this.imageList.Images.SetKeyName(0x77, Strings.StringTable.GetText183());
            this.imageList.Images.SetKeyName(120, Strings.StringTable.GetText184());
            this.imageList.Images.SetKeyName(0x79, Strings.StringTable.GetText185());
            this.imageList.Images.SetKeyName(0x7a, Strings.StringTable.GetText186());
            this.imageList.Images.SetKeyName(0x7b, Strings.StringTable.GetText187());
            this.imageList.Images.SetKeyName(0x7c, Strings.StringTable.GetText188());
            this.imageList.Images.SetKeyName(0x7d, Strings.StringTable.GetText189());
            this.imageList.Images.SetKeyName(0x7e, Strings.StringTable.GetText190());
            this.imageList.Images.SetKeyName(0x7f, Strings.StringTable.GetText191());
            this.imageList.Images.SetKeyName(0x80, Strings.StringTable.GetText192());
            this.imageList.Images.SetKeyName(0x81, Strings.StringTable.GetText193());
            this.imageList.Images.SetKeyName(130, Strings.StringTable.GetText194());
            this.imageList.Images.SetKeyName(0x83, Strings.StringTable.GetText195());
            this.imageList.Images.SetKeyName(0x84, Strings.StringTable.GetText196());
            this.imageList.Images.SetKeyName(0x85, Strings.StringTable.GetText197());
            this.imageList.Images.SetKeyName(0x86, Strings.StringTable.GetText198());
            this.imageList.Images.SetKeyName(0x87, Strings.StringTable.GetText199());
            this.imageList.Images.SetKeyName(0x88, Strings.StringTable.GetText200());
            this.imageList.Images.SetKeyName(0x89, Strings.StringTable.GetText201());
            this.imageList.Images.SetKeyName(0x8a, Strings.StringTable.GetText202());
            this.imageList.Images.SetKeyName(0x8b, Strings.StringTable.GetText203());
            this.imageList.Images.SetKeyName(140, Strings.StringTable.GetText204());
            this.imageList.Images.SetKeyName(0x8d, Strings.StringTable.GetText205());
            this.imageList.Images.SetKeyName(0x8e, Strings.StringTable.GetText206());
            this.imageList.Images.SetKeyName(0x8f, Strings.StringTable.GetText207());
            this.imageList.Images.SetKeyName(0x90, Strings.StringTable.GetText208());
            this.imageList.Images.SetKeyName(0x91, Strings.StringTable.GetText209());
            this.imageList.Images.SetKeyName(0x92, Strings.StringTable.GetText210());
            this.imageList.Images.SetKeyName(0x93, Strings.StringTable.GetText211());
            this.imageList.Images.SetKeyName(0x94, Strings.StringTable.GetText212());
            this.imageList.Images.SetKeyName(0x95, Strings.StringTable.GetText213());
            this.imageList.Images.SetKeyName(150, Strings.StringTable.GetText214());
            this.imageList.Images.SetKeyName(0x97, Strings.StringTable.GetText215());
            this.imageList.Images.SetKeyName(0x98, Strings.StringTable.GetText216());
            this.imageList.Images.SetKeyName(0x99, Strings.StringTable.GetText217());
            this.imageList.Images.SetKeyName(0x9a, Strings.StringTable.GetText218());
            this.imageList.Images.SetKeyName(0x9b, Strings.StringTable.GetText219());
            this.imageList.Images.SetKeyName(0x9c, Strings.StringTable.GetText220());
            this.imageList.Images.SetKeyName(0x9d, Strings.StringTable.GetText221());
            this.imageList.Images.SetKeyName(0x9e, Strings.StringTable.GetText222());
            this.imageList.Images.SetKeyName(0x9f, Strings.StringTable.GetText223());
            this.imageList.Images.SetKeyName(160, Strings.StringTable.GetText224());
            this.imageList.Images.SetKeyName(0xa1, Strings.StringTable.GetText225());
            this.imageList.Images.SetKeyName(0xa2, Strings.StringTable.GetText226());
            this.imageList.Images.SetKeyName(0xa3, Strings.StringTable.GetText227());
            this.imageList.Images.SetKeyName(0xa4, Strings.StringTable.GetText228());
            this.imageList.Images.SetKeyName(0xa5, Strings.StringTable.GetText229());
            this.imageList.Images.SetKeyName(0xa6, Strings.StringTable.GetText230());
            this.imageList.Images.SetKeyName(0xa7, Strings.StringTable.GetText231());
            this.imageList.Images.SetKeyName(0xa8, Strings.StringTable.GetText232());
            this.imageList.Images.SetKeyName(0xa9, Strings.StringTable.GetText233());
            this.imageList.Images.SetKeyName(170, Strings.StringTable.GetText234());
            this.imageList.Images.SetKeyName(0xab, Strings.StringTable.GetText235());
            this.imageList.Images.SetKeyName(0xac, Strings.StringTable.GetText236());
            this.imageList.Images.SetKeyName(0xad, Strings.StringTable.GetText237());
            this.imageList.Images.SetKeyName(0xae, Strings.StringTable.GetText238());
            this.imageList.Images.SetKeyName(0xaf, Strings.StringTable.GetText239());
            this.imageList.Images.SetKeyName(0xb0, Strings.StringTable.GetText240());
            this.imageList.Images.SetKeyName(0xb1, Strings.StringTable.GetText241());
            this.imageList.Images.SetKeyName(0xb2, Strings.StringTable.GetText242());
            this.imageList.Images.SetKeyName(0xb3, Strings.StringTable.GetText243());
            this.imageList.Images.SetKeyName(180, Strings.StringTable.GetText244());
            this.imageList.Images.SetKeyName(0xb5, Strings.StringTable.GetText245());
            this.imageList.Images.SetKeyName(0xb6, Strings.StringTable.GetText246());
            this.imageList.Images.SetKeyName(0xb7, Strings.StringTable.GetText247());
            this.imageList.Images.SetKeyName(0xb8, Strings.StringTable.GetText248());
            this.imageList.Images.SetKeyName(0xb9, Strings.StringTable.GetText249());
            this.imageList.Images.SetKeyName(0xba, Strings.StringTable.GetText250());
            this.imageList.Images.SetKeyName(0xbb, Strings.StringTable.GetText251());
            this.imageList.Images.SetKeyName(0xbc, Strings.StringTable.GetText252());
            this.imageList.Images.SetKeyName(0xbd, Strings.StringTable.GetText253());
            this.imageList.Images.SetKeyName(190, Strings.StringTable.GetText254());
            this.imageList.Images.SetKeyName(0xbf, Strings.StringTable.GetText255());
            this.imageList.Images.SetKeyName(0xc0, Strings.StringTable.GetText256());
            this.imageList.Images.SetKeyName(0xc1, Strings.StringTable.GetText257());
            this.imageList.Images.SetKeyName(0xc2, Strings.StringTable.GetText258());
            this.imageList.Images.SetKeyName(0xc3, Strings.StringTable.GetText259());
            this.imageList.Images.SetKeyName(0xc4, Strings.StringTable.GetText260());
            this.imageList.Images.SetKeyName(0xc5, Strings.StringTable.GetText261());
            this.imageList.Images.SetKeyName(0xc6, Strings.StringTable.GetText262());
            this.imageList.Images.SetKeyName(0xc7, Strings.StringTable.GetText263());
            this.imageList.Images.SetKeyName(200, Strings.StringTable.GetText264());
            this.imageList.Images.SetKeyName(0xc9, Strings.StringTable.GetText265());
            this.imageList.Images.SetKeyName(0xca, Strings.StringTable.GetText266());
            this.imageList.Images.SetKeyName(0xcb, Strings.StringTable.GetText267());
            this.imageList.Images.SetKeyName(0xcc, Strings.StringTable.GetText268());
            this.imageList.Images.SetKeyName(0xcd, Strings.StringTable.GetText269());
            this.imageList.Images.SetKeyName(0xce, Strings.StringTable.GetText270());
            this.imageList.Images.SetKeyName(0xcf, Strings.StringTable.GetText271());
            this.imageList.Images.SetKeyName(0xd0, Strings.StringTable.GetText272());
            this.imageList.Images.SetKeyName(0xd1, Strings.StringTable.GetText273());
            this.imageList.Images.SetKeyName(210, Strings.StringTable.GetText274());
            this.imageList.Images.SetKeyName(0xd3, Strings.StringTable.GetText275());
            this.imageList.Images.SetKeyName(0xd4, Strings.StringTable.GetText276());
            this.imageList.Images.SetKeyName(0xd5, Strings.StringTable.GetText277());
            this.imageList.Images.SetKeyName(0xd6, Strings.StringTable.GetText278());
            this.imageList.Images.SetKeyName(0xd7, Strings.StringTable.GetText279());
            this.imageList.Images.SetKeyName(0xd8, Strings.StringTable.GetText280());
            this.imageList.Images.SetKeyName(0xd9, Strings.StringTable.GetText281());
            this.imageList.Images.SetKeyName(0xda, Strings.StringTable.GetText282());
            this.imageList.Images.SetKeyName(0xdb, Strings.StringTable.GetText283());
            this.splitContainer.AllowDrop = true;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new Point(0, 0x4e);
            this.splitContainer.Name = Strings.StringTable.GetText284();
            this.splitContainer.Panel1.Controls.Add(this.treeView);
            this.splitContainer.Panel2.AllowDrop = true;
            this.splitContainer.Size = new Size(0x31b, 0x15c);
            this.splitContainer.SplitterDistance = 0xbc;
            this.splitContainer.TabIndex = 7;
            this.menuStrip.Items.AddRange(new ToolStripItem[] { this.fileMenuItem, this.toolsMenuItem, this.reportMenuItem });
            this.menuStrip.Location = new Point(0, 0);
            this.menuStrip.Name = Strings.StringTable.GetText285();
            this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip.Size = new Size(0x31b, 0x18);
            this.menuStrip.TabIndex = 9;
            this.menuStrip.Text = Strings.StringTable.GetText286();
            this.fileMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.languageMenuItem, this.viewModeMenuItem, this.exportMenuItem, this.fileSeparator, this.exitMenuItem });
            this.fileMenuItem.Name = Strings.StringTable.GetText37();
            this.fileMenuItem.Size = new Size(0x2e, 20);
            this.fileMenuItem.Text = Strings.StringTable.GetText287();
            this.languageMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.russianMenuItem, this.englishMenuItem });
            this.languageMenuItem.Image = (Image) manager.GetObject(Strings.StringTable.GetText288());
            this.languageMenuItem.Name = Strings.StringTable.GetText289();
            this.languageMenuItem.Size = new Size(0xd3, 0x16);
            this.languageMenuItem.Text = Strings.StringTable.GetText290();
            this.languageMenuItem.Visible = false;
            this.russianMenuItem.Name = Strings.StringTable.GetText291();
            this.russianMenuItem.Size = new Size(0x76, 0x16);
            this.russianMenuItem.Text = Strings.StringTable.GetText292();
            this.russianMenuItem.Click += new EventHandler(this.OnRussianClick);
            this.englishMenuItem.Name = Strings.StringTable.GetText293();
            this.englishMenuItem.Size = new Size(0x76, 0x16);
            this.englishMenuItem.Text = Strings.StringTable.GetText294();
            this.englishMenuItem.Click += new EventHandler(this.OnEnglishClick);
            this.viewModeMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.fullViewMenuItem, this.shortViewMenuItem });
            this.viewModeMenuItem.Image = (Image) manager.GetObject(Strings.StringTable.GetText295());
            this.viewModeMenuItem.Name = Strings.StringTable.GetText41();
            this.viewModeMenuItem.Size = new Size(0xd3, 0x16);
            this.viewModeMenuItem.Text = Strings.StringTable.GetText296();
            this.viewModeMenuItem.Visible = false;
            this.fullViewMenuItem.CheckOnClick = true;
            this.fullViewMenuItem.Name = Strings.StringTable.GetText297();
            this.fullViewMenuItem.Size = new Size(0x98, 0x16);
            this.fullViewMenuItem.Text = Strings.StringTable.GetText298();
            this.fullViewMenuItem.Click += new EventHandler(this.OnFullViewClick);
            this.shortViewMenuItem.CheckOnClick = true;
            this.shortViewMenuItem.Name = Strings.StringTable.GetText299();
            this.shortViewMenuItem.Size = new Size(0x98, 0x16);
            this.shortViewMenuItem.Text = Strings.StringTable.GetText300();
            this.shortViewMenuItem.Click += new EventHandler(this.OnShortViewClick);
            this.exportMenuItem.Enabled = false;
            this.exportMenuItem.Image = (Image) manager.GetObject(Strings.StringTable.GetText301());
            this.exportMenuItem.Name = Strings.StringTable.GetText44();
            this.exportMenuItem.Size = new Size(0xd3, 0x16);
            this.exportMenuItem.Text = Strings.StringTable.GetText302();
            this.exportMenuItem.Click += new EventHandler(this.OnExportClick);
            this.fileSeparator.Name = Strings.StringTable.GetText303();
            this.fileSeparator.Size = new Size(0xd0, 6);
            this.exitMenuItem.Name = Strings.StringTable.GetText45();
            this.exitMenuItem.Size = new Size(0xd3, 0x16);
            this.exitMenuItem.Text = Strings.StringTable.GetText304();
            this.exitMenuItem.Click += new EventHandler(this.OnExitClick);
            this.toolsMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.optionsMenuItem, this.pluginsMenuItem, this.extraFormMenuItem, this.serviceFormMenuItem });
            this.toolsMenuItem.Name = Strings.StringTable.GetText46();
            this.toolsMenuItem.Size = new Size(40, 20);
            this.toolsMenuItem.Text = Strings.StringTable.GetText305();
            this.optionsMenuItem.Image = (Image) manager.GetObject(Strings.StringTable.GetText306());
            this.optionsMenuItem.Name = Strings.StringTable.GetText307();
            this.optionsMenuItem.Size = new Size(0xc4, 0x16);
            this.optionsMenuItem.Text = Strings.StringTable.GetText308();
            this.optionsMenuItem.Visible = false;
            this.optionsMenuItem.Click += new EventHandler(this.OnOptionsClick);
            this.pluginsMenuItem.Name = Strings.StringTable.GetText48();
            this.pluginsMenuItem.Size = new Size(0xc4, 0x16);
            this.pluginsMenuItem.Text = Strings.StringTable.GetText309();
            this.pluginsMenuItem.Click += new EventHandler(this.OnPluginsClick);
            this.extraFormMenuItem.Image = (Image) manager.GetObject(Strings.StringTable.GetText310());
            this.extraFormMenuItem.Name = Strings.StringTable.GetText49();
            this.extraFormMenuItem.Size = new Size(0xc4, 0x16);
            this.extraFormMenuItem.Text = Strings.StringTable.GetText311();
            this.extraFormMenuItem.Visible = false;
            this.extraFormMenuItem.Click += new EventHandler(this.OnExtraFormClick);
            this.serviceFormMenuItem.Image = (Image) manager.GetObject(Strings.StringTable.GetText312());
            this.serviceFormMenuItem.Name = Strings.StringTable.GetText50();
            this.serviceFormMenuItem.Size = new Size(0xc4, 0x16);
            this.serviceFormMenuItem.Text = Strings.StringTable.GetText313();
            this.serviceFormMenuItem.Visible = false;
            this.serviceFormMenuItem.Click += new EventHandler(this.OnServiceFormClick);
            this.reportMenuItem.Name = Strings.StringTable.GetText59();
            this.reportMenuItem.Size = new Size(0x18, 20);
            this.reportMenuItem.Text = Strings.StringTable.GetText314();
            this.reportMenuItem.Visible = false;
            this.reportMenuItem.Click += new EventHandler(this.OnReportClick);
            this.statusStrip.Location = new Point(0, 0x1aa);
            this.statusStrip.Name = Strings.StringTable.GetText315();
            this.statusStrip.Size = new Size(0x31b, 0x16);
            this.statusStrip.TabIndex = 10;
            this.statusStrip.Text = Strings.StringTable.GetText315();
            this.saveFileDialog.DefaultExt = Strings.StringTable.GetText316();
            this.saveFileDialog.FileName = Strings.StringTable.GetText317();
            this.saveFileDialog.Filter = Strings.StringTable.GetText318();
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.toolStripButton });
            this.toolStrip.Location = new Point(0, 0x18);
            this.toolStrip.Name = Strings.StringTable.GetText319();
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new Size(0x31b, 0x36);
            this.toolStrip.TabIndex = 11;
            this.toolStrip.Text = Strings.StringTable.GetText320();
            this.toolStripButton.Image = (Image) manager.GetObject(Strings.StringTable.GetText321());
            this.toolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton.ImageTransparentColor = Color.Magenta;
            this.toolStripButton.Name = Strings.StringTable.GetText322();
            this.toolStripButton.Size = new Size(0x30, 0x33);
            this.toolStripButton.Text = Strings.StringTable.GetText323();
            this.toolStripButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            base.AllowDrop = true;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new Size(0x31b, 0x1c0);
            base.Controls.Add(this.splitContainer);
            base.Controls.Add(this.toolStrip);
            base.Controls.Add(this.statusStrip);
            base.Controls.Add(this.menuStrip);
            base.Controls.Add(this.listView);
            base.Icon = (Icon) manager.GetObject(Strings.StringTable.GetText324());
            base.MainMenuStrip = this.menuStrip;
            base.Name = Strings.StringTable.GetText325();
            this.Text = Strings.StringTable.GetText326();
            base.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            base.Load += new EventHandler(this.OnFormLoad);
            this.dataSet.EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Shows the provider's extra form modally each time the item is clicked.
        /// </summary>
        private void OnExtraFormClick(object sender, EventArgs args)
        {
            try
            {
                if (this.provider != null)
                {
                    System.Windows.Forms.Form form = this.provider.GetExtraForm();
                    if (form != null)
                    {
                        form.ShowDialog();
                    }
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Shows the provider's service form modally each time the item is clicked.
        /// </summary>
        private void OnServiceFormClick(object sender, EventArgs args)
        {
            try
            {
                if (this.provider != null)
                {
                    System.Windows.Forms.Form form = this.provider.GetServiceForm();
                    if (form != null)
                    {
                        form.ShowDialog();
                    }
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// CheckOnClick has already flipped the check mark before this runs, so Checked is the new
        /// value. For example, clicking a checked full view sets full view off and checks short
        /// view, which keeps the two items opposite.
        /// </summary>
        private void OnFullViewClick(object sender, EventArgs args)
        {
            this.settings.SetFullView(this.fullViewMenuItem.Checked);
            this.shortViewMenuItem.Checked = !this.fullViewMenuItem.Checked;
        }

        /// <summary>
        /// Returns an empty string when the dialog is not confirmed with OK. Callers treat that as
        /// a cancel.
        /// </summary>
        private string AskFileName(string title)
        {
            this.saveFileDialog.Title = title;
            if (this.saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return this.saveFileDialog.FileName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Opens the help file in an editor form placed in the right panel. The editor gets
        /// OnPanelChanged so it can switch panels itself.
        /// </summary>
        private void OnReportClick(object sender, EventArgs args)
        {
            try
            {
                if ((this.provider != null) && File.Exists(this.settings.GetHelpFolder() + this.provider.GetHelpFile()))
                {
                    EditorForm viewer = new EditorForm(this.labels.get(Strings.StringTable.GetText59()), this.labels);
                    viewer.SetPanelHandler(new EventHandler<EditorEventArgs>(this.OnPanelChanged));
                    viewer.LoadFile(this.settings.GetHelpFolder() + this.provider.GetHelpFile());
                    this.treeView.SelectedNode = null;
                    this.OnPanelChanged(this, new EditorEventArgs(viewer));
                }
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, Strings.StringTable.GetText23(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Mirrors OnFullViewClick. A checked short view stores full view as false and unchecks the
        /// full view item.
        /// </summary>
        private void OnShortViewClick(object sender, EventArgs args)
        {
            this.settings.SetFullView(!this.shortViewMenuItem.Checked);
            this.fullViewMenuItem.Checked = !this.shortViewMenuItem.Checked;
        }

        /// <summary>
        /// Signatures used to re-invoke these handlers on the UI thread through Invoke.
        /// </summary>
        private delegate void AddNodeDelegate(TreeNode node);

        private delegate void DocumentEventDelegate(object sender, NameChangedArgs args);

        private delegate void AddItemsDelegate(ToolStripItem[] items);

        /// <summary>
        /// Signature for LoadDocument, which is started through BeginInvoke.
        /// </summary>
        private delegate void LoadWorkerDelegate();

        private delegate void ShowControlDelegate(UserControl control);

        public delegate void PanelEventDelegate(object sender, EditorEventArgs args);

        /// <summary>
        /// Signature for BuildXml, which is run through BeginInvoke and EndInvoke to get its
        /// result.
        /// </summary>
        public delegate XmlNode XmlBuildDelegate();
    }
}
