using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TelmeFen;
using Xunit;

namespace NotesToOffice365.Tests
{
    /// <summary>Exports to Office 365 mailboxes (the server stand-in keeps them as folders).</summary>
    public class OfficeExportTests
    {
        [Fact]
        public void ExportAll_GoesIntoTheMailboxOwnFolders()
        {
            string mailbox = Path.Combine(Ui.Mailboxes(), "ann@acme.com");
            MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"), Ui.Sample("notebook.nsf"));
            Assert.Empty(Ui.ExportToOffice(form, "ann@acme.com"));

            string[] files = Ui.Files(mailbox);
            Assert.Equal(new[] { "Inbox/1.eml", "Inbox/2.eml" }, files.Where(f => f.StartsWith("Inbox/")));
            Assert.Contains("Sent Items/1.eml", files);
            Assert.Contains("Calendar/2.eml", files);
            Assert.Contains("Tasks/1.ics", files);
            Assert.Contains("Folders/Projects/Q1/1.eml", files);
            Assert.Contains("Notes/Journal/1.eml", files);
            Assert.Contains("Subject: Project plan", File.ReadAllText(Path.Combine(mailbox, "Inbox/1.eml")));
            Assert.Contains("SUMMARY:Send report", File.ReadAllText(Path.Combine(mailbox, "Tasks/1.ics")));
        }

        [Fact]
        public void ExportSelected_GoesIntoASeparateArchiveFolder()
        {
            string mailbox = Path.Combine(Ui.Mailboxes(), "ann@acme.com");
            MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"));
            Ui.Tree(form).Nodes[0].Nodes[0].Checked = true;
            Ui.Tick(form, "radioButtonSelected");
            Ui.Tick(form, "radioButtonSeparate");
            Assert.Empty(Ui.ExportToOffice(form, "ann@acme.com"));

            string archive = Directory.GetDirectories(mailbox, "Notes Archive ( *").Single();
            Assert.Equal(new[] { "Inbox/1.eml", "Inbox/2.eml" }, Ui.Files(archive));
            Assert.Empty(Directory.GetFiles(Path.Combine(mailbox, "Inbox")));
        }

        [Fact]
        public void Contacts_AreCreatedInTheMailboxContacts()
        {
            string mailbox = Path.Combine(Ui.Mailboxes(), "ann@acme.com");
            MainForm form = Ui.MainWindow(Ui.Sample("names.nsf"));
            Ui.Tick(form, "radioButtonContacts");
            Assert.Empty(Ui.ExportToOffice(form, "ann@acme.com"));

            string[] cards = Directory.GetFiles(Path.Combine(mailbox, "Contacts")).Select(File.ReadAllText).ToArray();
            Assert.Equal(3, cards.Length);
            Assert.Contains(cards, c => c.Contains("FN:Bob Roe") && c.Contains("TEL;TYPE=CELL:+1 555 0101"));
        }

        [Fact]
        public void Calendars_GoToThePrimaryCalendarOrAnArchiveFolder()
        {
            string mailbox = Path.Combine(Ui.Mailboxes(), "ann@acme.com");
            MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"));
            Ui.Tick(form, "radioButtonCalendars");
            Assert.Empty(Ui.ExportToOffice(form, "ann@acme.com"));

            // Each appointment went through an appointment .msg and back.
            string first = File.ReadAllText(Path.Combine(mailbox, "Calendar/1.eml"));
            Assert.Contains("SUMMARY:Team meeting", first);
            Assert.Contains("DTSTART:20240311T090000", first);
            Assert.Contains("DTEND:20240311T100000", first);
            Assert.Equal(2, Directory.GetFiles(Path.Combine(mailbox, "Calendar")).Length);

            Ui.Tick(form, "radioButtonSeparate");
            Assert.Empty(Ui.ExportToOffice(form, "ann@acme.com"));
            Assert.Equal(new[] { "1.eml", "2.eml" }, Ui.Files(Path.Combine(mailbox, "Notes Archive/mail.nsf/Calendar")));
        }

