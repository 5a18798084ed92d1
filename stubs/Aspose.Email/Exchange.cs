// Stand-in for the Office 365 mail server (Exchange Web Services) and its sign-in: there is no
// network here. Any non-empty user name and password signs in. Mailboxes are folders under the
// folder named by the EWS_MAILBOX_DIR environment variable (default: ews-mailboxes in the temp
// folder), one per address; a mail folder's Uri is its directory path.
using System;
using System.IO;
using System.Linq;
using System.Net;
using Aspose.Email.Mapi;

namespace Aspose.Email.Clients.Exchange
{
    public class ExchangeFolderInfo
    {
        public string Uri { get; internal set; }
    }

    public class ExchangeMailboxInfo
    {
        internal ExchangeMailboxInfo(string root)
        {
            RootUri = root;
            InboxUri = Folder("Inbox");
            DraftsUri = Folder("Drafts");
            SentItemsUri = Folder("Sent Items");
            JunkeMailsUri = Folder("Junk Email");
            DeletedItemsUri = Folder("Deleted Items");
            CalendarUri = Folder("Calendar");
            TasksUri = Folder("Tasks");
            ContactsUri = Folder("Contacts");
            NotesUri = Folder("Notes");
        }

        private string Folder(string name)
        {
            // Each well-known folder is created on disk when the mailbox is looked up, whereas a
            // real Exchange mailbox already holds them on the server.
            return Directory.CreateDirectory(Path.Combine(RootUri, name)).FullName;
        }

        public string RootUri { get; private set; }
        public string InboxUri { get; private set; }
        public string DraftsUri { get; private set; }
        public string SentItemsUri { get; private set; }
        public string JunkeMailsUri { get; private set; }
        public string DeletedItemsUri { get; private set; }
        public string CalendarUri { get; private set; }
        public string TasksUri { get; private set; }
        public string ContactsUri { get; private set; }
        public string NotesUri { get; private set; }
    }

    public class ExchangeTask
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    public interface IEWSClient
    {
        ExchangeMailboxInfo MailboxInfo { get; }
        int Timeout { get; set; }
        bool UseSlashAsFolderSeparator { get; set; }
        ExchangeMailboxInfo GetMailboxInfo(string mailboxAddress);
        ExchangeFolderInfo GetFolderInfo(string folderUri);
        bool FolderExists(string parentFolderUri, string folderName);
        bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo);
        ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName);
        string AppendMessage(string folderUri, MailMessage message);
        string CreateContact(MapiContact contact);
        void MoveItem(string itemUri, string destinationFolderUri);
        string CreateTask(ExchangeTask task);
        string CreateTask(string folderUri, ExchangeTask task);
    }

    public static class EWSClient
    {
        /// <summary>Signs in with any non-empty user name and password; the url is not called.</summary>
        public static IEWSClient GetEWSClient(string mailboxUri, NetworkCredential credentials)
        {
            if (string.IsNullOrEmpty(credentials.UserName) || string.IsNullOrEmpty(credentials.Password))
            {
                throw new WebException("The remote server returned an error: (401) Unauthorized.");
            }
            return new MailboxFolderClient(credentials.UserName);
        }
    }

    internal class MailboxFolderClient : IEWSClient
    {
        internal MailboxFolderClient(string user)
        {
            MailboxInfo = GetMailboxInfo(user);
        }

        public ExchangeMailboxInfo MailboxInfo { get; private set; }
        /// <summary>
        /// Stored but never read in this stub, while the real client uses it as the request timeout
        /// in milliseconds.
        /// </summary>
        public int Timeout { get; set; }
        public bool UseSlashAsFolderSeparator { get; set; }

        public ExchangeMailboxInfo GetMailboxInfo(string mailboxAddress)
        {
            string root = Environment.GetEnvironmentVariable("EWS_MAILBOX_DIR");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Path.GetTempPath(), "ews-mailboxes");
            }
            // Any address gives a mailbox here, made as a directory if missing, whereas the real
            // call asks the server for that mailbox's folders.
            return new ExchangeMailboxInfo(Directory.CreateDirectory(Path.Combine(root, mailboxAddress)).FullName);
        }

        public ExchangeFolderInfo GetFolderInfo(string folderUri)
        {
            if (!Directory.Exists(folderUri))
            {
                throw new DirectoryNotFoundException("No folder " + folderUri);
            }
            return new ExchangeFolderInfo { Uri = folderUri };
        }

        public bool FolderExists(string parentFolderUri, string folderName)
        {
            ExchangeFolderInfo folderInfo;
            return FolderExists(parentFolderUri, folderName, out folderInfo);
        }

        public bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folderInfo)
        {
            string path = Path.Combine(parentFolderUri, folderName);
            folderInfo = Directory.Exists(path) ? new ExchangeFolderInfo { Uri = path } : null;
            return folderInfo != null;
        }

        /// <summary>Throws when the parent already holds a folder of that name.</summary>
        public ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName)
        {
            GetFolderInfo(parentFolderUri);
            if (FolderExists(parentFolderUri, folderName))
            {
                throw new InvalidOperationException("The folder '" + folderName + "' already exists.");
            }
            return new ExchangeFolderInfo { Uri = Directory.CreateDirectory(Path.Combine(parentFolderUri, folderName)).FullName };
        }

        public string AppendMessage(string folderUri, MailMessage message)
        {
            string path = NewItem(folderUri, ".eml");
            message.Mime.WriteTo(path);
            return path;
        }

        /// <summary>Writes the contact into the signed-in mailbox's Contacts; its path is the id.</summary>
        public string CreateContact(MapiContact contact)
        {
            string path = NewItem(MailboxInfo.ContactsUri, ".vcf");
            contact.Save(path, ContactSaveFormat.VCard);
            return path;
        }

        public void MoveItem(string itemUri, string destinationFolderUri)
        {
            string path = NewItem(destinationFolderUri, Path.GetExtension(itemUri));
            File.Move(itemUri, path);
        }

        public string CreateTask(ExchangeTask task)
        {
            return CreateTask(MailboxInfo.TasksUri, task);
        }

        public string CreateTask(string folderUri, ExchangeTask task)
        {
            string path = NewItem(folderUri, ".ics");
            File.WriteAllText(path, Ical.Todo(task.Subject, task.Body, task.StartDate, task.DueDate));
            return path;
        }

        /// <summary>The next free "n.ext" in the folder.</summary>
        private string NewItem(string folderUri, string extension)
        {
            // Item Uris handed out here are file paths named by a counter, not the server item ids
            // the real client returns.
            int n = Directory.GetFiles(GetFolderInfo(folderUri).Uri).Length;
            string path;
            do
            {
                path = Path.Combine(folderUri, (++n) + extension);
            }
            while (File.Exists(path));
            return path;
        }
    }
}
