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
        /// <summary>The address typed into every Office 365 sign-in dialog that opens during Run.</summary>
        public static string SignInAs = "ann@acme.com";

        /// <summary>A new folder of Office 365 mailboxes for the server stand-in; returns it.</summary>
        public static string Mailboxes()
        {
            string folder = TempDir();
            Environment.SetEnvironmentVariable("EWS_MAILBOX_DIR", folder);
            return folder;
        }

        /// <summary>Signs in through the sign-in dialog, as the program does.</summary>
        public static TelmeFen.Office365Login SignIn(string address)
        {
            TelmeFen.Office365Login login = new TelmeFen.Office365Login();
            SignInAs = address;
            Run(() => login.ShowDialog());
            return login;
        }

        /// <summary>The names of the files in a folder and its subfolders, relative to it, sorted.</summary>
        public static string[] Files(string folder)
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(f => f.Substring(folder.Length + 1)).OrderBy(f => f).ToArray();
        }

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
        /// Runs an action on this thread while a timer closes every message box (and every form
        /// of a type named in close) that opens on any thread, recording its caption and text.
        /// After the time given, open dialogs are closed too and "timed out" is recorded.
        /// </summary>
        public static List<string> Run(Action action, int seconds = 60, params string[] close)
        {
            List<string> messages = new List<string>();
            HashSet<Form> closing = new HashSet<Form>();
            DateTime end = DateTime.Now.AddSeconds(seconds);
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form[] forms;
                try
                {
                    forms = Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                    return; // a form opened on another thread meanwhile: look again at the next tick
                }
                foreach (Form f in forms)
                {
                    if (f is TelmeFen.Office365Login && closing.Add(f))
                    {
                        Get<TextBox>(f, "textBoxEmail").Text = SignInAs;
                        Get<TextBox>(f, "textBoxPassword").Text = "secret";
                        Click(f, "btnLogin_Click");
                    }
                    bool box = f.GetType().Name == "MessageBoxForm" || close.Contains(f.GetType().Name);
                    if ((box || DateTime.Now > end && f.Modal) && closing.Add(f))
                    {
                        messages.Add(box ? f.Text + ": " + MessageText(f) : "timed out");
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
            return messages;
        }

        private static string MessageText(Form box)
        {
            FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return text == null ? "" : (string)text.GetValue(box);
        }

        /// <summary>Shows a dialog until it closes itself and returns its result.</summary>
        public static DialogResult ShowDialog(Form dialog, List<string> messages = null, int seconds = 60)
        {
            DialogResult result = DialogResult.None;
            List<string> shown = Run(() => result = dialog.ShowDialog(), seconds);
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
            form.Show();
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
    
        /// <summary>Ticks a check box or radio button of a form.</summary>
        public static void Tick(Form form, string name, bool value = true)
        {
            ButtonBase box = Get<ButtonBase>(form, name);
            if (box is CheckBox)
            {
                ((CheckBox)box).Checked = value;
            }
            else
            {
                ((RadioButton)box).Checked = value;
            }
        }

        /// <summary>Clicks the main window's Export with Office 365 chosen, signing in as the address.</summary>
        public static List<string> ExportToOffice(TelmeFen.MainForm form, string address)
        {
            Tick(form, "radioButtonOffice365");
            SignInAs = address;
            return Export(form, TempDir());
        }

        /// <summary>Clicks the main window's Export with a destination; returns the messages shown.</summary>
        public static List<string> Export(TelmeFen.MainForm form, string destination, int seconds = 60)
        {
            Get<TextBox>(form, "textBoxDestination").Text = destination;
            return Run(() => Click(form, "btnExport_Click"), seconds);
        }
    }
}
