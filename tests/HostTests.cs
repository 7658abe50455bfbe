/*
 * Drives the started main form through its menus, tree, reader selector and panels, and checks
 * what it shows. xUnit makes a new instance for each test, and Host's constructor copies the
 * sample cards, deletes the plug-in settings and shows the form, so each test starts from the same
 * state. The program picks up added or deleted card files only after a delay, so tests poll with
 * Settle until the tree or selector changes. Modal helpers are set up before the click or
 * selection that opens a dialog, because that call blocks in the dialog's modal loop until the
 * timer answers it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using App.Records;
using Explorer;
using libPersonal;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What the host does, each started from the menu or tree as a user starts it.
    /// </summary>
    public class HostTests : Host
    {
        private string[] SummaryRows()
        {
            // Selecting the root shows the card's report panel; each row becomes "first
            // column=second column" so a whole summary compares as one array.
            Select(Root);
            return ((ReportEditor)Panel).Field<ListView>("rows").Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text).ToArray();
        }

        private void Choose(string reader)
        {
            ((ToolbarExtension)Get<MenuStrip>("menuStrip").Items[1]).SelectedItem = reader;
            Application.DoEvents();
        }

        [Fact]
        public void StartOpensThePresentCardWithItsImagesAndReaderSelector()
        {
            // Single() also proves the plug-in is the only node under the card, and it has one
            // child for the certificate view.
            Assert.Equal(220, Get<ImageList>("imageList").Images.Count);
            Assert.IsType<ToolbarExtension>(Get<MenuStrip>("menuStrip").Items[1]);
            Assert.Equal(Cards.Personal, Root.Text);
            TreeNode plugin = Root.Nodes.Cast<TreeNode>().Single();
            Assert.Equal(new[] { "Zertifikate" }, plugin.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.True(Get<ToolStripMenuItem>("exportMenuItem").Enabled);
        }

        [Fact]
        public void RootNodeShowsTheCardSummary()
        {
            // The Personal card reports version 3, so its summary has the two extra rows that the
            // version 2 ZCard summary below lacks.
            Assert.Equal(new[] { "Text28=Virtual Reader 1", "Text29=3B DB 96 00 80 1F 03 00 31 C0 64 77 E3 03 00 82 90 00 C1", "Text30=Personal Card",
                                 "Text31=0815471100", "Text32=48210Text33", "Text34=80000Text33", "Text35=3Text191" }, SummaryRows());
        }

        [Fact]
        public void ChoosingAnotherReaderOpensItsCardWithoutMemoryRowsBelowVersion3()
        {
            Choose(Cards.ZCard);
            Assert.Equal(Cards.ZCard, Root.Text);
            Assert.Equal(new[] { "Text28=Virtual Reader 2", "Text29=3B 8F 80 01 80 4F 0C A0 00 00 03 06 03 00 01 00 00 00 00 6A", "Text30=ZCard 4.0",
                                 "Text31=4000123456", "Text35=2Text190" }, SummaryRows());

            // A card whose version cannot be read is closed again, and the error is shown.
            File.WriteAllText(Path.Combine(CardFolder, "reader3.xml"), File.ReadAllText(Path.Combine(CardFolder, "reader2.xml")).Replace(Cards.ZCard, "Virtual Reader 3").Replace("major=\"2\"", "major=\"2.0\""));
            // Settle waits until the selector lists three readers, so the new reader can be
            // chosen.
            Settle(() => ((ToolStripComboBox)Get<MenuStrip>("menuStrip").Items[1]).Items.Count == 3);
            // The error box opens inside Choose's modal loop, so the answer is set up first; the
            // list collects its caption and string fields so the error text can be found.
            List<string> message = new List<string>();
            Modal.Answer(DialogResult.OK, message);
            Choose("Virtual Reader 3");
            Assert.Contains("Text23", message);
            // After the failed open the tree falls back to the root with no card, export is off
            // and no document is held.
            Assert.Equal("Text52", Root.Text);
            Assert.Empty(Root.Nodes);
            Assert.False(Get<ToolStripMenuItem>("exportMenuItem").Enabled);
            Assert.Null(Get<Document>("document"));
        }

        [Fact]
        public void RemovingTheCardFileClosesTheCard()
        {
            File.Delete(Path.Combine(CardFolder, "reader1.xml"));
            // Settle tries at most 50 times with 100 ms pauses, about five seconds, before the
            // asserts run anyway.
            Settle(() => Root.Nodes.Count == 0);
            Assert.Empty(Root.Nodes);
            Assert.Equal("Text52", Root.Text);
            Assert.False(Get<ToolStripMenuItem>("exportMenuItem").Enabled);
            Assert.Null(Get<Document>("document"));
        }

        [Fact]
        public void RemovingAnotherCardKeepsTheOpenOne()
        {
            File.Delete(Path.Combine(CardFolder, "reader2.xml"));
            // Only the selector loses an entry; the open card and its single plug-in node stay.
            Settle(() => ((ToolStripComboBox)Get<MenuStrip>("menuStrip").Items[1]).Items.Count == 1);
            Assert.Equal(Cards.Personal, Root.Text);
            Assert.Single(Root.Nodes);
        }

        [Fact]
        public void ExportWritesTheSummaryAndRecordsAsXml()
        {
            string file = Path.GetTempFileName();
            // GetTempFileName creates the file; deleting it leaves only a free path for the save
            // dialog to write to.
            File.Delete(file);
            List<string> message = new List<string>();
            // The confirmation box is set up only once the save dialog is found, so it is in
            // Answer's list of forms already open and that timer catches only the box opened after
            // saving.
            Modal.SaveAs(file, () => Modal.Answer(DialogResult.OK, message));
            Click("exportMenuItem");
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            Assert.Equal(Cards.Personal, doc.SelectSingleNode("/Text3/Reader").InnerText);
            Assert.Equal("3.1", doc.SelectSingleNode("/Text3/Version").InnerText);
            Assert.Equal(new[] { "D2760000030C01", "A000000167455349474E" }, doc.SelectNodes("//Application/@AID").Cast<XmlNode>().Select(a => a.Value));
            // The confirmation text ends with the saved path.
            Assert.Contains(message, t => t != null && t.EndsWith(file));
        }

        [Fact]
        public void LanguageMenuSwitchesChecksAndPluginTexts()
        {
            // The node is taken before the switch, so the asserts show that existing nodes are
            // retitled in place.
            TreeNode plugin = Root.Nodes[0];
            Click("englishMenuItem");
            Assert.True(Get<ToolStripMenuItem>("englishMenuItem").Checked);
            Assert.False(Get<ToolStripMenuItem>("russianMenuItem").Checked);
            Assert.Equal("Personalisation", plugin.Text);
            Assert.Equal("Certificates", plugin.Nodes[0].Text);
            Assert.Equal("Certificates", Get<ToolStrip>("toolStrip").Items["Zertifikate"].Text);
            Assert.Equal("Text37", Get<ToolStripMenuItem>("fileMenuItem").Text);
            Click("russianMenuItem");
            // After Russian is chosen, the plug-in's child shows the German text again.
            Assert.True(Get<ToolStripMenuItem>("russianMenuItem").Checked);
            Assert.Equal("Zertifikate", plugin.Nodes[0].Text);
        }

        [Fact]
        public void ViewModeItemsStayExclusiveAndTheSettingFollows()
        {
            ToolStripMenuItem full = Get<ToolStripMenuItem>("fullViewMenuItem"), shortView = Get<ToolStripMenuItem>("shortViewMenuItem");
            Assert.True(Get<ToolStripMenuItem>("viewModeMenuItem").Available);
            Assert.True(full.Checked);
            // Checking one view item clears the other, and FolderSettings follows each click.
            Click("shortViewMenuItem");
            Assert.True(shortView.Checked);
            Assert.False(full.Checked);
            Assert.False(Get<FolderSettings>("settings").IsFullView());
            Click("fullViewMenuItem");
            Assert.False(shortView.Checked);
            Assert.True(Get<FolderSettings>("settings").IsFullView());
        }

        [Fact]
        public void PluginGridDeactivatesAndActivatesThePluginAndItsNode()
        {
            Click("pluginsMenuItem");
            RecordGridControl grid = (RecordGridControl)Panel;
            DataGridView rows = grid.Field<DataGridView>("dataGridView");
            // Row 0 of the plug-in grid is the plug-in; its number column reads 105.
            Assert.Equal("105", rows.Rows[0].Cells["Text449"].Value);
            rows.Rows[0].Selected = true;
            grid.Field<ToolStripButton>("deactivateToolStripButton").PerformClick();
            // Deactivating replaces the plug-in's node with its inactive node, which has no
            // children and shows the inactive tooltip.
            TreeNode inactive = Root.Nodes[0];
            Assert.Empty(inactive.Nodes);
            Assert.StartsWith("Plugin ist nicht aktiv", inactive.ToolTipText);
            // A new PluginManager reads the settings file, so this shows the off state was saved,
            // not only applied.
            PluginManager restarted = new PluginManager((s, e) => { }, (s, e) => { });
            Assert.False(restarted.IsPluginEnabled(restarted.FindPlugin("Personalisierung")));

            rows.Rows[0].Selected = true;
            grid.Field<ToolStripButton>("activateToolStripButton").PerformClick();
            // Activation builds a new active node instead of reusing the inactive one, and the
            // enabled state is written back.
            Assert.NotSame(inactive, Root.Nodes[0]);
            Assert.Equal("Zertifikate", Root.Nodes[0].Nodes[0].Text);
            Assert.Contains("enabled=\"true\"", File.ReadAllText(PluginManager.SettingsFile));
        }

        [Fact]
        public void PluginGridEditShowsTheHelpFileAndClosingReturnsToTheGrid()
        {
            Click("pluginsMenuItem");
            RecordGridControl grid = (RecordGridControl)Panel;
            grid.Field<DataGridView>("dataGridView").Rows[0].Selected = true;
            ToolStripButton edit = grid.Field<ToolStripButton>("editToolStripButton");
            Assert.True(edit.Enabled);
            // Edit shows the plug-in's help file in an editor panel; closing it brings back the
            // same grid instance.
            edit.PerformClick();
            EditorForm editor = (EditorForm)Panel;
            Assert.Contains("key slots", editor.Field<RichTextBox>("text").Text);
            editor.Field<Button>("closeButton").PerformClick();
            Assert.Same(grid, Panel);
        }

        [Fact]
        public void HelpMenuShowsTheProgramsHelpFile()
        {
            Assert.True(Get<ToolStripMenuItem>("reportMenuItem").Available);
            Click("reportMenuItem");
            EditorForm viewer = (EditorForm)Panel;
            Assert.Contains("Choose the card reader", viewer.Field<RichTextBox>("text").Text);
            viewer.Field<Button>("closeButton").PerformClick();
            // Nothing was shown before the help panel, so closing it leaves the right side empty.
            Assert.Null(Panel);
        }

        [Fact]
        public void ExitClosesTheProgram()
        {
            Click("exitMenuItem");
            // Exit may dispose the form or only hide it; either passes.
            Assert.True(Form.IsDisposed || !Form.Visible);
        }

        [Fact]
        public void IncompatibleCardShowsThePluginsInactiveNodeWithItsTooltip()
        {
            // The plug-in refuses the ZCard, so its node has no children and the tooltip is the
            // German pInactive text from the plug-in's own table.
            Choose(Cards.ZCard);
            TreeNode node = Root.Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Personalisierung", node.Name);
            Assert.Empty(node.Nodes);
            Assert.Equal(new mlPersonal(libSmartCard.UI.Languages.German).get("pInactive"), node.ToolTipText);

            // Switched on again while the card is open, the plug-in still refuses it and keeps its
            // inactive node.
            Click("pluginsMenuItem");
            RecordGridControl grid = (RecordGridControl)Panel;
            grid.Field<DataGridView>("dataGridView").Rows[0].Selected = true;
            // Activation sets the plug-in up again on the open ZCard; that fails again, and the
            // host keeps the same inactive node because IPlugin.g builds it only once.
            grid.Field<ToolStripButton>("activateToolStripButton").PerformClick();
            Assert.Same(node, Root.Nodes.Cast<TreeNode>().Single());
        }

        [Fact]
        public void SelectingThePluginsChildShowsTheCertificateView()
        {
            Select(Root.Nodes[0].Nodes[0]);
            ListView slots = ((ucPersonal)Panel).Field<ListView>("lvKeys");
            // The certificate view lists the card's two key slots in this order.
            Assert.Equal(new[] { "RSA Signature", "EC Authentication" }, slots.Items.Cast<ListViewItem>().Select(i => i.Text));
        }
    }
}
