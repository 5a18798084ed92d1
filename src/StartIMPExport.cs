/*
 * Copies the contents of Notes NSF files into Exchange mailboxes through an EWS client, one
 * account after another, on a worker thread that the form starts when it loads. Export walks the
 * accounts and builds a node tree of each file's views with GenerateTree. It then hands that tree
 * to the contacts, primary-mailbox, archive or calendar-only exporters, which recurse over the
 * nodes, convert each document with the NSF helper and upload it. The exporters share the session,
 * the current-folder fields and the progress controls. Pause, Resume, Abort and network loss all
 * act on the same thread object.
 */
using Aspose.Email;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using MailsDaddy;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;

namespace TelmeFen
{
    public partial class StartIMPExport : Form
    {
        /// <summary>
        /// One Notes session for the whole form. It is initialized in the constructor, every
        /// database the exporters open comes from it, and the NSF helper built at the end of the
        /// constructor uses it too.
        /// </summary>
        Domino.NotesSession session;
        /// <summary>
        /// Created and started in the Load handler. Pause, Abort and the network handler all
        /// suspend, resume or abort this same object.
        /// </summary>
        private Thread ExportingThread;
        public IEWSClient Client { get; set; }
        /// <summary>
        /// Processed in list order by Export. Each entry supplies an NSF file path and the mailbox
        /// user name to write into.
        /// </summary>
        private List<IMPAccount> Accounts = new List<IMPAccount>();

