using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NotesToOffice365.Tests
{
    /// <summary>Drives the program's forms the way a user would, without a person at the screen.</summary>
    static class Ui
    {
        public static string Sample(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples", name);
        }

        public static string TempDir()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "n2o-tests", Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>A private field of a form, such as one of its controls.</summary>
        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                {
                    return (T)f.GetValue(o);
                }
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>Calls a private method, such as a button's click handler.</summary>
        public static object Call(object o, string name, params object[] args)
        {
            try
            {
                return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static void Click(Form form, string handler)
        {
            Call(form, handler, form, EventArgs.Empty);
        }

        /// <summary>
        /// Runs an action on this thread while a timer closes every message box that opens
        /// (on any thread) and records its caption and text; the action fails after a minute.
        /// </summary>
        public static List<string> Run(Action action, int seconds = 60)
        {
            List<string> messages = new List<string>();
            HashSet<Form> closing = new HashSet<Form>();
            DateTime end = DateTime.Now.AddSeconds(seconds);
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    bool box = f.GetType().Name == "MessageBoxForm";
                    if ((box || DateTime.Now > end && f.Modal) && closing.Add(f))
                    {
                        messages.Add(f.Text + ": " + MessageText(f));
                        f.BeginInvoke(new MethodInvoker(f.Close));
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            Assert.True(DateTime.Now < end, "timed out: " + string.Join(" | ", messages));
            return messages;
        }

        private static string MessageText(Form box)
        {
            FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return text == null ? "" : (string)text.GetValue(box);
        }

        /// <summary>Shows a dialog until it closes itself and returns its result.</summary>
        public static DialogResult ShowDialog(Form dialog, List<string> messages = null)
        {
            DialogResult result = DialogResult.None;
            List<string> shown = Run(() => result = dialog.ShowDialog());
            if (messages != null)
            {
                messages.AddRange(shown);
            }
            return result;
        }

        /// <summary>The main window with the databases added through its Add NSF handler.</summary>
        public static TelmeFen.MainForm MainWindow(params string[] files)
        {
            TelmeFen.MainForm form = new TelmeFen.MainForm();
            Call(form, "AddNSF", new object[] { files });
            return form;
        }

        public static TreeView Tree(TelmeFen.MainForm form)
        {
            return Get<TreeView>(form, "treeViewNSF");
        }

        /// <summary>The names of the entries of a PST (ZIP) file.</summary>
        public static List<string> Entries(string pst)
        {
            using (ZipArchive zip = ZipFile.OpenRead(pst))
            {
                return zip.Entries.Select(e => e.FullName).ToList();
            }
        }

        public static string Single(string folder, string pattern)
        {
            return Directory.GetFiles(folder, pattern, SearchOption.AllDirectories).Single();
        }
    }
}
