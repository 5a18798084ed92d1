/*
 * Tests for the sign-in and licence dialogs, which call the click handlers directly while Ui.Run
 * records each message box's caption and text.
 */
using System.IO;
using System.Windows.Forms;
using TelmeFen;
using Xunit;

namespace NotesToOffice365.Tests
{
    public class SignInTests
    {
        [Fact]
        public void Office365Login_RefusesAnEmptyBoxAndSignsIn()
        {
            string mailboxes = Ui.Mailboxes();
            Office365Login login = new Office365Login();
            Assert.Equal(new[] { "Message: Please enter your Office 365 email address and password!" }, Ui.Run(() => Ui.Click(login, "btnLogin_Click")));
            // After the refusal no client is created.
            Assert.Null(login.Client);

            Ui.Get<TextBox>(login, "textBoxEmail").Text = "ann@acme.com";
            Ui.Get<TextBox>(login, "textBoxPassword").Text = "secret";
            // This call is not wrapped in Run, so a message box here would block the test.
            Ui.Click(login, "btnLogin_Click");
            Assert.Equal(DialogResult.OK, login.DialogResult);
            // The mailbox root is the address's folder under the directory that Mailboxes set.
            Assert.Equal(Path.Combine(mailboxes, "ann@acme.com"), login.Client.MailboxInfo.RootUri);
        }

        [Fact]
        public void ActivateNow_RefusesEveryKey()
        {
            ActivateNow activate = new ActivateNow();
            Assert.Equal(new[] { "Message: Please enter a licence key!" }, Ui.Run(() => Ui.Click(activate, "btnActivate_Click")));
            Ui.Get<TextBox>(activate, "textBoxKey").Text = "AAAA-BBBB-CCCC-DDDD";
            // A non-empty key gets a different message from an empty box, and the dialog still
            // does not close with OK.
            Assert.Equal(new[] { "Activation Failed: The licence key could not be activated!" }, Ui.Run(() => Ui.Click(activate, "btnActivate_Click")));
            Assert.NotEqual(DialogResult.OK, activate.DialogResult);
        }
    }
}
