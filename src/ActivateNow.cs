/*
 * Checks the key box on each Activate click: an empty box gets a prompt, and any other text goes
 * to the licence library's Activate, whose failure shows an error and leaves the dialog open for
 * another try. Entering and leaving the button swaps its blue and white colours.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelmeFen
{
    /// <summary>
    /// Offers a licence key to the licence library. The dialog returns OK only when the library
    /// accepts the key.
    /// </summary>
    public partial class ActivateNow : Form
    {
        /// <summary>
        /// Built once per dialog from a project resource and a fixed string, so every Activate
        /// click on this form goes through the same interface.
        /// </summary>
        TreeksLicensingLibrary2.EasyIntegration.TLLInterface tlli = new TreeksLicensingLibrary2.EasyIntegration.TLLInterface(TelmeFen.Properties.Resources.NotesToOffice365, "LICENSE_KEY_PLACEHOLDER");

        public ActivateNow()
        {
            InitializeComponent();
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            if (textBoxKey.Text == "")
            {
                MessageBox.Show("Please enter a licence key!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (tlli.Activate(textBoxKey.Text))
            {
                // When the form was shown with ShowDialog, setting DialogResult closes it and
                // hands OK to the caller.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("The licence key could not be activated!", "Activation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnActivate_MouseEnter(object sender, EventArgs e)
        {
            // Hover inverts the designer's colours; MouseLeave puts them back.
            btnActivate.BackColor = Color.FromArgb(67, 130, 197);
            btnActivate.ForeColor = Color.White;
        }

        private void btnActivate_MouseLeave(object sender, EventArgs e)
        {
            btnActivate.BackColor = Color.White;
            btnActivate.ForeColor = Color.FromArgb(67, 130, 197);
        }
    }
}
