/*
 * Shows a progress window that, once loaded, converts the Domino Notes databases in a caller-built
 * tree into PST files, vCard and ICS files, or items in an Office 365 mailbox reached over EWS,
 * all on a worker thread. The constructors copy the options and open a Notes session, the Load
 * handler fixes the log path and starts the thread, and StartExportingThread picks a branch by
 * Option and Format that calls recursive walkers over the NSFTreeNode tree. The walkers share the
 * folderName, folderId and NSFDatabase fields instead of passing them as arguments, convert each
 * document through NSF, and push every progress change to the UI thread with Invoke. Per-item
 * failures are caught and, when CreateLogs is set, appended to LogFilePath. Pause and Abort
 * suspend, resume or abort the worker from the UI thread.
 */
using Aspose.Email.Clients;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Aspose.Email.Storage.Pst;
using MailsDaddy;
using Aspose.Email;
using Aspose.Email.Mapi;
using System.Threading;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using System.Text.RegularExpressions;
using Domino;
namespace TelmeFen
{
    public partial class ExportProgress : Form
    {
        /// <summary>
        /// Byte length of the temporary PST, measured right before a split. It is used only to work
        /// out SplitCount and is overwritten for each PST that gets split.
        /// </summary>
        private long FileSize;
        /// <summary>
        /// Database most recently opened by a walker through session.GetDatabase. It is a field,
        /// not a local, so each recursive call replaces it. ExportSelectedPst reads it without
        /// opening one, so it needs a caller that has already opened the right database.
        /// </summary>
        private Domino.NotesDatabase NSFDatabase;
        /// <summary>
        /// EWS connection to the Office 365 mailbox. Only the two Office constructors set it, and
        /// the PST and file paths never touch it, so a form built with the first constructor must
        /// not reach an Office branch.
        /// </summary>
        public Aspose.Email.Clients.Exchange.WebService.IEWSClient Client { get; set; }
        /// <summary>
        /// Tree built by the caller. The walkers take each node's Tag as the path of its Domino
        /// database, its Name as the view to open, its Title or Text as the folder name, and
        /// Checked as the user's selection.
        /// </summary>
        private System.Windows.Forms.TreeView PstTree;
        /// <summary>
        /// Worker thread created in the Load handler. The Pause and Abort buttons act on it from
        /// the UI thread.
        /// </summary>
        private Thread ExportingThread;
        /// <summary>
        /// Child folder named "Calendar" under the mailbox calendar, found or created by the Office
        /// export constructor. The primary-mailbox walkers resolve calendar views to it, although
        /// they append the appointments themselves to the mailbox calendar URI.
        /// </summary>
        private ExchangeFolderInfo CalendarFolder = new ExchangeFolderInfo();
        /// <summary>
        /// Parent for the "separate" Office export: a folder made under the mailbox root by the
        /// Office constructor. In root mode it stays an empty ExchangeFolderInfo and nothing is
        /// appended to it.
        /// </summary>
        private ExchangeFolderInfo RootFolder = new ExchangeFolderInfo();
        /// <summary>
        /// Name of the folder being processed, shared by all walkers instead of being passed as an
        /// argument. Each walker overwrites it before use. SearchFolder matches against it and
        /// ExtractFolder reads it for its labels and its "All" check, so it must be set before
        /// those calls.
        /// </summary>
        private string folderName;
        /// <summary>
        /// View name of the current node, or null when the node has no Tag. Such a node only
        /// becomes a folder and has no items of its own.
        /// </summary>
        private string folderId;
        /// <summary>
        /// Result slot for SearchFolder: the PST folder whose display name matched folderName. It
        /// keeps its old value when no match is found.
        /// </summary>
        private FolderInfo Folder;
        /// <summary>
        /// Root chosen by the user. File and PST output goes into its "DrabeVo" subfolder.
        /// </summary>
        private string DestinationPath;
        /// <summary>
        /// Trial mode. The walkers set the progress maximum to 20 and each has its own cut-off
        /// check in its item loop. The split options show a licence message and export nothing.
        /// </summary>
        private bool Demo = false;
        public string ArchiveName { get; set; }
        /// <summary>
        /// Database paths handed in by the caller. The walkers take their database paths from the
        /// tree nodes' Tags instead.
        /// </summary>
        private List<string> NSFFilePaths { get; set; }
        /// <summary>
        /// Target format, compared as a plain string. "pst" and "office365" pick the main branches.
        /// ExtractFolder and SaveAs also know "msg", "eml", "html", "mhtml" and "rtf".
        /// </summary>
        private string Format;
        /// <summary>
        /// True writes every database into one PST. False gives each top-level ".nsf" node its own
        /// PST.
        /// </summary>
        private bool SinglePST;
        /// <summary>
        /// Answer left by IsNodeSelected: true once any node in the walked subtree is checked.
        /// IsNodeSelected only ever sets it to true, so callers reset it to false before each
        /// query.
        /// </summary>
        public bool IsNodesSelected { get; private set; }
        /// <summary>
        /// Chooses between the primary-mailbox walkers (true) and the archive-folder walkers
        /// (false) for Office 365 exports. Only the Office constructor sets it, and any export
        /// option other than "separate" means true.
        /// </summary>
        private bool OfficeInRoot;
        /// <summary>
        /// Target of the calendar-only Office export. True sends appointments to the mailbox
        /// calendar; false sends them to a folder named ArchiveName under the mailbox root.
        /// </summary>
        private bool ExportToPrimary;
        /// <summary>
        /// When set, an item is kept only if its date falls in DateFrom..DateTo, both ends
        /// included, mostly compared by calendar day. Which date is tested depends on the walker:
        /// delivery time, message date, or appointment start and end.
        /// </summary>
        private bool DateFilter;
        /// <summary>
        /// Start of the date filter range. It is read only when DateFilter is true.
        /// </summary>
        private DateTime DateFrom;
        /// <summary>
        /// End of the date filter range, inclusive: an item dated on the DateTo day itself is kept.
        /// </summary>
        private DateTime DateTo;
        /// <summary>
        /// When set, a folder titled "All" is skipped: no folder is made for it and its view is not
        /// read.
        /// </summary>
        private bool ExcludeAll;
        /// <summary>
        /// Turns on the text log at LogFilePath. Each entry opens a StreamWriter in append mode
        /// inside a using block, so the file is closed between entries.
        /// </summary>
        private bool CreateLogs;
        /// <summary>
        /// Which export to run: "contacts", "calendars", "selected" or "all". StartExportingThread
        /// compares it as a plain, case-sensitive string, and any other value runs nothing but the
        /// final log line.
        /// </summary>
        private string Option;
        /// <summary>
        /// Converter from Notes documents to Aspose MAPI objects. It is built on the same session
        /// that the walkers open databases with.
        /// </summary>
        private NSFUtility NSF;
        /// <summary>
        /// Log file path, set only when CreateLogs is true. Each log write is guarded by
        /// CreateLogs, so with logging off the path is never read.
        /// </summary>
        public string LogFilePath { get; set; }
        /// <summary>
        /// When true, a PST is first built in the temp folder and then cut by SplitInto into chunks
        /// of SplitSize units in DrabeVo.
        /// </summary>
        private bool SplitOption;
        /// <summary>
        /// Expected number of chunks: FileSize divided by the chunk size in bytes, rounded. The
        /// chunk handler adds 100 / SplitCount to the bar for each chunk and does nothing while the
        /// count is 0.
        /// </summary>
        private int SplitCount = 1;
        /// <summary>
        /// Chunk size in SizeUnit units. It is a decimal, so fractional sizes such as 1.5 survive
        /// until the final cast to bytes.
        /// </summary>
        private decimal SplitSize;
        /// <summary>
        /// "MB" means megabytes. Any other value, including null, is treated as gigabytes.
        /// </summary>
        private string SizeUnit;
        /// <summary>
        /// One Notes session for the form's lifetime. Every database is opened through it.
        /// </summary>
        private Domino.NotesSession session;
        /// <summary>
        /// Hashtable that is cleared at the end of each view a walker processes.
        /// </summary>
        private Hashtable CalendarIdTable = new Hashtable();
        //=========================================================================================================
        private TreeksLicensingLibrary2.EasyIntegration.TLLInterface tlli = new TreeksLicensingLibrary2.EasyIntegration.TLLInterface(TelmeFen.Properties.Resources.NotesToOffice365, "LICENSE_KEY_PLACEHOLDER");
        //================================================================================================================
        private char[] InvalidFileNameChars = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '[', ']', '^', '`', '~' };
        /// <summary>
        /// TrimEnd with these characters strips trailing digits, parentheses and spaces, so "Inbox
        /// (12)" becomes "Inbox". A title that itself ends in digits loses them too: "Project 2"
        /// becomes "Project".
        /// </summary>
        private char[] CountSuffixChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '(', ')', ' ' };
        /// <summary>
        /// TrimEnd removes any trailing run of these characters in any order, not the literal
        /// ".nsf". So "mail.nsf" gives "mail", while "notes.nsf" gives "note" because its final "s"
        /// is in the set.
        /// </summary>
        private char[] NsfExtensionChars = new char[] { '.', 'n', 's', 'f', 'N', 'S', 'F' };
        //-------------------------------------------------------------------------------------------------------
        public ExportProgress(List<string> nsffilepaths, TreeView tree, string path, string option, string archivename, string format, bool splitoption, decimal splitsize, string sizeunit, bool single, bool demo, bool datefilter, DateTime from, DateTime to, bool excludeall, bool logs)
        {
            InitializeComponent();
            // The session is opened before the fields are copied, because NSF, built at the end,
            // wraps it. A Notes failure here throws out of the constructor, so no form is created.
            session = new Domino.NotesSession();
            session.Initialize("");

            // This overload serves PST and file exports. It leaves Client null, leaves
            // OfficeInRoot and ExportToPrimary false, and sets no LogFilePath; the Load handler
            // supplies the log path.
            PstTree = tree;
            NSFFilePaths = nsffilepaths;
            DestinationPath = path;
            ArchiveName = archivename;
            Option = option;
            Format = format;
            SplitOption = splitoption;
            SplitSize = splitsize;
            SizeUnit = sizeunit;
            SinglePST = single;
            Demo = demo;
            DateFilter = datefilter;
            DateFrom = from;
            DateTo = to;
            ExcludeAll = excludeall;
            CreateLogs = logs;
            NSF = new NSFUtility(session);
            // Creates the "DrabeVo" output folder under the destination up front; CreateDirectory
            // does nothing when it already exists.
            Directory.CreateDirectory(DestinationPath + "/DrabeVo");
        }
        // To Office
        public ExportProgress(IEWSClient client, List<string> nsffilepaths, TreeView tree, string path, string option, string archivename, string format, string officeExportOption, bool splitoption, decimal splitsize, string sizeunit, bool single, bool demo, bool datefilter, DateTime from, DateTime to, bool excludeall, bool logs)
        {
            // Office 365 export overload. Besides the shared options, it prepares the mailbox over
            // EWS before the form is shown: it decides between root and archive mode, creates the
            // archive folder when needed, and finds or creates the "Calendar" folder.
            InitializeComponent();
            session = new Domino.NotesSession();
            session.Initialize("");
            PstTree = tree;
            NSFFilePaths = nsffilepaths;
            DestinationPath = path;
            ArchiveName = archivename;
            Option = option;
            Format = format;
            SplitOption = splitoption;
            SplitSize = splitsize;
            SizeUnit = sizeunit;
            SinglePST = single;
            Demo = demo;
            DateFilter = datefilter;
            DateFrom = from;
            DateTo = to;
            ExcludeAll = excludeall;
            CreateLogs = logs;
            // DrabeVo is still created under DestinationPath even though this export writes to a
            // mailbox, because the log path set below points into it.
            System.IO.DirectoryInfo DrabeVo = Directory.CreateDirectory(DestinationPath + "/DrabeVo");
            if (CreateLogs)
            {
                // Log name built from the local time with ":" and "/" removed. At 14:05:09, in a
                // culture using that pattern, this gives "logs (140509 ).log". Two forms started
                // in the same second append to one file.
                LogFilePath = DrabeVo.FullName + "/logs (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).log";
            }
            Client = client;
            // Only the exact string "separate" picks archive mode. Any other value, including
            // null, exports into the mailbox root.
            if (officeExportOption == "separate")
            {
                OfficeInRoot = false;
            }
            else
            {
                OfficeInRoot = true;
            }

            // Makes "/" the separator in the folder paths given to the client.
            Client.UseSlashAsFolderSeparator = true;
            if (OfficeInRoot)
            {
                RootFolder = new ExchangeFolderInfo();
            }
            else
            {
                // Archive folder under the mailbox root, named from ArchiveName plus the UTC time
                // with ":" and "/" turned into "-", e.g. "Notes ( 14-05-09 )". Each run therefore
                // gets its own folder unless two runs start in the same second.
                RootFolder = Client.CreateFolder(Client.MailboxInfo.RootUri, ArchiveName + " ( " + DateTime.UtcNow.ToLongTimeString().Replace(":", "-").Replace("/", "-") + " )");
            }

            // Looks for a child called "Calendar" under the mailbox calendar. The first call only
            // answers yes or no; the second fills CalendarFolder through its out parameter. If the
            // child is not there, it is created.
            if (Client.FolderExists(Client.MailboxInfo.CalendarUri, "Calendar"))
            {
                Client.FolderExists(Client.MailboxInfo.CalendarUri, "Calendar", out CalendarFolder);
            }
            else
            {
                CalendarFolder = Client.CreateFolder(Client.MailboxInfo.CalendarUri, "Calendar");
            }
            NSF = new NSFUtility(session);
        }

        /// <summary>
        /// Calendar-only Office overload. It sets ExportToPrimary instead of a root or archive
        /// mode. It leaves RootFolder and CalendarFolder empty and the split and single-PST
        /// settings at their defaults.
        /// </summary>
        public ExportProgress(IEWSClient client, List<string> nsffilepaths, TreeView tree, string path, string option, string archivename, string format, bool primary, bool demo, bool datefilter, DateTime from, DateTime to, bool excludeall, bool logs)
        {
            InitializeComponent();
            session = new Domino.NotesSession();
            session.Initialize("");
            Client = client;
            NSFFilePaths = nsffilepaths;
            PstTree = tree;
            DestinationPath = path;
            ArchiveName = archivename;
            Option = option;
            Format = format;
            Demo = demo;
            ExportToPrimary = primary;
            DateFilter = datefilter;
            DateFrom = from;
            DateTo = to;
            ExcludeAll = excludeall;
            CreateLogs = logs;
            System.IO.DirectoryInfo DrabeVo = Directory.CreateDirectory(DestinationPath + "/DrabeVo");
            if (CreateLogs)
            {
                LogFilePath = DrabeVo.FullName + "/logs (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).log";
            }
            NSF = new NSFUtility(session);
        }
        /// <summary>
        /// Runs when the form is first shown. The export starts only here, so a form that is
        /// constructed but never shown does no work.
        /// </summary>
        private void ExportProgress_Load(object sender, EventArgs e)
        {
            // The Office log goes to a "DrabeVo" folder on the desktop and the other logs into
            // the destination's "DrabeVo" folder. Either way this replaces a path set by the
            // constructor.
            if (Format == "office365")
            {
                if (CreateLogs)
                {
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/DrabeVo");
                    LogFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/DrabeVo/logs (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).log";
                }
            }
            else
            {
                if (CreateLogs)
                {
                    LogFilePath = DestinationPath + "/DrabeVo/logs (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).log";
                }
            }
            // start thread which does the export
            ExportingThread = new Thread(StartExportingThread);
            // Started only after LogFilePath is settled, because the worker writes to it from its
            // first step. The thread is not marked as a background thread, so the process stays
            // alive until it ends or is aborted.
            ExportingThread.Start();
        }
        /// <summary>
        /// Stops the worker and closes the window at once.
        /// </summary>
        private void btnAbort_Click(object sender, EventArgs e)
        {
            // A paused thread is resumed first, because Abort throws on a suspended thread.
            if ((ExportingThread.ThreadState & ThreadState.Suspended) != 0)
            {
                ExportingThread.Resume();
            }
            // Abort raises ThreadAbortException inside the worker. The runtime re-raises it at the
            // end of each catch block that sees it, so the walkers' catch-alls do not keep the
            // thread alive.
            ExportingThread.Abort();
            // Close does not wait for the worker to finish unwinding.
            this.Close();
        }
        /// <summary>
        /// Body of the worker thread. It runs off the UI thread, so every progress or label change
        /// below goes through Invoke, while the MessageBox calls are made straight from this
        /// thread.
        /// </summary>
        private void StartExportingThread()
        {
            // Office exports write nothing to disk here, so only the other formats need the
            // DrabeVo folder.
            if (!Directory.Exists(DestinationPath + "/DrabeVo") && Format != "office365")
            {
                Directory.CreateDirectory(DestinationPath + "/DrabeVo");
            }
            #region Option = Contacts
            // Contacts only. The databases taken are top-level nodes whose Text, with ".nsf"
            // removed, still contains "names" in lower case: "names.nsf" matches and "Names.nsf"
            // does not.
            if (Option == "contacts")
            {
                if (Format == "office365")
                {
                    int index = 0;
                    // Every view under a matching database goes to the mailbox contacts through
                    // ExportContactsOffice.
                    foreach (NSFTreeNode node in this.PstTree.Nodes)
                    {
                        if (node.Text.Replace(".nsf", "").Contains("names"))
                        {
                            foreach (NSFTreeNode subNode in node.Nodes)
                            {
                                ExportContactsOffice(subNode);
                            }
                            // Counts matched databases. Zero means the tree had no contacts
                            // database.
                            index++;
                        }
                    }
                    if (index <= 0)
                    {
                        // With nothing to export, a warning is shown, the result is left as None,
                        // and the method returns, so the "Export Finished" log entry is not
                        // written.
                        MessageBox.Show("No NSF with contacts added to the application!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Invoke(new MethodInvoker(() => { this.DialogResult = DialogResult.None; }));
                        return;
                    }
                    else
                    {
                        // Setting DialogResult to OK closes the form when it was shown with
                        // ShowDialog.
                        this.Invoke(new MethodInvoker(() => { this.DialogResult = DialogResult.OK; }));
                    }
                }
                else
                {
                    int index = 0;
                    foreach (NSFTreeNode node in this.PstTree.Nodes)
                    {
                        if (node.Text.Replace(".nsf", "").Contains("names"))
                        {
                            // Contacts are written as vCard files under DrabeVo/Contacts, with
                            // one subfolder per view.
                            string NamePath = @DestinationPath + "/DrabeVo/Contacts";
                            if (!Directory.Exists(NamePath))
                            {
                                Directory.CreateDirectory(NamePath);
                            }
                            foreach (NSFTreeNode subNode in node.Nodes)
                            {
                                ExportContacts(subNode, NamePath);
                            }
                            index++;
                        }
                    }
                    if (index <= 0)
                    {
                        MessageBox.Show("No NSF with contacts added to the application!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Invoke(new MethodInvoker(() => { this.DialogResult = DialogResult.None; }));
                        return;
                    }
                    else
                    {
                        this.Invoke(new MethodInvoker(() => { this.DialogResult = DialogResult.OK; }));
                    }
                }
            }
            #endregion
            #region Option = Calendars
            // Calendars only. This if, together with the "selected" and "all" branches below,
            // forms one chain that is separate from the contacts check. Option holds one value, so
            // only one branch runs.
            if (Option == "calendars")
            {
                if (this.Format == "office365")
                {
                    int index = 0;
                    if (CreateLogs)
                    {
                        using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                        {
                            sw.WriteLine(DateTime.Now + ":: " + "[ Exporting Calendar Only Office 365... ]");
                        }
                    }

                    ExchangeFolderInfo folder = new ExchangeFolderInfo();

                    // Primary mode targets the mailbox calendar itself. Otherwise a folder named
                    // ArchiveName under the root is reused when it exists and created when it does
                    // not.
                    if (ExportToPrimary)
                    {
                        folder = Client.GetFolderInfo(Client.MailboxInfo.CalendarUri);
                    }
                    else
                    {
                        if (!Client.FolderExists(Client.MailboxInfo.RootUri, ArchiveName, out folder))
                        {
                            folder = Client.CreateFolder(Client.MailboxInfo.RootUri, ArchiveName);
                        }
                    }
                    // Every view whose Text contains "Calendar" is exported, whichever database it
                    // belongs to.
                    foreach (NSFTreeNode node in PstTree.Nodes)
                    {
                        foreach (NSFTreeNode subNode in node.Nodes)
                        {
                            if (subNode.Text.Contains("Calendar"))
                            {
                                ExportCalendarOffice(subNode, folder);
                            }
                        }
                        // Counts top-level nodes, whether or not they have a calendar view. It
                        // stays 0 only for an empty tree.
                        index++;
                    }
                    if (index <= 0)
                    {
                        MessageBox.Show("No NSF with Calendar added to the application!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Invoke(new MethodInvoker(() => { this.DialogResult = DialogResult.None; }));
                    }
                }

                else
                {
                    int index = 0;
                    if (!Directory.Exists(DestinationPath + "/DrabeVo/Calendar"))
                    {
                        Directory.CreateDirectory(DestinationPath + "/DrabeVo/Calendar");
                    }
                    string calendarPath;
                    foreach (NSFTreeNode node in this.PstTree.Nodes)
                    {
                        // Per-database folders are made under DrabeVo/Calendar.
                        string path = DestinationPath + "/DrabeVo/Calendar/";
                        foreach (NSFTreeNode subNode in node.Nodes)
                        {
                            if (subNode.Text.Contains("Calendar"))
                            {
                                // Each database gets its own folder named after its file: Tag
                                // "C:\data\mail.nsf" gives "DrabeVo/Calendar/mail".
                                calendarPath = path + Path.GetFileNameWithoutExtension(subNode.Tag.ToString());
                                if (!Directory.Exists(calendarPath)) { Directory.CreateDirectory(calendarPath); }
                                // ExportCalendar adds a further subfolder for the view itself
                                // below this database folder.
                                ExportCalendar(subNode, calendarPath);
                            }
                        }
                        index++;
                    }
                    if (index <= 0)
                    {
                        MessageBox.Show("No NSF with Calendar added to the application!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Invoke(new MethodInvoker(() => { this.DialogResult = DialogResult.None; }));
                    }
                }
                this.Invoke(new MethodInvoker(() => { this.DialogResult = DialogResult.OK; }));
            }
            #endregion
            #region Option = Selected
            else if (Option == "selected")
            {
                // ExportSelected does all the work. Afterwards the bar is filled and the form is
                // closed from the UI thread.
                this.ExportSelected();

                // Invoke throws once the form's handle is gone, for example when the window was
                // closed meanwhile. The exception is dropped so the worker still reaches the
                // closing log entry.
                try
                {
                    this.Invoke(new MethodInvoker(() => {
                        this.labelProgress.Text = "[ Export Completed! ]";
                        this.ProgressExport.Value = this.ProgressExport.Maximum;

                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }));
                }
                catch (Exception ex)
                {
                }

            }
            #endregion
            #region Option = All
            else if (Option == "all")
            {
                // ExportAll closes the form itself when it finishes.
                this.ExportAll();
            }
            #endregion
            // Written for every option except the early returns of the contacts branch.
            if (CreateLogs)
            {
                using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                {
                    sw.WriteLine(DateTime.Now + ":: " + "[ Export Finished. ]");
                }
            }
        }
        /// <summary>
        /// Exports only what is checked in the tree: to PST, or to Office 365 for any other Format.
        /// Each top-level node is first tested with IsNodeSelected, so a database with nothing
        /// checked is skipped without being opened.
        /// </summary>
        private void ExportSelected()
        {
            if (CreateLogs)
            {
                using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                {
                    sw.WriteLine(DateTime.Now + ":: " + "[ Exporting Selected Folders... ]");
                }
            }
            // Value 1 against the default maximum of 100 stays on the bar until the first view
            // sets its own maximum.
            this.Invoke(new MethodInvoker(() => { ProgressExport.Value = 1; labelProgress.Text = "[ Starting Export ....]"; }));
            // Any Format other than "pst" goes to the Office 365 branch, which needs Client from
            // an Office constructor.
            if (Format == "pst")
            {
                #region Single Pst True
                if (this.SinglePST)
                {
                    #region Split Option True
                    // Split exports are refused in Demo mode: the message is shown and nothing is
                    // written.
                    if (this.SplitOption)
                    {
                        if (Demo)
                        {
                            MessageBox.Show("To Use This Feature Please Puchase A Valid License!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            if (!Directory.Exists(DestinationPath + "/DrabeVo"))
                            {
                                Directory.CreateDirectory(DestinationPath + "/DrabeVo");
                            }
                            // The complete PST is built in the temp folder, and only its chunks
                            // land in DrabeVo. The temp copy is deleted after the using block has
                            // closed it.
                            string AppFilePath = Path.GetTempPath() + "/Selected Folders (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst";

                            using (PersonalStorage pst = PersonalStorage.Create(AppFilePath, FileFormatVersion.Unicode))
                            {
                                pst.Store.ChangeDisplayName("Selected Folders");

                                foreach (NSFTreeNode Node in PstTree.Nodes)
                                {
                                    // Cleared first because IsNodeSelected only ever sets the
                                    // flag, so each database gets its own answer.
                                    IsNodesSelected = false;
                                    IsNodeSelected(Node);
                                    if (IsNodesSelected)
                                    {
                                        // SplitPst copies the checked folders of this database
                                        // under the PST root.
                                        SplitPst(pst, Node, pst.RootFolder);
                                    }
                                }
                                // The split phase reuses the bar as a 0 to 100 percentage that
                                // PstSplit_OnStorageProcessed advances per chunk.
                                this.Invoke(new MethodInvoker(() => { ProgressExport.Maximum = 100; ProgressExport.Value = 0; labelProgress.Text = "[ Splitting PST File... ]"; }));
                                try
                                {
                                    if (SizeUnit == "MB")
                                    {
                                        FileSize = (new FileInfo(AppFilePath)).Length;
                                        // Worked example: a 250 MB temp file (262144000 bytes)
                                        // with SplitSize 100 gives 2.5, which Convert.ToInt32
                                        // rounds to the even 2, so each chunk moves the bar by 50.
                                        // A file under half a chunk gives 0, and the bar is not
                                        // stepped. A SplitSize of 0 throws DivideByZeroException,
                                        // which the catch below shows to the user.
                                        SplitCount = Convert.ToInt32(FileSize / (SplitSize * 1024 * 1024));
                                        // Handlers are attached before SplitInto, so the chunk
                                        // events of this run reach the form.
                                        pst.StorageProcessed += new Aspose.Email.Storage.Pst.StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                        pst.ItemMoved += new Aspose.Email.Storage.Pst.ItemMovedEventHandler(PstSplit_OnItemMoved);
                                        // SplitInto writes the chunk files into DrabeVo. The byte
                                        // limit is computed in decimal and then cast, so 1.5 MB
                                        // becomes 1572864 bytes.
                                        pst.SplitInto((long)(SplitSize * 1024 * 1024), DestinationPath + "/DrabeVo/");
                                    }
                                    else
                                    {
                                        FileSize = (new FileInfo(AppFilePath)).Length;
                                        // Same as the MB case with one more factor of 1024:
                                        // SplitSize 2 means 2147483648 bytes per chunk.
                                        SplitCount = Convert.ToInt32(FileSize / (SplitSize * 1024 * 1024 * 1024));
                                        pst.StorageProcessed += new Aspose.Email.Storage.Pst.StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                        pst.ItemMoved += new Aspose.Email.Storage.Pst.ItemMovedEventHandler(PstSplit_OnItemMoved);
                                        pst.SplitInto((long)(SplitSize * 1024 * 1024 * 1024), DestinationPath + "/DrabeVo/");
                                    }

                                }
                                catch (Exception er)
                                {
                                    // A split failure is shown to the user and the run goes on.
                                    // The bar is still filled and the temp PST is still deleted.
                                    MessageBox.Show(er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                this.Invoke(new MethodInvoker(() => { ProgressExport.Value = ProgressExport.Maximum; }));
                            }

                            // Deleted after the using block, so the store no longer holds the file
                            // open.
                            File.Delete(AppFilePath);
                        }
                    }
                    #endregion
                    #region Split Option False
                    else
                    {
                        if (!Directory.Exists(DestinationPath + "/DrabeVo"))
                        {
                            Directory.CreateDirectory(DestinationPath + "/DrabeVo");
                        }
                        if (CreateLogs)
                        {
                            using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                            {
                                sw.WriteLine(DateTime.Now + ":: " + "[ Creating PST File... ]");
                            }
                        }
                        // Without splitting, the PST goes straight into DrabeVo, named like
                        // "Selected Folders140509.pst" for 14:05:09, with no space before the
                        // time.
                        using (PersonalStorage pst = PersonalStorage.Create(DestinationPath + "/DrabeVo/Selected Folders" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + ".pst", FileFormatVersion.Unicode))
                        {
                            pst.Store.ChangeDisplayName("Selected Folders");
                            foreach (NSFTreeNode Node in PstTree.Nodes)
                            {
                                IsNodesSelected = false;
                                IsNodeSelected(Node);
                                if (IsNodesSelected)
                                {
                                    // The database node itself is passed. If it is checked,
                                    // ExportPst makes a folder for it; otherwise its checked views
                                    // hang directly under the PST root.
                                    ExportPst(pst, Node, pst.RootFolder);
                                }
                            }
                        }
                    }
                    #endregion
                }
                #endregion
                #region Single Pst False
                else
                {
                    #region Split Option True
                    if (this.SplitOption)
                    {
                        if (Demo)
                        {
                            MessageBox.Show("To Use This Feature Please Puchase A Valid License!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // Holds the last temp PST created. It stays empty until the first
                            // selected database.
                            string AppFilePath = "";
                            if (!Directory.Exists(DestinationPath + "/DrabeVo"))
                            {
                                Directory.CreateDirectory(DestinationPath + "/DrabeVo");
                            }
                            foreach (NSFTreeNode Node in PstTree.Nodes)
                            {

                                // Only top-level nodes whose Text ends in lower-case ".nsf" become
                                // PST files.
                                if (Node.Text.EndsWith(".nsf"))
                                {
                                    IsNodesSelected = false;
                                    IsNodeSelected(Node);
                                    if (IsNodesSelected)
                                    {
                                        // Temp name is the title with NsfExtensionChars trimmed,
                                        // plus the time: "mail.nsf" at 14:05:09 gives "mail
                                        // (140509 ).pst".
                                        AppFilePath = (Path.GetTempPath() + "/" + Node.Title.TrimEnd(NsfExtensionChars) + " (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst");

                                        using (PersonalStorage pst = PersonalStorage.Create(AppFilePath, FileFormatVersion.Unicode))
                                        {
                                            pst.Store.ChangeDisplayName(Node.Title.TrimEnd(NsfExtensionChars));
                                            foreach (NSFTreeNode subNode in Node.Nodes)
                                            {
                                                // Here the database's children are walked, so the
                                                // database itself does not become a folder in its
                                                // own PST.
                                                ExportPst(pst, subNode, pst.RootFolder);
                                            }
                                            this.Invoke(new MethodInvoker(() => { ProgressExport.Maximum = 100; ProgressExport.Value = 0; labelProgress.Text = "[ Splitting PST File... ]"; }));
                                            try
                                            {
                                                if (SizeUnit == "MB")
                                                {
                                                    FileSize = (new FileInfo(AppFilePath)).Length;
                                                    SplitCount = Convert.ToInt32(FileSize / (SplitSize * 1024 * 1024));
                                                    pst.StorageProcessed += new Aspose.Email.Storage.Pst.StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                                    pst.ItemMoved += new Aspose.Email.Storage.Pst.ItemMovedEventHandler(PstSplit_OnItemMoved);
                                                    pst.SplitInto((long)(SplitSize * 1024 * 1024), DestinationPath + "/DrabeVo/");
                                                }
                                                else
                                                {
                                                    FileSize = (new FileInfo(AppFilePath)).Length;
                                                    SplitCount = Convert.ToInt32(FileSize / (SplitSize * 1024 * 1024 * 1024));
                                                    pst.StorageProcessed += new Aspose.Email.Storage.Pst.StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                                    pst.ItemMoved += new Aspose.Email.Storage.Pst.ItemMovedEventHandler(PstSplit_OnItemMoved);
                                                    pst.SplitInto((long)(SplitSize * 1024 * 1024 * 1024), DestinationPath + "/DrabeVo/");
                                                }

                                            }
                                            catch (Exception er)
                                            {
                                                MessageBox.Show(er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                            // The bar goes back to 0 for the next database instead
                                            // of being filled.
                                            this.Invoke(new MethodInvoker(() => { ProgressExport.Value = 0; }));
                                        }
                                    }
                                }
                                // Runs after every top-level node, so after a skipped node it
                                // deletes the same path again. File.Delete does not throw for a
                                // file that is already gone.
                                if (AppFilePath != "")
                                {
                                    File.Delete(AppFilePath);
                                }
                            }
                        }
                    }
                    #endregion
                    #region Split Option False 
                    else
                    {
                        if (!Directory.Exists(DestinationPath + "/DrabeVo"))
                        {
                            Directory.CreateDirectory(DestinationPath + "/DrabeVo");
                        }
                        foreach (NSFTreeNode Node in PstTree.Nodes)
                        {
                            if (Node.Text.EndsWith(".nsf"))
                            {
                                IsNodesSelected = false;
                                IsNodeSelected(Node);
                                if (IsNodesSelected)
                                {
                                    if (CreateLogs)
                                    {
                                        using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                        {
                                            sw.WriteLine(DateTime.Now + ":: " + "[ Creating PST file for " + Node.Text + "... ]");
                                        }
                                    }
                                    // One PST per checked database, placed directly in DrabeVo
                                    // and named like "mail (140509 ).pst".
                                    using (PersonalStorage pst = PersonalStorage.Create(DestinationPath + "/DrabeVo/" + Node.Title.TrimEnd(NsfExtensionChars) + " (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst", FileFormatVersion.Unicode))
                                    {
                                        pst.Store.ChangeDisplayName(Node.Title.TrimEnd(NsfExtensionChars));
                                        foreach (NSFTreeNode subNode in Node.Nodes)
                                        {
                                            // The database's children are walked, so its views
                                            // appear directly under this PST's root.
                                            ExportPst(pst, subNode, pst.RootFolder);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
                #endregion                    
            }
            #region Format != Pst
            else
            {
                if (CreateLogs)
                {
                    using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                    {
                        sw.WriteLine(DateTime.Now + ":: " + "[ Starting Export to Office 365...]");
                    }
                }
                // Root mode resolves the mailbox root again for every selected database.
                // ExportSelectedToPrimary then maps well-known titles onto the mailbox's own
                // folders.
                if (OfficeInRoot)
                {
                    this.Invoke(new MethodInvoker(() => { ProgressExport.Value = 0; labelProgress.Text = "[ Starting Export to Office 365 ....]"; }));
                    foreach (NSFTreeNode Node in PstTree.Nodes)
                    {
                        IsNodesSelected = false;
                        IsNodeSelected(Node);
                        if (IsNodesSelected)
                        {
                            ExportSelectedToPrimary(Node, Client.GetFolderInfo(Client.MailboxInfo.RootUri));
                        }
                    }
                }
                else
                {
                    this.Invoke(new MethodInvoker(() => { ProgressExport.Value = 0; labelProgress.Text = "[ Starting Export to Office 365 ....]"; }));
                    foreach (NSFTreeNode Node in PstTree.Nodes)
                    {
                        IsNodesSelected = false;
                        IsNodeSelected(Node);
                        if (IsNodesSelected)
                        {
                            // Archive mode mirrors the checked nodes under the folder that the
                            // constructor created.
                            ExportSelectedToArchive(Node, RootFolder);
                        }
                    }
                }
            }
            #endregion
        }
        private void ExportAll()
        {
            #region Format = Pst
            // Exports every node to PST or Office 365, then closes the form. Check boxes are
            // ignored.
            if (this.Format == "pst")
            {
                if (CreateLogs)
                {
                    using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                    {
                        sw.WriteLine(DateTime.Now + ":: " + "[ Starting Export to PST...]");
                    }
                }
                #region Split Option True
                if (this.SplitOption)
                {
                    #region Single Pst 
                    if (this.SinglePST)
                    {
                        if (Demo)
                        {
                            MessageBox.Show("To Use This Feature Please Puchase A Valid License!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // Only the destination itself is ensured here. DrabeVo was created by
                            // StartExportingThread for non-Office formats.
                            if (!Directory.Exists(DestinationPath + "/"))
                            {
                                Directory.CreateDirectory(DestinationPath + "/");
                            }
                            // Temp copy named "Converted PST (...)". Only its chunks are kept.
                            string AppFilePath = Path.GetTempPath() + "/Converted PST (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst";
                            using (PersonalStorage pst = PersonalStorage.Create(AppFilePath, FileFormatVersion.Unicode))
                            {
                                // The store is labelled "Selected Folders" even though every node
                                // is exported.
                                pst.Store.ChangeDisplayName("Selected Folders");
                                foreach (NSFTreeNode Node in PstTree.Nodes)
                                {
                                    // Top-level nodes are passed whole, so each database becomes a
                                    // folder under the PST root.
                                    ExportAllPst(pst, Node, pst.RootFolder);
                                }
                                this.Invoke(new MethodInvoker(() => { ProgressExport.Maximum = 100; ProgressExport.Value = 0; labelProgress.Text = "[ Splitting PST File... ]"; }));
                                try
                                {
                                    if (SizeUnit == "MB")
                                    {
                                        FileSize = (new FileInfo(AppFilePath)).Length;
                                        SplitCount = Convert.ToInt32(FileSize / (SplitSize * 1024 * 1024));
                                        pst.StorageProcessed += new Aspose.Email.Storage.Pst.StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                        pst.ItemMoved += new Aspose.Email.Storage.Pst.ItemMovedEventHandler(PstSplit_OnItemMoved);
                                        pst.SplitInto((long)(SplitSize * 1024 * 1024), DestinationPath + "/DrabeVo/");
                                    }
                                    else
                                    {
                                        FileSize = (new FileInfo(AppFilePath)).Length;
                                        SplitCount = Convert.ToInt32(FileSize / (SplitSize * 1024 * 1024 * 1024));
                                        pst.StorageProcessed += new Aspose.Email.Storage.Pst.StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                        pst.ItemMoved += new Aspose.Email.Storage.Pst.ItemMovedEventHandler(PstSplit_OnItemMoved);
                                        pst.SplitInto((long)(SplitSize * 1024 * 1024 * 1024), DestinationPath + "/DrabeVo/");
                                    }

                                }
                                catch (Exception er)
                                {
                                    MessageBox.Show(er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                this.Invoke(new MethodInvoker(() => { ProgressExport.Value = ProgressExport.Maximum; }));
                            }

                            File.Delete(AppFilePath);
                        }
                    }
                    #endregion
                    #region Multiple Pst Files
                    else
                    {
                        if (Demo)
                        {
                            MessageBox.Show("To Use This Feature Please Puchase A Valid License!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            string AppFilePath = "";
                            if (!Directory.Exists(DestinationPath + "/DrabeVo"))
                            {
                                Directory.CreateDirectory(DestinationPath + "/DrabeVo");
                            }
                            foreach (NSFTreeNode Node in this.PstTree.Nodes)
                            {
                                if (Node.Text.EndsWith(".nsf"))
                                {
                                    // Every database is split, whatever is checked.
                                    {
                                        AppFilePath = Path.GetTempPath() + "/" + Node.Title.TrimEnd(NsfExtensionChars) + " (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst";
                                        using (PersonalStorage pst = PersonalStorage.Create(AppFilePath, FileFormatVersion.Unicode))
                                        {
                                            pst.Store.ChangeDisplayName(Node.Title.TrimEnd(NsfExtensionChars));
                                            foreach (NSFTreeNode subNode in Node.Nodes)
                                            {
                                                ExportAllPst(pst, subNode, pst.RootFolder);
                                            }
                                            this.Invoke(new MethodInvoker(() => { ProgressExport.Maximum = 100; ProgressExport.Value = 0; labelProgress.Text = "[ Splitting PST File... ]"; }));
                                            try
                                            {
                                                if (SizeUnit == "MB")
                                                {
                                                    FileSize = (new FileInfo(AppFilePath)).Length;
                                                    SplitCount = Convert.ToInt32(FileSize / (SplitSize * 1024 * 1024));
                                                    pst.StorageProcessed += new Aspose.Email.Storage.Pst.StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                                    pst.ItemMoved += new Aspose.Email.Storage.Pst.ItemMovedEventHandler(PstSplit_OnItemMoved);
                                                    pst.SplitInto((long)(SplitSize * 1024 * 1024), DestinationPath + "/DrabeVo/");
                                                }
                                                else
                                                {
                                                    FileSize = (new FileInfo(AppFilePath)).Length;
                                                    SplitCount = Convert.ToInt32(FileSize / (SplitSize * 1024 * 1024 * 1024));
                                                    pst.StorageProcessed += new Aspose.Email.Storage.Pst.StorageProcessedEventHandler(PstSplit_OnStorageProcessed);
                                                    pst.ItemMoved += new Aspose.Email.Storage.Pst.ItemMovedEventHandler(PstSplit_OnItemMoved);
                                                    pst.SplitInto((long)(SplitSize * 1024 * 1024 * 1024), DestinationPath + "/DrabeVo/");
                                                }

                                            }
                                            catch (Exception er)
                                            {
                                                MessageBox.Show(er.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                            this.Invoke(new MethodInvoker(() => { ProgressExport.Value = 0; }));
                                        }
                                    }
                                }
                                // As in the selected export, the last temp path is deleted after
                                // each top-level node.
                                if (AppFilePath != "")
                                {
                                    File.Delete(AppFilePath);
                                }
                            }
                        }
                    }
                    #endregion
                }
                #endregion
                #region Split Option False 
                else
                {
                    #region Single Pst
                    if (SinglePST)
                    {
                        if (CreateLogs)
                        {
                            using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                            {
                                sw.WriteLine(DateTime.Now + ":: " + "[ Creating PST File...]");
                            }
                        }
                        // No directory check here; the path relies on the DrabeVo folder
                        // StartExportingThread created.
                        using (PersonalStorage pst = PersonalStorage.Create(this.DestinationPath + "/DrabeVo/Converted PST (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst", FileFormatVersion.Unicode))
                        {
                            // In the single unsplit PST, every database becomes a folder under a
                            // root labelled "DrabeVo".
                            pst.Store.ChangeDisplayName("DrabeVo");
                            foreach (NSFTreeNode Node in PstTree.Nodes)
                            {
                                ExportAllPst(pst, Node, pst.RootFolder);
                            }
                        }
                    }
                    #endregion
                    #region Multiple Pst
                    else
                    {
                        if (!Directory.Exists(DestinationPath + "/DrabeVo"))
                        {
                            Directory.CreateDirectory(DestinationPath + "/DrabeVo");
                        }
                        foreach (NSFTreeNode Node in this.PstTree.Nodes)
                        {
                            if (Node.Text.EndsWith(".nsf"))
                            {
                                if (CreateLogs)
                                {
                                    using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                    {
                                        sw.WriteLine(DateTime.Now + ":: " + "[ Creating PST File for " + Node.Text + "...]");
                                    }
                                }
                                // The file name uses Title unchanged, while the display name on
                                // the next line has NsfExtensionChars trimmed from it.
                                using (PersonalStorage pst = PersonalStorage.Create(DestinationPath + "/DrabeVo/" + Node.Title + " (" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + " ).pst", FileFormatVersion.Unicode))
                                {
                                    pst.Store.ChangeDisplayName(Node.Title.TrimEnd(NsfExtensionChars));
                                    foreach (NSFTreeNode subNode in Node.Nodes)
                                    {
                                        ExportAllPst(pst, subNode, pst.RootFolder);
                                    }

                                }
                            }
                        }
                    }
                    #endregion
                }
                #endregion
            } // convert to pst
            #endregion
            #region Format
            else if (this.Format == "office365")
            {
                if (CreateLogs)
                {
                    using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                    {
                        sw.WriteLine(DateTime.Now + ":: " + "[ Starting Export to Office 365 ...]");
                    }
                }

                this.Invoke(new MethodInvoker(() => { ProgressExport.Value = 0; labelProgress.Text = "[ Starting Export to Office 365 ...]"; }));
                #region Office In Root
                if (OfficeInRoot)
                {
                    //start exporting to office in primary
                    foreach (NSFTreeNode Node in PstTree.Nodes)
                    {
                        // Only ".nsf" nodes are logged, but every top-level node is exported
                        // below.
                        if (Node.Text.EndsWith(".nsf"))
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                {
                                    sw.WriteLine(DateTime.Now + ":: " + "[ Exporting " + Node.Text + ".]");
                                }
                            }
                        }
                        // Databases are routed by their Text, case-sensitively. One containing
                        // "names" goes to the mailbox contacts, one containing "notebook" goes
                        // under the mailbox Notes folder, and anything else goes under the mailbox
                        // root.
                        if (Node.Text.Contains("names"))
                        {
                            foreach (NSFTreeNode subNode in Node.Nodes)
                            {
                                ExportContactsOffice(subNode);
                            }
                        }
                        else if (Node.Text.Contains("notebook"))
                        {
                            foreach (NSFTreeNode subNode in Node.Nodes)
                            {
                                ExportAllToPrimary(subNode, Client.GetFolderInfo(Client.MailboxInfo.NotesUri));
                            }
                        }
                        else
                        {
                            foreach (NSFTreeNode subNode in Node.Nodes)
                            {
                                ExportAllToPrimary(subNode, Client.GetFolderInfo(Client.MailboxInfo.RootUri));
                            }
                        }
                    }
                }
                #endregion
                #region Office In Archive
                else
                {
                    foreach (NSFTreeNode Node in PstTree.Nodes)
                    {
                        if (Node.Text.EndsWith(".nsf"))
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                {
                                    sw.WriteLine(DateTime.Now + ":: " + "[ Exporting " + Node.Text + ".]");
                                }
                            }
                        }
                        // The database node itself is passed, with the archive folder, to
                        // ExportAllToArchive, which nests the node's views below a folder named
                        // after its title.
                        ExportAllToArchive(Node, RootFolder);
                    }
                }
                #endregion
                // Fills the bar and sets OK. The closing Invoke below closes the form for every
                // format.
                this.Invoke(new MethodInvoker(() => { ProgressExport.Value = ProgressExport.Maximum; labelProgress.Text = "[ Export Completed.. ]"; DialogResult = DialogResult.OK; }));
            }
            #endregion
            try
            {
                // Invoke throws when the form is already gone. The exception is dropped so the
                // thread can finish.
                this.Invoke(new MethodInvoker(() => { this.DialogResult = DialogResult.OK; this.Close(); }));
            }
            catch (Exception ex)
            {

            }


        }

        /// <summary>
        /// Writes the contacts of a view, and recursively those of its children, as vCard files.
        /// Each node gets a directory under path named after its Text with count suffixes trimmed,
        /// so the directory tree follows the node tree.
        /// </summary>
        private void ExportContacts(NSFTreeNode Node, string path)
        {
            int index = 0;
            // "Contacts (250)" becomes "Contacts".
            string folderName = Node.Text.TrimEnd(CountSuffixChars);
            string NamedPath = path + "/" + folderName;
            if (!Directory.Exists(NamedPath))
            {
                Directory.CreateDirectory(NamedPath);
            }
            // Grouping nodes ("Folders", "To do's") and nodes without a Tag have no view to read,
            // so only their children are exported.
            if (folderName.Equals("Folders") || folderName.Equals("To do's") || Node.Tag == null)
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subNode in Node.Nodes)
                    {
                        ExportContacts(subNode, NamedPath);
                    }
                }
                // The children are done; the walk at the end is for views.
                return;
            }
            else
            {
                // The database is opened per node from the Tag path, and the view is looked up by
                // the node's Name.
                Domino.NotesDatabase database = session.GetDatabase("", Node.Tag.ToString());
                Domino.NotesView folderInfo = database.GetView(Node.Name);


                // Progress maximum is set on the UI thread: 20 in Demo mode, otherwise the view's
                // entry count.
                this.Invoke(new MethodInvoker(() =>
                {
                    if (Demo)
                    {
                        this.ProgressExport.Maximum = 20;
                    }
                    else
                    {
                        this.ProgressExport.Maximum = folderInfo.EntryCount;
                    }
                    this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                }));
                // An empty view writes nothing, but its children below are still walked.
                if (folderInfo.EntryCount > 0)
                {
                    // Walks the documents with GetFirstDocument and GetNextDocument instead of by
                    // index.
                    Domino.NotesDocument nDoc = folderInfo.GetFirstDocument();
                    while (nDoc != null)
                    {
                        try
                        {
                            if (Demo)
                            {
                                // index counts only contacts saved without error, so in Demo mode
                                // the loop stops after 20 successes, not 20 attempts.
                                if (index >= 20)
                                {
                                    break;
                                }
                            }
                            MapiMessage message = NSF.ToMapiContact(nDoc);
                            // The trailing "/" matters, because SaveContacts appends the display
                            // name directly.
                            this.SaveContacts(message, NamedPath + "/");
                            this.Invoke(new MethodInvoker(() =>
                            {
                                // Guarded because setting Value beyond Maximum throws
                                // ArgumentOutOfRangeException.
                                if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                {
                                    this.ProgressExport.Value++;
                                }
                            }));
                            index++;
                        }
                        catch (Exception er)
                        {
                        }
                        // The next document is fetched outside the try, so the loop advances even
                        // when a contact fails. Failures here are dropped without a log entry.
                        nDoc = folderInfo.GetNextDocument(nDoc);
                    }
                    index = 0;
                }
            }
            // Children are exported after this view's items, into subdirectories of NamedPath.
            if (Node.Nodes.Count > 0)
            {
                foreach (NSFTreeNode subNode in Node.Nodes)
                {
                    ExportContacts(subNode, NamedPath);
                }
            }

        }
        /// <summary>
        /// Same walk as ExportContacts, but each document becomes an ICS file named after its
        /// Subject, written through SaveCalendar, and failures are logged.
        /// </summary>
        private void ExportCalendar(NSFTreeNode Node, string path)
        {
            int index = 0;
            string folderName = Node.Text.TrimEnd(CountSuffixChars);
            string NamedPath = path + "/" + folderName;
            if (!Directory.Exists(NamedPath))
            {
                Directory.CreateDirectory(NamedPath);
            }
            if (folderName.Equals("Folders") || folderName.Equals("To do's") || Node.Tag == null)
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subNode in Node.Nodes)
                    {
                        ExportCalendar(subNode, NamedPath);
                    }
                }
                // The children are done; the walk at the end is for views.
                return;
            }
            else
            {
                Domino.NotesDatabase database = session.GetDatabase("", Node.Tag.ToString());
                Domino.NotesView folderInfo = database.GetView(Node.Name);
                this.Invoke(new MethodInvoker(() =>
                {
                    if (Demo)
                    {
                        this.ProgressExport.Maximum = 20;
                    }
                    else
                    {
                        this.ProgressExport.Maximum = folderInfo.EntryCount;
                    }
                    this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                }));
                // Empty views skip the item loop and the clearing of CalendarIdTable; the children
                // below are still walked.
                if (folderInfo.EntryCount > 0)
                {
                    string subject = "";
                    Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                    MapiCalendar Calendar = new MapiCalendar();
                    // View entry collections are 1-based, so i runs from 1 to Count.
                    for (int i = 1; i <= Mails.Count; i++)
                    {
                        try
                        {
                            if (Demo)
                            {
                                if (index >= 20)
                                {
                                    break;
                                }
                            }
                            Domino.NotesDocument nDoc = Mails.GetNthEntry(i).Document;
                            // The Subject item read from the Notes document names the file; the
                            // converted calendar is not used for that.
                            subject = nDoc.GetFirstItem("Subject").Text;
                            Calendar = NSF.ToCalendar(Mails.GetNthEntry(i).Document);
                            this.SaveCalendar(Calendar, NamedPath + "/", ".ics", subject);
                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                {
                                    this.ProgressExport.Value++;
                                }
                            }));
                            index++;

                        }
                        catch (Exception ex)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                {
                                    sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : " + folderName + ", Message Subject: " + Calendar.Subject + ", Message Index : " + index + ", Error : " + ex.Message);
                                }
                            }
                        }
                    }
                    index = 0;
                    CalendarIdTable.Clear();
                }
            }
            if (Node.Nodes.Count > 0)
            {
                foreach (NSFTreeNode subNode in Node.Nodes)
                {
                    ExportCalendar(subNode, NamedPath);
                }
            }
        }
        /// <summary>
        /// Writes every document of one view as a file in path; ExportMsg and ExportEml call it. It
        /// reads the shared folderName field, so the caller must set it first, and it handles one
        /// view only: walking the children is the caller's job.
        /// </summary>
        private void ExtractFolder(Domino.NotesView folderInfo, NSFTreeNode Node, string format, string path)
        {
            if (folderInfo != null && (!ExcludeAll || folderName != "All"))
            {
                int index = 0;
                this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Creating Folder : " + folderName + " ]"; }));
                // Created even when the view is empty, so every exported folder appears on disk.
                Directory.CreateDirectory(path);
                if (folderInfo.EntryCount > 0)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        if (Demo)
                        {
                            this.ProgressExport.Maximum = 20;
                        }
                        else
                        {
                            this.ProgressExport.Maximum = folderInfo.EntryCount;
                        }
                        this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                    }));
                    Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                    MailMessage Msg = new MailMessage();
                    MapiCalendar Calendar = new MapiCalendar();
                    for (int i = 1; i <= Mails.Count; i++)
                    {
                        try
                        {
                            if (Demo)
                            {
                                // Here the Demo cut-off counts positions, not successes: entries
                                // past the 20th are never read.
                                if (i > 20)
                                {
                                    break;
                                }
                            }
                            {
                                Domino.NotesDocument nDoc = Mails.GetNthEntry(i).Document;
                                MapiMessage message = new MapiMessage();
                                // Conversion takes the first match. A Tag containing "names" gives
                                // a contact, Text containing "Calendar" a calendar, a Tag
                                // containing "notebook" a note, a Name containing "To do's" a
                                // task, and anything else a mail message.
                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    message = NSF.ToMapiContact(nDoc);
                                }
                                else if (Node.Text.Contains("Calendar"))
                                {
                                    Calendar = NSF.ToCalendar(nDoc);
                                }
                                else if (Node.Tag.ToString().Contains("notebook"))
                                {
                                    message = NSF.ToMapiNote(nDoc);
                                }
                                else if (Node.Name.Contains("To do's"))
                                {
                                    message = NSF.ToMapiTask(nDoc);
                                }
                                else
                                {
                                    message = NSF.ToMapiMessage(nDoc);
                                }
                                if (!folderInfo.IsCalendar)
                                {
                                    // Calendar views skip this step, because their items are saved
                                    // from the MapiCalendar as ICS instead.
                                    Msg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                }
                                string fileName = message.Subject;
                                // An empty or null subject becomes "(no subject)". Otherwise every
                                // character from InvalidFileNameChars becomes '-', so "Re: a/b" gives "Re- a-b".
                                if (fileName == "" || fileName == null) { fileName = "(no subject)"; }
                                else
                                {
                                    foreach (char c in InvalidFileNameChars)
                                    {
                                        fileName = fileName.Replace(c, '-');
                                    }
                                }
                                this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Exporting : " + folderName + " / " + fileName + " ]"; }));
                                // Calendars get their extension from format with a dot added.
                                // Everything else goes through SaveAs, which adds its own
                                // extension.
                                if (folderInfo.IsCalendar)
                                {
                                    string subject = nDoc.GetFirstItem("Subject").Text;
                                    SaveCalendar(Calendar, path, "." + format, subject);
                                }
                                else
                                {
                                    SaveAs(Msg, path + "/" + fileName, format);
                                }
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                    {
                                        this.ProgressExport.Value++;
                                    }
                                }));
                            }
                            index++;
                        }
                        catch (Exception ex)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                {
                                    sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : " + folderName + ", Message Subject: " + Msg.Subject + ", Message Index : " + index + ", Error : " + ex.Message);
                                }
                            }
                        }

                    }
                    index = 0;
                    CalendarIdTable.Clear();
                    // The bar is cleared for the next view.
                    this.Invoke(new MethodInvoker(() => { ProgressExport.Value = 0; }));
                }
            }
        }
        /// <summary>
        /// Writes one message in the chosen format, after the optional date filter. The path
        /// arrives without an extension; each case adds its own and passes the result through
        /// AppendFileNumberIfExists, so a name that is already taken gets a "(n)" suffix.
        /// </summary>
        private void SaveAs(MailMessage Msg, string path, string format)
        {
            #region Date Filter
            if (DateFilter)
            {
                // Compares the message date by day, inclusive at both ends. A message outside the
                // range is skipped without a log entry.
                if (Msg.Date.Date >= DateFrom && Msg.Date.Date <= DateTo)
                {
                    switch (format)
                    {
                        case "msg":
                            Msg.Save(AppendFileNumberIfExists(path + ".msg", ".msg"), Aspose.Email.SaveOptions.DefaultMsg);
                            break;
                        case "eml":
                            Msg.Save(AppendFileNumberIfExists(path + ".eml", ".eml"), Aspose.Email.SaveOptions.DefaultEml);
                            break;
                        case "html":
                            Msg.Save(AppendFileNumberIfExists(path + ".html", ".html"), Aspose.Email.SaveOptions.DefaultHtml);
                            break;
                        case "mhtml":
                            Msg.Save(AppendFileNumberIfExists(path + ".mhtml", ".mhtml"), Aspose.Email.SaveOptions.DefaultMhtml);
                            break;
                        case "rtf":
                            // "rtf" writes only Msg.Body, as text, into a file with that
                            // extension. No Aspose formatter is involved.
                            FileStream fs = new FileStream(AppendFileNumberIfExists(path + ".rtf", ".rtf"), FileMode.Create);
                            TextWriter tw = new StreamWriter(fs);
                            tw.Write(Msg.Body);
                            // Closing the writer also closes the FileStream under it.
                            tw.Close();
                            break;
                        default:
                            // Any other format name falls back to MSG.
                            Msg.Save(AppendFileNumberIfExists(path + ".msg", ".msg"), Aspose.Email.SaveOptions.DefaultMsg);
                            break;
                    }
                }
            }
            #endregion
            #region No Date Filter
            else
            {
                switch (format)
                {
                    case "msg":
                        Msg.Save(AppendFileNumberIfExists(path + ".msg", ".msg"), Aspose.Email.SaveOptions.DefaultMsg);
                        break;
                    case "eml":
                        Msg.Save(AppendFileNumberIfExists(path + ".eml", ".eml"), Aspose.Email.SaveOptions.DefaultEml);
                        break;
                    case "html":
                        Msg.Save(AppendFileNumberIfExists(path + ".html", ".html"), Aspose.Email.SaveOptions.DefaultHtml);
                        break;
                    case "mhtml":
                        Msg.Save(AppendFileNumberIfExists(path + ".mhtml", ".mhtml"), Aspose.Email.SaveOptions.DefaultMhtml);
                        break;
                    case "rtf":
                        FileStream fs = new FileStream(AppendFileNumberIfExists(path + ".rtf", ".rtf"), FileMode.Create);
                        TextWriter tw = new StreamWriter(fs);
                        tw.Write(Msg.Body);
                        tw.Close();
                        break;
                    default:
                        Msg.Save(AppendFileNumberIfExists(path + ".msg", ".msg"), Aspose.Email.SaveOptions.DefaultMsg);
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// Saves one contact as a vCard named after its display name. The "as" cast yields null for
        /// a message that is not a contact, and the next line then throws; ExportContacts catches
        /// that and moves on.
        /// </summary>
        private void SaveContacts(MapiMessage message, string path)
        {
            MapiContact contact = message.ToMapiMessageItem() as MapiContact;
            {
                // "|" is removed outright, and the remaining InvalidFileNameChars turn into "-":
                // "Sales|East/West" becomes "SalesEast-West".
                string displayName = contact.NameInfo.DisplayName.Replace("|", "");
                foreach (char ch in InvalidFileNameChars)
                {
                    displayName = displayName.Replace(ch, '-');
                }
                // A display name already taken gets a "(n)" counter, as other saved files do.
                contact.Save(AppendFileNumberIfExists(path + displayName + ".vcf", ".vcf"), Aspose.Email.Mapi.ContactSaveFormat.VCard);
            }

        }
        private void SaveCalendar(MapiCalendar calendar, string path, string format, string subject)
        {
            #region Date Filter
            // Writes an appointment as ICS named after subject; format is the extension including
            // its dot. The date filter checks the end date only, inclusive at both ends: with 1 to 31
            // March, an event ending on 31 March is kept and one ending on 1 April is not.
            string fileName = subject;
            // An empty or null subject saves as "(no subject).ics", then as "(no subject)
            // (1).ics", "(no subject) (2).ics" and so on.
            if (fileName == null || fileName == "") { fileName = "(no subject)"; }
            else
            {
                foreach (char c in InvalidFileNameChars)
                {
                    fileName = fileName.Replace(c, '-');
                }
            }
            if (DateFilter)
            {

                if (calendar.EndDate.Date >= DateFrom.Date && calendar.EndDate.Date <= DateTo.Date)
                {
                    calendar.Save(AppendFileNumberIfExists(path + "/" + fileName + format, format), Aspose.Email.Calendar.AppointmentSaveFormat.Ics);
                }
            }
            #endregion
            #region No Date Filter
            else
            {

                calendar.Save(AppendFileNumberIfExists(path + "/" + fileName + format, format), Aspose.Email.Calendar.AppointmentSaveFormat.Ics);
            }
            #endregion
        }
        #region Converting NSF To Each File Format .....
        //Convert To PST
        private void ExportPst(PersonalStorage pst, NSFTreeNode Node, FolderInfo parentFolder)
        {
            // Recursive PST writer for the checked parts of a tree. A checked node gets a PST
            // folder, or the predefined Calendar folder; its view's documents are converted and
            // added, and its children go under that folder. An unchecked node adds nothing and
            // passes parentFolder down, so checked descendants attach to the nearest checked
            // ancestor's folder.
            FolderInfo folder = new FolderInfo();
            // Any exception not handled inside abandons this node and its whole subtree without a
            // log entry.
            try
            {
                int index = 0;
                if (Node.Checked)
                {
                    // folderName is the shared field, so SearchFolder in the catch below sees this
                    // node's title.
                    folderName = Node.Title; //node name
                    if (Node.Tag != null)
                    {
                        // Only nodes with a Tag carry a view. For the others folderId is null, and
                        // only a folder is made.
                        folderId = Node.Name;
                    }
                    else
                    {
                        folderId = null;
                    }
                    this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Creating Folder : " + folderName + " ]"; }));
                    #region Create Folders in Pst
                    //create folder in pst
                    try
                    {
                        if (folderName == "Calendar")
                        {
                            // A "Calendar" title gets the store's predefined Appointments folder,
                            // made at store level instead of under parentFolder.
                            folder = pst.CreatePredefinedFolder(folderName, StandardIpmFolder.Appointments);
                        }
                        else
                        {
                            if (!ExcludeAll || folderName != "All")
                            {
                                folder = parentFolder.AddSubFolder(folderName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // If creating the folder throws, an existing one is looked up instead:
                        // "Deleted Items" directly under the parent, and anything else by a
                        // depth-first search of the whole PST for a folder whose display name
                        // equals folderName.
                        if (folderName == "Deleted Items")
                        {
                            folder = parentFolder.GetSubFolder(folderName);
                        }
                        else
                        {
                            SearchFolder(pst.RootFolder);
                            // SearchFolder leaves its answer in the Folder field, which keeps its
                            // earlier value when nothing matches.
                            folder = Folder;
                        }
                    }
                    #endregion
                    #region Insert Mails To Pst            
                    if (folderId != null && (!ExcludeAll || folderName != "All"))
                    {
                        // NSFDatabase is replaced by this node's database, and each child call
                        // opens its own again.
                        NSFDatabase = session.GetDatabase("", Node.Tag.ToString());
                        Domino.NotesView folderInfo = NSFDatabase.GetView(folderId);
                        Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (Demo)
                            {
                                this.ProgressExport.Maximum = 20;
                            }
                            else
                            {
                                this.ProgressExport.Maximum = Mails.Count;
                            }
                            this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                        }));
                        //Find Predefined Contacts Folder
                        FolderInfo ContactsFolder = pst.GetPredefinedFolder(StandardIpmFolder.Contacts);
                        try
                        {
                            if (ContactsFolder == null)
                            {
                                ContactsFolder = pst.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                            }
                        }
                        catch (Exception e)
                        {
                        }
                        for (int i = 1; i <= Mails.Count; i++)
                        {
                            try
                            {
                                MapiMessage message = new MapiMessage();
                                Domino.NotesDocument nDoc = Mails.GetNthEntry(i).Document;
                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    message = NSF.ToMapiContact(nDoc);
                                    ContactsFolder.AddMessage(message);
                                }
                                else if (Node.Text.Contains("Calendar"))
                                {
                                    message = NSF.ToMapiCalendar(nDoc);
                                }
                                else if (Node.Tag.ToString().Contains("notebook"))
                                {
                                    message = NSF.ToMapiNote(nDoc);
                                }
                                else if (Node.Name.Contains("To do's"))
                                {
                                    message = NSF.ToMapiTask(nDoc);
                                }
                                else
                                {
                                    message = NSF.ToMapiMessage(nDoc);
                                }
                                this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]"; }));
                                // In Demo mode the loop stops once index reaches 20. The check
                                // runs after the document has been converted.
                                if (Demo)
                                {
                                    if (index >= 20)
                                    {
                                        break;
                                    }
                                }
                                try
                                {
                                    // Contacts went into the PST's Contacts folder above, so
                                    // they are not added here again.
                                    bool contact = Node.Tag.ToString().Contains("names");
                                    // Filters on delivery time by day, inclusive at both ends.
                                    if (DateFilter)
                                    {
                                        if (!contact && message.DeliveryTime.Date >= DateFrom.Date && message.DeliveryTime.Date <= DateTo.Date)
                                        {
                                            folder.AddMessage(message);
                                        }
                                    }
                                    else if (!contact)
                                    {
                                        folder.AddMessage(message);
                                    }
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                        {
                                            this.ProgressExport.Value++;
                                        }
                                    }));
                                }
                                catch (Exception ex)
                                {
                                    if (CreateLogs)
                                    {
                                        using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                        {
                                            // A failure while converting falls to the outer catch,
                                            // which logs it without a subject.
                                            sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : " + folderName + ", Message Subject: " + message.Subject + ", Message Index : " + index + ", Error : " + ex.Message);
                                        }
                                    }
                                }
                                index++;
                            }
                            catch (Exception ex)
                            {
                                if (CreateLogs)
                                {
                                    using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                    {
                                        sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : " + folderName + ", Message Index : " + index + ", Error : " + ex.Message);
                                    }
                                }
                            }
                        }
                        CalendarIdTable.Clear();
                    }
                    #endregion
                    #region Open Sub Folders and Create them in pst
                    index = 0;
                    // The bar is reset before the children, which set their own maximum.
                    this.Invoke(new MethodInvoker(() => { ProgressExport.Value = 0; }));
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode subNode in Node.Nodes)
                        {
                            // Children of a checked node go inside its folder.
                            ExportPst(pst, subNode, folder);
                        }
                    }
                    #endregion .....
                }
                else
                {
                    #region Open Sub Folders
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode subNode in Node.Nodes)
                        {
                            // An unchecked node adds nothing but passes parentFolder on, so a
                            // checked descendant attaches to the nearest folder above it.
                            ExportPst(pst, subNode, parentFolder);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception er)
            { }
        }

        private void SplitPst(PersonalStorage pst, NSFTreeNode Node, FolderInfo parentFolder)
        {
            // Same walk as ExportPst, used for PSTs that are split afterwards. It differs in that
            // contacts are added to the node's own folder, no date filter applies, and failures
            // are dropped without logging.
            FolderInfo folder = new FolderInfo();
            try
            {
                int index = 0;
                if (Node.Checked)
                {
                    // Folder names come from Text with count suffixes trimmed ("Inbox (42)" gives
                    // "Inbox"), where ExportPst uses Title.
                    folderName = Node.Text.TrimEnd(CountSuffixChars); //node name
                    if (Node.Tag != null)
                    {
                        folderId = Node.Name;
                    }
                    else
                    {
                        folderId = null;
                    }
                    this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Creating Folder : " + folderName + " ]"; }));

                    #region Create Folders in Pst
                    //create folder in pst
                    try
                    {
                        if (folderName == "Calendar")
                        {
                            folder = pst.CreatePredefinedFolder(folderName, StandardIpmFolder.Appointments);
                        }
                        else
                        {
                            if (!ExcludeAll || folderName != "All")
                            {
                                folder = parentFolder.AddSubFolder(folderName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (folderName == "Deleted Items")
                        {
                            folder = parentFolder.GetSubFolder(folderName);
                        }
                        else
                        {
                            SearchFolder(pst.RootFolder);
                            folder = Folder;
                        }
                    }
                    #endregion
                    #region Insert Mails To Pst
                    if (folderId != null && (!ExcludeAll || folderName != "All"))
                    {
                        NSFDatabase = session.GetDatabase("", Node.Tag.ToString());
                        Domino.NotesView folderInfo = NSFDatabase.GetView(folderId);
                        Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (Demo)
                            {
                                this.ProgressExport.Maximum = 20;
                            }
                            else
                            {
                                this.ProgressExport.Maximum = Mails.Count;
                            }
                            this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                        }));

                        for (int i = 1; i <= Mails.Count; i++)
                        {
                            try
                            {
                                Domino.NotesDocument nDoc = Mails.GetNthEntry(i).Document;
                                MapiMessage message = new MapiMessage();
                                // Contacts are converted like the other types, but they are added
                                // to this folder and not to a predefined Contacts folder.
                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    message = NSF.ToMapiContact(nDoc);
                                }
                                else if (Node.Text.Contains("Calendar"))
                                {
                                    message = NSF.ToMapiCalendar(nDoc);
                                }
                                else if (Node.Tag.ToString().Contains("notebook"))
                                {
                                    message = NSF.ToMapiNote(nDoc);
                                }
                                else if (Node.Name.Contains("To do's"))
                                {
                                    message = NSF.ToMapiTask(nDoc);
                                }
                                else
                                {
                                    message = NSF.ToMapiMessage(nDoc);
                                }
                                this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]"; }));
                                if (Demo)
                                {
                                    if (index >= 20)
                                    {
                                        break;
                                    }
                                }
                                try
                                {
                                    // No date filter applies on this path, and add failures are
                                    // dropped without a log entry.
                                    folder.AddMessage(message);
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                        {
                                            this.ProgressExport.Value++;
                                        }
                                    }));
                                }
                                catch (Exception ex)
                                {
                                }
                                index++;
                            }
                            catch (Exception er)
                            { }
                        }
                        CalendarIdTable.Clear();
                    }
                    #endregion
                    #region Open SubFolders and create them in PST file
                    index = 0;
                    this.Invoke(new MethodInvoker(() => { ProgressExport.Value = 0; }));
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode subNode in Node.Nodes)
                        {
                            SplitPst(pst, subNode, folder);
                        }
                    }
                    #endregion
                }
                else
                {
                    #region Open SubFolders
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode subNode in Node.Nodes)
                        {
                            SplitPst(pst, subNode, parentFolder);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception er)
            { }
        }
        private void ExportAllPst(PersonalStorage pst, NSFTreeNode Node, FolderInfo parentFolder)
        {
            // Writes a whole subtree into the PST regardless of check boxes. The steps match
            // ExportPst, but every node gets a folder, a view is read only when both Name and Tag
            // are set, and "Contacts" in the node Text also routes items to the predefined
            // Contacts folder.
            FolderInfo folder = new FolderInfo();
            try
            {
                int index = 0;
                folderName = Node.Title; //node name
                folderId = Node.Name;
                if (CreateLogs)
                {
                    using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                    {
                        // Unlike the other walkers, this one logs folder creation too.
                        sw.WriteLine(DateTime.Now + "::" + "[ Creating Folder : " + folderName + " ]");
                    }
                }
                this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Creating Folder : " + folderName + " ]"; }));
                #region Create Folders in Pst
                //create folder in pst

                try
                {
                    if (folderName == "Calendar")
                    {
                        folder = pst.CreatePredefinedFolder(folderName, StandardIpmFolder.Appointments);
                    }
                    else
                    {
                        if (!ExcludeAll || folderName != "All")
                        {
                            folder = parentFolder.AddSubFolder(folderName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // There is no "Deleted Items" special case here: any failure to create a
                    // folder falls back to searching the whole PST by name.
                    SearchFolder(pst.RootFolder);
                    folder = Folder;
                }

                #endregion
                #region Insert Mails To Pst
                // A grouping node without a Name or Tag just becomes a folder, and its children
                // are still walked.
                if (folderId != null && folderId != "" && Node.Tag != null && (!ExcludeAll || folderName != "All"))
                {
                    NSFDatabase = session.GetDatabase("", Node.Tag.ToString());
                    Domino.NotesView folderInfo = NSFDatabase.GetView(folderId);
                    Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                    this.Invoke(new MethodInvoker(() =>
                    {
                        if (Demo)
                        {
                            this.ProgressExport.Maximum = 20;
                        }
                        else
                        {
                            this.ProgressExport.Maximum = Mails.Count;
                        }
                        this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                    }));

                    //Find Predefined Contacts Folder
                    FolderInfo ContactsFolder = pst.GetPredefinedFolder(StandardIpmFolder.Contacts);
                    try
                    {
                        if (ContactsFolder == null)
                        {
                            ContactsFolder = pst.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                        }
                    }
                    catch (Exception e)
                    {
                    }

                    for (int i = 1; i <= Mails.Count; i++)
                    {
                        try
                        {
                            Domino.NotesDocument nDoc = Mails.GetNthEntry(i).Document;
                            MapiMessage message = new MapiMessage();
                            // Contacts are recognised by a "names" Tag or by "Contacts" in the
                            // node Text.
                            if (Node.Tag.ToString().Contains("names") || Node.Text.Contains("Contacts"))
                            {
                                message = NSF.ToMapiContact(nDoc);
                                ContactsFolder.AddMessage(message);
                            }
                            else if (Node.Text.Contains("Calendar"))
                            {
                                message = NSF.ToMapiCalendar(nDoc);
                            }
                            else if (Node.Tag.ToString().Contains("notebook"))
                            {
                                message = NSF.ToMapiNote(nDoc);
                            }
                            else if (Node.Name.Contains("To do's"))
                            {
                                message = NSF.ToMapiTask(nDoc);
                            }
                            else
                            {
                                message = NSF.ToMapiMessage(nDoc);
                            }
                            this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]"; }));
                            if (Demo)
                            {
                                if (index >= 20)
                                {
                                    break;
                                }
                            }
                            try
                            {
                                // Contacts went into the PST's Contacts folder above, so they
                                // are not added here again.
                                bool contact = Node.Tag.ToString().Contains("names") || Node.Text.Contains("Contacts");
                                if (DateFilter)
                                {

                                    if (!contact && message.DeliveryTime.Date >= DateFrom.Date && message.DeliveryTime.Date <= DateTo.Date)
                                    {
                                        folder.AddMessage(message);
                                    }
                                }
                                else if (!contact)
                                {
                                    folder.AddMessage(message);
                                }
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                    {
                                        this.ProgressExport.Value++;
                                    }
                                }));
                            }
                            catch (Exception ex)
                            {
                                if (CreateLogs)
                                {
                                    using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                    {
                                        sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : " + folderName + ", Message Subject: " + message.Subject + ", Message Index : " + index + ", Error : " + ex.Message);
                                    }
                                }
                            }
                            index++;
                        }
                        catch (Exception er)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                {
                                    sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : " + folderName + ", Message Index : " + index + ", Error : " + er.Message);
                                }
                            }
                        }
                    }
                    CalendarIdTable.Clear();
                }
                #endregion
                #region GoTo SubFolders
                index = 0;
                this.Invoke(new MethodInvoker(() => { ProgressExport.Value = 0; }));
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subNode in Node.Nodes)
                    {
                        // Children are always walked, into this node's folder.
                        ExportAllPst(pst, subNode, folder);
                    }
                }
                #endregion
            }
            catch (Exception er)
            { }
        }
        private void ExportSelectedPst(PersonalStorage pst, NSFTreeNode Node, FolderInfo parentFolder)
        {
            // PST walker for checked nodes that reads views from whatever database NSFDatabase
            // already holds; it opens none itself. Unchecked nodes end the walk, and children are
            // visited only from inside the branch that reads a view.
            if (Node.Checked && (!ExcludeAll || folderName != "All"))
            {
                FolderInfo folder = new FolderInfo();
                try
                {
                    int index = 0;
                    folderName = Node.Title; //node name
                    folderId = Node.Name;
                    this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Creating Folder : " + folderName + " ]"; }));
                    #region Create Folders in Pst
                    //create folder in pst
                    try
                    {
                        if (folderName == "Calendar")
                        {
                            folder = pst.CreatePredefinedFolder(folderName, StandardIpmFolder.Appointments);
                        }
                        else
                        {
                            if (!ExcludeAll || folderName != "All")
                            {
                                folder = parentFolder.AddSubFolder(folderName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SearchFolder(pst.RootFolder);
                        folder = Folder;
                    }
                    #endregion
                    #region Insert Mails To Pst
                    if (folderId != null && (!ExcludeAll || folderName != "All"))
                    {
                        // Uses the NSFDatabase field as it stands; no database is opened here.
                        Domino.NotesView folderInfo = NSFDatabase.GetView(folderId);
                        Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (Demo)
                            {
                                this.ProgressExport.Maximum = 20;
                            }
                            else
                            {
                                this.ProgressExport.Maximum = Mails.Count;
                            }
                            this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                        }));

                        //Find Predefined Contacts Folder
                        FolderInfo ContactsFolder = pst.GetPredefinedFolder(StandardIpmFolder.Contacts);
                        try
                        {
                            if (ContactsFolder == null)
                            {
                                ContactsFolder = pst.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                            }
                        }
                        catch (Exception e)
                        {
                        }

                        for (int i = 1; i <= Mails.Count; i++)
                        {
                            try
                            {
                                Domino.NotesDocument nDoc = Mails.GetNthEntry(i).Document;
                                MapiMessage message = NSF.ToMapiMessage(nDoc);
                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    message = NSF.ToMapiContact(nDoc);
                                    ContactsFolder.AddMessage(message);
                                }
                                else if (Node.Text.Contains("Calendar"))
                                {
                                    message = NSF.ToMapiCalendar(nDoc);
                                }
                                else if (Node.Tag.ToString().Contains("notebook"))
                                {
                                    message = NSF.ToMapiNote(nDoc);
                                }
                                else if (Node.Name.Contains("To do's"))
                                {
                                    message = NSF.ToMapiTask(nDoc);
                                }
                                else
                                {
                                    message = NSF.ToMapiMessage(nDoc);
                                }
                                this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Exporting : " + folderName + " / " + message.Subject + " ]"; }));
                                if (Demo)
                                {
                                    if (index >= 20)
                                    {
                                        break;
                                    }
                                }
                                try
                                {
                                    if (DateFilter)
                                    {
                                        // Compares delivery time by day against DateFrom and
                                        // DateTo as given, inclusive at both ends.
                                        if (message.DeliveryTime.Date >= DateFrom && message.DeliveryTime.Date <= DateTo)
                                        {
                                            folder.AddMessage(message);
                                        }
                                    }
                                    else
                                    {
                                        folder.AddMessage(message);
                                    }
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                        {
                                            this.ProgressExport.Value++;
                                        }
                                    }));
                                }
                                catch (Exception ex)
                                {
                                    if (CreateLogs)
                                    {
                                        using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                        {
                                            sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : " + folderName + ", Message Subject: " + message.Subject + ", Message Index : " + index + ", Error : " + ex.Message);
                                        }
                                    }
                                }
                                index++;
                            }
                            catch (Exception er)
                            { }
                        }
                        index = 0;
                        this.Invoke(new MethodInvoker(() => { ProgressExport.Value = 0; }));
                        // Children are walked only from inside the view branch, so a checked node
                        // without a view stops the descent.
                        if (Node.Nodes.Count > 0)
                        {
                            foreach (NSFTreeNode subNode in Node.Nodes)
                            {
                                ExportSelectedPst(pst, subNode, folder);
                            }
                        }
                    }
                    #endregion
                }
                catch (Exception er)
                { }
            }
        }
        //Convert to Msg
        private void ExportMsg(NSFTreeNode Node, string path)
        {
            // Copies checked views into MSG files under a directory tree that matches the nodes. A
            // checked node gets path/Title; an unchecked one passes path on unchanged, so checked
            // descendants land in the nearest checked ancestor's directory.
            if (Node.Checked && (!ExcludeAll || Node.Title != "All"))
            {
                // ExtractFolder reads this field for its labels and its "All" check.
                folderName = Node.Title; //node name                
                string folderPath = path + "/" + folderName;
                if (Node.Tag != null && Node.Name != null && Node.Tag != "")
                {
                    folderId = Node.Name;
                }
                else
                {
                    folderId = null;
                    // Nodes with no view get their directory here; nodes with a view get theirs
                    // from ExtractFolder.
                    this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Creating Folder : " + folderName + " ]"; }));
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                }
                if (folderId != null && folderId != "" && (!ExcludeAll || folderName != "All"))
                {
                    NSFDatabase = session.GetDatabase("", Node.Tag.ToString());
                    // ExtractFolder writes this view's items into folderPath, and the children
                    // follow into subdirectories.
                    ExtractFolder(NSFDatabase.GetView(folderId), Node, "msg", folderPath);
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode subNode in Node.Nodes)
                        {
                            ExportMsg(subNode, folderPath);
                        }
                    }
                }
                else
                {
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode subNode in Node.Nodes)
                        {
                            ExportMsg(subNode, folderPath);
                        }
                    }
                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subNode in Node.Nodes)
                    {
                        ExportMsg(subNode, path);
                    }
                }
            }
        }
        //Convert to Eml
        private void ExportEml(NSFTreeNode Node, string path)
        {
            // Same walk as ExportMsg, with "eml" passed to ExtractFolder, so SaveAs writes .eml
            // files.
            if (Node.Checked && (!ExcludeAll || Node.Title != "All"))
            {
                folderName = Node.Title; //node name
                string folderPath = path + "/" + folderName;
                if (Node.Tag != null && Node.Name != null && Node.Tag != "")
                {
                    folderId = Node.Name;
                }
                else
                {
                    folderId = null;
                    this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Creating Folder : " + folderName + " ]"; }));
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                }
                if (folderId != null && folderId != "" && (!ExcludeAll || folderName != "All"))
                {
                    NSFDatabase = session.GetDatabase("", Node.Tag.ToString());
                    ExtractFolder(NSFDatabase.GetView(folderId), Node, "eml", folderPath);
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode subNode in Node.Nodes)
                        {
                            ExportEml(subNode, folderPath);
                        }
                    }
                }
                else
                {
                    if (Node.Nodes.Count > 0)
                    {
                        foreach (NSFTreeNode subNode in Node.Nodes)
                        {
                            ExportEml(subNode, folderPath);
                        }
                    }
                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subNode in Node.Nodes)
                    {
                        ExportEml(subNode, path);
                    }
                }
            }
        }

        #endregion

        #region Export To Office365.....
        /// <summary>
        /// Creates each contact of a view in the mailbox through EWS CreateContact. Grouping and
        /// tagless nodes pass on to their children, but a node that has a view is not descended
        /// into.
        /// </summary>
        private void ExportContactsOffice(NSFTreeNode Node)
        {
            int index = 0;
            // Title is used here, not Text with suffixes trimmed as in ExportContacts.
            string folderName = Node.Title;
            if (folderName.Equals("Folders") || folderName.Equals("To do's") || Node.Tag == null)
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subNode in Node.Nodes)
                    {
                        ExportContactsOffice(subNode);
                    }
                }
            }
            else
            {
                Domino.NotesDatabase database = session.GetDatabase("", Node.Tag.ToString());
                Domino.NotesView folderInfo = database.GetView(Node.Name);


                this.Invoke(new MethodInvoker(() =>
                {
                    if (Demo)
                    {
                        this.ProgressExport.Maximum = 20;
                    }
                    else
                    {
                        this.ProgressExport.Maximum = folderInfo.EntryCount;
                    }
                    this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                }));
                // An empty view creates nothing.
                if (folderInfo.EntryCount > 0)
                {
                    Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                    for (int i = 1; i <= Mails.Count; i++)
                    {
                        try
                        {
                            if (Demo)
                            {
                                if (index >= 20)
                                {
                                    break;
                                }
                            }
                            MapiMessage message = NSF.ToMapiContact(Mails.GetNthEntry(i).Document);
                            MapiContact contact = message.ToMapiMessageItem() as Aspose.Email.Mapi.MapiContact;
                            // No target folder is passed, so the node tree is not mirrored in the
                            // mailbox.
                            Client.CreateContact(contact);
                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                {
                                    this.ProgressExport.Value++;
                                }
                            }));
                            // index only rises after a successful create, so failures are neither
                            // logged nor counted toward the Demo limit of 20.
                            index++;
                        }
                        catch (Exception er)
                        { }
                    }
                    index = 0;
                }
            }
        }

        /// <summary>
        /// Sends the items of a calendar view to Office 365. Grouping and tagless nodes only pass
        /// on to their children, and a node with a view is not descended into. In primary mode
        /// items go to folder; in archive mode they go to a per-database "Calendar" subfolder below
        /// it. Failures are logged with the folder given as "Calendar".
        /// </summary>
        private void ExportCalendarOffice(NSFTreeNode Node, ExchangeFolderInfo folder)
        {
            int index = 0;
            string folderName = Node.Title;
            if (folderName.Equals("Folders") || folderName.Equals("To do's") || Node.Tag == null)
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subNode in Node.Nodes)
                    {
                        ExportCalendarOffice(subNode, folder);
                    }
                }
            }
            else
            {
                Domino.NotesDatabase database = session.GetDatabase("", Node.Tag.ToString());
                Domino.NotesView folderInfo = database.GetView(Node.Name);
                this.Invoke(new MethodInvoker(() =>
                {
                    if (Demo)
                    {
                        this.ProgressExport.Maximum = 20;
                    }
                    else
                    {
                        this.ProgressExport.Maximum = folderInfo.EntryCount;
                    }
                    this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                }));
                string subject = "";
                // Primary mode appends straight into folder; archive mode replaces it with a
                // per-database subfolder.
                ExchangeFolderInfo targetFolder = folder;
                if (folderInfo.EntryCount > 0)
                {
                    if (!ExportToPrimary)
                    {
                        ExchangeFolderInfo databaseFolder = new ExchangeFolderInfo();
                        // Archive layout is folder / database file name / "Calendar", with each
                        // level reused when it exists. A Tag of "C:\data\mail.nsf" gives
                        // folder/mail.nsf/Calendar.
                        if (!Client.FolderExists(folder.Uri, Path.GetFileName(Node.Tag.ToString()), out databaseFolder))
                        {
                            databaseFolder = Client.CreateFolder(folder.Uri, Path.GetFileName(Node.Tag.ToString()));
                        }
                        if (!Client.FolderExists(databaseFolder.Uri, "Calendar", out targetFolder))
                        {
                            targetFolder = Client.CreateFolder(databaseFolder.Uri, "Calendar");
                        }
                    }
                    Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                    for (int i = 1; i <= Mails.Count; i++)
                    {
                        try
                        {
                            if (Demo)
                            {
                                if (index >= 20)
                                {
                                    break;
                                }
                            }
                            Domino.NotesDocument nDoc = Mails.GetNthEntry(i).Document;
                            // Primary mode saves the MapiCalendar as MSG into a stream and reads
                            // it back as a MapiMessage, so that it can carry a sender address and
                            // be appended as a mail item.
                            if (ExportToPrimary)
                            {
                                MapiCalendar calendar = NSF.ToCalendar(nDoc);
                                // Principal holds a Notes name, and DisplayString takes its first
                                // value. The three replacements, in this order, turn "CN=A
                                // User/OU=Sales/O=Org" into "A User/Sales/Org".
                                string sender = DisplayString(nDoc.GetItemValue("Principal"));
                                if (sender.Contains("CN="))
                                {
                                    sender = sender.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
                                }
                                MapiMessage appointment = new MapiMessage();
                                try
                                {
                                    MemoryStream memoryStream = new MemoryStream();
                                    calendar.Save(memoryStream, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                                    // Rewound so that FromStream reads from the start of what Save
                                    // has just written.
                                    memoryStream.Position = 0;
                                    appointment = MapiMessage.FromStream(memoryStream);
                                    appointment.SenderEmailAddress = sender;
                                }
                                catch (Exception er)
                                {
                                }
                                subject = calendar.Subject;
                                if (subject == "" || subject == null) { subject = "(no subject)"; }
                                if (DateFilter)
                                {
                                    // An appointment is kept only when it lies entirely in the
                                    // range: its start day is on or after DateFrom and its end day
                                    // is on or before DateTo.
                                    if (calendar.StartDate.Date >= DateFrom.Date && calendar.EndDate.Date <= DateTo.Date)
                                    {
                                        Client.AppendMessage(targetFolder.Uri, appointment.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                                    }
                                }
                                else
                                {
                                    Client.AppendMessage(targetFolder.Uri, appointment.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true }));
                                }
                            }
                            else
                            {
                                // Archive mode converts straight to a MAPI calendar message and,
                                // for calendar views, sets From to the Principal text.
                                MapiMessage message = NSF.ToMapiCalendar(nDoc);
                                MailMessage Msg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                if (folderInfo.IsCalendar)
                                {
                                    try
                                    {
                                        Msg.From = nDoc.GetFirstItem("Principal").Text;
                                    }
                                    catch (Exception er)
                                    { }
                                }
                                subject = Msg.Subject;
                                if (subject == "" || subject == null) { subject = "(no subject)"; }
                                if (DateFilter)
                                {
                                    if (Msg.Date.Date >= DateFrom.Date && Msg.Date.Date <= DateTo.Date)
                                    {
                                        Client.AppendMessage(targetFolder.Uri, Msg);
                                    }
                                }
                                else
                                {
                                    Client.AppendMessage(targetFolder.Uri, Msg);
                                }
                            }
                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                {
                                    this.ProgressExport.Value++;
                                }
                                this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + "/" + subject + " ]";
                            }));
                            index++;
                        }
                        catch (Exception er)
                        {
                            if (CreateLogs)
                            {
                                using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                {
                                    sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : Calendar, Message Subject: " + subject + ", Message Index : " + index + ", Error : " + er.Message);
                                }
                            }
                        }

                    }
                    CalendarIdTable.Clear();
                    index = 0;
                }
            }
        }
        /// <summary>
        /// Mirrors a whole subtree as folders under Folder in the mailbox and appends each view's
        /// items as messages, ignoring check boxes. Folders are found by name before being created,
        /// so a second run reuses them.
        /// </summary>
        private void ExportAllToArchive(NSFTreeNode Node, ExchangeFolderInfo Folder)
        {
            folderId = Node.Name;
            folderName = Node.Title;
            ExchangeFolderInfo folder = new ExchangeFolderInfo();
            if (Node.Tag != null && (!ExcludeAll || folderName != "All"))
            {
                NSFDatabase = session.GetDatabase("", Node.Tag.ToString());
                Domino.NotesView folderInfo = NSFDatabase.GetView(Node.Name);
                if (folderInfo != null)
                {
                    int index = 0;
                    #region Create Folders in Office365
                    // create folder
                    if (Client.FolderExists(Folder.Uri, folderName))
                    {
                        Client.FolderExists(Folder.Uri, folderName, out folder);
                    }
                    else
                    {
                        folder = Client.CreateFolder(Folder.Uri, folderName);
                    }
                    #endregion
                    this.Invoke(new MethodInvoker(() => { this.ProgressExport.Value = 0; labelProgress.Text = "[ Creating Folder : " + folderName + " ]"; }));
                    #region Insert mails to office365
                    if (folderInfo.EntryCount > 0)
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (Demo)
                            {
                                this.ProgressExport.Maximum = 20;
                            }
                            else
                            {
                                this.ProgressExport.Maximum = folderInfo.EntryCount;
                            }
                            this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                        }));
                        Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                        MailMessage Msg = new MailMessage();
                        MapiMessage message = new MapiMessage();
                        string subject = "";
                        for (int i = 1; i <= Mails.Count; i++)
                        {
                            try
                            {
                                if (Demo)
                                {
                                    if (i > 20)
                                    {
                                        break;
                                    }
                                }
                                Domino.NotesDocument nDoc = Mails.GetNthEntry(i).Document;
                                // Conversion takes the first match: a "names" Tag, a calendar
                                // view, a "notebook" Tag, "To do's" in the Name, "Contacts" in the
                                // Name, and otherwise a plain mail message.
                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    message = NSF.ToMapiContact(nDoc);
                                }
                                else if (folderInfo.IsCalendar)
                                {
                                    message = NSF.ToMapiCalendar(nDoc);
                                }
                                else if (Node.Tag.ToString().Contains("notebook"))
                                {
                                    message = NSF.ToMapiNote(nDoc);
                                }
                                else if (Node.Name.Contains("To do's"))
                                {
                                    message = NSF.ToMapiTask(nDoc);
                                }
                                else if (Node.Name.Contains("Contacts"))
                                {
                                    message = NSF.ToMapiContact(nDoc);
                                    // Contacts from a "Contacts" view are flagged as unmodified
                                    // before they are converted to a mail item.
                                    message.SetMessageFlags(MapiMessageFlags.MSGFLAG_UNMODIFIED);
                                }
                                else
                                {
                                    message = NSF.ToMapiMessage(nDoc);
                                }
                                // Every type, calendars included, is appended as a TNEF mail
                                // message.
                                Msg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                subject = message.Subject;
                                if (subject == "" || subject == null) { subject = "(no subject)"; }
                                if (folderInfo.IsCalendar)
                                {
                                    try
                                    {
                                        Msg.From = nDoc.GetFirstItem("Principal").Text;
                                    }
                                    catch (Exception er)
                                    { }
                                }
                                this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Exporting : " + folderName + " / " + subject + " ]"; }));
                                if (DateFilter)
                                {
                                    // Filters on the mail message's date by day, inclusive at both
                                    // ends.
                                    if (Msg.Date.Date >= DateFrom.Date && Msg.Date.Date <= DateTo.Date)
                                    {
                                        Client.AppendMessage(folder.Uri, Msg);
                                    }
                                }
                                else
                                {
                                    Client.AppendMessage(folder.Uri, Msg);
                                }
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                    {
                                        this.ProgressExport.Value++;
                                    }
                                }));
                                index++;
                            }
                            catch (Exception er)
                            {
                                if (CreateLogs)
                                {
                                    using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                    {
                                        sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : " + folderName + ", Message Subject: " + subject + ", Message Index : " + index + ", Error : " + er.Message);
                                    }
                                }
                            }
                        }
                        CalendarIdTable.Clear();
                        index = 0;
                        this.Invoke(new MethodInvoker(() => { this.ProgressExport.Value = 0; }));
                    }
                    #endregion
                }
            }
            else
            {
                // A node with no Tag still becomes a folder, so its children have somewhere to go.
                if (!ExcludeAll || folderName != "All")
                {
                    // create folder
                    folderId = null;
                    if (Client.FolderExists(Folder.Uri, folderName))
                    {
                        Client.FolderExists(Folder.Uri, folderName, out folder);
                    }
                    else
                    {
                        folder = Client.CreateFolder(Folder.Uri, folderName);
                    }
                }
            }
            // Children are walked into this node's folder.
            if (Node.Nodes.Count > 0)
            {
                foreach (NSFTreeNode subNode in Node.Nodes)
                {
                    ExportAllToArchive(subNode, folder);
                }
            }
        }
        /// <summary>
        /// Like ExportAllToArchive, but well-known titles and types map onto the mailbox's own
        /// folders. Inbox, Drafts, Sent, JunkMail and Trash match by exact title; calendar views go
        /// to CalendarFolder, items under a "To do's" parent go to Tasks, and titles containing
        /// "Contacts" go to Contacts. Anything else is found or created by name under Folder.
        /// </summary>
        private void ExportAllToPrimary(NSFTreeNode Node, ExchangeFolderInfo Folder)
        {
            folderId = Node.Name;
            folderName = Node.Title;
            ExchangeFolderInfo folder = new ExchangeFolderInfo();
            if (Node.Tag != null && (!ExcludeAll || folderName != "All"))
            {
                NSFDatabase = session.GetDatabase("", Node.Tag.ToString());
                Domino.NotesView folderInfo = NSFDatabase.GetView(Node.Name);
                if (folderInfo != null)
                {
                    int index = 0;
                    #region Create Folder
                    if (Node.Title == "Inbox")
                    {
                        folder = Client.GetFolderInfo(Client.MailboxInfo.InboxUri);
                    }
                    else if (Node.Title == "Drafts")
                    {
                        folder = Client.GetFolderInfo(Client.MailboxInfo.DraftsUri);
                    }
                    else if (Node.Title == "Sent")
                    {
                        folder = Client.GetFolderInfo(Client.MailboxInfo.SentItemsUri);
                    }
                    else if (Node.Title == "JunkMail")
                    {
                        folder = Client.GetFolderInfo(Client.MailboxInfo.JunkeMailsUri);
                    }
                    else if (Node.Title == "Trash")
                    {
                        folder = Client.GetFolderInfo(Client.MailboxInfo.DeletedItemsUri);
                    }
                    else if (folderInfo.IsCalendar)
                    {
                        folder = Client.GetFolderInfo(CalendarFolder.Uri);
                    }
                    else if (Node.Parent.Text.Contains("To do's"))
                    {
                        folder = Client.GetFolderInfo(Client.MailboxInfo.TasksUri);
                    }
                    else if (Node.Title.Contains("Contacts"))
                    {
                        folder = Client.GetFolderInfo(Client.MailboxInfo.ContactsUri);
                    }
                    else
                    {
                        // create folder
                        if (Client.FolderExists(Folder.Uri, folderName))
                        {
                            Client.FolderExists(Folder.Uri, folderName, out folder);
                        }
                        else
                        {
                            folder = Client.CreateFolder(Folder.Uri, folderName);
                        }
                    }
                    #endregion
                    this.Invoke(new MethodInvoker(() => { this.ProgressExport.Value = 0; labelProgress.Text = "[ Creating Folder : " + folderName + " ]"; }));
                    #region Insert mails to office365
                    if (folderInfo.EntryCount > 0)
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            if (Demo)
                            {
                                this.ProgressExport.Maximum = 20;
                            }
                            else
                            {
                                this.ProgressExport.Maximum = folderInfo.EntryCount;
                            }
                            this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                        }));
                        string subject = "";
                        Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                        MailMessage Msg = new MailMessage();
                        MapiMessage message = new MapiMessage();
                        ExchangeTask task = new ExchangeTask();
                        // Stays null until a calendar view converts a document.
                        MapiCalendar Calendar = null;
                        for (int i = 1; i <= Mails.Count; i++)
                        {
                            try
                            {
                                if (Demo)
                                {
                                    if (i > 20)
                                    {
                                        if (index >= 20)
                                        {
                                            break;
                                        }
                                    }
                                }
                                Domino.NotesDocument nDoc = Mails.GetNthEntry(i).Document;
                                if (Node.Tag.ToString().Contains("names"))
                                {
                                    message = NSF.ToMapiContact(nDoc);
                                }
                                else if (folderInfo.IsCalendar)
                                {
                                    Calendar = NSF.ToCalendar(nDoc);
                                }
                                else if (Node.Title == "Contacts")
                                {
                                    message = NSF.ToMapiContact(nDoc);
                                }
                                else if (Node.Tag.ToString().Contains("notebook"))
                                {
                                    message = NSF.ToMapiNote(nDoc);
                                }
                                else if (Node.Name.Contains("To do's"))
                                {
                                    // Tasks are converted straight to an ExchangeTask and sent
                                    // with CreateTask.
                                    task = NSF.ToMapiETask(nDoc);
                                }
                                else
                                {
                                    message = NSF.ToMapiMessage(nDoc);
                                }
                                Msg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                if (folderInfo.IsCalendar)
                                {
                                    subject = Calendar.Subject;
                                }
                                else
                                {
                                    subject = message.Subject;
                                }
                                // Forbidden filename characters become "-" even though the subject
                                // here is only shown in the label.
                                if (subject == "" || subject == null) { subject = "(no subject)"; }
                                else
                                {
                                    foreach (char c in InvalidFileNameChars)
                                    {
                                        subject = subject.Replace(c, '-');
                                    }
                                }
                                this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Exporting : " + folderName + " / " + subject + " ]"; }));
                                // Calendar items are appended to the mailbox calendar URI, not to
                                // folder, after the same save-to-MSG round trip as in
                                // ExportCalendarOffice. The date filter tests the end date only.
                                if (folderInfo.IsCalendar)
                                {
                                    string sender = DisplayString(nDoc.GetItemValue("Principal"));
                                    if (sender.Contains("CN="))
                                    {
                                        sender = sender.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
                                    }
                                    MemoryStream memoryStream = new MemoryStream();
                                    Calendar.Save(memoryStream, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                                    memoryStream.Position = 0;
                                    MapiMessage appointment = MapiMessage.FromStream(memoryStream);
                                    try
                                    {
                                        appointment.SenderEmailAddress = sender;
                                    }
                                    catch (Exception er)
                                    {
                                    }
                                    subject = Calendar.Subject;
                                    Msg = appointment.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                    if (subject == "" || subject == null) { subject = "(no subject)"; }
                                    if (DateFilter)
                                    {
                                        if (Calendar.EndDate.Date >= DateFrom.Date && Calendar.EndDate.Date <= DateTo.Date)
                                        {
                                            Client.AppendMessage(Client.MailboxInfo.CalendarUri, Msg);
                                        }
                                    }
                                    else
                                    {
                                        Client.AppendMessage(Client.MailboxInfo.CalendarUri, Msg);
                                    }
                                }
                                else if (Node.Parent.Text.Contains("To do's"))
                                {
                                    // Tasks skip the date filter.
                                    Client.CreateTask(task);
                                }
                                else
                                {
                                    if (DateFilter)
                                    {
                                        if (Msg.Date.Date >= DateFrom.Date && Msg.Date.Date <= DateTo.Date)
                                        {
                                            Client.AppendMessage(folder.Uri, Msg);
                                        }
                                    }
                                    else
                                    {
                                        Client.AppendMessage(folder.Uri, Msg);
                                    }
                                }
                                index++;
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                    {
                                        this.ProgressExport.Value++;
                                    }
                                }));
                            }
                            catch (Exception er)
                            {
                                if (CreateLogs)
                                {
                                    using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                    {
                                        sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : " + folderName + ", Message Subject: " + subject + ", Message Index : " + index + ", Error : " + er.Message);
                                    }
                                }
                            }
                        }
                        CalendarIdTable.Clear();
                        index = 0;
                        this.Invoke(new MethodInvoker(() => { this.ProgressExport.Value = 0; }));
                    }
                    #endregion
                }
            }
            else
            {
                if (!ExcludeAll || folderName != "All")
                {
                    // create folder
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
            if (Node.Nodes.Count > 0)
            {
                foreach (NSFTreeNode subNode in Node.Nodes)
                {
                    ExportAllToPrimary(subNode, folder);
                }
            }
        }
        /// <summary>
        /// Checked-only form of ExportAllToPrimary. An unchecked node forwards Folder to its
        /// children unchanged; a checked one maps or creates its folder the same way. Contacts from
        /// a "names" database go through CreateContact, and calendar items also get From set to the
        /// Principal text.
        /// </summary>
        private void ExportSelectedToPrimary(NSFTreeNode Node, ExchangeFolderInfo Folder)
        {
            if (Node.Checked)
            {
                folderId = Node.Name;
                folderName = Node.Title;
                ExchangeFolderInfo folder = new ExchangeFolderInfo();
                if (Node.Tag != null && (!ExcludeAll || folderName != "All"))
                {
                    NSFDatabase = session.GetDatabase("", Node.Tag.ToString());
                    Domino.NotesView folderInfo = NSFDatabase.GetView(Node.Name);
                    if (folderInfo != null)
                    {
                        int index = 0;
                        #region Create Folder
                        if (Node.Title == "Inbox")
                        {
                            folder = Client.GetFolderInfo(Client.MailboxInfo.InboxUri);
                        }
                        else if (Node.Title == "Drafts")
                        {
                            folder = Client.GetFolderInfo(Client.MailboxInfo.DraftsUri);
                        }
                        else if (Node.Title == "Sent")
                        {
                            folder = Client.GetFolderInfo(Client.MailboxInfo.SentItemsUri);
                        }
                        else if (Node.Title == "JunkMail")
                        {
                            folder = Client.GetFolderInfo(Client.MailboxInfo.JunkeMailsUri);
                        }
                        else if (Node.Title == "Trash")
                        {
                            folder = Client.GetFolderInfo(Client.MailboxInfo.DeletedItemsUri);
                        }
                        else if (folderInfo.IsCalendar)
                        {
                            folder = Client.GetFolderInfo(CalendarFolder.Uri);
                        }
                        else if (Node.Parent.Text.Contains("To do's"))
                        {
                            folder = Client.GetFolderInfo(Client.MailboxInfo.TasksUri);
                        }
                        else if (Node.Title.Contains("Contacts"))
                        {
                            folder = Client.GetFolderInfo(Client.MailboxInfo.ContactsUri);
                        }
                        else
                        {
                            // create folder
                            if (Client.FolderExists(Folder.Uri, folderName))
                            {
                                Client.FolderExists(Folder.Uri, folderName, out folder);
                            }
                            else
                            {
                                folder = Client.CreateFolder(Folder.Uri, folderName);
                            }
                        }
                        #endregion
                        this.Invoke(new MethodInvoker(() => { this.ProgressExport.Value = 0; labelProgress.Text = "[ Creating Folder : " + folderName + " ]"; }));
                        #region Insert mails to office365
                        if (folderInfo.EntryCount > 0)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (Demo)
                                {
                                    this.ProgressExport.Maximum = 20;
                                }
                                else
                                {
                                    this.ProgressExport.Maximum = folderInfo.EntryCount;
                                }
                                this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                            }));
                            Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                            MailMessage Msg = new MailMessage();
                            MapiMessage message = new MapiMessage();
                            ExchangeTask task = new ExchangeTask();
                            MapiCalendar Calendar = null;
                            string subject = "";
                            for (int i = 1; i <= Mails.Count; i++)
                            {
                                try
                                {
                                    if (Demo)
                                    {
                                        if (i > 20)
                                        {
                                            if (index >= 20)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    Domino.NotesDocument nDoc = Mails.GetNthEntry(i).Document;
                                    if (Node.Tag.ToString().Contains("names"))
                                    {
                                        message = NSF.ToMapiContact(nDoc);
                                    }
                                    else if (Node.Title == "Contacts")
                                    {
                                        message = NSF.ToMapiContact(nDoc);
                                    }
                                    else if (folderInfo.IsCalendar)
                                    {
                                        Calendar = NSF.ToCalendar(nDoc);
                                    }
                                    else if (Node.Tag.ToString().Contains("notebook"))
                                    {
                                        message = NSF.ToMapiNote(nDoc);
                                    }
                                    else if (Node.Name.Contains("To do's"))
                                    {
                                        task = NSF.ToMapiETask(nDoc);
                                    }
                                    else
                                    {
                                        message = NSF.ToMapiMessage(nDoc);
                                    }
                                    Msg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                    if (folderInfo.IsCalendar)
                                    {
                                        subject = Calendar.Subject;
                                    }
                                    else
                                    {
                                        subject = message.Subject;
                                    }
                                    if (subject == "" || subject == null) { subject = "(no subject)"; }
                                    else
                                    {
                                        foreach (char c in InvalidFileNameChars)
                                        {
                                            subject = subject.Replace(c, '-');
                                        }
                                    }
                                    this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Exporting : " + folderName + " / " + subject + " ]"; }));
                                    if (folderInfo.IsCalendar)
                                    {
                                        string sender = DisplayString(nDoc.GetItemValue("Principal"));
                                        if (sender.Contains("CN="))
                                        {
                                            sender = sender.Replace("CN=", "").Replace("O=", "").Replace("/OU=", "/");
                                        }
                                        MemoryStream memoryStream = new MemoryStream();
                                        Calendar.Save(memoryStream, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                                        memoryStream.Position = 0;
                                        MapiMessage appointment = MapiMessage.FromStream(memoryStream);
                                        try
                                        {
                                            appointment.SenderEmailAddress = sender;
                                        }
                                        catch (Exception er)
                                        {
                                        }
                                        subject = Calendar.Subject;
                                        Msg = appointment.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                        try
                                        {
                                            Msg.From = nDoc.GetFirstItem("Principal").Text;
                                        }
                                        catch (Exception er) { }
                                        if (subject == "" || subject == null) { subject = "(no subject)"; }
                                        if (DateFilter)
                                        {
                                            if (Calendar.EndDate.Date >= DateFrom.Date && Calendar.EndDate.Date <= DateTo.Date)
                                            {
                                                Client.AppendMessage(Client.MailboxInfo.CalendarUri, Msg);
                                            }
                                        }
                                        else
                                        {
                                            Client.AppendMessage(Client.MailboxInfo.CalendarUri, Msg);
                                        }
                                    }
                                    else if (Node.Tag.ToString().Contains("names"))
                                    {
                                        MapiContact contact = message.ToMapiMessageItem() as Aspose.Email.Mapi.MapiContact;
                                        Client.CreateContact(contact);
                                    }
                                    else if (Node.Parent.Text.Contains("To do's"))
                                    {
                                        Client.CreateTask(task);
                                    }
                                    else
                                    {
                                        if (DateFilter)
                                        {
                                            if (Msg.Date.Date >= DateFrom.Date && Msg.Date.Date <= DateTo.Date)
                                            {
                                                Client.AppendMessage(folder.Uri, Msg);
                                            }
                                        }
                                        else
                                        {
                                            Client.AppendMessage(folder.Uri, Msg);
                                        }
                                    }
                                    index++;
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                        {
                                            // Increment(1) is used here; the guard above keeps the
                                            // value within Maximum.
                                            this.ProgressExport.Increment(1);
                                        }
                                    }));
                                }
                                catch (Exception er)
                                {
                                    if (CreateLogs)
                                    {
                                        using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                        {
                                            sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : " + folderName + ", Message Subject: " + subject + ", Message Index : " + index + ", Error : " + er.Message);
                                        }
                                    }
                                }
                            }
                            CalendarIdTable.Clear();
                            index = 0;
                            this.Invoke(new MethodInvoker(() => { this.ProgressExport.Value = 0; }));
                        }
                        #endregion
                    }
                }
                else
                {
                    if (!ExcludeAll || folderName != "All")
                    {
                        // create folder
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
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subNode in Node.Nodes)
                    {
                        ExportSelectedToPrimary(subNode, folder);
                    }
                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subNode in Node.Nodes)
                    {
                        ExportSelectedToPrimary(subNode, Folder);
                    }
                }
            }
        }
        /// <summary>
        /// Checked-only archive mirror. Before descending, each child is tested with
        /// IsNodeSelected, so a subtree with nothing checked is skipped entirely.
        /// </summary>
        private void ExportSelectedToArchive(NSFTreeNode Node, ExchangeFolderInfo Folder)
        {
            if (Node.Checked)
            {
                folderId = Node.Name;
                folderName = Node.Title;
                ExchangeFolderInfo folder = new ExchangeFolderInfo();
                if (Node.Tag != null && (!ExcludeAll || folderName != "All"))
                {
                    NSFDatabase = session.GetDatabase("", Node.Tag.ToString());
                    Domino.NotesView folderInfo = NSFDatabase.GetView(Node.Name);
                    if (folderInfo != null)
                    {
                        int index = 0;
                        #region Create Folder
                        if (Client.FolderExists(Folder.Uri, folderName))
                        {
                            Client.FolderExists(Folder.Uri, folderName, out folder);
                        }
                        else
                        {
                            folder = Client.CreateFolder(Folder.Uri, folderName);
                        }
                        #endregion
                        this.Invoke(new MethodInvoker(() => { this.ProgressExport.Value = 0; labelProgress.Text = "[ Creating Folder : " + folderName + " ]"; }));
                        #region Insert mails to office365
                        if (folderInfo.EntryCount > 0)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (Demo)
                                {
                                    this.ProgressExport.Maximum = 20;
                                }
                                else
                                {
                                    this.ProgressExport.Maximum = folderInfo.EntryCount;
                                }
                                this.labelProgress.Text = "[ Exporting Items Inside : " + folderName + " ]";
                            }));
                            Domino.NotesViewEntryCollection Mails = folderInfo.AllEntries;
                            MailMessage Msg = new MailMessage();
                            for (int i = 1; i <= Mails.Count; i++)
                            {
                                try
                                {
                                    if (Demo)
                                    {
                                        if (i > 20)
                                        {
                                            break;
                                        }
                                    }
                                    Domino.NotesDocument nDoc = Mails.GetNthEntry(i).Document;
                                    MapiMessage message = new MapiMessage();
                                    if (Node.Tag.ToString().Contains("names"))
                                    {
                                        message = NSF.ToMapiContact(nDoc);
                                    }
                                    else if (folderInfo.IsCalendar)
                                    {
                                        message = NSF.ToMapiCalendar(nDoc);
                                    }
                                    else if (Node.Tag.ToString().Contains("notebook"))
                                    {
                                        message = NSF.ToMapiNote(nDoc);
                                    }
                                    else if (Node.Name.Contains("To do's"))
                                    {
                                        message = NSF.ToMapiTask(nDoc);
                                    }
                                    else if (Node.Name.Contains("Contacts"))
                                    {
                                        message = NSF.ToMapiContact(nDoc);
                                        // Contacts here have their flags cleared, where
                                        // ExportAllToArchive marks them unmodified.
                                        message.SetMessageFlags(default(MapiMessageFlags));
                                    }
                                    else
                                    {
                                        message = NSF.ToMapiMessage(nDoc);
                                    }
                                    Msg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                    string subject = message.Subject;
                                    if (subject == "" || subject == null) { subject = "(no subject)"; }
                                    else
                                    {
                                        foreach (char c in InvalidFileNameChars)
                                        {
                                            subject = subject.Replace(c, '-');
                                        }
                                    }
                                    if (folderInfo.IsCalendar)
                                    {
                                        try
                                        {
                                            Msg.From = nDoc.GetFirstItem("Principal").Text;
                                        }
                                        catch (Exception er)
                                        { }
                                    }
                                    this.Invoke(new MethodInvoker(() => { labelProgress.Text = "[ Exporting : " + folderName + " / " + subject + " ]"; }));
                                    if (DateFilter)
                                    {
                                        if (Msg.Date.Date >= DateFrom.Date && Msg.Date.Date <= DateTo.Date)
                                        {
                                            Client.AppendMessage(folder.Uri, Msg);
                                        }
                                    }
                                    else
                                    {
                                        Client.AppendMessage(folder.Uri, Msg);
                                    }
                                    this.Invoke(new MethodInvoker(() =>
                                    {
                                        if (this.ProgressExport.Value < this.ProgressExport.Maximum)
                                        {
                                            this.ProgressExport.Value++;
                                        }
                                    }));
                                    index++;
                                }
                                catch (Exception er)
                                {
                                    if (CreateLogs)
                                    {
                                        using (StreamWriter sw = new StreamWriter(LogFilePath, true))
                                        {
                                            sw.WriteLine(DateTime.Now + ":: " + "File Path : " + Node.Tag + ", Folder : " + folderName + ", Message Subject: " + Msg.Subject + ", Message Index : " + index + ", Error : " + er.Message);
                                        }
                                    }
                                }
                            }
                            CalendarIdTable.Clear();
                            index = 0;
                            this.Invoke(new MethodInvoker(() => { this.ProgressExport.Value = 0; }));
                        }
                        #endregion
                    }
                }
                else
                {
                    if (!ExcludeAll || folderName != "All")
                    {
                        // create folder
                        folderId = null;
                        if (Client.FolderExists(Folder.Uri, folderName))
                        {
                            Client.FolderExists(Folder.Uri, folderName, out folder);
                        }
                        else
                        {
                            folder = Client.CreateFolder(Folder.Uri, folderName);
                        }
                    }
                }
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subNode in Node.Nodes)
                    {
                        // The flag is reset for each child because IsNodeSelected only ever sets
                        // it.
                        IsNodesSelected = false;
                        IsNodeSelected(subNode);
                        if (IsNodesSelected)
                        {
                            ExportSelectedToArchive(subNode, folder);
                        }
                    }
                }
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subNode in Node.Nodes)
                    {
                        IsNodesSelected = false;
                        IsNodeSelected(subNode);
                        if (IsNodesSelected)
                        {
                            ExportSelectedToArchive(subNode, Folder);
                        }
                    }
                }
            }
        }
        #endregion
        #region Export Messages To Pst
        /// <summary>
        /// Chunk-done handler hooked to SplitInto. UI changes go through Invoke, as everywhere else
        /// the worker touches the form. Each chunk adds 100 / SplitCount by integer division, e.g.
        /// 33 for three chunks, and Math.Min keeps the value at or below Maximum if more chunks
        /// arrive than SplitCount predicted.
        /// </summary>
        public void PstSplit_OnStorageProcessed(object sender, Aspose.Email.Storage.Pst.StorageProcessedEventArgs e)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                this.labelProgress.Text = "[ The chunk is processed:" + Path.GetFileName(e.FileName) + " ]";
                if (SplitCount > 0 && this.ProgressExport.Value < this.ProgressExport.Maximum)
                {
                    this.ProgressExport.Value = Math.Min(this.ProgressExport.Maximum, this.ProgressExport.Value + (100 / SplitCount));
                }
            }));
        }

        /// <summary>
        /// Subscribed alongside StorageProcessed; it takes no action for a moved item.
        /// </summary>
        public void PstSplit_OnItemMoved(object sender, Aspose.Email.Storage.Pst.ItemMovedEventArgs e)
        {
        }
        #endregion
        #region Append Number If File Exists
        /// <summary>
        /// Returns file unchanged when it does not exist; otherwise returns the first free "name
        /// (n).ext" in the same directory. If ext is empty, the file's own extension is kept.
        /// </summary>
        private string AppendFileNumberIfExists(string file, string ext)
        {
            if (File.Exists(file))
            {
                var directory = Path.GetDirectoryName(file);
                var filename = Path.GetFileNameWithoutExtension(file);
                string extension = string.Empty;
                if (ext == string.Empty)
                {
                    extension = Path.GetExtension(file);
                }
                else
                {
                    extension = ext;
                }
                int i = 0;
                System.Text.RegularExpressions.Regex pattern = new System.Text.RegularExpressions.Regex(@"\(([0-9]+)\)$");
                // A name that already ends in "(n)" continues from n. If "Report (3).msg" is
                // taken, digits is 3, the name becomes "Report " with its space kept, the
                // separator is empty, and the result is "Report (4).msg". Without that suffix, a
                // taken "Report.msg" gives "Report (1).msg".
                System.Text.RegularExpressions.Match match = pattern.Match(filename);
                string separator = " ";
                if (match.Success)
                {
                    separator = string.Empty;
                    string digits = match.Groups[1].Captures[0].Value;
                    i = Int32.Parse(digits);
                    filename = filename.Replace("(" + digits + ")", "");
                }
                do
                {
                    i++;
                    // The format order is name, separator, "(" counter ")", extension. The loop
                    // stops at the first name that is not on disk.
                    file = Path.Combine(directory, string.Format("{0}{3}({1}){2}", filename, i, extension, separator));
                }
                while (File.Exists(file));
            }
            return file;
        }
        #endregion
        /// <summary>
        /// Empty handler kept because the designer file subscribes to it; InitializeComponent would
        /// not compile without it.
        /// </summary>
        private void ProgressExport_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Empty handler kept because the designer file subscribes to it.
        /// </summary>
        private void labelProgress_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Depth-first, case-sensitive search of the PST for a folder whose DisplayName equals
        /// folderName. A match is stored in Folder and not searched inside. The search carries on
        /// among the match's siblings, so the last match found wins.
        /// </summary>
        private void SearchFolder(FolderInfo folderInfo)
        {
            if (folderInfo.HasSubFolders)
            {
                foreach (FolderInfo folder in folderInfo.GetSubFolders())
                {
                    if (folder.DisplayName == folderName)
                    {
                        Folder = folder;
                    }
                    else
                    {
                        SearchFolder(folder);
                    }
                }
            }
        }
        /// <summary>
        /// Sets IsNodesSelected when the node or any descendant is checked. A checked node ends the
        /// descent there, and nothing here resets the flag.
        /// </summary>
        private void IsNodeSelected(NSFTreeNode Node)
        {
            if (Node.Checked)
            {
                IsNodesSelected = true;
            }
            else
            {
                if (Node.Nodes.Count > 0)
                {
                    foreach (NSFTreeNode subnode in Node.Nodes)
                    {
                        IsNodeSelected(subnode);
                    }
                }
            }
        }
        /// <summary>
        /// Notes item values come back as object arrays. This returns the first element as text,
        /// and the literal string "null" for a null value. An empty array throws
        /// IndexOutOfRangeException, and a non-array value throws InvalidCastException.
        /// </summary>
        public static string DisplayString(object o)
        {
            if (o == null)
            {
                return "null";
            }
            else
            {
                return ((object[])o)[0].ToString();
            }
        }
        /// <summary>
        /// Same as DisplayString for element i, which must be within the array.
        /// </summary>
        public static string DisplayStringByIndex(object o, int i)
        {
            if (o == null)
            {
                return "null";
            }
            else
            {
                return ((object[])o)[i].ToString();
            }
        }
        /// <summary>
        /// Decodes Base64 into UTF-8 text. Malformed input throws FormatException.
        /// </summary>
        public string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        private string ConvertUrlsToLinks(string msg)
        {
            string regex = @"((www\.|(http|https|ftp|news|file)+\:\/\/)[&#95;.a-z0-9-]+\.[a-z0-9\/&#95;:@=.+?,##%&~-]*[^.|\'|\# |!|\(|?|,| |>|<|;|\)])";
            Regex r = new Regex(regex, RegexOptions.IgnoreCase);
            return r.Replace(msg, "<a href=\"$1\" title=\"Click to open in a new window or tab\" target=\"&#95;blank\">$1</a>").Replace("href=\"www", "href=\"http://www");
        }
        /// <summary>
        /// Hover highlight. The designer draws the buttons white with blue text, and these handlers
        /// swap the two colours while the pointer is over a button.
        /// </summary>
        private void btnPause_MouseEnter(object sender, EventArgs e)
        {
            btnPause.BackColor = Color.FromArgb(67, 130, 197);
            btnPause.ForeColor = Color.White;
        }

        /// <summary>
        /// Restores the designer colours when the pointer leaves.
        /// </summary>
        private void btnPause_MouseLeave(object sender, EventArgs e)
        {
            btnPause.BackColor = Color.White;
            btnPause.ForeColor = Color.FromArgb(67, 130, 197);
        }

        /// <summary>
        /// Same highlight as the Pause button, for Abort.
        /// </summary>
        private void btnAbort_MouseEnter(object sender, EventArgs e)
        {
            btnAbort.BackColor = Color.FromArgb(67, 130, 197);
            btnAbort.ForeColor = Color.White;
        }

        /// <summary>
        /// Restores Abort's designer colours.
        /// </summary>
        private void btnAbort_MouseLeave(object sender, EventArgs e)
        {
            btnAbort.BackColor = Color.White;
            btnAbort.ForeColor = Color.FromArgb(67, 130, 197);
        }

        /// <summary>
        /// Toggles on the button's own caption. "Pause" suspends the worker and relabels the button
        /// "Resume"; clicking it in the other state resumes the worker and restores "Pause".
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
    }
}
