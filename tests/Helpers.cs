using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Records;
using Explorer;
using libSmartCard;

namespace Tests
{
    internal static class Cards
    {
        /// <summary>
        /// Points the card stand-in at a fresh copy of the sample cards and returns its folder.
        /// </summary>
        public static string Fresh()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cards-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cards")))
            {
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            }
            Environment.SetEnvironmentVariable(SmartCard.FolderVariable, dir);
            return dir;
        }

        public const string Personal = "Virtual Reader 1";
        public const string ZCard = "Virtual Reader 2";
    }

    internal static class Private
    {
        /// <summary>
        /// A private field of the object, as the object's own code sees it.
        /// </summary>
        public static T Field<T>(this object o, string name)
        {
            for (System.Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null)
                {
                    return (T)f.GetValue(o);
                }
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }
    }

    internal static class Modal
    {
        /// <summary>
        /// Acts on the next form that opens, once the caller's modal loop shows it.
        /// </summary>
        public static void OnNext(Action<Form> act)
        {
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
                if (form != null)
                {
                    timer.Dispose();
                    act(form);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Answers the next message box, keeping its caption and texts.
        /// </summary>
        public static void Answer(DialogResult result, List<string> texts = null)
        {
            OnNext(f =>
            {
                texts?.Add(f.Text);
                texts?.AddRange(f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(x => x.FieldType == typeof(string)).Select(x => (string)x.GetValue(f)));
                f.DialogResult = result;
            });
        }

        /// <summary>
        /// Saves in the next file dialog under the given path.
        /// </summary>
        public static void SaveAs(string path, Action then = null)
        {
            OnNext(f =>
            {
                then?.Invoke();
                Controls(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Controls(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
            });
        }

        public static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in Controls(c))
                {
                    yield return inner;
                }
            }
        }
    }

    /// <summary>
    /// The started program, with fresh sample cards and no saved plug-in states.
    /// </summary>
    public class Host : IDisposable
    {
        public readonly string CardFolder;
        public readonly MainForm Form;

        public Host()
        {
            CardFolder = Cards.Fresh();
            File.Delete(PluginManager.SettingsFile);
            Form = new MainForm();
            Form.Show();
            Application.DoEvents();
        }

        public T Get<T>(string field)
        {
            return Form.Field<T>(field);
        }

        public void Click(string menuItem)
        {
            Get<ToolStripMenuItem>(menuItem).PerformClick();
            Application.DoEvents();
        }

        public TreeNode Root
        {
            get { return Get<TreeView>("treeView").Nodes[0]; }
        }

        public Control Panel
        {
            get { return Get<SplitContainer>("splitContainer").Panel2.Controls.Cast<Control>().SingleOrDefault(); }
        }

        public void Select(TreeNode node)
        {
            Get<TreeView>("treeView").SelectedNode = node;
            Application.DoEvents();
        }

        /// <summary>
        /// Waits for the program to take in a change of the card folder.
        /// </summary>
        public void Settle(Func<bool> done)
        {
            for (int i = 0; i < 50 && !done(); i++)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }
}