        ExchangeFolderInfo RootFolder = new ExchangeFolderInfo();
        /// <summary>
        /// NSFFilePath is the file of the account being exported. folderName and folderId are
        /// overwritten by the recursive exporters at each node. The Invoke lambdas read folderName
        /// when they run, so the label shows the node being worked on at that moment.
        /// </summary>
        string NSFFilePath, ArchiveName, folderName, folderId;
        /// <summary>
        /// GenerateTree clears and refills these three lists for every account. They hold, in
        /// order: views whose names have no parenthesis, the fixed set of standard parenthesized
        /// views, and every other parenthesized view.
        /// </summary>
        List<Domino.NotesView> UserFolders = new List<Domino.NotesView>();
        List<Domino.NotesView> SystemFolders = new List<Domino.NotesView>();
        List<Domino.NotesView> DefaultFolders = new List<Domino.NotesView>();
        /// <summary>
        /// Container whose Nodes hold the node of the file being exported. GenerateTree returns
        /// this same instance after refilling it.
        /// </summary>
        NSFTreeNode NSFTree = new NSFTreeNode();
        Hashtable CalendarIdTable = new Hashtable();
        /// <summary>
        /// Options copied from the constructor and read on the worker thread throughout the run;
        /// none is changed after construction.
        /// </summary>
        bool Demo, ExportToPrimary, CalendarToPrimary, CalendarOnly, ExcludeAll, CreateLogs, DateFilter;
        private DateTime DateFrom, DateTo;
        /// <summary>
        /// Number of accounts whose export finished without an exception escaping. Export copies
        /// its local tally here after every account, so a caller reading it after the dialog closes
        /// sees the final total.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Reset before a contacts or notebook file is exported and raised only by
        /// ExportContactsOffice, then written to the log as that file's total.
        /// </summary>
        public int CurrentExportCount { get; set; }
        /// <summary>
        /// Set only when CreateLogs is true. Every log write in the class is guarded by that flag,
        /// so the path is not used while it is null.
        /// </summary>
        public string LogFilePath { get; set; }
        /// <summary>
        /// Reassigned by the exporters for each view they open, so it refers to the database of the
        /// node processed last.
        /// </summary>
        public Domino.NotesDatabase NSFDatabase { get; set; }
        /// <summary>
        /// Conversion helper built on the session. Its To... methods return the MAPI contacts,
        /// calendars, notes, tasks and messages that the exporters upload.
        /// </summary>
        MailsDaddy.NSFUtility NSF;
        /// <summary>
        /// These are characters not allowed in filenames
        /// </summary>
        private char[] InvalidFileNameChars = new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '[', ']', '^', '`', '~' };
        /// <summary>
        /// Holds only the message of the latest failure, so a later failing account overwrites an
        /// earlier one. A run without caught failures leaves it null.
        /// </summary>
        public string Error { get; set; }
        /// <summary>
        /// Only stores options and prepares logging; no export starts here. The export begins in
        /// the Load handler, so the work runs once the form is shown.
        /// </summary>
        public StartIMPExport(IEWSClient client, List<IMPAccount> accounts, bool demo, bool primary, bool excludeall,string archivename,bool datefilter, DateTime from, DateTime to,bool logs,bool calendarToPrimary, bool calendarOnly)
        {
            InitializeComponent();
            // The session is initialized before the NSF helper is created from it at the end of
            // the constructor.
            session = new Domino.NotesSession();
            session.Initialize("");
            Client = client;
            Accounts = accounts;
            Demo = demo;
            ExportToPrimary = primary;
            CalendarToPrimary = calendarToPrimary;
            CalendarOnly = calendarOnly;
            DateFilter = datefilter;
            ExcludeAll = excludeall;
            CreateLogs = logs;
            // ArchiveName is the folder under the mailbox root that the archive and calendar-only
            // archive exports write into.
            ArchiveName = archivename;
            DateFrom = from;
            DateTo = to;
            Count = 0;
            if (CreateLogs)
            {
                // The log goes to a fixed folder on the desktop. CreateDirectory does nothing when
                // that folder already exists.
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/DrabeVo");
                // The file name embeds the current time with ':' and '/' removed, so "14:05:09"
                // gives "logs (140509 ).log". The exact text follows the culture's long time
                // format, and two runs started in the same second share one file, which the
                // append-mode writers extend.
                LogFilePath = (Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/DrabeVo/logs (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).log");
            }
            // NetworkChange is a static event, so this subscription would outlive the form. The
            // FormClosed lambda removes it again, after which network changes no longer touch the
            // thread or the form.
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(AvailabilityChanged);
            FormClosed += (sender, e) => NetworkChange.NetworkAvailabilityChanged -= AvailabilityChanged;
            NSF = new MailsDaddy.NSFUtility(session);
        }

        /// <summary>
        /// Suspends the export when the network goes away and resumes it when the network returns.
        /// The button text is switched through Invoke so the change runs on the form's thread. That
        /// text stays in step with btnPause_Click, which reads it to decide between pausing and
        /// resuming.
        /// </summary>
        private void AvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            if (e.IsAvailable)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    btnPause.Text = "Pause";
                }));
                // Only a paused thread can be resumed; the user may have resumed it already.
                if ((ExportingThread.ThreadState & ThreadState.Suspended) != 0)
                {
                    ExportingThread.Resume();
                }
                if (CreateLogs)
                {
                    using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                    {
                        logWriter.WriteLine(DateTime.Now + ":: Export Thread Resumed Automatically : Internet Connected!");
                    }
                }
            }
            else
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    btnPause.Text = "Resume";
                }));                
                // Suspend stops the worker wherever it is, possibly in the middle of an upload;
                // that item continues from the same point after Resume.
                ExportingThread.Suspend();
                if (CreateLogs)
                {
                    using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                    {
                        logWriter.WriteLine(DateTime.Now + ":: Export Thread Paused Automatically : Internet Disconnected!");
                    }
                }
                // The message box blocks only the thread that raised this event, not the form or
                // the suspended worker.
                MessageBox.Show("Email Migration has been paused and will continue once the internet is connected.", "Internet Disconnected!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnAbort_Click(object sender, EventArgs e)
        {
            // A paused thread is resumed first, because Abort throws on a suspended thread.
            if (ExportingThread != null && ExportingThread.IsAlive)
            {
                if ((ExportingThread.ThreadState & ThreadState.Suspended) != 0)
                {
                    ExportingThread.Resume();
                }
                // Abort raises ThreadAbortException in the worker. An exporter's catch block may
                // log it, but the runtime raises it again at the end of each catch, so the thread
                // unwinds and Export's closing code does not run.
                ExportingThread.Abort();
                // The Abort result tells the caller the run was cut short; Count still holds the
                // accounts finished before that.
                DialogResult = DialogResult.Abort;
                Close();
            }
        }
        private void StartIMPExport_Load(object sender, EventArgs e)
        {
            // Load runs after the window handle exists, which the worker's Invoke calls need.
            ExportingThread = new Thread(Export);
            ExportingThread.Start();
        }

        /// <summary>
        /// Builds the node tree for one NSF file and returns the shared NSFTree. Every view node
        /// gets the view name in Name, which the exporters pass to GetView, and the file path in
        /// Tag. Nodes that only group others have no Tag: the file node, "Folders", "To do's" and
        /// created parent folders. The exporters treat a null Tag as a folder to create rather than
        /// a view to read.
        /// </summary>
        private NSFTreeNode GenerateTree(string NSFFilePath)
        {
            // Clearing first keeps views from the previous account out of this file's tree.
            DefaultFolders.Clear();
            SystemFolders.Clear();
            UserFolders.Clear();
            NSFTree.Nodes.Clear();
            // Opened directly by path. When this returns null, the else branch reports it and the
            // tree stays empty, so Export uploads nothing for this account yet still counts it.
            Domino.NotesDatabase db = session.GetDatabase("", NSFFilePath, false);
            if (db != null)
            {
                NSFTreeNode ParentNode = new NSFTreeNode(Path.GetFileName(NSFFilePath));
                ParentNode.ImageIndex = 3;
                ParentNode.SelectedImageIndex = 3;
                ParentNode.Title = Path.GetFileName(NSFFilePath);
                this.Invoke((MethodInvoker)(() =>
                {
                    NSFTree.Nodes.Add(ParentNode);
                }));
                // Views comes back as a plain object array, so each element is cast to NotesView
                // one at a time.
                object[] views = db.Views as object[];
                foreach (object obj in views)
                {
                    Domino.NotesView view = obj as Domino.NotesView;
                    NSFTreeNode Node = new NSFTreeNode();
                    Node.ImageIndex = 2;
                    Node.SelectedImageIndex = 1;
                    try
                    {
                        // Views named in this list are left out of the tree entirely and are never
                        // exported.
                        if (view.Name != "Birthdays & Anniversaries" && view.Name != "Contacts E-Mail" && view.Name != "Adva_nced" && view.Name != @"Adva_nced\International MIME Settings" && view.Name != @"Adva_nced\Accounts" && view.Name != @"Adva_nced\Locations" && view.Name != @"Adva_nced\Certificates" && view.Name != @"Adva_nced\Connections" && view.Name != "By Category" && view.Name != "Groups")
                        {
                            // A name without '(' is a user folder. The standard parenthesized
                            // names go to DefaultFolders and every other parenthesized name to
                            // SystemFolders; of those, only names containing "To do's" are used
                            // later.
                            if (view.Name.IndexOf("(") == -1)
                            {
                                UserFolders.Add(view);
                            }
                            else if (view.Name == @"($Drafts)" || view.Name == @"($Contacts)" || view.Name == @"($Calendar)" || view.Name == @"($JunkMail)" || view.Name == @"($Inbox)" || view.Name == @"($Trash)" || view.Name == @"($Follow-Up)" || view.Name == @"($All)" || view.Name == @"($Journal)" || view.Name == @"($Sent)" || view.Name == @"($Alarms)" || view.Name == @"($Meetings By Category)")
                            {
                                DefaultFolders.Add(view);
                            }
                            else
                            {
                                SystemFolders.Add(view);
                            }
                        }
                    }
                    catch (Exception) { }
                }
                foreach (Domino.NotesView f in DefaultFolders)
                {
                    NSFTreeNode Node = new NSFTreeNode();
                    Node.ImageIndex = 2;
                    Node.SelectedImageIndex = 1;
                    // Brackets and '$' are removed and '/' becomes '-', so "($Inbox)" becomes
                    // "Inbox" and "($All)" becomes "All". ExportAllToPrimary's switch and the
                    // ExcludeAll checks compare against these titles.
                    Node.Title = f.Name.Replace("(", "").Replace(")", "").Replace("$", "").Replace("/", "-");
                    // Text carries the entry count for display, e.g. "Inbox (42)", which is why
                    // Find matches on Title instead.
                    Node.Text = Node.Title + " (" + f.EntryCount + ")"; ;
                    Node.Name = f.Name;
                    Node.Tag = NSFFilePath;
                    // The first matching test wins. In a file whose name contains "names", every
                    // view is marked as contacts before the calendar, task and notebook tests are
                    // reached.
                    if (Path.GetFileNameWithoutExtension(NSFFilePath).Contains("names") || f.Name.Contains("Contacts"))
                    {
                        Node.ToolTipText = "Contacts";
                    }
                    else if (f.Name.Contains("Calendar"))
                    {
                        Node.ToolTipText = "Calendar";
                    }
                    else if (f.Name.Contains("To do's") || f.Name.Contains("Alarms"))
                    {
                        Node.ToolTipText = "Task";
                    }
                    else if (Path.GetFileNameWithoutExtension(NSFFilePath) == "notebook")
                    {
                        Node.ToolTipText = "Note";
                    }
                    else
                    {
                        Node.ToolTipText = "Message";
                    }
                    this.Invoke((MethodInvoker)(() =>
                    {
                        ParentNode.Nodes.Add(Node);
                    }));
                }

                NSFTreeNode user = new NSFTreeNode("Folders");
                user.ImageIndex = 2;
                user.SelectedImageIndex = 1;
                user.Title = "Folders";
                string countSuffix = "";
                // The nesting below finds parents only among nodes added earlier, so the order
                // this comparer produces decides where deeper views land.
                UserFolders.Sort(new MailsDaddy.NotesViewComparer());
                foreach (Domino.NotesView f in UserFolders)
                {
                    NSFTreeNode Node = new NSFTreeNode();
                    // Kept separately so a nested node's Text can be rebuilt from its last path
                    // segment plus the same count.
                    countSuffix = " (" + f.EntryCount + ")";
                    Node.ImageIndex = 2;
                    Node.SelectedImageIndex = 1;
                    Node.Title = f.Name.Replace("(", "").Replace(")", "").Replace("$", "").Replace("/", "-");
                    Node.Text = Node.Title + " (" + f.EntryCount + ")"; ;
                    Node.Name = f.Name;
                    Node.Tag = NSFFilePath;
                    if (Path.GetFileNameWithoutExtension(NSFFilePath).Contains("names") || f.Name.Contains("Contacts"))
                    {
                        Node.ToolTipText = "Contacts";
                    }
                    else if (f.IsCalendar)
                    {
                        Node.ToolTipText = "Calendar";
                    }
                    else if (Path.GetFileNameWithoutExtension(NSFFilePath) == "notebook")
                    {
                        Node.ToolTipText = "Note";
                    }
                    else if (f.Name.Contains("To do's"))
                    {
                        Node.ToolTipText = "Task";
                    }
                    else
                    {
                        Node.ToolTipText = "Message";
                    }
                    // View names use a backslash as the folder separator, so "Projects\2020"
                    // splits into two levels.
                    string[] folders = Node.Name.Split('\\');
                    if (folders.Length > 1)
                    {
                        // Only the first level is created when missing. The created node has no
                        // Tag, so it is exported as a plain folder.
                        NSFTreeNode folderNode = Find(user.Nodes, folders[0]);
                        if (folderNode == null)
                        {
                            folderNode = new NSFTreeNode();
                            folderNode.Text = folders[0];
                            folderNode.ImageIndex = 2;
                            folderNode.SelectedImageIndex = 1;
                            folderNode.Title = folders[0];
                            user.Nodes.Add(folderNode);
                        }
                    }
                    if (folders.Length > 1)
                    {
                        NSFTreeNode parent = user;
                        NSFTreeNode node = new NSFTreeNode();

                        // Walks down from "Folders" through every segment but the last, stopping
                        // at the deepest node found. For "Projects\2020\Q1", Projects is always
                        // found. If "Projects\2020" was added earlier, its node (Title "2020") is
                        // found too and Q1 goes under it; otherwise Q1 is attached directly to
                        // Projects.
                        for (int i = 0; i < folders.Length - 1; i++)
                        {
                            node = Find(parent.Nodes, folders[i]);
                            if (node != null)
                            {
                                parent = node;
                            }
                        }
                        // A nested node shows only its last segment, e.g. "Q1 (7)", and its Title
                        // becomes that segment so later Find calls can match it. Name keeps the
                        // full view name for GetView.
                        Node.Text = folders[folders.Length - 1] + countSuffix;
                        Node.Title = folders[folders.Length - 1].Replace("/", "-");
                        parent.Nodes.Add(Node);
                    }
                    else
                    {
                        user.Nodes.Add(Node);
                    }
                }
                NSFTreeNode todos = new NSFTreeNode("To do's");
                todos.ImageIndex = 2;
                todos.SelectedImageIndex = 1;
                todos.Title = "To do's";
                // Only system views whose names contain "To do's" are kept, grouped under a "To
                // do's" node. ExportAllToPrimary recognises them by that parent's text and sends
                // their items to the tasks folder.
                foreach (Domino.NotesView f in SystemFolders)
                {
                    if (f.Name.Contains("To do's"))
                    {
                        NSFTreeNode Node = new NSFTreeNode();
                        Node.ImageIndex = 2;
                        Node.SelectedImageIndex = 1;
                        // The title is the part after the first backslash, so a view named "To
                        // do's\Open" is shown as "Open". A name with no backslash throws here,
                        // outside the per-view try, and ends the current account in Export.
                        Node.Title = f.Name.Replace("(", "").Replace(")", "").Replace("$", "").Replace("/", "-").Split('\\')[1];
                        Node.Text = Node.Title + " (" + f.EntryCount + ")"; ;
                        Node.Name = f.Name;
                        Node.ToolTipText = "Task";
                        Node.Tag = NSFFilePath;
                        todos.Nodes.Add(Node);
                    }
                }
                // The "Folders" and "To do's" groups are added after the default views, so the
                // exporters visit standard views first, then user folders, then task views.
                this.Invoke((MethodInvoker)(() =>
                {
                    ParentNode.Nodes.Add(user);
                    ParentNode.Nodes.Add(todos);
                }));
            }
            else
            {
                // Reports the failure from the worker thread. The tree stays empty after the Clear
                // above, so nothing is exported from this file.
                MessageBox.Show("Unable To Open NSF Database!", "Failed To Open NSF Database", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return NSFTree;
        }

        /// <summary>
        /// Matches on Title because node texts carry a count suffix, e.g. "Projects (12)". The
        /// first node in collection order whose title is Name wins. Returns null when nothing
        /// matches.
        /// </summary>
        private NSFTreeNode Find(TreeNodeCollection Nodes, string Name)
        {
            NSFTreeNode node = null;
            foreach (NSFTreeNode n in Nodes)
            {
                if (n.Title == Name)
                {
                    node = n;
                    break;
                }
            }
            return node;
        }

        /// <summary>
        /// Runs on ExportingThread. For each account it builds the tree, fetches the mailbox and
        /// picks one exporter by mode: calendar only, primary mailbox or archive folder. Failures
        /// are caught per account, so one bad account does not stop the next. The final
        /// DialogResult is OK when at least one account got through.
        /// </summary>
        private void Export()
        {
            int count = 0;
            foreach (IMPAccount account in Accounts)
            {
                // An account with an empty file or user name shows a message and is skipped. It is
                // not counted.
                if (account.File == null || account.File == "")
                {
                    MessageBox.Show("Please enter a valid Office 365 email address", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else if (account.Username == null || account.Username == "")
                {
                    MessageBox.Show("Please enter a valid Office 365 email address", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    try
                    {
                        // Labels are set through Invoke because this method runs on the worker
                        // thread, not the form's thread.
                        this.Invoke((MethodInvoker)(() =>
                        {
                            labelProgress.Text = "Connecting To " + account.Username;
                        }));
                        // Client is set only through the constructor or its public setter. While
                        // it is null, each account logs the connection error and is not counted.
                        if (Client != null)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                                {
                                    logWriter.WriteLine(DateTime.Now + ":: Connected to : " + account.Username);
                                }
                            }
                            NSFFilePath = account.File;
                            NSFTree.Nodes.Clear();
                            // Rebuilding the tree replaces the previous account's nodes, so the
                            // exporters below see only this file's views.
                            NSFTree = GenerateTree(NSFFilePath);
                            // Failures from here on are logged and kept in Error, and i is not
                            // raised for this account.
                            try
                            {
                                // The mailbox info supplies the URIs of the well-known folders
                                // (root, inbox, calendar, contacts and so on) that every exporter
                                // targets.
                                ExchangeMailboxInfo mailbox = Client.GetMailboxInfo(account.Username);
                                if (CreateLogs)
                                {
                                    using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                                    {
                                        logWriter.WriteLine(DateTime.Now + ":: Export Started To Mailbox : " + account.Username);
                                    }
                                }
                                // Calendar-only mode ignores the tree and reads the calendar view
                                // directly from the file path.
                                if (CalendarOnly)
                                {
                                    if (ExportToPrimary)
                                    {
                                        ExportCalendarOnlyPrimary(mailbox, NSFFilePath);
                                    }
                                    else
                                    {
                                        ExportCalendarOnlyArchive(mailbox, NSFFilePath);
                                    }
                                }
                                else
                                {
                                    if (ExportToPrimary)
                                    {
                                        // The tree has one top node per file. Its children are the
                                        // default views and the "Folders" and "To do's" groups.
                                        foreach (NSFTreeNode ParentNode in this.NSFTree.Nodes)
                                        {
                                            // The choice is a substring test on the whole path.
                                            // Any path containing "names" is exported as contacts,
                                            // and any containing "notebook" lands under the
                                            // mailbox's notes folder; all other files start from
                                            // the mailbox root.
                                            if (NSFFilePath.Contains("names"))
                                            {
                                                CurrentExportCount = 0;
                                                foreach (NSFTreeNode Node in ParentNode.Nodes)
                                                {
                                                    ExportContactsOffice(mailbox, Node);
                                                }
                                                if (CreateLogs)
                                                {
                                                    using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                                                    {
                                                        logWriter.WriteLine(DateTime.Now + "::" + CurrentExportCount + " Contacts Exported.");
                                                    }
                                                }
                                            }
                                            else if (NSFFilePath.Contains("notebook"))
                                            {
                                                CurrentExportCount = 0;
                                                foreach (NSFTreeNode Node in ParentNode.Nodes)
                                                {
                                                    // GetFolderInfo is called again for every child
                                                    // node, each call supplying the notes folder as the
                                                    // parent for that subtree.
                                                    ExportAllToPrimary(mailbox, Node, Client.GetFolderInfo(mailbox.NotesUri));
                                                }
                                                if (CreateLogs)
                                                {
                                                    using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                                                    {
                                                        logWriter.WriteLine(DateTime.Now + "::" + CurrentExportCount + " Notes Exported.");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                foreach (NSFTreeNode Node in ParentNode.Nodes)
                                                {
                                                    ExportAllToPrimary(mailbox, Node, Client.GetFolderInfo(mailbox.RootUri));
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ExchangeFolderInfo folder = new ExchangeFolderInfo();
                                        // The archive folder is looked up by name under the root
                                        // and created only when missing, so a later export into
                                        // the same mailbox reuses it.
                                        if (!Client.FolderExists(mailbox.RootUri, ArchiveName))
                                        {
                                            folder = Client.CreateFolder(mailbox.RootUri, ArchiveName);
                                        }
                                        else
                                        {
                                            // The out overload fills folder with the existing
                                            // folder's info; the bool result is already known to
                                            // be true here.
                                            Client.FolderExists(mailbox.RootUri, ArchiveName, out folder);
                                        }
                                        foreach (NSFTreeNode ParentNode in this.NSFTree.Nodes)
                                        {
                                            // The whole file node is passed, so the archive gets a
                                            // subfolder named after the file, with the file's
                                            // views inside it.
                                            ExportAllToArchive(ParentNode, folder, mailbox);
                                        }
                                    }
                                }
                                // Reached only when no exception escaped the export calls. Item
                                // failures are caught inside the exporters and do not prevent
                                // this.
                                count++;
                            }
                            catch (Exception exp)
                            {
                                Error = exp.Message;
                                if (CreateLogs)
                                {
                                    using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                                    {
                                        logWriter.WriteLine(DateTime.Now + ":: Error : " + exp.Message);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                                {
                                    logWriter.WriteLine(DateTime.Now + ":: Error : Unable to connect!");
                                }
                            }
                            Error = "Unable to connect!";
                            // This value is replaced by the assignment after the loop, where the
                            // total count decides the final result.
                            DialogResult = DialogResult.None;
                        }
                    }
                    catch (System.Net.WebException exp)
                    {
                        if (CreateLogs)
                        {
                            using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                            {
                                logWriter.WriteLine(DateTime.Now + ":: Error : " + exp.Message);
                            }
                        }
                        Error = exp.Message;
                        DialogResult = DialogResult.None;
                    }
                    catch (Exception exp)
                    {
                        if (CreateLogs)
                        {
                            using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                            {
                                logWriter.WriteLine(DateTime.Now + ":: Error : " + exp.Message);
                            }
                        }
                        Error = exp.Message;
                        DialogResult = DialogResult.None;
                    }
                }
                // Count is refreshed after every account, skipped ones included. "Export
                // Completed." is logged once per account, not once per run.
                Count = count;
                if (CreateLogs)
                {
                    using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                    {
                        logWriter.WriteLine(DateTime.Now + ":: Export Completed.");
                    }
                }
            }
            // One counted account is enough for OK. None tells the caller nothing was exported,
            // with Error holding the last caught message if there was one.
            if (count > 0)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.None;
            }
            // Close is marshalled to the form's thread. Invoke throws when the form's handle is
            // already gone, and the empty catch keeps that from escaping the worker thread.
            try
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    Close();
                }));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Exports the contacts under one node. Grouping nodes recurse into their children. For a
        /// view node, each document is converted to a contact, created through the client and moved
        /// into the mailbox's contacts folder. Demo mode stops after 20 contacts per view.
        /// </summary>
        private void ExportContactsOffice(ExchangeMailboxInfo Mailbox, NSFTreeNode Node)
        {
            int count = 0;
            string folderName = Node.Title;
            // A title of "Folders" or "To do's", or a missing Tag, marks a grouping node, which
            // has no view of its own to read.
            if (!folderName.Equals("Folders") && !folderName.Equals("To do's") && Node.Tag != null)
            {
                Domino.NotesDatabase database = session.GetDatabase("", Node.Tag.ToString(), false);
                Domino.NotesView folderInfo = database.GetView(Node.Name);

                // The progress maximum is the entry count, or 20 in demo mode to match the cap
                // below. The bar's value is not reset in this method, so it continues from where
                // the previous view left it.
                this.Invoke((MethodInvoker)(() =>
                {
                    if (Demo)
                    {
                        ProgressExport.Maximum = 20;
                    }
                    else
                    {
                        ProgressExport.Maximum = folderInfo.EntryCount;
                    }
                    labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                }));
                if (folderInfo.EntryCount > 0)
                {
                    Domino.NotesViewEntryCollection Collection = folderInfo.AllEntries;
                    MapiContact contact = new MapiContact();
                    // Notes entry collections are indexed from 1, so the loop runs from 1 to Count
                    // inclusive.
                    for (int i = 1; i <= Collection.Count; i++)
                    {
                        try
                        {
                            if (Demo == true)
                            {
                                // count counts successes only, so failed entries do not use up the
                                // demo limit of 20.
                                if (count >= 20)
                                {
                                    break;
                                }
                            }
                            // The document is converted to a MAPI message and then cast to
                            // MapiContact. A document that is not a contact fails the cast, and it
                            // is logged and skipped.
                            MapiMessage message = NSF.ToMapiContact(Collection.GetNthEntry(i).Document);
                            contact = (MapiContact)message.ToMapiMessageItem();
                            // CreateContact returns the new item's id, which MoveItem uses to
                            // place the contact in the contacts folder.
                            string id = Client.CreateContact(contact);
                            Client.MoveItem(id, Mailbox.ContactsUri);
                            this.Invoke((MethodInvoker)(() =>
                            {
                                // The check keeps Value from going past Maximum, which the
                                // progress bar rejects with an exception.
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                            count++;
                            CurrentExportCount++;
                        }
                        catch (Exception exp)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                                {
                                    logWriter.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : Calendar, Message Subject: " + contact.NameInfo.DisplayName + ", Message Index : " + count + ", Error : " + exp.Message);
                                }
                            }
                        }
                    }
                    count = 0;
                }
            }
            else
            {
                // Grouping nodes recurse so every nested view under them is reached.
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode nextNode in Node.Nodes)
                    {
                        ExportContactsOffice(Mailbox, nextNode);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors one tree node into the archive folder tree. A view node gets a folder with its
        /// title under Folder, and its documents are converted by type and appended there; a
        /// grouping node only gets a folder. Either way, the node's children are exported into the
        /// folder just found or made, which reproduces the tree's nesting under the archive.
        /// </summary>
        private void ExportAllToArchive(NSFTreeNode Node, ExchangeFolderInfo Folder, ExchangeMailboxInfo Mailbox)
        {
            folderId = Node.Name;
            folderName = Node.Title;
            ExchangeFolderInfo folder = new ExchangeFolderInfo();
            // While ExcludeAll is set, a view node titled "All" is skipped and no folder is
            // created for it.
            if (Node.Tag != null && !(ExcludeAll && folderName == "All"))
            {
                NSFDatabase = session.GetDatabase("", Node.Tag.ToString(), false);
                Domino.NotesView folderInfo = NSFDatabase.GetView(Node.Name);
                if (folderInfo != null)
                {
                    int counter = 0;
                    // Calendar views bound for the primary calendar get no archive folder, since
                    // their items are appended to the mailbox calendar below.
                    if (!folderInfo.IsCalendar || !CalendarToPrimary)
                    {
                        // FolderExists fills folder when the name is already present, so a rerun
                        // appends into the existing folder rather than creating another.
                        if (!Client.FolderExists(Folder.Uri, folderName, out folder))
                        {
                            folder = Client.CreateFolder(Folder.Uri, folderName);
                        }
                    }
                    this.Invoke((MethodInvoker)(() =>
                    {
                        // The bar is zeroed for each view before its maximum is set, so each view
                        // shows its own progress.
                        ProgressExport.Value = 0;
                        labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                    }));
                    if (folderInfo.EntryCount > 0)
                    {
                        this.Invoke((MethodInvoker)(() =>
                        {
                            if (Demo)
                            {
                                ProgressExport.Maximum = 20;
                            }
                            else
                            {
                                ProgressExport.Maximum = folderInfo.EntryCount;
                            }
                            labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                        }));
                        Domino.NotesViewEntryCollection Collection = folderInfo.AllEntries;
                        MailMessage mail = new MailMessage();
                        for (int i = 1; i <= Collection.Count; i++)
                        {
                            try
                            {
                                if (Demo == true)
                                {
                                    // Here the cap counts entries, not successes. Only the first
                                    // 20 entries are tried, and failures among them lower the
                                    // number uploaded.
                                    if (i > 20)
                                    {
                                        break;
                                    }
                                }
                                Domino.NotesDocument doc = Collection.GetNthEntry(i).Document;
                                MapiMessage message = new MapiMessage();
                                // Type tests run in order and the first match wins: the file name,
                                // then the calendar flag, then the notebook file name, then the
                                // view name. A calendar view is converted here only when it stays
                                // in the archive. Calendars bound for the primary calendar fall
                                // through to the later tests and are rebuilt further down.
                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    message = NSF.ToMapiContact(doc);
                                }
                                else if (folderInfo.IsCalendar && !CalendarToPrimary)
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
                                else if (Node.Name.Contains("Contacts"))
                                {
                                    message = NSF.ToMapiContact(doc);
                                    // Contacts found by view name in a file not named "names" are
                                    // also flagged MSGFLAG_UNMODIFIED before conversion.
                                    message.SetMessageFlags(MapiMessageFlags.MSGFLAG_UNMODIFIED);
                                }
                                else
                                {
                                    message = NSF.ToMapiMessage(doc);
                                }
                                // The converted MailMessage is what gets appended, and its Date is
                                // what the date filter tests.
                                mail = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                string subject = message.Subject;
                                if (subject == "" || subject == null)
                                {
                                    subject = "(no subject)";
                                }
                                else
                                {
                                    // The cleaned subject is used only for the progress label.
                                    // Each listed character becomes '-', so "Re: a/b" shows as
                                    // "Re- a-b", while the uploaded item keeps its own subject.
                                    foreach (char c in InvalidFileNameChars) subject = subject.Replace(c, '-');
                                }
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    labelProgress.Text = "[ Exporting : " + folderName + " / " + subject + " ]";
                                }));
                                // Calendar items for the primary calendar are rebuilt from the
                                // document as an appointment instead of using the message made
                                // above.
                                if (folderInfo.IsCalendar && CalendarToPrimary)
                                {
                                    MapiCalendar calendar = NSF.ToCalendar(doc);
                                    string sender = NSF.DisplayString(doc.GetItemValue("Principal"));
                                    // A Notes canonical name is turned into a slash path:
                                    // "CN=User/OU=Unit/O=Org" becomes "User/Unit/Org". A name
                                    // without "CN=" is used as it is.
                                    if (sender.Contains("CN="))
                                    {
                                        sender = sender.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
                                    }
                                    // Saving the appointment as MSG and reading it back yields a
                                    // MapiMessage, whose sender address can be set before it is
                                    // converted to mail.
                                    MemoryStream stream = new MemoryStream();
                                    calendar.Save(stream, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                                    stream.Position = 0;
                                    MapiMessage appointment = MapiMessage.FromStream(stream);
                                    // A sender the message rejects is ignored, and the appointment
                                    // is uploaded with whatever sender it already had.
                                    try
                                    {
                                        appointment.SenderEmailAddress = sender;
                                    }
                                    catch (Exception Exp) { }
                                    mail = appointment.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                    // Subject
                                    subject = calendar.Subject;
                                    if (subject == "" || subject == null)
                                    {
                                        subject = "(no subject)";
                                    }
                                    // Calendar items are filtered on their end date, inclusive at
                                    // both ends by calendar day. With From 1 March and To 31
                                    // March, an appointment ending 31 March at 23:00 is kept and
                                    // one ending 1 April is dropped.
                                    if (DateFilter == true)
                                    {
                                        if (calendar.EndDate.Date >= DateFrom.Date && calendar.EndDate.Date <= DateTo.Date)
                                        {
                                            Client.AppendMessage(Mailbox.CalendarUri, mail);
                                        }
                                    }
                                    else
                                    {
                                        Client.AppendMessage(Mailbox.CalendarUri, mail);
                                    }
                                }
                                else
                                {
                                    // Other items are filtered the same inclusive way, using the
                                    // mail's Date.
                                    if (DateFilter == true)
                                    {
                                        if (mail.Date.Date >= DateFrom.Date && mail.Date.Date <= DateTo.Date)
                                        {
                                            Client.AppendMessage(folder.Uri, mail);
                                        }
                                    }
                                    else
                                    {
                                        Client.AppendMessage(folder.Uri, mail);
                                    }
                                }
                                // counter and the bar advance whether or not the date filter let
                                // the item through, so filtered items still move the bar.
                                counter++;
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    if (ProgressExport.Value < ProgressExport.Maximum)
                                    {
                                        ProgressExport.Value++;
                                    }
                                }));
                            }
                            catch (Exception exp)
                            {
                                // A failure affects only this item. It is logged with the folder
                                // and index, and the loop moves on to the next entry.
                                if (CreateLogs)
                                {
                                    using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                                    {
                                        logWriter.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : " + folderName + ", Message Subject: " + mail.Subject + ", Message Index : " + counter + ", Error : " + exp.Message);
                                    }
                                }
                            }
                        }
                        // Per-view state is reset and the bar zeroed so the next view starts
                        // fresh.
                        counter = 0;
                        CalendarIdTable.Clear();
                        this.Invoke((MethodInvoker)(() =>
                        {
                            ProgressExport.Value = 0;
                        }));
                    }
                }
            }
            else
            {
                // Grouping nodes become folders named by their title under Folder. The file node
                // and "Folders" therefore appear as real folders, giving nesting such as
                // archive\mail.nsf\Folders\Projects.
                if (!(folderName == "All" && ExcludeAll))
                {
                    folderId = null;
                    if (Client.FolderExists(Folder.Uri, Node.Title))
                    {
                        Client.FolderExists(Folder.Uri, Node.Title, out folder);
                    }
                    else
                    {
                        folder = Client.CreateFolder(Folder.Uri, Node.Title);
                    }
                }
            }
            // Children go into folder, the one found or made for this node, so the recursion
            // rebuilds the tree's nesting.
            if (Node.Nodes.Count > 0)
            {
                foreach (NSFTreeNode nextNode in Node.Nodes)
                {
                    ExportAllToArchive(nextNode, folder, Mailbox);
                }
            }
        }

        /// <summary>
        /// Writes one node's documents into the primary mailbox. Standard views map to the matching
        /// well-known folders, and calendars, task views and contacts go to theirs. Any other view
        /// goes to a subfolder of Folder, found or created by title. Grouping nodes become
        /// subfolders, and the recursion passes each node's folder to its children.
        /// </summary>
        private void ExportAllToPrimary(ExchangeMailboxInfo Mailbox, NSFTreeNode Node, ExchangeFolderInfo Folder)
        {
            ExchangeFolderInfo folder = new ExchangeFolderInfo();
            if (Node.Tag != null)
            {
                folderId = Node.Name;
                folderName = Node.Title;
                NSFDatabase = session.GetDatabase("", Node.Tag.ToString(), false);
                Domino.NotesView folderInfo = NSFDatabase.GetView(Node.Name);
                if (folderInfo != null && !(ExcludeAll && folderName == "All"))
                {
                    int counter = 0;
                    // The titles come from GenerateTree's stripping, so "($Sent)" arrives here as
                    // "Sent" and "($JunkMail)" as "JunkMail".
                    switch (Node.Title)
                    {
                        case "Inbox":
                            folder = Client.GetFolderInfo(Mailbox.InboxUri);
                            break;
                        case "Drafts":
                            folder = Client.GetFolderInfo(Mailbox.DraftsUri);
                            break;
                        case "Sent":
                            folder = Client.GetFolderInfo(Mailbox.SentItemsUri);
                            break;
                        case "JunkMail":
                            folder = Client.GetFolderInfo(Mailbox.JunkeMailsUri);
                            break;
                        case "Trash":
                            folder = Client.GetFolderInfo(Mailbox.DeletedItemsUri);
                            break;
                        default:
                            if (folderInfo.IsCalendar)
                            {
                                folder = Client.GetFolderInfo(Mailbox.CalendarUri);
                            }
                            else if (Node.Parent.Text.Contains("To do's"))
                            {
                                folder = Client.GetFolderInfo(Mailbox.TasksUri);
                            }
                            else if (Node.Title.Contains("Contacts"))
                            {
                                folder = Client.GetFolderInfo(Mailbox.ContactsUri);
                            }
                            else
                            {
                                // Any other view becomes a folder with the same title under
                                // Folder, reused when it already exists.
                                if (Client.FolderExists(Folder.Uri, folderName))
                                {
                                    Client.FolderExists(Folder.Uri, folderName, out folder);
                                }
                                else
                                {
                                    folder = Client.CreateFolder(Folder.Uri, folderName);
                                }
                            }
                            break;
                    }
                    this.Invoke((MethodInvoker)(() =>
                    {
                        ProgressExport.Value = 0;
                        labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                    }));
                    if (folderInfo.EntryCount > 0)
                    {
                        this.Invoke((MethodInvoker)(() =>
                        {
                            if (Demo)
                            {
                                ProgressExport.Maximum = 20;
                            }
                            else
                            {
                                ProgressExport.Maximum = folderInfo.EntryCount;
                            }
                            labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                        }));
                        Domino.NotesViewEntryCollection Collection = folderInfo.AllEntries;
                        MailMessage mail = new MailMessage();
                        for (int i = 1; i <= Collection.Count; i++)
                        {
                            try
                            {
                                if (Demo == true)
                                {
                                    // The loop stops only once it is past the 20th entry and has
                                    // 20 successes. If entries 3 and 7 fail, entries up to 22 are
                                    // tried and the loop stops at 23 with 20 uploaded.
                                    if (i > 20 && counter >= 20)
                                    {
                                        break;
                                    }
                                }
                                Domino.NotesDocument doc = Collection.GetNthEntry(i).Document;
                                MapiMessage message = new MapiMessage();
                                // task and calendar are filled only by their own branches below;
                                // every later read of calendar sits behind an IsCalendar test.
                                ExchangeTask task = new ExchangeTask();
                                MapiCalendar calendar = null;
                                // Same first-match order as in the archive exporter, except that
                                // calendars are always built as appointments and task views as
                                // Exchange tasks.
                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    message = NSF.ToMapiContact(doc);
                                }
                                else if (folderInfo.IsCalendar)
                                {
                                    calendar = NSF.ToCalendar(doc);
                                }
                                else if (Node.Tag.ToString().Contains("notebook"))
                                {
                                    message = NSF.ToMapiNote(doc);
                                }
                                else if (Node.Name.Contains("To do's"))
                                {
                                    task = NSF.ToMapiETask(doc);
                                }
                                else if (Node.Name.Contains("Contacts"))
                                {
                                    message = NSF.ToMapiContact(doc);
                                }
                                else
                                {
                                    message = NSF.ToMapiMessage(doc);
                                }
                                // For calendar and task views message is still the empty
                                // message created above. For calendars, mail is rebuilt from the
                                // appointment further down, and the label subject comes from
                                // calendar.
                                mail = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                string subject = "";
                                if (folderInfo.IsCalendar == true)
                                {
                                    subject = calendar.Subject;
                                }
                                else
                                {
                                    subject = mail.Subject;
                                }
                                if (subject == "" || subject == null)
                                {
                                    subject = "(no subject)";
                                }
                                else
                                {
                                    foreach (char c in InvalidFileNameChars) subject = subject.Replace(c, '-');
                                }
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    labelProgress.Text = "[ Exporting : " + folderName + " / " + subject + " ]";
                                }));
                                // Calendar views always go to the mailbox calendar, whatever
                                // folder the switch picked.
                                if (folderInfo.IsCalendar == true)
                                {
                                    string sender = NSF.DisplayString(doc.GetItemValue("Principal"));
                                    if (sender.Contains("CN="))
                                    {
                                        sender = sender.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
                                    }
                                    MemoryStream stream = new MemoryStream();
                                    calendar.Save(stream, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                                    stream.Position = 0;
                                    MapiMessage appointment = MapiMessage.FromStream(stream);
                                    try
                                    {
                                        appointment.SenderEmailAddress = sender;
                                    }
                                    catch (Exception Exp) { }

                                    // Subject
                                    subject = calendar.Subject;
                                    mail = appointment.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                    if (subject == "" || subject == null)
                                    {
                                        subject = "(no subject)";
                                    }
                                    // Same inclusive end-date filter as in the other calendar
                                    // paths.
                                    if (DateFilter == true)
                                    {
                                        if (calendar.EndDate.Date >= DateFrom.Date && calendar.EndDate.Date <= DateTo.Date)
                                        {
                                            Client.AppendMessage(Mailbox.CalendarUri, mail);
                                        }
                                    }
                                    else
                                    {
                                        Client.AppendMessage(Mailbox.CalendarUri, mail);
                                    }
                                }
                                else if (Node.Parent.Text.Contains("To do's"))
                                {
                                    Client.CreateTask(Mailbox.TasksUri, task);
                                }
                                else
                                {
                                    // Everything else, contacts and notes included, is appended as
                                    // mail to the folder chosen by the switch, subject to the
                                    // inclusive filter on the mail's Date.
                                    if (DateFilter == true)
                                    {
                                        if (mail.Date.Date >= DateFrom.Date && mail.Date.Date <= DateTo.Date)
                                        {
                                            Client.AppendMessage(folder.Uri, mail);
                                        }
                                    }
                                    else
                                    {
                                        Client.AppendMessage(folder.Uri, mail);
                                    }
                                }
                                // As in the archive exporter, items dropped by the date filter
                                // still count here and advance the bar.
                                counter++;
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    if (ProgressExport.Value < ProgressExport.Maximum)
                                    {
                                        ProgressExport.Value++;
                                    }
                                }));
                            }
                            catch (Exception exp)
                            {
                                // Item failures are logged and skipped; the loop continues with
                                // the next entry.
                                if (CreateLogs)
                                {
                                    using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                                    {
                                        logWriter.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : " + folderName + ", Message Subject: " + mail.Subject + ", Message Index : " + counter + ", Error : " + exp.Message);
                                    }
                                }
                            }
                        }
                        counter = 0;
                        CalendarIdTable.Clear();
                        this.Invoke((MethodInvoker)(() =>
                        {
                            ProgressExport.Value = 0;
                        }));
                    }
                }
            }
            else
            {
                // A node without a Tag becomes a folder with its title under Folder. "Folders",
                // "To do's" and the created nested parents therefore appear in the primary mailbox
                // as real folders.
                if (!(folderName == "All" && ExcludeAll))
                {
                    folderId = null;
                    if (Client.FolderExists(Folder.Uri, Node.Title))
                    {
                        Client.FolderExists(Folder.Uri, Node.Title, out folder);
                    }
                    else
                    {
                        folder = Client.CreateFolder(Folder.Uri, Node.Title);
                    }
                }
            }
            // Children are exported into this node's folder, which is either a well-known folder,
            // a found subfolder or a new one.
            if (Node.Nodes.Count > 0)
            {
                foreach (NSFTreeNode nextNode in Node.Nodes)
                {
                    ExportAllToPrimary(Mailbox, nextNode, folder);
                }
            }
        }
        /// <summary>
        /// Copies every entry of the file's "$Calendar" view into the mailbox calendar, without
        /// using the tree. Each document is built as an appointment, then saved to MSG and read
        /// back so its sender can be set. It is appended as mail if its end date passes the filter.
        /// </summary>
        private void ExportCalendarOnlyPrimary(ExchangeMailboxInfo Mailbox, string filepath)
        {
            NSFDatabase = session.GetDatabase("", filepath, false);
            // The view is fetched by its fixed name; when the result is null, nothing is exported.
            Domino.NotesView folderInfo = NSFDatabase.GetView("$Calendar");
            if (folderInfo != null)
            {
                if (folderInfo.EntryCount > 0)
                {
                    int counter = 0;
                    this.Invoke((MethodInvoker)(() =>
                    {
                        if (Demo)
                        {
                            ProgressExport.Maximum = 20;
                        }
                        else
                        {
                            ProgressExport.Maximum = folderInfo.EntryCount;
                        }
                        labelProgress.Text = "[ Exporting Items Inside : Calendar ]";
                    }));
                    Domino.NotesViewEntryCollection Collection = folderInfo.AllEntries;
                    MapiMessage message = new MapiMessage();
                    for (int i = 1; i <= Collection.Count; i++)
                    {
                        try
                        {
                            if (Demo == true)
                            {
                                // Same demo rule as in ExportAllToPrimary: the loop stops only
                                // after 20 successes and past the 20th entry.
                                if (i > 20 && counter >= 20)
                                {
                                    break;
                                }
                            }
                            Domino.NotesDocument doc = Collection.GetNthEntry(i).Document;
                            MapiCalendar calendar = NSF.ToCalendar(doc);
                            string sender = NSF.DisplayString(doc.GetItemValue("Principal"));
                            if (sender.Contains("CN="))
                            {
                                sender = sender.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
                            }
                            MemoryStream stream = new MemoryStream();
                            calendar.Save(stream, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                            stream.Position = 0;
                            MapiMessage appointment = MapiMessage.FromStream(stream);
                            try
                            {
                                appointment.SenderEmailAddress = sender;
                            }
                            catch (Exception Exp) { }
                            // The subject is used only for the progress label; an empty one shows
                            // as "(no subject)".
                            string subject = calendar.Subject;
                            if (subject == "" || subject == null)
                            {
                                subject = "(no subject)";
                            }
                            this.Invoke((MethodInvoker)(() =>
                            {
                                labelProgress.Text = "[ Exporting :  Calendar / " + subject + " ]";
                            }));
                            // Inclusive end-date filter by calendar day, as in the other calendar
                            // paths.
                            if (DateFilter == true)
                            {
                                if (calendar.EndDate.Date >= DateFrom.Date && calendar.EndDate.Date <= DateTo.Date)
                                {
                                    Client.AppendMessage(Mailbox.CalendarUri, appointment.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                                }
                            }
                            else
                            {
                                Client.AppendMessage(Mailbox.CalendarUri, appointment.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                            }
                            counter++;
                            this.Invoke((MethodInvoker)(() =>
                            {
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                        }
                        catch (Exception exp)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                                {
                                    logWriter.WriteLine(DateTime.Now + ":: File Path : " + filepath + ", Folder : Calendar, Message Subject: " + message.Subject + ", Message Index : " + counter + ", Error : " + exp.Message);
                                }
                            }
                        }
                    }
                    counter = 0;
                    CalendarIdTable.Clear();
                }
            }
        }

        /// <summary>
        /// Puts the file's "$Calendar" entries into the archive folder under the mailbox root,
        /// creating that folder if needed. Unlike the primary variant, it converts with
        /// ToMapiCalendar, sets no sender and applies no date filter, so every readable entry is
        /// appended.
        /// </summary>
        private void ExportCalendarOnlyArchive(ExchangeMailboxInfo Mailbox, string filepath)
        {
            ExchangeFolderInfo folder = new ExchangeFolderInfo();
            // FolderExists with an out parameter both tests for the folder and fetches it, so one
            // call covers the case where it exists.
            if (!Client.FolderExists(Mailbox.RootUri, ArchiveName, out folder))
            {
                folder = Client.CreateFolder(Mailbox.RootUri, ArchiveName);
            }
            NSFDatabase = session.GetDatabase("", filepath, false);
            Domino.NotesView folderInfo = NSFDatabase.GetView("$Calendar");
            if (folderInfo != null)
            {
                if (folderInfo.EntryCount > 0)
                {
                    int counter = 0;
                    this.Invoke((MethodInvoker)(() =>
                    {
                        if (Demo)
                        {
                            ProgressExport.Maximum = 20;
                        }
                        else
                        {
                            ProgressExport.Maximum = folderInfo.EntryCount;
                        }
                        labelProgress.Text = "[ Exporting Items Inside : Calendar ]";
                    }));
                    Domino.NotesViewEntryCollection Collection = folderInfo.AllEntries;
                    MailMessage mail = new MailMessage();
                    for (int i = 1; i <= Collection.Count; i++)
                    {
                        try
                        {
                            if (Demo == true)
                            {
                                // Demo mode stops only after 20 successes and past the 20th entry.
                                if (i > 20 && counter >= 20)
                                {
                                    break;
                                }
                            }
                            Domino.NotesDocument doc = Collection.GetNthEntry(i).Document;
                            MapiMessage message = NSF.ToMapiCalendar(doc);
                            string subject = message.Subject;
                            if (subject == "" || subject == null)
                            {
                                subject = "(no subject)";
                            }
                            this.Invoke((MethodInvoker)(() =>
                            {
                                labelProgress.Text = "[ Exporting :  Calendar / " + subject + " ]";
                            }));
                            mail = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                            // Each entry is appended to the archive folder, not to the mailbox
                            // calendar.
                            Client.AppendMessage(folder.Uri, mail);
                            counter++;
                            this.Invoke((MethodInvoker)(() =>
                            {
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                        }
                        catch (Exception exp)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                                {
                                    logWriter.WriteLine(DateTime.Now + ":: File Path : " + filepath + ", Folder : Calendar, Message Subject: " + mail.Subject + ", Message Index : " + counter + ", Error : " + exp.Message);
                                }
                            }
                        }
                    }
                    counter = 0;
                    CalendarIdTable.Clear();
                }
            }
        }

        /// <summary>
        /// The button text is the pause state: "Pause" means running and "Resume" means suspended.
        /// AvailabilityChanged writes the same text, so a click after an automatic pause resumes
        /// the thread instead of suspending it again.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            if (btnPause.Text == "Pause")
            {
                if (CreateLogs)
                {
                    using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                    {
                        logWriter.WriteLine(DateTime.Now + ":: Paused by User!");
                    }
                }
                // The text is changed before Suspend so the next click takes the resume branch.
                btnPause.Text = "Resume";
                ExportingThread.Suspend();
            }
            else
            {
                if (CreateLogs)
                {
                    using (StreamWriter logWriter = new StreamWriter(LogFilePath, true))
                    {
                        logWriter.WriteLine(DateTime.Now + ":: Resumed by User!");
                    }
                }
                btnPause.Text = "Pause";
                // Resume throws if the thread is not suspended. Keeping the button text in step
                // with the thread's state is what keeps this call valid.
                ExportingThread.Resume();
            }
        }
    }
}
