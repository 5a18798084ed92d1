/*
 * Migrates Notes NSF databases into Office 365 mailboxes over Exchange Web Services, showing
 * progress in a small fixed-size dialog with Pause and Abort buttons. The constructor stores the
 * options and opens a Notes session. Loading the form starts Export on a second thread. For each
 * account, Export connects an EWS client, rebuilds the shared NSFTree from the account's file with
 * GenerateTree, then walks that tree with one of the export methods, chosen by CalendarOnly and
 * ExportToPrimary. Those methods share the client, the session, the tree and fields such as
 * folderName and NSFDatabase, so they run one after another on that one thread. They pass progress
 * bar and label changes to the UI thread through Invoke. The Pause and Abort buttons and network
 * loss suspend, resume or abort the thread. When the loop ends, Export sets DialogResult from how
 * many accounts were counted and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using MailsDaddy;
using Domino;
using Aspose.Email.Mapi;
using System.IO;
using System.Net;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email;
using System.Collections;
using System.Net.NetworkInformation;

namespace TelmeFen
{
    /// <summary>
    /// The caller reads the outcome after the form closes. DialogResult is OK when at least one
    /// account was counted, None when none was, and Abort after the Abort button. Count, Error and
    /// LogFilePath give the details.
    /// </summary>
    public class StartBulkExport : Form
    {
        /// <summary>
        /// This is the name of the top-level folder under the mailbox root that archive exports
        /// write into. It is created when missing and reused when it already exists.
        /// </summary>
        private string ArchiveName;
        /// <summary>
        /// This converter is built on the shared session. For every Notes document, the export
        /// methods call its conversion methods and upload the MapiMessage, MapiCalendar or
        /// ExchangeTask they return.
        /// </summary>
        private NSFUtility NSF;
        /// <summary>
        /// The constructor replaces this list with the caller's list. Export reads each account's
        /// File, Username and Password.
        /// </summary>
        List<Account> Accounts = new List<Account>();
        /// <summary>
        /// This thread is created and started when the form loads. The Pause button, the Abort
        /// button and the network handler suspend, resume or abort it.
        /// </summary>
        Thread ExportingThread;
        /// <summary>
        /// ExportAllToArchive and ExportAllToPrimary set this to the Title of the node they are
        /// visiting. Lambdas passed to Invoke read it. Because the recursion overwrites it for each
        /// child, it always holds the most recently entered node's title.
        /// </summary>
        private string folderName;
        private ExchangeFolderInfo RootFolder = new ExchangeFolderInfo();
        /// <summary>
        /// GenerateTree fills these three lists from the database views and clears them on every
        /// call. Views whose names have no parenthesis go into the user list. A fixed set of
        /// parenthesised mail views goes into the default list. Every other parenthesised view goes
        /// into the system list.
        /// </summary>
        private List<NotesView> UserFolders = new List<NotesView>();
        private List<NotesView> SystemFolders = new List<NotesView>();
        private List<NotesView> DefaultFolders = new List<NotesView>();
        /// <summary>
        /// This single Notes session is initialised in the constructor. GenerateTree and every
        /// export method use it to open databases.
        /// </summary>
        private NotesSession session;
        private string folderId;
        /// <summary>
        /// This holds the file path of the account being exported. Export checks it for "names" and
        /// "notebook" to choose how the tree is exported.
        /// </summary>
        private string NSFFilePath;
        /// <summary>
        /// GenerateTree clears and refills this node on every call, adding one root node per opened
        /// file. The export methods iterate its Nodes.
        /// </summary>
        private NSFTreeNode NSFTree = new NSFTreeNode();
        /// <summary>
        /// This is the number of accounts whose export completed with a non-empty tree. Export
        /// rewrites it after each account.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Export replaces this client for each account, and every export method sends its folder
        /// and upload calls through it.
        /// </summary>
        public IEWSClient Client { get; set; }
        private bool Demo;
        public int CurrentExportCount { get; set; }
        /// <summary>
        /// When this is set, items go into the mailbox's own folders, such as Inbox, Sent and
        /// Calendar. Otherwise they go into a folder hierarchy under ArchiveName.
        /// </summary>
        private bool ExportToPrimary;
        /// <summary>
        /// In archive mode, calendar views skip their archive subfolder, and their items are
        /// appended to the mailbox calendar instead.
        /// </summary>
        private bool CalendarToPrimary;
        private bool CalendarOnly;
        /// <summary>
        /// When this is set, the view whose node title is "All" is not exported.
        /// </summary>
        private bool ExcludeAll;
        private bool CreateLogs;
        /// <summary>
        /// When this is set, an item is uploaded only if the date part of its date lies between
        /// DateFrom and DateTo, both ends included. Messages are tested on their date and calendar
        /// items on their end date.
        /// </summary>
        private bool DateFilter;
        private DateTime DateFrom;
        private DateTime DateTo;
        private Hashtable CalendarIdTable = new Hashtable();
        /// <summary>
        /// This path is set only when CreateLogs is true. Every log write opens it in append mode
        /// and closes it again, so the file is written a line at a time.
        /// </summary>
        public string LogFilePath { get; set; }
        /// <summary>
        /// Each of these characters is replaced by '-' in a subject before the subject is shown in
        /// the progress label.
        /// </summary>
        char[] InvalidFileNameChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '[', ']', '^', '`', '~' };
        /// <summary>
        /// This holds the database most recently opened by an export method. Each folder visit
        /// reopens it from the node's Tag.
        /// </summary>
        public NotesDatabase NSFDatabase { get; set; }
        /// <summary>
        /// This keeps the message of the last exception that stopped an account's connection or
        /// export in Export. A later account overwrites it.
        /// </summary>
        public string Error { get; set; }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.Button btnAbort;
        private System.Windows.Forms.ProgressBar ProgressExport;
        private System.Windows.Forms.Button btnPause;

        /// <summary>
        /// The constructor runs on the UI thread before the form is shown. It copies the options
        /// into fields, initialises the Notes session, prepares the log file when logging is on and
        /// subscribes to network availability changes. No export work starts until the form loads.
        /// </summary>
        public StartBulkExport(List<Account> accounts, bool demo, bool primary, bool excludeall, string archivename, bool datefilter, DateTime from, DateTime to, bool logs, bool calendarToPrimary, bool calendarOnly)
        {
            InitializeComponent();
            session = new NotesSessionClass();
            session.Initialize("");
            Accounts = accounts;
            Demo = demo;
            ExportToPrimary = primary;
            CalendarToPrimary = calendarToPrimary;
            CalendarOnly = calendarOnly;
            DateFilter = datefilter;
            ExcludeAll = excludeall;
            CreateLogs = logs;
            ArchiveName = archivename;
            DateFrom = from;
            DateTo = to;
            Count = 0;
            if (CreateLogs)
            {
                // The log folder sits on the desktop. CreateDirectory does nothing if the folder
                // already exists.
                System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/DrabeVo");
                // The name uses the long time string with ':' and '/' removed. For example, with
                // the en-US culture the time 3:45:12 PM gives "logs (34512 PM ).log". Two runs
                // within the same second would share one file.
                LogFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/DrabeVo/logs (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).log";
            }
            // This is a static event. The form stays subscribed until it closes and reacts to any
            // adapter going up or down.
            NetworkChange.NetworkAvailabilityChanged += AvailabilityChanged;
            // Removing the handler on close stops the static event from calling into a closed
            // form.
            FormClosed += (sender, e) => NetworkChange.NetworkAvailabilityChanged -= AvailabilityChanged;
            // The converter is created after Initialize because it is built on the initialised
            // session.
            NSF = new NSFUtility(session);
        }

        /// <summary>
        /// The network raises this event on a thread that is not the UI thread, so the button text
        /// is changed through Invoke. The thread calls come directly from this thread. The button's
        /// caption is kept in step with the thread state because btnPause_Click reads the caption
        /// to decide whether to suspend or resume.
        /// </summary>
        private void AvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            if (e.IsAvailable)
            {
                //Resume Migration
                this.Invoke(new MethodInvoker(delegate
                {
                    btnPause.Text = "Pause";
                }));
                // Only a paused thread can be resumed; the network may return without having
                // paused it.
                if ((ExportingThread.ThreadState & ThreadState.Suspended) != 0)
                {
                    ExportingThread.Resume();
                }
                if (CreateLogs)
                {
                    using (StreamWriter file = new StreamWriter(LogFilePath, true))
                    {
                        file.WriteLine(DateTime.Now + ":: Export Thread Resumed Automatically : Internet Connected!");
                    }
                }
            }
            else
            {
                // The caption is set to "Resume" so that a manual click on the button resumes the
                // thread.
                this.Invoke(new MethodInvoker(delegate
                {
                    btnPause.Text = "Resume";
                }));
                //Suspend Email Transfer
                ExportingThread.Suspend();
                if (CreateLogs)
                {
                    using (StreamWriter file = new StreamWriter(LogFilePath, true))
                    {
                        file.WriteLine(DateTime.Now + ":: Export Thread Paused Automatically : Internet Disconnected!");
                    }
                }
                // This message box is shown on the event's thread after the export has already
                // been suspended. It blocks that thread until the user closes it.
                MessageBox.Show("Email Migration has been paused and will continue once the internet is connected.", "Internet Disconnected!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnAbort_Click(object sender, EventArgs e)
        {
            // Aborting also closes the dialog with the Abort result, so the caller can tell it
            // apart from OK and None. A paused thread is resumed first, because Abort throws on a
            // suspended thread.
            if (ExportingThread != null && ExportingThread.IsAlive)
            {
                if ((ExportingThread.ThreadState & ThreadState.Suspended) != 0)
                {
                    ExportingThread.Resume();
                }
                // Abort raises ThreadAbortException inside Export. The catch blocks there may
                // write a log line, and the runtime raises the exception again at the end of each
                // catch block, so the loop stops. If the thread has already finished, the button
                // does nothing.
                ExportingThread.Abort();
                this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                this.Close();
            }
        }

        private void StartBulkExport_Load(object sender, EventArgs e)
        {
            // The thread starts on Load, so the dialog is visible before any connection is made.
            // It is a foreground thread, so it keeps the process alive until it ends or is
            // aborted.
            ExportingThread = new Thread(Export);
            ExportingThread.Start();
        }

        /// <summary>
        /// GenerateTree opens the file and sorts its views into three lists. It then builds one
        /// root node named after the file, whose children come in this order: one node per default
        /// view, then a "Folders" node that nests user views by their backslash path, then a "To
        /// do's" node for system views containing "To do's". That order becomes the export order.
        /// The method returns the shared NSFTree, which stays empty when the database cannot be
        /// opened. Its parameter hides the field of the same name.
        /// </summary>
        private NSFTreeNode GenerateTree(string NSFFilePath)
        {
            DefaultFolders.Clear();
            SystemFolders.Clear();
            UserFolders.Clear();
            NSFTree.Nodes.Clear();
            // An empty server name makes GetDatabase open the path as a local file.
            NotesDatabase database = session.GetDatabase("", NSFFilePath, false);
            
            if (database != null)
            {
                // The root node gets no Tag, so the export methods treat it as a container and not
                // as a view.
                NSFTreeNode ParentNode = new NSFTreeNode(Path.GetFileName(NSFFilePath));
                ParentNode.ImageIndex = 3;
                ParentNode.SelectedImageIndex = 3;
                ParentNode.Title = Path.GetFileName(NSFFilePath);
                // The root is added to the shared tree on the UI thread, and its children are
                // attached afterwards.
                this.Invoke(new MethodInvoker(delegate
                {
                    NSFTree.Nodes.Add(ParentNode);
                }));
                // Views comes back as an untyped variant array, which is cast to object[] and then
                // item by item to NotesView.
                object[] views = ((object[])database.Views);

                foreach (object item in views)
                {
                    NotesView view = item as NotesView;
                    NSFTreeNode Node = new NSFTreeNode();
                    Node.ImageIndex = 2;
                    Node.SelectedImageIndex = 1;
                    // Any exception raised while reading a view's name or adding it skips only
                    // that view, with no message and no log entry.
                    try
                    {
                        // Views with these exact names are left out of all three lists, so they
                        // never appear in the tree.
                        if (!(view.Name == "Birthdays & Anniversaries" || view.Name == "Contacts E-Mail" || view.Name == "Adva_nced"
                        || view.Name == "Adva_nced\\International MIME Settings" || view.Name == "Adva_nced\\Accounts"
                        || view.Name == "Adva_nced\\Locations" || view.Name == "Adva_nced\\Certificates"
                        || view.Name == "Adva_nced\\Connections" || view.Name == "By Category" || view.Name == "Groups"))
                        {
                            // A name without "(" counts as a user folder. For example,
                            // "Projects\\Alpha" is a user folder and "($Inbox)" is not.
                            if (view.Name.IndexOf("(") == -1)
                            {
                                UserFolders.Add(view);
                            }
                            else if (view.Name == "($Drafts)" || view.Name == "($Contacts)" || view.Name == "($Calendar)"
                            || view.Name == "($JunkMail)" || view.Name == "($Inbox)" || view.Name == "($Trash)"
                            || view.Name == "($Follow-Up)" || view.Name == "($All)" || view.Name == "($Journal)" || view.Name == "($Sent)"
                            || view.Name == "($Alarms)" || view.Name == "($Meetings By Category)")
                            {
                               DefaultFolders.Add(view);
                            }
                            else
                            {
                                // Every remaining parenthesised view is a system view. Only those
                                // containing "To do's" are used later.
                                SystemFolders.Add(view);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                foreach (var item in DefaultFolders)
                {
                    NSFTreeNode Node = new NSFTreeNode();
                    Node.ImageIndex = 2;
                    Node.SelectedImageIndex = 1;
                    // The Title drops '(', ')' and '$' and turns '/' into '-'. For example,
                    // "($Inbox)" becomes "Inbox", which ExportAllToPrimary matches against its
                    // list of well-known folder titles.
                    Node.Title = item.Name.Replace("(", "").Replace(")", "").Replace("$", "").Replace("/", "-");
                    // The display text appends the entry count, for example "Inbox (42)". This is
                    // why Find and the exporters compare on Title and not on Text.
                    Node.Text = Node.Title + " (" + item.EntryCount + ")";
                    // Name keeps the raw view name, because the export methods pass it to GetView
                    // to reopen the view.
                    Node.Name = item.Name;
                    // A non-null Tag marks the node as a view to export and holds the file path to
                    // open it from.
                    Node.Tag = NSFFilePath;
                    // This sets a category label, and the first matching test wins. A file whose
                    // name contains "names" labels every node "Contacts", whatever the view is.
                    if (Path.GetFileNameWithoutExtension(NSFFilePath).Contains("names") || item.Name.Contains("Contacts"))
                    {
                        Node.ToolTipText = "Contacts";
                    }
                    else if (item.Name.Contains("Calendar"))
                    {
                        Node.ToolTipText = "Calendar";
                    }
                    else if (item.Name.Contains("To do's") || item.Name.Contains("Alarms"))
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
                    this.Invoke(new MethodInvoker(delegate
                    {
                        ParentNode.Nodes.Add(Node);
                    }));
                }
                // "Folders" has no Tag. The archive and primary exporters create a mailbox folder
                // of that name, and the contacts exporter only descends into it.
                NSFTreeNode user = new NSFTreeNode("Folders");
                user.ImageIndex = 2;
                user.SelectedImageIndex = 1;
                user.Title = "Folders";
                string countSuffix = "";
                // The user views are sorted with NotesViewComparer before nesting. Only the first
                // path segment is created as a parent when missing, so deeper parents must already
                // have been added for a child to land under them.
                UserFolders.Sort(new NotesViewComparer());
                foreach (var item in UserFolders)
                {
                    NSFTreeNode Node = new NSFTreeNode();
                    // The count suffix is kept separately because the nested branch rebuilds Text
                    // from the last path segment.
                    countSuffix = " (" + item.EntryCount + ")";
                    Node.ImageIndex = 2;
                    Node.SelectedImageIndex = 1;
                    Node.Title = item.Name.Replace("(", "").Replace(")", "").Replace("$", "").Replace("/", "-");
                    Node.Text = Node.Title + " (" + item.EntryCount + ")";
                    Node.Name = item.Name;
                    Node.Tag = NSFFilePath;
                    

                    // User folders are tested for calendars with IsCalendar, while default folders
                    // are tested by name. A "notebook" file is labelled before any "To do's" test
                    // here.
                    if (Path.GetFileNameWithoutExtension(NSFFilePath).Contains("names") || item.Name.Contains("Contacts"))
                    {
                        Node.ToolTipText = "Contacts";
                    }
                    else if (item.IsCalendar)
                    {
                        Node.ToolTipText = "Calendar";
                    }
                    else if (Path.GetFileNameWithoutExtension(NSFFilePath) == "notebook")
                    {
                        Node.ToolTipText = "Note";
                    }
                    else if (item.Name.Contains("To do's"))
                    {
                        Node.ToolTipText = "Task";
                    }
                    else
                    {
                        Node.ToolTipText = "Message";
                    }
                    // For example, "Projects\\Alpha" splits into ["Projects", "Alpha"], and the
                    // node is placed under a "Projects" node.
                    string[] folders = Node.Name.Split('\\');
                    if (folders.Length > 1)
                    {
                        // The top-level segment is looked up among the direct children of
                        // "Folders". It is created without a Tag when missing, so it exports as a
                        // plain container folder.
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
                        // This walks down as far as the existing nodes go. For example, "A\\B\\C"
                        // with no "B" node yet gives parent A at i=0, and then at i=1 Find returns
                        // null, so the parent stays A and "C" is added under A.
                        NSFTreeNode parent = user;
                        NSFTreeNode node = new NSFTreeNode();
                        for (int i = 0; i < folders.Length - 1; i++)
                        {
                            node = Find(parent.Nodes, folders[i]);
                            if (node != null)
                            {
                                parent = node;
                            }
                        }
                        // A nested node shows and exports under its last segment only. Its Name
                        // still holds the full view name for GetView.
                        Node.Text = folders[folders.Length - 1] + countSuffix;
                        Node.Title = folders[folders.Length - 1].Replace("/", "-");
                        parent.Nodes.Add(Node);
                    }
                    else
                    {
                        // A single-segment name goes directly under "Folders".
                        user.Nodes.Add(Node);
                    }
                }
                // "To do's" is another container without a Tag. ExportAllToPrimary sends the views
                // under it to the Tasks folder because their parent's Text contains "To do's".
                NSFTreeNode todos = new NSFTreeNode("To do's");
                todos.ImageIndex = 2;
                todos.SelectedImageIndex = 1;
                todos.Title = "To do's";
                foreach (var item in SystemFolders)
                {
                    if (item.Name.Contains("To do's"))
                    {
                        NSFTreeNode Node = new NSFTreeNode();
                        Node.ImageIndex = 2;
                        Node.SelectedImageIndex = 1;
                        // The title keeps only the segment after the first backslash of the
                        // cleaned name. For example, "X\\Y" gives "Y".
                        Node.Title = item.Name.Replace("(", "").Replace(")", "").Replace("$", "").Replace("/", "-").Split('\\')[1];
                        Node.Text = Node.Title + " (" + item.EntryCount + ")";
                        Node.Name = item.Name;
                        Node.ToolTipText = "Task";
                        Node.Tag = NSFFilePath;
                        todos.Nodes.Add(Node);
                    }
                }
                // "Folders" and "To do's" are attached last, after their subtrees are complete, so
                // they come after the default folders in export order.
                this.Invoke(new MethodInvoker(delegate
                {
                    ParentNode.Nodes.Add(user);
                    ParentNode.Nodes.Add(todos);
                }));
            }
            else
            {
                // The message box shows on the worker thread. The empty tree that is returned
                // makes Export leave the account uncounted.
                MessageBox.Show("Unable To Open NSF Database!", "Failed To Open NSF Database", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return NSFTree;
        }

        /// <summary>
        /// Find searches only the given collection, not its descendants, and returns null when no
        /// title matches.
        /// </summary>
        private NSFTreeNode Find(TreeNodeCollection Nodes, string Name)
        {
            NSFTreeNode found = null;
            foreach (var item in Nodes)
            {
                NSFTreeNode node = item as NSFTreeNode;
                // The title is matched, because the display text carries the " (n)" count suffix.
                // The first match in collection order wins.
                if (node.Title == Name)
                {
                    found = node;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Export runs on the worker thread and handles accounts one at a time. A local counter
        /// tracks accounts whose export ran to the end with a non-empty tree. A connection failure
        /// or an exception caught for one account does not stop the next account.
        /// </summary>
        private void Export()
        {
            int count = 0;
            foreach (Account account in Accounts)
            {
                // The fields are checked in order (File, then Username, then Password). The first
                // empty one shows a message box and skips the account without connecting or
                // writing a log line.
                if (account.File == null || account.File == "")
                {
                    MessageBox.Show("Please enter a valid Office 365 email address", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (account.Username == null || account.Username == "")
                {
                    MessageBox.Show("Please enter a valid Office 365 email address", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (account.Password == null || account.Password == "")
                {
                    MessageBox.Show("Please enter correct password", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    try
                    {
                        this.Invoke(new MethodInvoker(delegate
                        {
                            labelProgress.Text = "Connecting To " + account.Username;
                        }));
                        NetworkCredential credentials = new NetworkCredential(account.Username, account.Password, "");
                        // Every account connects to the same Office 365 EWS endpoint, and the
                        // client is replaced for each account.
                        Client = EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", credentials);
                        if (Client != null)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter file = new StreamWriter(LogFilePath, true))
                                {
                                    file.WriteLine(DateTime.Now + ":: Connected to : " + account.Username);
                                }
                            }
                            // The timeout is in milliseconds, so 1000000 allows about 16.7 minutes
                            // per request. Large item uploads depend on this.
                            Client.Timeout = 1000000;
                            NSFFilePath = account.File;
                            // The return value is ignored because GenerateTree fills the shared
                            // NSFTree field, which the code below iterates.
                            GenerateTree(NSFFilePath);
                            if (CreateLogs)
                            {
                                using (StreamWriter file = new StreamWriter(LogFilePath, true))
                                {
                                    file.WriteLine(DateTime.Now + ":: Export Started To Mailbox : " + account.Username);
                                }
                            }
                            try
                            {
                                if (CalendarOnly)
                                {
                                    if (ExportToPrimary)
                                    {
                                        // Calendar-only exports reopen the file and read its
                                        // "$Calendar" view directly. They do not use the tree just
                                        // built.
                                        ExportCalendarOnlyPrimary(Client.MailboxInfo, NSFFilePath);
                                    }
                                    else
                                    {
                                        ExportCalendarOnlyArchive(Client.MailboxInfo, NSFFilePath);
                                    }
                                }
                                else
                                {
                                    if (ExportToPrimary)
                                    {
                                        // The tree has at most one root, the file node. Its
                                        // children are exported directly, so no folder named after
                                        // the file is created in primary mode.
                                        foreach (NSFTreeNode item in NSFTree.Nodes)
                                        {
                                            // A file path containing "names" is treated as an
                                            // address book, and every child node is uploaded as
                                            // contacts.
                                            if (NSFFilePath.Contains("names"))
                                            {
                                                foreach (NSFTreeNode Node in item.Nodes)
                                                {
                                                    ExportContactsOffice(Node);
                                                }
                                                if (CreateLogs)
                                                {
                                                    using (StreamWriter file = new StreamWriter(LogFilePath, true))
                                                    {
                                                        file.WriteLine(DateTime.Now + "::" + CurrentExportCount + " Contacts Exported.");
                                                    }
                                                }
                                            }
                                            else if (NSFFilePath.Contains("notebook"))
                                            {
                                                foreach (NSFTreeNode Node in item.Nodes)
                                                {
                                                    // The root of notebook files is the mailbox's Notes
                                                    // folder. Default titles such as "Inbox" are still
                                                    // mapped to their well-known folders.
                                                    ExportAllToPrimary(Node, Client.GetFolderInfo(Client.MailboxInfo.NotesUri));
                                                }
                                                if (CreateLogs)
                                                {
                                                    using (StreamWriter file = new StreamWriter(LogFilePath, true))
                                                    {
                                                        file.WriteLine(DateTime.Now + "::" + CurrentExportCount + " Notes Exported.");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                foreach (NSFTreeNode Node in item.Nodes)
                                                {
                                                    // Other files start at the mailbox root, and
                                                    // ExportAllToPrimary redirects well-known titles to
                                                    // their standard folders.
                                                    ExportAllToPrimary(Node, Client.GetFolderInfo(Client.MailboxInfo.RootUri));
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ExchangeFolderInfo info = new ExchangeFolderInfo();
                                        // The archive folder is found or created under the mailbox
                                        // root. Running the export again appends into the same
                                        // folder.
                                        if (!Client.FolderExists(Client.MailboxInfo.RootUri, ArchiveName))
                                        {
                                            info = Client.CreateFolder(Client.MailboxInfo.RootUri, ArchiveName);
                                        }
                                        else
                                        {
                                            Client.FolderExists(Client.MailboxInfo.RootUri, ArchiveName, out info);
                                        }
                                        foreach (NSFTreeNode item in NSFTree.Nodes)
                                        {
                                            // The root node has no Tag, so ExportAllToArchive
                                            // first creates a folder named after the file inside
                                            // the archive folder and nests everything under it.
                                            ExportAllToArchive(item, info);
                                        }
                                    }
                                }
                                // Only accounts whose file opened and whose export finished
                                // without an exception reaching here are counted. This decides the
                                // final dialog result.
                                if (NSFTree.Nodes.Count > 0)
                                {
                                    count += 1;
                                }
                            }
                            catch (Exception eex)
                            {
                                // An exception from a folder or tree call ends this account's
                                // export. The error is logged if logging is on, and the loop moves
                                // to the next account.
                                if (CreateLogs)
                                {
                                    using (StreamWriter file = new StreamWriter(LogFilePath, true))
                                    {
                                        file.WriteLine(DateTime.Now + ":: Error : " + eex.Message);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter file = new StreamWriter(LogFilePath, true))
                                {
                                    file.WriteLine(DateTime.Now + ":: Error : " + "Invalid email or password! Unable To Connect " + account.Username);
                                }
                            }
                            MessageBox.Show("Invalid email or password!", "Unable To Connect" + account.Username, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // This value is only provisional, because the final result is set
                            // after all accounts have been processed.
                            this.DialogResult = System.Windows.Forms.DialogResult.None;
                        }
                    }
                    catch (WebException wEx)
                    {
                        if (CreateLogs)
                        {
                            using (StreamWriter file = new StreamWriter(LogFilePath, true))
                            {
                                file.WriteLine(DateTime.Now + ":: Error : " + wEx.Message);
                            }
                        }
                        Error = wEx.Message;
                        this.DialogResult = System.Windows.Forms.DialogResult.None;
                    }
                    catch (Exception ex)
                    {
                        if (CreateLogs)
                        {
                            using (StreamWriter file = new StreamWriter(LogFilePath, true))
                            {
                                file.WriteLine(DateTime.Now + ":: Error : " + ex.Message);
                            }
                        }
                        Error = ex.Message;
                        this.DialogResult = System.Windows.Forms.DialogResult.None;
                    }
                }
                // Count is updated after every account, so it reflects progress so far if the
                // thread is aborted.
                Count = count;
                // This line is written once per account, including accounts skipped by validation
                // or failed on connection.
                if (CreateLogs)
                {
                    using (StreamWriter file = new StreamWriter(LogFilePath, true))
                    {
                        file.WriteLine(DateTime.Now + ":: Export Completed.");
                    }
                }
            }
            // For example, with three accounts of which one succeeded, count is 1 and the result
            // is OK. Which accounts failed is visible only in the log.
            if (count > 0)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
            // Invoke throws if the form's handle is gone. That exception is ignored, so the thread
            // still ends quietly.
            try
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    Close();
                }));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// This is used for address-book files. Container nodes ("Folders", "To do's" or any node
        /// without a Tag) are only descended into. A view node has every row converted and created
        /// as a contact in the mailbox's default contacts folder. The children of a node that has a
        /// Tag are not visited.
        /// </summary>
        private void ExportContactsOffice(NSFTreeNode Node)
        {
            int count = 0;
            // This local variable hides the folderName field, so the contacts export does not
            // change the field.
            string folderName = Node.Title;
            if (!folderName.Equals("Folders") &&
                !folderName.Equals("To do's") &&
                Node.Tag != null
                )
            {
                // The view is reopened from the file path in Tag and the raw view name in Name.
                NotesDatabase database = session.GetDatabase("", Node.Tag.ToString(), false);
                NotesView nsfFolder = database.GetView(Node.Name);
                this.Invoke(new MethodInvoker(delegate
                {
                    if (Demo)
                    {
                        // Demo mode caps the bar at 20 to match its 20-contact limit.
                        ProgressExport.Maximum = 20;
                    }
                    else
                    {
                        ProgressExport.Maximum = nsfFolder.EntryCount;
                    }
                    labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                }));
                if (nsfFolder.EntryCount > 0)
                {
                    NotesViewEntryCollection nsfEntries = nsfFolder.AllEntries;
                    // Notes entry collections are 1-based, so the loop runs from 1 through Count.
                    for (int row = 1; row <= nsfEntries.Count; row++)
                    {
                        try
                        {
                            // Demo stops once 20 contacts have been created. Rows that failed are
                            // not counted, so they do not use up the 20.
                            if (Demo == true && count >= 20)
                            {
                                break;
                            }
                            NotesDocument rowDoc = nsfEntries.GetNthEntry(row).Document;
                            MapiMessage msg = NSF.ToMapiContact(rowDoc);
                            // A row that fails to convert or upload is logged and skipped. It
                            // does not advance the progress bar or count.
                            Client.CreateContact((MapiContact)msg.ToMapiMessageItem());
                            this.Invoke(new MethodInvoker(delegate
                            {
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                            count++;
                        }
                        catch (Exception ex)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter file = new StreamWriter(LogFilePath, true))
                                {
                                    file.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : " + folderName + ", Message Index : " + count + ", Error : " + ex.Message);
                                }
                            }
                        }
                    }
                    // The counter is local and restarts for every view through recursion, so each
                    // view gets up to 20 contacts in demo.
                    count = 0;
                }

            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode childnode in Node.Nodes)
                    {
                        ExportContactsOffice(childnode);
                    }
                }
            }
        }

        /// <summary>
        /// This mirrors the tree into folders under Folder. A node without a Tag becomes a plain
        /// folder named after its Title. A view node gets a folder of its Title and has every row
        /// converted by type and appended to it. Calendar views with CalendarToPrimary go to the
        /// mailbox calendar instead. Each node's children are then exported into the folder just
        /// found or created.
        /// </summary>
        private void ExportAllToArchive(NSFTreeNode Node, ExchangeFolderInfo Folder)
        {
            folderId = Node.Name;
            folderName = Node.Title;
            ExchangeFolderInfo info = new ExchangeFolderInfo();
            // A view titled "All" is skipped when ExcludeAll is set. The container branch below
            // applies the same test.
            if (Node.Tag != null && !(ExcludeAll && folderName == "All"))
            {
                NSFDatabase = session.GetDatabase("", Node.Tag.ToString(), false);
                NotesView nsfFolder = NSFDatabase.GetView(Node.Name);
                if (nsfFolder != null)
                {
                    int count = 0;
                    // With CalendarToPrimary, no archive folder is made for a calendar view,
                    // because its items go to the mailbox calendar.
                    if (!nsfFolder.IsCalendar || !CalendarToPrimary)
                    {
                        // The out overload returns an existing folder's info, so reruns add into
                        // the same folder.
                        if (!Client.FolderExists(Folder.Uri, folderName, out info))
                        {
                            info = Client.CreateFolder(Folder.Uri, folderName);
                        }
                    }
                    this.Invoke(new MethodInvoker(delegate
                    {
                        // The bar is reset before each folder, so it shows progress for one folder
                        // at a time.
                        ProgressExport.Value = 0;
                        labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                    }));
                    if (nsfFolder.EntryCount > 0)
                    {
                        this.Invoke(new MethodInvoker(delegate
                        {
                            if (Demo)
                            {
                                ProgressExport.Maximum = 20;
                            }
                            else
                            {
                                ProgressExport.Maximum = nsfFolder.EntryCount;
                            }
                            labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                        }));
                        NotesViewEntryCollection nsfEntries = nsfFolder.AllEntries;
                        // mail lives outside the loop so the catch can log a subject. If a row
                        // fails before its MailMessage is built, the previous row's subject is
                        // logged.
                        MailMessage mail = new MailMessage();
                        for (int row = 1; row <= nsfEntries.Count; row++)
                        {
                            try
                            {
                                // In demo, rows after the 20th are not read, whether or not the
                                // earlier rows succeeded.
                                if (Demo && row > 20)
                                {
                                    break;
                                }
                                NotesDocument rowDoc = nsfEntries.GetNthEntry(row).Document;
                                MapiMessage msg = new MapiMessage();
                                // The item type is chosen by the first test that matches: a
                                // "names" file gives a contact, a calendar view not redirected
                                // gives a MAPI calendar, a "notebook" file gives a note, a "To
                                // do's" view gives a task, a "Contacts" view gives a contact
                                // flagged unmodified, and anything else gives a message.
                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    msg = NSF.ToMapiContact(rowDoc);
                                }
                                else if (nsfFolder.IsCalendar && !CalendarToPrimary)
                                {
                                    msg = NSF.ToMapiCalendar(rowDoc);
                                }
                                else if (Node.Tag.ToString().Contains("notebook"))
                                {
                                    msg = NSF.ToMapiNote(rowDoc);
                                }
                                else if (Node.Name.Contains("To do's"))
                                {
                                    msg = NSF.ToMapiTask(rowDoc);
                                }
                                else if (Node.Name.Contains("Contacts"))
                                {
                                    msg = NSF.ToMapiContact(rowDoc);
                                    msg.SetMessageFlags(MapiMessageFlags.MSGFLAG_UNMODIFIED);
                                }
                                else
                                {
                                    msg = NSF.ToMapiMessage(rowDoc);
                                }
                                // Every converted item is turned into a MailMessage with TNEF
                                // conversion enabled, because AppendMessage uploads a MailMessage.
                                mail = msg.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                string subject = msg.Subject;
                                if (subject == "" || subject == null)
                                {
                                    subject = "(no subject)";
                                }
                                else
                                {
                                    // Each character in InvalidFileNameChars becomes '-'. Example: "Re: Q3/Q4"
                                    // becomes "Re- Q3-Q4". The result is only used for the
                                    // progress label.
                                    foreach (char c in InvalidFileNameChars)
                                    {
                                        subject = subject.Replace(c, '-');
                                    }
                                }
                                this.Invoke(new MethodInvoker(delegate
                                {
                                    labelProgress.Text = "[ Exporting : " + folderName + " / " + subject + " ]";
                                }));
                                // Redirected calendar items are rebuilt with ToCalendar, saved as
                                // MSG into memory and read back as a MapiMessage. This makes it
                                // possible to set the sender before the item is appended to the
                                // mailbox calendar.
                                if (nsfFolder.IsCalendar && CalendarToPrimary)
                                {
                                    MapiCalendar cal = NSF.ToCalendar(rowDoc);
                                    // The sender comes from the document's Principal item, with
                                    // Notes name prefixes removed. For example, "CN=A/OU=B/O=C"
                                    // becomes "A/OU=B/C" and then "A/B/C".
                                    string sender = NSF.DisplayString(rowDoc.GetItemValue("Principal"));
                                    if (sender.Contains("CN="))
                                    {
                                        sender = sender.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
                                    }
                                    MemoryStream stream = new MemoryStream();
                                    cal.Save(stream, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                                    // The stream is rewound after Save so that FromStream reads
                                    // the message from its first byte.
                                    stream.Position = 0;
                                    MapiMessage appointment = MapiMessage.FromStream(stream);
                                    // A sender that cannot be set is ignored, and the appointment
                                    // is still uploaded.
                                    try
                                    {
                                        appointment.SenderEmailAddress = sender;
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    mail = appointment.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                    subject = cal.Subject;
                                    if (subject == "" || subject == null)
                                    {
                                        subject = "(no subject)";
                                    }
                                    if (DateFilter)
                                    {
                                        // Calendar items are filtered by the date of their end.
                                        // With DateFrom and DateTo on the same day, an item ending
                                        // at any time that day is included.
                                        if (cal.EndDate.Date >= DateFrom.Date && cal.EndDate.Date <= DateTo.Date)
                                        {
                                            Client.AppendMessage(Client.MailboxInfo.CalendarUri, mail);
                                        }
                                    }
                                    else
                                    {
                                        Client.AppendMessage(Client.MailboxInfo.CalendarUri, mail);
                                    }
                                }
                                else
                                {
                                    if (DateFilter)
                                    {
                                        // Messages are filtered by the date part of their Date. A
                                        // row outside the range is not uploaded, but it still
                                        // counts and moves the bar.
                                        if (mail.Date.Date >= DateFrom.Date && mail.Date.Date <= DateTo.Date)
                                        {
                                            Client.AppendMessage(info.Uri, mail);
                                        }
                                    }
                                    else
                                    {
                                        Client.AppendMessage(info.Uri, mail);
                                    }
                                }
                                count++;
                                this.Invoke(new MethodInvoker(delegate
                                {
                                    if (ProgressExport.Value < ProgressExport.Maximum)
                                    {
                                        ProgressExport.Value++;
                                    }
                                }));
                            }
                            catch (Exception ex)
                            {
                                // One failing row is logged and skipped, and the loop goes on with
                                // the next row.
                                if (CreateLogs)
                                {
                                    using (StreamWriter file = new StreamWriter(LogFilePath, true))
                                    {
                                        file.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : " + folderName + ", Message Subject: " + mail.Subject + ", Message Index : " + count + ", Error : " + ex.Message);
                                    }
                                }
                            }

                        }
                        // The local counter restarts for each view, so every folder gets its own
                        // demo limit.
                        count = 0;
                        CalendarIdTable.Clear();
                        this.Invoke(new MethodInvoker(delegate
                        {
                            ProgressExport.Value = 0;
                        }));
                    }
                }
            }
            else
            {
                // Containers such as the file node, "Folders", "To do's" and the intermediate path
                // folders are found or created by Title under Folder.
                if (!(folderName == "All" && ExcludeAll))
                {
                    folderId = null;
                    if (Client.FolderExists(Folder.Uri, Node.Title))
                    {
                        Client.FolderExists(Folder.Uri, Node.Title, out info);
                    }
                    else
                    {
                        info = Client.CreateFolder(Folder.Uri, Node.Title);
                    }
                }
            }
            // The children are exported into info, so the archive keeps the tree's nesting.
            if (Node.Nodes.Count > 0)
            {
                foreach (NSFTreeNode childnode in Node.Nodes)
                {
                    ExportAllToArchive(childnode, info);
                }
            }

        }

        /// <summary>
        /// This walks the tree like the archive version, but places views into the mailbox's own
        /// folders. Cleaned titles "Inbox", "Drafts", "Sent", "JunkMail" and "Trash" map to their
        /// standard folders, calendar views map to Calendar, children of a "To do's" node map to
        /// Tasks and titles containing "Contacts" map to Contacts. Any other view gets a folder of
        /// its Title under Folder.
        /// </summary>
        private void ExportAllToPrimary(NSFTreeNode Node, ExchangeFolderInfo Folder)
        {
            folderId = Node.Name;
            folderName = Node.Title;
            ExchangeFolderInfo info = new ExchangeFolderInfo();
            if (Node.Tag != null && !(ExcludeAll && folderName == "All"))
            {
                NSFDatabase = session.GetDatabase("", Node.Tag.ToString(), false);
                NotesView nsfFolder = NSFDatabase.GetView(Node.Name);
                if (nsfFolder != null)
                {
                    int count = 0;
                    // The checks run in order and the first match wins. For example, a view
                    // "($Sent)" has the title "Sent" and goes to Sent Items.
                    if (Node.Title == "Inbox")
                    {
                        info = Client.GetFolderInfo(Client.MailboxInfo.InboxUri);
                    }
                    else if (Node.Title == "Drafts")
                    {
                        info = Client.GetFolderInfo(Client.MailboxInfo.DraftsUri);
                    }
                    else if (Node.Title == "Sent")
                    {
                        info = Client.GetFolderInfo(Client.MailboxInfo.SentItemsUri);
                    }
                    else if (Node.Title == "JunkMail")
                    {
                        info = Client.GetFolderInfo(Client.MailboxInfo.JunkeMailsUri);
                    }
                    else if (Node.Title == "Trash")
                    {
                        info = Client.GetFolderInfo(Client.MailboxInfo.DeletedItemsUri);
                    }
                    else if (nsfFolder.IsCalendar)
                    {
                        info = Client.GetFolderInfo(Client.MailboxInfo.CalendarUri);
                    }
                    else if (Node.Parent.Text.Contains("To do's"))
                    {
                        info = Client.GetFolderInfo(Client.MailboxInfo.TasksUri);
                    }
                    else if (Node.Title.Contains("Contacts"))
                    {
                        info = Client.GetFolderInfo(Client.MailboxInfo.ContactsUri);
                    }
                    else
                    {
                        // At the top level Folder is the mailbox root, or the Notes folder for
                        // notebook files. Nested views use the folder created for their parent.
                        if (Client.FolderExists(Folder.Uri, folderName))
                        {
                            Client.FolderExists(Folder.Uri, folderName, out info);
                        }
                        else
                        {
                            info = Client.CreateFolder(Folder.Uri, folderName);
                        }
                    }
                    this.Invoke(new MethodInvoker(delegate
                    {
                        ProgressExport.Value = 0;
                        labelProgress.Text = "[ Creating Folder : " + folderName + " ]";
                    }));
                    if (nsfFolder.EntryCount > 0)
                    {
                        this.Invoke(new MethodInvoker(delegate
                        {
                            if (Demo)
                            {
                                ProgressExport.Maximum = 20;
                            }
                            else
                            {
                                ProgressExport.Maximum = nsfFolder.EntryCount;
                            }
                            labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                        }));
                        NotesViewEntryCollection nsfEntries = nsfFolder.AllEntries;
                        MailMessage mail = new MailMessage();
                        for (int row = 1; row <= nsfEntries.Count; row++)
                        {
                            try
                            {
                                // Demo stops only when the row is past 20 and 20 items have
                                // counted. For example, if 2 of the first 20 rows fail, the count
                                // is 18 at row 21, reaches 20 at row 22, and the loop breaks at
                                // row 23.
                                if (Demo && row > 20 && count >= 20)
                                {
                                    break;
                                }
                                NotesDocument rowDoc = nsfEntries.GetNthEntry(row).Document;
                                MapiMessage msg = new MapiMessage();
                                // Both variables start with defaults and are filled only by their
                                // matching branch. cal stays null for views that are not
                                // calendars.
                                ExchangeTask task = new ExchangeTask();
                                MapiCalendar cal = null;
                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    msg = NSF.ToMapiContact(rowDoc);
                                }
                                else if (nsfFolder.IsCalendar)
                                {
                                    cal = NSF.ToCalendar(rowDoc);
                                }
                                else if (Node.Tag.ToString().Contains("notebook"))
                                {
                                    msg = NSF.ToMapiNote(rowDoc);
                                }
                                else if (Node.Name.Contains("To do's"))
                                {
                                    task = NSF.ToMapiETask(rowDoc);
                                }
                                else if (Node.Name.Contains("Contacts"))
                                {
                                    msg = NSF.ToMapiContact(rowDoc);
                                }
                                else
                                {
                                    msg = NSF.ToMapiMessage(rowDoc);
                                }
                                // For calendar and task rows msg is still the empty MapiMessage,
                                // so this mail is replaced later (calendar) or not uploaded at all
                                // (task).
                                mail = msg.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                string subject = "";
                                // Calendar rows take their subject from the MapiCalendar, because
                                // their mail has not been built yet.
                                if (nsfFolder.IsCalendar)
                                {
                                    subject = cal.Subject;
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
                                    foreach (char c in InvalidFileNameChars)
                                    {
                                        subject = subject.Replace(c, '-');
                                    }
                                }
                                this.Invoke(new MethodInvoker(delegate
                                {
                                    labelProgress.Text = "[ Exporting : " + folderName + " / " + subject + " ]";
                                }));
                                // Calendar rows are always appended to the mailbox calendar in
                                // this method, after the sender is rewritten and the item goes
                                // through the MSG round trip.
                                if (nsfFolder.IsCalendar)
                                {
                                    string sender = NSF.DisplayString(rowDoc.GetItemValue("Principal"));
                                    if (sender.Contains("CN="))
                                    {
                                        sender = sender.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
                                    }
                                    MemoryStream stream = new MemoryStream();
                                    cal.Save(stream, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                                    stream.Position = 0;
                                    MapiMessage appointment = MapiMessage.FromStream(stream);
                                    try
                                    {
                                        appointment.SenderEmailAddress = sender;
                                    }
                                    catch (Exception)
                                    {

                                    }
                                    subject = cal.Subject;
                                    mail = appointment.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                    if (subject == "" || subject == null)
                                    {
                                        subject = "(no subject)";
                                    }

                                    if (DateFilter)
                                    {
                                        if (cal.EndDate.Date >= DateFrom.Date && cal.EndDate.Date <= DateTo.Date)
                                        {
                                            Client.AppendMessage(Client.MailboxInfo.CalendarUri, mail);
                                        }
                                    }
                                    else
                                    {
                                        Client.AppendMessage(Client.MailboxInfo.CalendarUri, mail);
                                    }
                                }
                                else if (Node.Parent.Text.Contains("To do's"))
                                {
                                    Client.CreateTask(Client.MailboxInfo.TasksUri, task);
                                    
                                }
                                else
                                {
                                    // Other items go to the folder chosen above. With DateFilter
                                    // they are uploaded only when their date part is inside the
                                    // range.
                                    if (DateFilter)
                                    {
                                        if (mail.Date.Date >= DateFrom.Date && mail.Date.Date <= DateTo.Date)
                                        {
                                            Client.AppendMessage(info.Uri, mail);
                                        }
                                    }
                                    else
                                    {
                                        Client.AppendMessage(info.Uri, mail);
                                    }

                                }

                                count++;
                                this.Invoke(new MethodInvoker(delegate
                                {
                                    if (ProgressExport.Value < ProgressExport.Maximum)
                                    {
                                        ProgressExport.Value++;
                                    }
                                }));
                            }
                            catch (Exception ex)
                            {
                                if (CreateLogs)
                                {
                                    using (StreamWriter file = new StreamWriter(LogFilePath, true))
                                    {
                                        file.WriteLine(DateTime.Now + ":: File Path : " + Node.Tag.ToString() + ", Folder : " + folderName + ", Message Subject: " + mail.Subject + ", Message Index : " + count + ", Error : " + ex.Message);
                                    }
                                }
                            }

                        }
                        // The counter restarts for each view, so the demo limit applies per
                        // folder.
                        count = 0;
                        CalendarIdTable.Clear();
                        this.Invoke(new MethodInvoker(delegate
                        {
                            ProgressExport.Value = 0;
                        }));
                    }
                }
            }
            else
            {
                // Container nodes are found or created by Title under Folder, and their children
                // nest inside them.
                if (!(folderName == "All" && ExcludeAll))
                {
                    folderId = null;
                    if (Client.FolderExists(Folder.Uri, Node.Title))
                    {
                        Client.FolderExists(Folder.Uri, Node.Title, out info);
                    }
                    else
                    {
                        info = Client.CreateFolder(Folder.Uri, Node.Title);
                    }
                }
            }
            // Children are exported into the folder chosen or created for this node.
            if (Node.Nodes.Count > 0)
            {
                foreach (NSFTreeNode childnode in Node.Nodes)
                {
                    ExportAllToPrimary(childnode, info);
                }
            }

        }

        /// <summary>
        /// This exports only the "$Calendar" view of the file into the mailbox calendar, without
        /// building or walking a tree. Each row is rebuilt with ToCalendar, gets its sender from
        /// Principal, goes through the MSG round trip and is appended, subject to the date filter.
        /// </summary>
        private void ExportCalendarOnlyPrimary(ExchangeMailboxInfo Mailbox, string filepath)
        {
            NSFDatabase = session.GetDatabase("", filepath, false);
            NotesView nsfFolder = NSFDatabase.GetView("$Calendar");
            if (nsfFolder != null)
            {
                if (nsfFolder.EntryCount > 0)
                {
                    int count = 0;
                    this.Invoke(new MethodInvoker(delegate
                    {
                        if (Demo)
                        {
                            ProgressExport.Maximum = 20;
                        }
                        else
                        {
                            ProgressExport.Maximum = nsfFolder.EntryCount;
                        }
                        labelProgress.Text = "[ Exporting Items Inside : " + "Calendar" + " ]";
                    }));
                    NotesViewEntryCollection nsfEntries = nsfFolder.AllEntries;
                    // msg is created once and only keeps the current row's subject for the log
                    // line.
                    MapiMessage msg = new MapiMessage();
                    for (int row = 1; row <= nsfEntries.Count; row++)
                    {
                        try
                        {
                            // The demo stop counts successful rows. For example, with 2 failures
                            // among the first 20 rows, the break comes at row 23.
                            if (Demo && row > 20 && count >= 20)
                            {
                                break;
                            }
                            NotesDocument rowDoc = nsfEntries.GetNthEntry(row).Document;
                            MapiCalendar cal = NSF.ToCalendar(rowDoc);
                            // The subject is kept for the log line of a failing row.
                            msg.Subject = cal.Subject;
                            string sender = NSF.DisplayString(rowDoc.GetItemValue("Principal"));
                            if (sender.Contains("CN="))
                            {
                                sender = sender.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
                            }
                            MemoryStream stream = new MemoryStream();
                            cal.Save(stream, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                            stream.Position = 0;
                            MapiMessage appointment = MapiMessage.FromStream(stream);
                            try
                            {
                                appointment.SenderEmailAddress = sender;
                            }
                            catch (Exception)
                            {

                            }
                            string subject = cal.Subject;
                            if (subject == "" || subject == null)
                            {
                                subject = "(no subject)";
                            }
                            this.Invoke(new MethodInvoker(delegate
                            {
                                labelProgress.Text = "[ Exporting :  " + "Calendar" + " / " + subject + " ]";
                            }));
                            // The MailMessage is built from the round-tripped appointment, so it
                            // carries the rewritten sender.
                            MailMessage mail = appointment.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                            if (DateFilter)
                            {
                                // The item's end date decides the filter, and both range ends are
                                // included.
                                if (cal.EndDate.Date >= DateFrom.Date && cal.EndDate.Date <= DateTo.Date)
                                {
                                    Client.AppendMessage(Mailbox.CalendarUri, mail);
                                }
                            }
                            else
                            {
                                Client.AppendMessage(Mailbox.CalendarUri, mail);
                            }
                            count++;
                            this.Invoke(new MethodInvoker(delegate
                            {
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter file = new StreamWriter(LogFilePath, true))
                                {
                                    file.WriteLine(DateTime.Now + ":: File Path : " + filepath + ", Folder : " + "Calendar" + ", Message Subject: " + msg.Subject + ", Message Index : " + count + ", Error : " + ex.Message);
                                }
                            }
                        }
                    }
                    count = 0;
                    CalendarIdTable.Clear();
                }
            }
        }

        /// <summary>
        /// This exports the "$Calendar" view into a "Calendar" folder inside the archive folder and
        /// reuses both folders when they exist. Unlike the primary variant, rows are converted with
        /// ToMapiCalendar, their sender is not rewritten and they are not filtered by date.
        /// </summary>
        private void ExportCalendarOnlyArchive(ExchangeMailboxInfo Mailbox, string filepath)
        {
            ExchangeFolderInfo info = new ExchangeFolderInfo();
            ExchangeFolderInfo calendarFolder = new ExchangeFolderInfo();
            // The out overload fills info when the folder exists, and CreateFolder's result
            // replaces it otherwise.
            if (!Client.FolderExists(Mailbox.RootUri, ArchiveName, out info))
            {
                info = Client.CreateFolder(Mailbox.RootUri, ArchiveName);
            }
            if (!Client.FolderExists(info.Uri, "Calendar", out calendarFolder))
            {
                calendarFolder = Client.CreateFolder(info.Uri, "Calendar");
            }
            NSFDatabase = session.GetDatabase("", filepath, false);
            NotesView nsfFolder = NSFDatabase.GetView("$Calendar");
            if (nsfFolder != null)
            {
                if (nsfFolder.EntryCount > 0)
                {
                    int count = 0;
                    this.Invoke(new MethodInvoker(delegate
                    {
                        if (Demo)
                        {
                            ProgressExport.Maximum = 20;
                        }
                        else
                        {
                            ProgressExport.Maximum = nsfFolder.EntryCount;
                        }
                        labelProgress.Text = "[ Exporting Items Inside : " + "Calendar" + " ]";
                    }));
                    NotesViewEntryCollection nsfEntries = nsfFolder.AllEntries;
                    // mail is kept outside the loop so a failing row logs the subject of the last
                    // MailMessage built.
                    MailMessage mail = new MailMessage();
                    for (int row = 1; row <= nsfEntries.Count; row++)
                    {
                        try
                        {
                            // As in the primary variant, the loop breaks only when the row is past
                            // 20 and 20 uploads have succeeded.
                            if (Demo && row > 20 && count >= 20)
                            {
                                break;
                            }
                            NotesDocument rowDoc = nsfEntries.GetNthEntry(row).Document;
                            MapiMessage msg = NSF.ToMapiCalendar(rowDoc);
                            string subject = msg.Subject;
                            if (subject == "" || subject == null)
                            {
                                subject = "(no subject)";
                            }
                            this.Invoke(new MethodInvoker(delegate
                            {
                                labelProgress.Text = "[ Exporting :  " + "Calendar" + " / " + subject + " ]";
                            }));
                            mail = msg.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                            Client.AppendMessage(calendarFolder.Uri, mail);
                            count++;
                            this.Invoke(new MethodInvoker(delegate
                            {
                                if (ProgressExport.Value < ProgressExport.Maximum)
                                {
                                    ProgressExport.Value++;
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter file = new StreamWriter(LogFilePath, true))
                                {
                                    file.WriteLine(DateTime.Now + ":: File Path : " + filepath + ", Folder : " + "Calendar" + ", Message Subject: " + mail.Subject + ", Message Index : " + count + ", Error : " + ex.Message);
                                }
                            }
                        }
                    }
                    count = 0;
                    CalendarIdTable.Clear();
                }
            }
        }

        /// <summary>
        /// The button caption doubles as the thread state. "Pause" suspends and "Resume" resumes.
        /// The network handler sets the caption too, so clicking after an automatic pause resumes
        /// the thread.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            if (btnPause.Text == "Pause")
            {
                btnPause.Text = "Resume";
                ExportingThread.Suspend();
            }
            else
            {
                btnPause.Text = "Pause";
                ExportingThread.Resume();
            }
        }

        /// <summary>
        /// Components created by the designer are disposed with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This builds the fixed 528 by 176 dialog with a status label, a progress bar, an Abort
        /// button and a Pause button. It wires both buttons and the Load event, and Load is what
        /// starts the export thread.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartBulkExport));
            this.labelProgress = new System.Windows.Forms.Label();
            this.btnAbort = new System.Windows.Forms.Button();
            this.ProgressExport = new System.Windows.Forms.ProgressBar();
            this.btnPause = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProgress.Location = new System.Drawing.Point(11, 14);
            this.labelProgress.MaximumSize = new System.Drawing.Size(500, 40);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(80, 18);
            this.labelProgress.TabIndex = 24;
            this.labelProgress.Text = "Importing...";
            // 
            // btnAbort
            // 
            this.btnAbort.BackColor = System.Drawing.Color.White;
            this.btnAbort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAbort.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAbort.ForeColor = System.Drawing.Color.FromArgb(67, 130, 197);
            this.btnAbort.Location = new System.Drawing.Point(136, 94);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(105, 31);
            this.btnAbort.TabIndex = 23;
            this.btnAbort.Text = "Abort";
            this.btnAbort.UseVisualStyleBackColor = false;
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // ProgressExport
            // 
            this.ProgressExport.Location = new System.Drawing.Point(11, 56);
            this.ProgressExport.Name = "ProgressExport";
            this.ProgressExport.Size = new System.Drawing.Size(491, 23);
            this.ProgressExport.TabIndex = 22;
            // 
            // btnPause
            // 
            this.btnPause.BackColor = System.Drawing.Color.White;
            this.btnPause.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPause.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPause.ForeColor = System.Drawing.Color.FromArgb(67, 130, 197);
            this.btnPause.Location = new System.Drawing.Point(283, 94);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(105, 31);
            this.btnPause.TabIndex = 25;
            this.btnPause.Text = "Pause";
            this.btnPause.UseVisualStyleBackColor = false;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // StartBulkExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 137);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.ProgressExport);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(528, 176);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(528, 176);
            this.Name = "StartBulkExport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bulk Export";
            this.Load += new System.EventHandler(this.StartBulkExport_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
