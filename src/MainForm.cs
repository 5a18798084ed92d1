/*
 * Lets the user open Notes databases, shows each one as a tree of its views, lists the documents
 * of a selected view as MAPI items, and passes the opened paths, the same tree with its check
 * states and the form's options to the export dialogs. GenerateTree stores the file path in each
 * view node's Tag and the full view name in its Name, and AfterSelect reads both back to reopen
 * the database and view. A file's path is added to NSFFilePaths only when its root node is added
 * to the tree. One NotesSession, initialised in the constructor, serves tree building, listing and
 * the NSFUtility conversions. Bulk and impersonation exports read their accounts from a CSV file
 * and report through ShowResult.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Domino;
using MailsDaddy;

namespace TelmeFen
{
    /// <summary>
    /// The main window: Notes databases are added to the tree, their messages listed, and the
    /// export dialogs opened with the options chosen here.
    /// </summary>
    public partial class MainForm : Form
    {
        private NotesSession session = new NotesSession();
        private NSFUtility NSF;
        /// <summary>
        /// Paths in the order they were added, kept in step with the tree's root nodes; nothing
        /// filters duplicates, so adding a file twice gives two roots and two entries.
        /// </summary>
        private List<string> NSFFilePaths = new List<string>();
        TreeksLicensingLibrary2.EasyIntegration.TLLInterface tlli = new TreeksLicensingLibrary2.EasyIntegration.TLLInterface(TelmeFen.Properties.Resources.NotesToOffice365, "LICENSE_KEY_PLACEHOLDER");
        /// <summary>
        /// Views that are never shown or exported, and the parenthesised views shown as default
        /// folders; the export dialogs build their trees with the same lists.
        /// </summary>
        private string[] HiddenViews = { "Birthdays & Anniversaries", "Contacts E-Mail", "Adva_nced", @"Adva_nced\International MIME Settings", @"Adva_nced\Accounts", @"Adva_nced\Locations", @"Adva_nced\Certificates", @"Adva_nced\Connections", "By Category", "Groups" };
        /// <summary>
        /// Matching against both lists is whole-name equality through Contains on the array, so
        /// "($Inbox)\Old" is not a default view.
        /// </summary>
        private string[] DefaultViews = { "($Drafts)", "($Contacts)", "($Calendar)", "($JunkMail)", "($Inbox)", "($Trash)", "($Follow-Up)", "($All)", "($Journal)", "($Sent)", "($Alarms)", "($Meetings By Category)" };

        public MainForm()
        {
            InitializeComponent();
            // Index 1 of the unit list is the initial size unit; its text comes from the designer.
            comboBoxUnit.SelectedIndex = 1;
            // Initialize must run before NSFUtility is built on the session and before any
            // GetDatabase call.
            session.Initialize("");
            NSF = new NSFUtility(session);
        }

        /// <summary>Demo mode: no licence, or a demo one.</summary>
        private bool Demo
        {
            // A missing licence counts as demo; the flag is passed to every export dialog.
            get { return tlli.MyLicense == null || tlli.MyLicense.IsDemo; }
        }

        private string Option
        {
            // Checked in the order selected, contacts, calendars; if none of those radio buttons
            // is checked the result is "all".
            get { return radioButtonSelected.Checked ? "selected" : radioButtonContacts.Checked ? "contacts" : radioButtonCalendars.Checked ? "calendars" : "all"; }
        }

        private void btnAddNSF_Click(object sender, EventArgs e)
        {
            if (openFileDialogNSF.ShowDialog() == DialogResult.OK)
            {
                AddNSF(openFileDialogNSF.FileNames);
            }
        }

        /// <summary>
        /// Each file is opened on its own, so one failure shows its message and the loop goes on
        /// with the remaining files.
        /// </summary>
        private void AddNSF(string[] files)
        {
            foreach (string file in files)
            {
                NSFTreeNode node = GenerateTree(file);
                if (node == null)
                {
                    MessageBox.Show("Unable To Open NSF Database!", "Failed To Open NSF Database", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    treeViewNSF.Nodes.Add(node);
                    // The path is appended right after its root node, so root i and path i refer
                    // to the same file.
                    NSFFilePaths.Add(file);
                }
            }
        }

        /// <summary>
        /// Builds a file's tree as the export dialogs do: the file name as root (no Tag), the
        /// default folders, a "Folders" group with the user folders nested by their backslash
        /// paths, and a "To do's" group. A view node has Text "Title (count)", Name = view name,
        /// Tag = file path and the item kind as ToolTipText. Null when the file can't be opened.
        /// </summary>
        private NSFTreeNode GenerateTree(string NSFFilePath)
        {
            NotesDatabase db = session.GetDatabase("", NSFFilePath, false);
            // A null database is the only case treated as unopenable here.
            if (db == null)
            {
                return null;
            }
            string file = Path.GetFileNameWithoutExtension(NSFFilePath);
            // Case-sensitive: "names" anywhere in the file name, e.g. "mynames", gives Contacts;
            // only the exact name "notebook" gives Note; any other file gives null.
            string kind = file.Contains("names") ? "Contacts" : file == "notebook" ? "Note" : null;
            NSFTreeNode root = new NSFTreeNode(Path.GetFileName(NSFFilePath)) { Title = Path.GetFileName(NSFFilePath) };
            NSFTreeNode user = new NSFTreeNode("Folders") { Title = "Folders" };
            NSFTreeNode todos = new NSFTreeNode("To do's") { Title = "To do's" };
            // Hidden views are dropped by exact name before any grouping, so they appear nowhere
            // in the tree.
            List<NotesView> views = ((object[])db.Views).Cast<NotesView>().Where(v => !HiddenViews.Contains(v.Name)).ToList();
            // Default folders are added in the database's view order, not in the order of
            // DefaultViews.
            foreach (NotesView v in views.Where(v => DefaultViews.Contains(v.Name)))
            {
                // Precedence: Contacts (file kind or view name), then Calendar, then Task for "To
                // do's" or "Alarms", then the file kind, else Message; e.g. "($Inbox)" in notebook
                // gives Note, "($Calendar)" there gives Calendar.
                string tip = kind == "Contacts" || v.Name.Contains("Contacts") ? "Contacts" : v.Name.Contains("Calendar") ? "Calendar" : v.Name.Contains("To do's") || v.Name.Contains("Alarms") ? "Task" : kind ?? "Message";
                root.Nodes.Add(ViewNode(v, Clean(v.Name), tip, NSFFilePath));
            }
            // User folders are the views whose names contain no "(" anywhere.
            List<NotesView> userViews = views.Where(v => v.Name.IndexOf("(") == -1).ToList();
            // The order set by NotesViewComparer matters, because deeper levels can attach only
            // under nodes already added.
            userViews.Sort(new NotesViewComparer());
            foreach (NotesView v in userViews)
            {
                string tip = kind == "Contacts" || v.Name.Contains("Contacts") ? "Contacts" : v.IsCalendar ? "Calendar" : kind ?? (v.Name.Contains("To do's") ? "Task" : "Message");
                string[] folders = v.Name.Split('\\');
                NSFTreeNode parent = user;
                // Only the first path segment gets a group node when absent; intermediate levels
                // are never created here.
                if (folders.Length > 1 && Find(user.Nodes, folders[0]) == null)
                {
                    user.Nodes.Add(new NSFTreeNode(folders[0]) { Title = folders[0] });
                }
                for (int i = 0; i < folders.Length - 1; i++)
                {
                    // Descends one segment at a time by title and stays put when a level is
                    // missing; for "A\B\C", C goes under a node titled B only if one was already
                    // added under A, otherwise straight under A.
                    parent = Find(parent.Nodes, folders[i]) ?? parent;
                }
                // Nested views take their last segment with "/" turned into "-"; single-segment
                // names go through Clean.
                parent.Nodes.Add(ViewNode(v, folders.Length > 1 ? folders[folders.Length - 1].Replace("/", "-") : Clean(v.Name), tip, NSFFilePath));
            }
            // Parenthesised, non-default views whose names contain "To do's" fill the To do's
            // group.
            foreach (NotesView v in views.Where(v => v.Name.IndexOf("(") != -1 && !DefaultViews.Contains(v.Name) && v.Name.Contains("To do's")))
            {
                // Only the text between the first and second backslash of the cleaned name becomes
                // the title, e.g. "(To do's\Active)" gives "Active".
                todos.Nodes.Add(ViewNode(v, Clean(v.Name).Split('\\')[1], "Task", NSFFilePath));
            }
            // Both groups are added after the default folders, even when they have no children.
            root.Nodes.Add(user);
            root.Nodes.Add(todos);
            return root;
        }

        /// <summary>"($Inbox)" gives "Inbox"; a "/" becomes "-".</summary>
        private string Clean(string viewName)
        {
            // Every "(", ")" and "$" is removed wherever it occurs, not only around the name.
            return viewName.Replace("(", "").Replace(")", "").Replace("$", "").Replace("/", "-");
        }

        private NSFTreeNode ViewNode(NotesView view, string title, string tip, string NSFFilePath)
        {
            // EntryCount is read once here, so the count in the text shows the state at build
            // time; Name keeps the full view name for GetView.
            return new NSFTreeNode(title + " (" + view.EntryCount + ")") { Title = title, Name = view.Name, Tag = NSFFilePath, ToolTipText = tip };
        }

        /// <summary>The first node whose title is the name, or null.</summary>
        private NSFTreeNode Find(TreeNodeCollection Nodes, string Name)
        {
            // Exact, case-sensitive title match; the cast requires every node in the collection to
            // be an NSFTreeNode.
            return Nodes.Cast<NSFTreeNode>().FirstOrDefault(n => n.Title == Name);
        }

        private void treeViewNSF_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Each child raises AfterCheck in turn, so all descendants follow.
            foreach (TreeNode child in e.Node.Nodes)
            {
                child.Checked = e.Node.Checked;
            }
        }

        private void treeViewNSF_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Cleared first, so selecting a root or group node, which has no Tag, leaves the list
            // empty.
            listViewMessages.Items.Clear();
            NSFTreeNode Node = (NSFTreeNode)e.Node;
            if (Node.Tag != null)
            {
                // The database is reopened by path on every selection and the view fetched by its
                // full name.
                NotesViewEntryCollection entries = session.GetDatabase("", Node.Tag.ToString()).GetView(Node.Name).AllEntries;
                // Notes entry collections are 1-based, so i runs from 1 to Count inclusive.
                for (int i = 1; i <= entries.Count; i++)
                {
                    NotesDocument doc = entries.GetNthEntry(i).Document;
                    MapiMessage message;
                    // The converter is chosen in this order: full path containing "names" gives
                    // contact, node text containing "Calendar" gives calendar, path containing
                    // "notebook" gives note, view name containing "To do's" gives task, anything
                    // else gives message.
                    if (Node.Tag.ToString().Contains("names"))
                    {
                        message = NSF.ToMapiContact(doc);
                    }
                    else if (Node.Text.Contains("Calendar"))
                    {
                        message = NSF.ToMapiCalendar(doc);
                    }
                    else if (Node.Tag.ToString().Contains("notebook"))
                    {
                        message = NSF.ToMapiNote(doc);
                    }
                    else if (Node.Name.Contains("To do's"))
                    {
                        message = NSF.ToMapiTask(doc);
                    }
                    else
                    {
                        message = NSF.ToMapiMessage(doc);
                    }
                    // Columns are sender, subject and delivery time; the converted MapiMessage
                    // stays in Tag for export.
                    ListViewItem row = new ListViewItem(new[] { message.SenderName, message.Subject, message.DeliveryTime.ToString() });
                    row.Tag = message;
                    listViewMessages.Items.Add(row);
                }
            }
        }

        private void btnExportSelected_Click(object sender, EventArgs e)
        {
            // Only the highlighted rows are exported, taken from their Tag in the list's selection
            // order.
            List<MapiMessage> messages = listViewMessages.SelectedItems.Cast<ListViewItem>().Select(row => (MapiMessage)row.Tag).ToList();
            new ExportSelected(messages).ShowDialog();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxDestination.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Checks run in order: no files, then a PST target with no destination, then the PST
            // or Office 365 path.
            if (NSFFilePaths.Count == 0)
            {
                MessageBox.Show("Please Add NSF Files To Export!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (radioButtonPst.Checked && textBoxDestination.Text == "")
            {
                MessageBox.Show("Please Select A Destination Path To Export!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (radioButtonPst.Checked)
            {
                new ExportProgress(NSFFilePaths, treeViewNSF, textBoxDestination.Text, Option, textBoxFolderName.Text, "pst", checkBoxSplit.Checked, numericUpDownSize.Value, comboBoxUnit.Text, checkBoxSinglePst.Checked, Demo, checkBoxDateFilter.Checked, dateTimePickerFrom.Value.Date, dateTimePickerTo.Value.Date, checkBoxExcludeAll.Checked, checkBoxLogs.Checked).ShowDialog();
            }
            else
            {
                Office365Login login = new Office365Login();
                if (login.ShowDialog() == DialogResult.OK)
                {
                    // Office exports keep their DrabeVo folder on the desktop when no destination is chosen.
                    string path = textBoxDestination.Text != "" ? textBoxDestination.Text : Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    // The calendars option uses the constructor taking a primary-mailbox flag and
                    // no split settings; the others pass "separate" or "primary" together with the
                    // split options.
                    if (Option == "calendars")
                    {
                        new ExportProgress(login.Client, NSFFilePaths, treeViewNSF, path, Option, textBoxFolderName.Text, "office365", radioButtonPrimary.Checked, Demo, checkBoxDateFilter.Checked, dateTimePickerFrom.Value.Date, dateTimePickerTo.Value.Date, checkBoxExcludeAll.Checked, checkBoxLogs.Checked).ShowDialog();
                    }
                    else
                    {
                        new ExportProgress(login.Client, NSFFilePaths, treeViewNSF, path, Option, textBoxFolderName.Text, "office365", radioButtonSeparate.Checked ? "separate" : "primary", checkBoxSplit.Checked, numericUpDownSize.Value, comboBoxUnit.Text, checkBoxSinglePst.Checked, Demo, checkBoxDateFilter.Checked, dateTimePickerFrom.Value.Date, dateTimePickerTo.Value.Date, checkBoxExcludeAll.Checked, checkBoxLogs.Checked).ShowDialog();
                    }
                }
            }
        }

        /// <summary>The non-empty lines of a CSV file, split at commas, each padded to count fields.</summary>
        private List<string[]> ReadCsv(string file, int count)
        {
            // Fields are trimmed, padded with empty strings and cut to count; with count 3,
            // "a.nsf, user" gives ["a.nsf", "user", ""]. Whitespace-only lines are skipped and
            // there is no quoting, so a comma always splits.
            return File.ReadAllLines(file).Where(line => line.Trim() != "").Select(line => line.Split(',').Select(f => f.Trim()).Concat(Enumerable.Repeat("", count)).Take(count).ToArray()).ToList();
        }

        private void btnBulkExport_Click(object sender, EventArgs e)
        {
            if (openFileDialogCsv.ShowDialog() == DialogResult.OK)
            {
                // Column order is file, username, password.
                List<Account> accounts = ReadCsv(openFileDialogCsv.FileName, 3).Select(f => new Account { File = f[0], Username = f[1], Password = f[2] }).ToList();
                StartBulkExport export = new StartBulkExport(accounts, Demo, radioButtonPrimary.Checked, checkBoxExcludeAll.Checked, textBoxFolderName.Text, checkBoxDateFilter.Checked, dateTimePickerFrom.Value.Date, dateTimePickerTo.Value.Date, checkBoxLogs.Checked, checkBoxCalendarPrimary.Checked, radioButtonCalendars.Checked);
                ShowResult(export.ShowDialog(), export.Count, export.Error);
            }
        }

        private void btnImpersonation_Click(object sender, EventArgs e)
        {
            Office365Login login = new Office365Login();
            // The CSV is asked for only after a successful login; cancelling either dialog ends
            // without export.
            if (login.ShowDialog() == DialogResult.OK && openFileDialogCsv.ShowDialog() == DialogResult.OK)
            {
                List<IMPAccount> accounts = ReadCsv(openFileDialogCsv.FileName, 2).Select(f => new IMPAccount { File = f[0], Username = f[1] }).ToList();
                StartIMPExport export = new StartIMPExport(login.Client, accounts, Demo, radioButtonPrimary.Checked, checkBoxExcludeAll.Checked, textBoxFolderName.Text, checkBoxDateFilter.Checked, dateTimePickerFrom.Value.Date, dateTimePickerTo.Value.Date, checkBoxLogs.Checked, checkBoxCalendarPrimary.Checked, radioButtonCalendars.Checked);
                ShowResult(export.ShowDialog(), export.Count, export.Error);
            }
        }

        /// <summary>
        /// Abort shows nothing, OK reports the count, and any other result shows the failure with
        /// the dialog's error text.
        /// </summary>
        private void ShowResult(DialogResult result, int count, string error)
        {
            if (result == DialogResult.OK)
            {
                MessageBox.Show(count + " Account(s) Exported Successfully.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (result != DialogResult.Abort)
            {
                MessageBox.Show("Export Failed! " + error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Swaps to the hover pair of blue background and white text.
        /// </summary>
        private void Button_MouseEnter(object sender, EventArgs e)
        {
            ((Button)sender).BackColor = Color.FromArgb(67, 130, 197);
            ((Button)sender).ForeColor = Color.White;
        }

        /// <summary>
        /// Restores white background and blue text, reversing Button_MouseEnter.
        /// </summary>
        private void Button_MouseLeave(object sender, EventArgs e)
        {
            ((Button)sender).BackColor = Color.White;
            ((Button)sender).ForeColor = Color.FromArgb(67, 130, 197);
        }
    }
}
