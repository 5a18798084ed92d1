/*
 * Modal sign-in dialog. The login handler checks that both boxes are filled and asks EWSClient for
 * a client on the fixed Office 365 endpoint. It closes with OK once a client is returned; on
 * failure it shows the error and stays open for another try.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange.WebService;

namespace TelmeFen
{
    /// <summary>
    /// Signs in to an Office 365 mailbox. On success Client holds the signed-in client and the
    /// dialog returns OK.
    /// </summary>
    public partial class Office365Login : Form
    {
        public IEWSClient Client { get; set; }

        public Office365Login()
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Whitespace-only text passes this check and is handed on to GetEWSClient.
            if (textBoxEmail.Text == "" || textBoxPassword.Text == "")
            {
                MessageBox.Show("Please enter your Office 365 email address and password!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                try
                {
                    NetworkCredential credentials = new NetworkCredential(textBoxEmail.Text, textBoxPassword.Text, "");
                    // When this call throws, the assignment never happens, so Client keeps
                    // whatever it held before.
                    Client = EWSClient.GetEWSClient("https://outlook.office365.com/ews/exchange.asmx", credentials);
                    // Setting DialogResult on a dialog shown with ShowDialog closes it; Client is
                    // set first so the caller can read it.
                    this.DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Unable To Connect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void Button_MouseEnter(object sender, EventArgs e)
        {
            ((Button)sender).BackColor = Color.FromArgb(67, 130, 197);
            ((Button)sender).ForeColor = Color.White;
        }

        private void Button_MouseLeave(object sender, EventArgs e)
        {
            ((Button)sender).BackColor = Color.White;
            ((Button)sender).ForeColor = Color.FromArgb(67, 130, 197);
        }
    }
}
