/*
 * Runs an export of a list of MAPI messages on a worker thread while this window shows progress.
 * Export picks the route: "pst" writes every message into one PST file through ExportPst, and any
 * other format sends each message through ExportMessage, which builds a name and hands it to
 * SaveAs. SaveAs either writes an ics or vcf file, using AppendFileNumberIfExists to avoid
 * overwriting, or appends the message to an Exchange folder through Client and RootFolder. The
 * worker and the UI thread share the labels, the progress bar and the Failed flag, and every
 * control change goes through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange.WebService;

namespace TelmeFen
{
    /// <summary>
    /// Progress window that runs the export on a worker thread as soon as it loads and updates
    /// the labels and bar through Invoke.
    /// </summary>
    public class ExportSelectedMails : System.Windows.Forms.Form
    {
        List<MapiMessage> SelectedMessages;
        /// <summary>
        /// The per-message branch of Export changes this to its DrabeVo subfolder before
        /// ExportMessage runs, while the pst branch leaves it unchanged and ExportPst adds the
        /// subfolder itself.
        /// </summary>
        string DestinationPath;
        /// <summary>
        /// "pst" selects ExportPst; otherwise SaveAs writes files for "ics" and "vcf" and appends
        /// to the server folder for any other value.
        /// </summary>
        string Format;
        string NamingConvention;
        Thread ExportingThread;
        /// <summary>
        /// Set by the worker when a message throws and never cleared, so one failure makes the
        /// whole run end with DialogResult.Abort.
        /// </summary>
        bool Failed;

        private Label labelDate;
        private Label labelSubject;
        private Label labelFrom;
        private PictureBox pictureBox1;
        private Button btnAbort;
        private Label labelProgress;
        private ProgressBar progressBarExport;

        public IEWSClient Client { get; set; }
        /// <summary>
        /// Only the second constructor replaces this with a folder created on the server; SaveAs
        /// appends into its Uri.
        /// </summary>
        ExchangeFolderInfo RootFolder = new ExchangeFolderInfo();

        private IContainer components = null;

        public ExportSelectedMails(List<MapiMessage> messages, string naming, string path, string format)
        {
            InitializeComponent();
            SelectedMessages = messages;
            NamingConvention = naming;
            DestinationPath = path;
            Format = format;
            // The thread starts when the form loads, so the window handle exists before its first
            // Invoke.
            ExportingThread = new Thread(new ThreadStart(Export));
            Load += (sender, e) => ExportingThread.Start();
            // A window closed before the export has set its result stops the export.
            FormClosed += (sender, e) => { if (DialogResult != DialogResult.OK && DialogResult != DialogResult.Abort) ExportingThread.Abort(); };
        }

        public ExportSelectedMails(IEWSClient client, List<MapiMessage> messages, string naming, string path, string format)
        {
            InitializeComponent();
            SelectedMessages = messages;
            NamingConvention = naming;
            DestinationPath = path;
            Format = format;
            Client = client;
            // The folder is created here, before the window loads, so it exists even if the export
            // is later aborted. Its name uses the UTC long time with ':' and '/' turned into '-':
            // a time shown as 2:05:09 PM gives "DrabeVo ( 2-05-09 PM )".
            RootFolder = Client.CreateFolder(Client.MailboxInfo.RootUri, "DrabeVo" + " ( " + DateTime.UtcNow.ToLongTimeString().Replace(":", "-").Replace("/", "-") + " )");
            ExportingThread = new Thread(new ThreadStart(Export));
            Load += (sender, e) => ExportingThread.Start();
            // A window closed before the export has set its result stops the export.
            FormClosed += (sender, e) => { if (DialogResult != DialogResult.OK && DialogResult != DialogResult.Abort) ExportingThread.Abort(); };
        }

        private void Export()
        {
            try
            {
                // Value starts at 1 and Maximum is the count plus one, so each message adds one
                // and the last fills the bar: 3 messages give Maximum 4 and values 1 to 4. An
                // exception here is swallowed and the export goes on.
                this.Invoke((MethodInvoker)delegate
                {
                    progressBarExport.Value = 1;
                    progressBarExport.Maximum = SelectedMessages.Count + 1;
                });
            }
            catch (Exception)
            {
            }
            if (Format == "pst")
            {
                if (!Directory.Exists(DestinationPath + @"/" + "DrabeVo"))
                {
                    Directory.CreateDirectory(DestinationPath + @"/" + "DrabeVo");
                }
                ExportPst();
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                if (!Directory.Exists(DestinationPath + @"/" + "DrabeVo"))
                {
                    Directory.CreateDirectory(DestinationPath + @"/" + "DrabeVo");
                }
                // This line runs after the directory is known to exist, and every name built in
                // ExportMessage is then placed inside it.
                DestinationPath += @"/" + "DrabeVo";
                foreach (MapiMessage message in SelectedMessages)
                {
                    ExportMessage(message);
                    // The bound check matters because assigning a Value above Maximum throws.
                    this.Invoke((MethodInvoker)delegate
                    {
                        if (progressBarExport.Value < progressBarExport.Maximum)
                        {
                            progressBarExport.Value++;
                        }
                    });
                }
            }
            // The bar is forced full even if some messages failed, so the final state does not
            // depend on how many increments ran.
            this.Invoke((MethodInvoker)delegate
            {
                progressBarExport.Value = progressBarExport.Maximum;
                labelProgress.Text = "[ Export Completed.. ]";

                // Setting DialogResult closes the window when it was opened with ShowDialog. A
                // message that could not be saved makes it Abort, which the caller reports as an
                // error.
                this.DialogResult = Failed ? DialogResult.Abort : DialogResult.OK;
            });
        }


        /// <summary>
        /// Each of these characters becomes '-' in the subject and the sender address. The list
        /// holds path separators and the square brackets that some naming conventions add around
        /// the sender.
        /// </summary>
        char[] InvalidFileNameChars = new char[] { '\\', '/', ':', '*', '?', '\"', '<', '>', '|', '[', ']', '^', '`', '~' };
        private void ExportMessage(MapiMessage message)
        {
            this.Invoke((MethodInvoker)delegate
                {
                    labelProgress.Text = "[ Exporting Into " + Format + " ]";
                    labelDate.Text = message.DeliveryTime.ToLongDateString();
                    labelFrom.Text = message.SenderName + " < " + message.SenderEmailAddress + " > ";
                    labelSubject.Text = message.Subject;
                });

                // A failure for one message is recorded here, so the loop goes on and the bar
                // still moves forward.
                try
                {

                    string subject = message.Subject;
                    // The placeholder is not sanitized, and it needs no sanitizing because it has
                    // none of the listed characters.
                    if (subject == "" || subject == null)
                    {
                        subject = "(no subject)";
                    }
                    else
                    {
                        foreach (var i in InvalidFileNameChars)
                        {
                            subject = subject.Replace(i, '-');
                        }
                    }

                    // The sender address is cleaned like the subject, so the file stays in the
                    // destination folder.
                    string sender = message.SenderEmailAddress ?? "";
                    foreach (var i in InvalidFileNameChars)
                    {
                        sender = sender.Replace(i, '-');
                    }
                    // Each case builds a name with no extension, and SaveAs adds one for file
                    // formats. The "s" format begins with the year-month-day part, which
                    // Substring(0, 10) keeps. The "d" format is the current culture's short date
                    // with '/' replaced by '-'. The final Replace removes any colons left in the
                    // name. An unknown convention falls to the default, which builds the same name
                    // as Subject+Date(DD-MM-YYYY).
                    switch (NamingConvention)
                    {
                        case "Subject":
                            SaveAs(message, DestinationPath + "/" + subject, Format);
                            break;
                        case "Subject+Date(YYYY-MM-DD)":
                            SaveAs(message, DestinationPath + "/" + (subject + " (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ")").Replace(":", "-"), Format);
                            break;
                        case "Subject+Date(DD-MM-YYYY)":
                            SaveAs(message, DestinationPath + "/" + (subject + " (" + message.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), Format);
                            break;
                        case "Date(YYYY-MM-DD)+Subject":
                            SaveAs(message, DestinationPath + "/" + (" (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ") " + subject).Replace(":", "-"), Format);
                            break;
                        case "From+Subject+Date(DD-MM-YYYY)":
                            SaveAs(message, DestinationPath + "/" + ("[" + sender + "]-" + subject + " (" + message.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), Format);
                            break;
                        case "From+Subject+Date(YYYY-MM-DD)":
                            SaveAs(message, DestinationPath + "/" + ("[" + sender + "]-" + subject + " (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ")").Replace(":", "-"), Format);
                            break;
                        case "Date(DD-MM-YYYY)+From+Subject":
                            SaveAs(message, DestinationPath + "/" + (" (" + message.DeliveryTime.ToString("d").Replace('/', '-') + ") [" + sender + "]-" + (subject)).Replace(":", "-"), Format);
                            break;
                        case "Date(YYYY-MM-DD)+From+Subject":
                            SaveAs(message, DestinationPath + "/" + (" (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ") " + "[" + sender + "]" + (subject)).Replace(":", "-"), Format);
                            break;
                        default:
                            SaveAs(message, DestinationPath + "/" + (subject + " (" + message.DeliveryTime.ToString("d").Replace('/', '-') + ")").Replace(":", "-"), Format);
                            break;

                    }
                }

                catch (Exception)
                {
                    Failed = true;
                }
        }

        /// <summary>
        /// Writes all selected messages into one new Unicode PST under the DrabeVo subfolder that
        /// Export created. The file is named "Selected Items-" plus the local long time with ':'
        /// and '/' removed. Unlike ExportMessage, this method has no per-message catch.
        /// </summary>
        private void ExportPst()
        {
            this.Invoke((MethodInvoker)delegate
            {
                labelProgress.Text = "[ Exporting Into " + Format + " ]";
            });
            // The using block disposes the storage once the last message has been added.
            using (PersonalStorage pstFile = PersonalStorage.Create(DestinationPath + @"/" + "DrabeVo" + @"/" + "Selected Items" + "-" + DateTime.Now.ToLongTimeString().Replace(":", "").Replace("/", "") + ".pst", FileFormatVersion.Unicode))
            {
                pstFile.Store.ChangeDisplayName("DrabeVo");

                // Every message goes into this single Inbox folder, whatever folder it came from.
                FolderInfo inbox = pstFile.RootFolder.AddSubFolder("Inbox");

                foreach (MapiMessage message in SelectedMessages)
                {
                    inbox.AddMessage(message);
                    // The labels show a message only after it has been added, so the window lags
                    // one step behind the write.
                    this.Invoke((MethodInvoker)delegate
                    {
                        labelDate.Text = message.DeliveryTime.ToLongDateString();
                        labelFrom.Text = message.SenderName + " < " + message.SenderEmailAddress + " > ";
                        labelSubject.Text = message.Subject;
                        if (progressBarExport.Value < progressBarExport.Maximum)
                        {
                            progressBarExport.Value++;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// The message is converted to a MailMessage with TNEF conversion first. Only the server
        /// branches use that MailMessage, and those branches ignore path.
        /// </summary>
        private void SaveAs(MapiMessage message, string path, string Format)
        {
            Aspose.Email.MailMessage mailMessage = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
            switch (Format)
            {
                // This case and the default do the same thing, so any format other than ics and
                // vcf ends up on the server.
                case "office365":
                    Client.AppendMessage(RootFolder.Uri, mailMessage);
                    break;
                case "ics":
                    // The cast throws when the message is not a calendar item, and ExportMessage
                    // records that.
                    MapiCalendar msgCalendar = (MapiCalendar)message.ToMapiMessageItem();
                    msgCalendar.Save(AppendFileNumberIfExists(path + ".ics", ".ics"), Aspose.Email.Calendar.AppointmentSaveFormat.Ics);
                    break;
                case "vcf":
                    // Like the ics case, a message that is not a contact throws on the cast and
                    // ExportMessage counts it as a failure.
                    MapiContact msgContact = (MapiContact)message.ToMapiMessageItem();
                    msgContact.Save(AppendFileNumberIfExists(path + ".vcf", ".vcf"), Aspose.Email.Mapi.ContactSaveFormat.VCard);
                    break;
                default:
                    Client.AppendMessage(RootFolder.Uri, mailMessage);
                    break;

            }
        }

        /// <summary>
        /// Returns file unchanged when nothing exists at that path. Otherwise it counts upward from
        /// a trailing "(n)" until it finds a free name. With Report.ics taken, it tries "Report
        /// (1).ics", then "Report (2).ics", and so on. Given "Report (1).ics", it strips "(1)",
        /// keeps the trailing space, drops the prefix and starts at "Report (2).ics".
        /// </summary>
        private string AppendFileNumberIfExists(string file, string ext)
        {
            if (File.Exists(file))
            {
                var path = Path.GetDirectoryName(file);
                var name = Path.GetFileNameWithoutExtension(file);
                var extension = string.Empty;
                // An empty ext makes the method reuse the extension of the given file; the callers
                // here always pass one.
                if (ext == string.Empty)
                {
                    extension = Path.GetExtension(file);
                }
                else
                    extension = ext;
                int number = 0;
                Regex regex = new Regex(@"\(([0-9]+)\)$");
                var match = regex.Match(name);
                var prefix = " ";
                if (match.Success)
                {
                    prefix = string.Empty;
                    var digits = match.Groups[1].Captures[0].Value;
                    number = int.Parse(digits);
                    // Replace removes every "(digits)" in the name, not only the trailing match.
                    name = name.Replace("(" + digits + ")", "");
                }
                do
                {
                    number++;
                    file = Path.Combine(path, string.Format("{0}{3}({1}){2}", name, number, extension, prefix));
                } while (File.Exists(file));
            }
            return file;
        }

        /// <summary>
        /// Hover swaps the button's colours, and MouseLeave restores the designer's colours.
        /// </summary>
        private void btnAbort_MouseEnter(object sender, EventArgs e)
        {
            btnAbort.BackColor = Color.FromArgb(67, 130, 197);
            btnAbort.ForeColor = Color.White;
        }

        private void btnAbort_MouseLeave(object sender, EventArgs e)
        {
            btnAbort.BackColor = Color.White;
            btnAbort.ForeColor = Color.FromArgb(67, 130, 197);
        }

        /// <summary>
        /// Close raises FormClosed, whose handler aborts the thread again if DialogResult is still
        /// unset.
        /// </summary>
        private void btnAbort_Click(object sender, EventArgs e)
        {
            if (ExportingThread != null)
            {
                ExportingThread.Abort();
                MessageBox.Show("Process Aborted!");
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; equal minimum and maximum sizes fix the window at 567 by 285.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExportSelectedMails));
            this.labelDate = new Label();
            this.labelSubject = new Label();
            this.labelFrom = new Label();
            this.pictureBox1 = new PictureBox();
            this.btnAbort = new Button();
            this.labelProgress = new Label();
            this.progressBarExport = new ProgressBar();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDate
            // 
            this.labelDate.AutoSize = true;
            this.labelDate.Location = new Point(126, 63);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new Size(56, 13);
            this.labelDate.TabIndex = 40;
            this.labelDate.Text = "Date Time";
            // 
            // labelSubject
            // 
            this.labelSubject.AutoSize = true;
            this.labelSubject.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelSubject.Location = new Point(126, 125);
            this.labelSubject.Name = "labelSubject";
            this.labelSubject.Size = new Size(70, 15);
            this.labelSubject.TabIndex = 39;
            this.labelSubject.Text = "SUBJECT : ";
            // 
            // labelFrom
            // 
            this.labelFrom.AutoSize = true;
            this.labelFrom.Location = new Point(126, 93);
            this.labelFrom.Name = "labelFrom";
            this.labelFrom.Size = new Size(50, 13);
            this.labelFrom.TabIndex = 38;
            this.labelFrom.Text = "FROM  : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::TelmeFen.Properties.Resources.profile_1;
            this.pictureBox1.Location = new Point(17, 58);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(81, 82);
            this.pictureBox1.TabIndex = 37;
            this.pictureBox1.TabStop = false;
            // 
            // btnAbort
            // 
            this.btnAbort.BackColor = Color.White;
            this.btnAbort.FlatStyle = FlatStyle.Flat;
            this.btnAbort.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnAbort.ForeColor = Color.FromArgb(67, 130, 197);
            this.btnAbort.Location = new Point(227, 203);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new Size(105, 31);
            this.btnAbort.TabIndex = 36;
            this.btnAbort.Text = "Abort";
            this.btnAbort.UseVisualStyleBackColor = false;
            this.btnAbort.Click += new EventHandler(this.btnAbort_Click);
            this.btnAbort.MouseEnter += new EventHandler(this.btnAbort_MouseEnter);
            this.btnAbort.MouseLeave += new EventHandler(this.btnAbort_MouseLeave);
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Font = new Font("Calibri", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelProgress.Location = new Point(18, 13);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new Size(78, 18);
            this.labelProgress.TabIndex = 35;
            this.labelProgress.Text = "Exporting...";
            // 
            // progressBarExport
            // 
            this.progressBarExport.Location = new Point(15, 163);
            this.progressBarExport.Name = "progressBarExport";
            this.progressBarExport.Size = new Size(521, 23);
            this.progressBarExport.TabIndex = 34;
            // 
            // ExportSelectedMails
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(551, 246);
            this.Controls.Add(this.labelDate);
            this.Controls.Add(this.labelSubject);
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.progressBarExport);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new Size(567, 285);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(567, 285);
            this.Name = "ExportSelectedMails";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ExportSelectedMails";
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
