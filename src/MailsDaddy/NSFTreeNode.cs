using System.Windows.Forms;

namespace MailsDaddy
{
    /// <summary>
    /// A tree node of a Notes database: Text shows the folder with its count, Name holds the view
    /// name, Tag the database path, and Title the cleaned folder name used for exported folders.
    /// </summary>
    public class NSFTreeNode : TreeNode
    {
        public NSFTreeNode()
        {
        }

        public NSFTreeNode(string text) : base(text)
        {
        }

        public string Title { get; set; }
    }
}
