/*
 * Tests exporting messages picked in the main window. Pick selects a folder node in the database
 * tree, selects every row of the message list and returns the MapiMessage held in each row's Tag.
 * Each export test passes that list to ExportSelectedMails with a naming pattern, a destination
 * and a format. The dialogs are shown through Ui, whose timer closes message boxes and fills in
 * sign-in, so the assertions check the dialog result and the files written. Each test builds its
 * own main window and temporary folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using TelmeFen;
using Xunit;

namespace NotesToOffice365.Tests
{
    /// <summary>Messages picked in the main window's list, exported behind the licence check.</summary>
    public class SelectedMessagesTests
    {
        /// <summary>Selects a folder in the tree and picks every message it lists, as Export Selected takes them.</summary>
        internal static List<MapiMessage> Pick(MainForm form, TreeNode folder)
        {
            // The node is selected before the list is read, so the rows picked are the ones listed
            // for this folder.
            Ui.Tree(form).SelectedNode = folder;
            ListView list = Ui.Get<ListView>(form, "listViewMessages");
            foreach (ListViewItem row in list.Items)
            {
                row.Selected = true;
            }
            // An empty folder gives an empty list.
            return list.SelectedItems.Cast<ListViewItem>().Select(row => (MapiMessage)row.Tag).ToList();
        }

        [Fact]
        public void MessageList_ShowsTheSelectedFolder()
        {
            MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"));
            // The first folder of the first database added.
            Pick(form, Ui.Tree(form).Nodes[0].Nodes[0]);
            var rows = Ui.Get<ListView>(form, "listViewMessages").Items.Cast<ListViewItem>().Select(r => r.SubItems[0].Text + " | " + r.SubItems[1].Text).ToArray();
            // The first column holds the sender and the second the subject, in list order.
            Assert.Equal(new[] { "Ann Lee | Project plan", "dan@acme.com | Lunch?" }, rows);
        }

        [Fact]
        public void PickedMessages_GoToPstIcsVcfAndOffice365()
        {
            MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"), Ui.Sample("names.nsf"));
            TreeNode mail = Ui.Tree(form).Nodes[0];
            // ICS and VCF files are looked for in a further DrabeVo folder inside dest, so the
            // paths below join the name twice.
            string dest = Ui.TempDir() + "/DrabeVo/";

            Assert.Equal(DialogResult.OK, Ui.ShowDialog(new ExportSelectedMails(Pick(form, mail.Nodes[0]), "Subject", dest, "pst")));
            // The PST is found by pattern anywhere under dest and opened as a ZIP; the picked mail
            // becomes numbered .eml entries under its folder.
            Assert.Equal(new[] { "Inbox/", "Inbox/1.eml", "Inbox/2.eml" }, Ui.Entries(Ui.Single(dest, "Selected Items-*.pst")));

            Assert.Equal(DialogResult.OK, Ui.ShowDialog(new ExportSelectedMails(Pick(form, mail.Nodes[3]), "Subject", dest, "ics")));
            Assert.Contains("SUMMARY:Team meeting", File.ReadAllText(dest + "/DrabeVo/Team meeting.ics"));

            Assert.Equal(DialogResult.OK, Ui.ShowDialog(new ExportSelectedMails(Pick(form, Ui.Tree(form).Nodes[1].Nodes[0]), "Subject", dest, "vcf")));
            Assert.Contains("FN:Cy Poe", File.ReadAllText(dest + "/DrabeVo/Cy Poe.vcf"));

            // Mailboxes runs before SignIn so that the client's mailbox root lies in the new
            // folder.
            string mailbox = Path.Combine(Ui.Mailboxes(), "ann@acme.com");
            Office365Login login = Ui.SignIn("ann@acme.com");
            Assert.Equal(DialogResult.OK, Ui.ShowDialog(new ExportSelectedMails(login.Client, Pick(form, mail.Nodes[1]), "Subject", dest, "office365")));
            Assert.Contains("Subject: Re: Project plan", File.ReadAllText(Ui.Single(mailbox, "1.eml")));
        }

        [Fact]
        public void PickedMessages_NamedBySenderStayInTheFolderAndFailuresAreReported()
        {
            MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"));
            TreeNode mail = Ui.Tree(form).Nodes[0];
            string dest = Ui.TempDir() + "/DrabeVo/";

            // The meeting's sender address is the Notes name CN=Ann Lee/O=Acme.
            Assert.Equal(DialogResult.OK, Ui.ShowDialog(new ExportSelectedMails(Pick(form, mail.Nodes[3]), "From+Subject+Date(YYYY-MM-DD)", dest, "ics")));
            // The slash in the sender becomes a hyphen, the sender is wrapped in brackets and the
            // date follows the subject in parentheses.
            Assert.True(File.Exists(dest + "/DrabeVo/[CN=Ann Lee-O=Acme]-Team meeting (2024-03-11).ics"));

            // Mail is not a calendar item, so none of it can be written as ICS.
            Assert.Equal(DialogResult.Abort, Ui.ShowDialog(new ExportSelectedMails(Pick(form, mail.Nodes[0]), "Subject", dest, "ics")));
        }

        [Fact]
        public void ExportSelected_IsBehindTheLicence()
        {
            MainForm form = Ui.MainWindow(Ui.Sample("mail.nsf"));
            Pick(form, Ui.Tree(form).Nodes[0].Nodes[0]);
            // Run closes the ExportSelected dialog by type name; it has no msgbox_text field, so
            // only its caption and an empty text are recorded.
            var messages = Ui.Run(() => Ui.Click(form, "btnExportSelected_Click"), 60, "ExportSelected");
            Assert.Equal(new[] { "Export Selected: " }, messages);

            // With an empty list and only a destination set, Export is expected to open
            // ActivateNow, which Run also closes by name.
            ExportSelected dialog = new ExportSelected(new List<MapiMessage>());
            Ui.Get<TextBox>(dialog, "DestinationPath").Text = Ui.TempDir();
            Assert.Equal(new[] { "Activate Now: " }, Ui.Run(() => Ui.Click(dialog, "btnExport_Click"), 60, "ActivateNow"));
        }
    }
}
