using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace NotesToOffice365.Tests
{
    /// <summary>Exports to PST, vCard and iCalendar files, started from the main window.</summary>
    public class FileExportTests
    {
        [Fact]
        public void ExportAll_WritesOnePstWithEveryFolder()
        {
            TelmeFen.MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"), Ui.Sample("notebook.nsf"), Ui.Sample("names.nsf"));
            string dest = Ui.TempDir();
            Assert.Empty(Ui.Export(form, dest));

            var entries = Ui.Entries(Ui.Single(dest + "/DrabeVo", "*.pst"));
            // Contacts go into the PST's Contacts folder alone.
            Assert.Contains("Contacts/3.eml", entries);
            Assert.DoesNotContain("names.nsf/Contacts/1.eml", entries);
            Assert.Contains("mail.nsf/Inbox/1.eml", entries);
            Assert.Contains("mail.nsf/Inbox/2.eml", entries);
            Assert.Contains("mail.nsf/Folders/Projects/Q1/1.eml", entries);
            Assert.Contains("mail.nsf/To do's/By Due Date/1.eml", entries);
            Assert.Contains("Calendar/2.eml", entries);
            Assert.Contains("notebook.nsf/Journal/1.eml", entries);
        }

        [Fact]
        public void ExportAll_PerDatabaseWithDateFilterExcludeAllAndLogs()
        {
            TelmeFen.MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"));
            Ui.Tick(form, "checkBoxSinglePst", false);
            Ui.Tick(form, "checkBoxExcludeAll");
            Ui.Tick(form, "checkBoxLogs");
            Ui.Tick(form, "checkBoxDateFilter");
            Ui.Get<DateTimePicker>(form, "dateTimePickerFrom").Value = new DateTime(2024, 3, 5, 13, 0, 0);
            Ui.Get<DateTimePicker>(form, "dateTimePickerTo").Value = new DateTime(2024, 3, 6);
            string dest = Ui.TempDir();
            Assert.Empty(Ui.Export(form, dest));

            string pst = Ui.Single(dest + "/DrabeVo", "mail.nsf (*.pst");
            // Both ends of the range are kept; "All" has no folder.
            Assert.Equal(new[] { "Inbox/1.eml", "Sent/1.eml" }, Ui.Entries(pst).Where(e => e.EndsWith(".eml")).OrderBy(e => e));
            Assert.DoesNotContain(Ui.Entries(pst), e => e.StartsWith("All"));
            Assert.Contains("[ Starting Export to PST...]", File.ReadAllText(Ui.Single(dest + "/DrabeVo", "*.log")));
        }

        [Fact]
        public void ExportSelected_WritesOnlyCheckedFoldersAndTheirSubfolders()
        {
            TelmeFen.MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"), Ui.Sample("names.nsf"));
            Ui.Tree(form).Nodes[0].Nodes[5].Nodes[0].Checked = true;
            Ui.Tree(form).Nodes[1].Checked = true;
            Ui.Tick(form, "radioButtonSelected");
            string dest = Ui.TempDir();
            Assert.Empty(Ui.Export(form, dest));

            var entries = Ui.Entries(Ui.Single(dest + "/DrabeVo", "Selected Folders*.pst"));
            // Contacts go into the PST's Contacts folder alone.
            Assert.Equal(new[] { "Contacts/1.eml", "Contacts/2.eml", "Contacts/3.eml", "Projects/1.eml", "Projects/Q1/1.eml" }, entries.Where(e => e.EndsWith(".eml")).OrderBy(e => e));
        }

        [Fact]
        public void ExportSelected_PerDatabaseMakesOnePstForEachCheckedDatabase()
        {
            TelmeFen.MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"), Ui.Sample("notebook.nsf"));
            Ui.Tree(form).Nodes[1].Checked = true;
            Ui.Tick(form, "radioButtonSelected");
            Ui.Tick(form, "checkBoxSinglePst", false);
            string dest = Ui.TempDir();
            Assert.Empty(Ui.Export(form, dest));

            string pst = Ui.Single(dest + "/DrabeVo", "*.pst");
            Assert.StartsWith("notebook (", Path.GetFileName(pst));
            Assert.Contains("Journal/1.eml", Ui.Entries(pst));
        }

        [Fact]
        public void Contacts_AreWrittenAsVCards()
        {
            TelmeFen.MainForm form = Ui.MainWindow(Ui.Sample("names.nsf"));
            Ui.Tick(form, "radioButtonContacts");
            string dest = Ui.TempDir();
            Assert.Empty(Ui.Export(form, dest));

            string folder = dest + "/DrabeVo/Contacts/Contacts";
            Assert.Equal(new[] { "Ann Lee.vcf", "Bob Roe.vcf", "Cy Poe.vcf" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
            string ann = File.ReadAllText(folder + "/Ann Lee.vcf");
            Assert.Contains("FN:Ann Lee", ann);
            Assert.Contains("EMAIL;TYPE=INTERNET:ann@acme.com", ann);
            Assert.Contains("ORG:Acme", ann);
        }

        [Fact]
        public void Contacts_SameNamesAreNumberedAndFolderViewsWrittenOnce()
        {
            string db = Path.Combine(Ui.TempDir(), "names.nsf");
            string ann = "<document><item name='FullName'><text>Ann Lee</text></item></document>";
            File.WriteAllText(db, "<database><view name='($Contacts)'>" + ann + ann + "</view><view name='Friends'>" + ann + "</view></database>");
            TelmeFen.MainForm form = Ui.MainWindow(db);
            Ui.Tick(form, "radioButtonContacts");
            string dest = Ui.TempDir();
            Assert.Empty(Ui.Export(form, dest));

            Assert.Equal(new[] { "Contacts/Ann Lee (1).vcf", "Contacts/Ann Lee.vcf", "Folders/Friends/Ann Lee.vcf" }, Ui.Files(dest + "/DrabeVo/Contacts"));
        }

        [Fact]
        public void Contacts_WithoutAnAddressBookWarns()
        {
            TelmeFen.MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"));
            Ui.Tick(form, "radioButtonContacts");
            var messages = Ui.Export(form, Ui.TempDir(), 5);
            Assert.Equal(new[] { "Warning: No NSF with contacts added to the application!", "timed out" }, messages);
        }

        [Fact]
        public void Calendars_AreWrittenAsIcsFilesWithNumberedDuplicates()
        {
            string db = Path.Combine(Ui.TempDir(), "team.nsf");
            string entry = "<document><item name='Subject'><text>Standup</text></item><item name='StartDateTime'><datetime>2024-05-02T09:00:00</datetime></item><item name='EndDateTime'><datetime>2024-05-02T09:15:00</datetime></item></document>";
            File.WriteAllText(db, "<database><view name='($Calendar)' calendar='true'>" + entry + entry + entry + "</view></database>");
            TelmeFen.MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"), db);
            Ui.Tick(form, "radioButtonCalendars");
            string dest = Ui.TempDir();
            Assert.Empty(Ui.Export(form, dest));

            string meeting = File.ReadAllText(dest + "/DrabeVo/Calendar/mail/Calendar/Team meeting.ics");
            Assert.Contains("BEGIN:VEVENT", meeting);
            Assert.Contains("DTSTART:20240311T090000", meeting);
            Assert.Contains("LOCATION:Room 4", meeting);
            Assert.Contains("LOCATION:Hall", File.ReadAllText(dest + "/DrabeVo/Calendar/mail/Calendar/Review.ics"));
            Assert.Equal(new[] { "Standup (1).ics", "Standup (2).ics", "Standup.ics" },
                Directory.GetFiles(dest + "/DrabeVo/Calendar/team/Calendar").Select(Path.GetFileName).OrderBy(f => f));
        }
    }
}