        [Fact]
        public void BulkExport_SignsInToEachAccountWithItsOwnPassword()
        {
            string mailboxes = Ui.Mailboxes();
            var accounts = new List<Account>
            {
                new Account { File = Ui.Sample("mail.nsf"), Username = "ann@acme.com", Password = "a" },
                new Account { File = Ui.Sample("names.nsf"), Username = "bob@acme.com", Password = "b" }
            };
            StartBulkExport export = new StartBulkExport(accounts, true, true, false, "Notes Archive", false, DateTime.Today, DateTime.Today, false, false, false);
            Assert.Equal(DialogResult.OK, Ui.ShowDialog(export));

            Assert.Equal(2, export.Count);
            Assert.Equal(2, Directory.GetFiles(Path.Combine(mailboxes, "ann@acme.com/Inbox")).Length);
            Assert.Equal(3, Directory.GetFiles(Path.Combine(mailboxes, "bob@acme.com/Contacts")).Length);

            // Calendar to primary adds the appointments to the primary calendar as well.
            StartBulkExport calendars = new StartBulkExport(accounts.Take(1).ToList(), true, true, false, "Notes Archive", false, DateTime.Today, DateTime.Today, false, true, false);
            Assert.Equal(DialogResult.OK, Ui.ShowDialog(calendars));
            Assert.Equal(4, Directory.GetFiles(Path.Combine(mailboxes, "ann@acme.com/Calendar")).Length);
        }

        [Fact]
        public void ImpersonationExport_WritesEachAccountThroughTheAdminSignIn()
        {
            string mailboxes = Ui.Mailboxes();
            Office365Login admin = Ui.SignIn("admin@acme.com");
            var accounts = new List<IMPAccount>
            {
                new IMPAccount { File = Ui.Sample("mail.nsf"), Username = "cy@acme.com" },
                new IMPAccount { File = Ui.Sample("names.nsf"), Username = "dan@acme.com" }
            };
            StartIMPExport export = new StartIMPExport(admin.Client, accounts, true, false, false, "Notes Archive", false, DateTime.Today, DateTime.Today, false, false, false);
            Assert.Equal(DialogResult.OK, Ui.ShowDialog(export));

            Assert.Equal(2, export.Count);
            Assert.Equal(new[] { "1.eml", "2.eml" }, Ui.Files(Path.Combine(mailboxes, "cy@acme.com/Notes Archive/mail.nsf/Inbox")));
            Assert.Equal(3, Directory.GetFiles(Path.Combine(mailboxes, "dan@acme.com/Notes Archive/names.nsf/Contacts")).Length);
        }

        [Fact]
        public void ImpersonationExport_ToPrimaryFillsEachAccountsOwnFolders()
        {
            string mailboxes = Ui.Mailboxes();
            Office365Login admin = Ui.SignIn("admin@acme.com");
            string db = Path.Combine(Ui.TempDir(), "team.nsf");
            string mail = "<document><item name='Subject'><text>Note</text></item></document>";
            string contact = "<document><item name='FullName'><text>Eve Fox</text></item></document>";
            File.WriteAllText(db, "<database><view name='($Contacts)'>" + contact + "</view><view name='Old Work'>" + mail + "</view><view name='Work\\Q1'>" + mail + "</view></database>");
            var accounts = new List<IMPAccount> { new IMPAccount { File = db, Username = "cy@acme.com" } };
            StartIMPExport export = new StartIMPExport(admin.Client, accounts, true, true, false, "Notes Archive", false, DateTime.Today, DateTime.Today, false, false, false);
            Assert.Equal(DialogResult.OK, Ui.ShowDialog(export));

            string[] files = Ui.Files(Path.Combine(mailboxes, "cy@acme.com"));
            Assert.Single(files, f => f.StartsWith("Contacts/"));
            Assert.Contains("Folders/Work/Q1/1.eml", files);
            Assert.False(Directory.Exists(Path.Combine(mailboxes, "admin@acme.com/Contacts")) && Directory.EnumerateFileSystemEntries(Path.Combine(mailboxes, "admin@acme.com/Contacts")).Any());
        }
    }
}
