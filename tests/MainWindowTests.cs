using System.IO;
using System.Linq;
using System.Windows.Forms;
using MailsDaddy;
using Xunit;

namespace NotesToOffice365.Tests
{
    public class MainWindowTests
    {
        private static string[] Texts(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void AddNsf_ShowsFolderTreeAndReportsUnreadableFile()
        {
            string bad = Path.Combine(Ui.TempDir(), "broken.nsf");
            File.WriteAllText(bad, "not a database");
            TelmeFen.MainForm form = null;
            var messages = Ui.Run(() => form = Ui.MainWindow(Ui.Sample("mail.nsf"), bad));

            Assert.Equal(new[] { "Failed To Open NSF Database: Unable To Open NSF Database!" }, messages);
            NSFTreeNode root = (NSFTreeNode)Ui.Tree(form).Nodes.Cast<TreeNode>().Single();
            Assert.Equal("mail.nsf", root.Title);
            Assert.Null(root.Tag);
            Assert.Equal(new[] { "Inbox (2)", "Sent (1)", "Drafts (1)", "Calendar (2)", "All (1)", "Folders", "To do's" }, Texts(root));
            NSFTreeNode inbox = (NSFTreeNode)root.Nodes[0];
            Assert.Equal(new object[] { "Inbox", "($Inbox)", Ui.Sample("mail.nsf"), "Message" }, new object[] { inbox.Title, inbox.Name, inbox.Tag, inbox.ToolTipText });
            Assert.Equal("Calendar", root.Nodes[3].ToolTipText);
            // A subfolder hangs under its folder, showing only its own name.
            TreeNode projects = root.Nodes[5].Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Projects (1)", projects.Text);
            Assert.Equal(new[] { "Q1 (1)" }, Texts(projects));
            Assert.Equal(@"Projects\Q1", projects.Nodes[0].Name);
            Assert.Equal(new[] { "By Due Date (1)" }, Texts(root.Nodes[6]));
            Assert.Equal("Task", root.Nodes[6].Nodes[0].ToolTipText);
        }
    }
}
