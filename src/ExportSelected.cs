/*
 * A dialog for exporting an already-loaded list of MAPI messages to Office 365 or to a PST, ICS or
 * VCF output. The radio-button handlers enable or disable the naming and destination groups, and
 * Browse fills the read-only path box. The Export handler first checks the license and then checks
 * the path. It picks a format string from the checked option and hands the messages, naming text
 * and path to an ExportSelectedMails dialog. For Office 365 it first gets a client from an
 * Office365Login dialog. The export dialog's result decides which message box follows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;

namespace TelmeFen
{
    public partial class ExportSelected : Form
    {
        /// <summary>
        /// InitializeComponent must run first so the controls exist before any handler can touch
        /// them. After that the caller's list replaces the empty list made by the field
        /// initializer.
        /// </summary>
        public ExportSelected(List<MapiMessage> messages)
        {
            InitializeComponent();
            // Messages points at the caller's own list object, so later changes the caller makes
            // to that list are seen here too.
            Messages = messages;
        }
        List<MapiMessage> Messages = new List<MapiMessage>();
        /// <summary>
        /// The license object is built once per form instance, when the form is constructed, and
        /// its MyLicense is read again on each Export click.
        /// </summary>
        TreeksLicensingLibrary2.EasyIntegration.TLLInterface tlli = new TreeksLicensingLibrary2.EasyIntegration.TLLInterface(TelmeFen.Properties.Resources.NotesToOffice365, "LICENSE_KEY_PLACEHOLDER");

        /// <summary>
        /// The enter and leave handlers swap between two folder images to give a hover effect on
        /// the Browse picture box.
        /// </summary>
        private void Browse_MouseEnter(object sender, EventArgs e)
        {
            Browse.Image = TelmeFen.Properties.Resources.Folder_1;
        }

        private void Browse_MouseLeave(object sender, EventArgs e)
        {
            Browse.Image = TelmeFen.Properties.Resources.Folder;
        }

        /// <summary>
        /// This is the only way to fill DestinationPath, because the text box is read-only.
        /// Cancelling the folder dialog keeps the previous path.
        /// </summary>
        private void Browse_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DestinationPath.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Hover inverts the button colours to white on blue. Leave restores blue on white, which
        /// matches the designer's starting colours.
        /// </summary>
        private void btnCancel_MouseEnter(object sender, EventArgs e)
        {
            btnCancel.BackColor = Color.FromArgb(67, 130, 197);
            btnCancel.ForeColor = Color.White;
        }

        private void btnCancel_MouseLeave(object sender, EventArgs e)
        {
            btnCancel.BackColor = Color.White;
            btnCancel.ForeColor = Color.FromArgb(67, 130, 197);
        }

        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog closes it and returns Cancel to the
        /// caller.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void btnExport_MouseEnter(object sender, EventArgs e)
        {
            btnExport.BackColor = Color.FromArgb(67, 130, 197);
            btnExport.ForeColor = Color.White;
        }

        private void btnExport_MouseLeave(object sender, EventArgs e)
        {
            btnExport.BackColor = Color.White;
            btnExport.ForeColor = Color.FromArgb(67, 130, 197);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // With no license or a demo license, the activation dialog is shown modally and
            // nothing is exported. The Export button is never disabled on this path.
            if (tlli.MyLicense == null || tlli.MyLicense.IsDemo)
            {
                ActivateNow anow = new ActivateNow();
                anow.ShowDialog();
            }
            else
            {
                // The button stays disabled while the nested modal dialogs run, and it is enabled
                // again at the end of every non-license path.
                btnExport.Enabled = false;
                // Office 365 needs no local path, so only the file formats need one. Example: PST
                // with an empty path shows this prompt and exports nothing.
                if (DestinationPath.Text == "" && radioButtonOffice365.Checked == false)
                {
                    MessageBox.Show("Please Select A Destination Path To Export Messages!", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // All file exports go into a "DrabeVo" subfolder of the chosen path, and
                    // CreateDirectory does nothing if it already exists. Example: choosing C:\Out
                    // gives C:\Out/DrabeVo/.
                    if(radioButtonOffice365.Checked == false)
                    Directory.CreateDirectory(DestinationPath.Text + "/DrabeVo/");
                    // This is computed for every option. With an empty path it becomes
                    // "/DrabeVo/".
                    string exportPath = DestinationPath.Text + "/DrabeVo/";
                    // Options are tested in the order PST, Office 365, ICS, VCF. The final else
                    // repeats the Office 365 branch, so it covers the case where no button reads
                    // as checked.
                    if (radioButtonPst.Checked == true)
                    {
                        // For PST, the naming text is still passed, even though its group is
                        // disabled, so the combo's current text (by default "Subject") goes along.
                        ExportSelectedMails exportDialog = new ExportSelectedMails(Messages, comboBoxNaming.Text, exportPath, "pst");
                        // Only DialogResult.OK counts as success. Any other result from the export
                        // dialog, including a cancel, leads to the error message.
                        if (exportDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // Close is requested before the message box appears, and the rest of
                            // this handler still runs after the call.
                            this.Close();
                            MessageBox.Show("Messages Saved Successfully To Selected Location Inside The Folder Named 'DrabeVo'.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            this.Close();
                            MessageBox.Show("Error Occured While Exporting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else if (radioButtonOffice365.Checked == true)
                    {
                        // If the login dialog returns anything but OK, nothing is exported and no
                        // message is shown. The handler falls through and enables the button
                        // again.
                        Office365Login login = new Office365Login();
                        if (login.ShowDialog() == DialogResult.OK)
                        {
                            // This overload also takes the logged-in client. exportPath is passed
                            // even though no local folder was created for this option.
                            ExportSelectedMails exportDialog = new ExportSelectedMails(login.Client, Messages, comboBoxNaming.Text, exportPath, "office365");
                            if (exportDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                this.Close();
                                MessageBox.Show("Messages Exported Successfully To Your Office 365 Account.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                this.Close();
                                MessageBox.Show("Error Occured While Exporting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    else if (radioButtonIcs.Checked == true)
                    {
                        ExportSelectedMails exportDialog = new ExportSelectedMails(Messages, comboBoxNaming.Text, exportPath, "ics");
                        if (exportDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            this.Close();
                            MessageBox.Show("Messages Saved Successfully To Selected Location Inside The Folder Named 'DrabeVo'.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            this.Close();
                            MessageBox.Show("Error Occured While Exporting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else if (radioButtonVcf.Checked == true)
                    {
                        ExportSelectedMails exportDialog = new ExportSelectedMails(Messages, comboBoxNaming.Text, exportPath, "vcf");
                        if (exportDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            this.Close();
                            MessageBox.Show("Messages Saved Successfully To Selected Location Inside The Folder Named 'DrabeVo'.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            this.Close();
                            MessageBox.Show("Error Occured While Exporting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        Office365Login login = new Office365Login();
                        if (login.ShowDialog() == DialogResult.OK)
                        {
                            ExportSelectedMails exportDialog = new ExportSelectedMails(login.Client, Messages, comboBoxNaming.Text, exportPath, "office365");
                            if (exportDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                this.Close();
                                MessageBox.Show("Messages Exported Successfully To Your Office 365 Account.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                this.Close();
                                MessageBox.Show("Error Occured While Exporting!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
                // This also runs after the missing-path prompt and after a cancelled login, so the
                // user can try again.
                btnExport.Enabled = true;
            }
        }

        /// <summary>
        /// The PST and Office 365 handlers compute the same pair of states. Office 365 turns off
        /// both groups, and PST turns off only the naming group.
        /// </summary>
        private void radioButtonOffice365_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxDestinationPath.Enabled = !radioButtonOffice365.Checked;
            groupBoxNaming.Enabled = !radioButtonOffice365.Checked && !radioButtonPst.Checked;
        }

        private void radioButtonPst_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxDestinationPath.Enabled = !radioButtonOffice365.Checked;
            groupBoxNaming.Enabled = !radioButtonOffice365.Checked && !radioButtonPst.Checked;
        }

        private void radioButtonIcs_CheckedChanged(object sender, EventArgs e)
        {
            // The ICS and VCF handlers enable naming only for those two formats. For any single
            // checked option, all four handlers give the same states, so the order they fire in
            // does not matter. Example: with ICS checked, the PST handler gives naming true and
            // destination true, and the ICS handler gives the same.
            groupBoxNaming.Enabled = radioButtonVcf.Checked || radioButtonIcs.Checked;
            groupBoxDestinationPath.Enabled = !radioButtonOffice365.Checked;
        }

        private void radioButtonVcf_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxNaming.Enabled = radioButtonVcf.Checked || radioButtonIcs.Checked;
            groupBoxDestinationPath.Enabled = !radioButtonOffice365.Checked;
        }

        #region Windows Form Designer Region

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, not from a
            // finalizer, and only when it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSelected));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.radioButtonPst = new System.Windows.Forms.RadioButton();
            this.radioButtonOffice365 = new System.Windows.Forms.RadioButton();
            this.groupBoxNaming = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxNaming = new System.Windows.Forms.ComboBox();
            this.Browse = new System.Windows.Forms.PictureBox();
            this.DestinationPath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBoxDestinationPath = new System.Windows.Forms.GroupBox();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonVcf = new System.Windows.Forms.RadioButton();
            this.radioButtonIcs = new System.Windows.Forms.RadioButton();
            this.groupBoxNaming.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Browse)).BeginInit();
            this.groupBoxDestinationPath.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnCancel.Location = new System.Drawing.Point(370, 325);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(105, 31);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.MouseEnter += new System.EventHandler(this.btnCancel_MouseEnter);
            this.btnCancel.MouseLeave += new System.EventHandler(this.btnCancel_MouseLeave);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.White;
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExport.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnExport.Image = global::TelmeFen.Properties.Resources.export;
            this.btnExport.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExport.Location = new System.Drawing.Point(529, 325);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(105, 31);
            this.btnExport.TabIndex = 31;
            this.btnExport.Text = "Export";
            this.btnExport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            this.btnExport.MouseEnter += new System.EventHandler(this.btnExport_MouseEnter);
            this.btnExport.MouseLeave += new System.EventHandler(this.btnExport_MouseLeave);
            // 
            // radioButtonPst
            // 
            this.radioButtonPst.AutoSize = true;
            this.radioButtonPst.Location = new System.Drawing.Point(301, 29);
            this.radioButtonPst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.radioButtonPst.Name = "radioButtonPst";
            this.radioButtonPst.Size = new System.Drawing.Size(170, 17);
            this.radioButtonPst.TabIndex = 27;
            this.radioButtonPst.Text = "PST ( Microsoft Outlook (.pst) )";
            this.radioButtonPst.UseVisualStyleBackColor = true;
            this.radioButtonPst.CheckedChanged += new System.EventHandler(this.radioButtonPst_CheckedChanged);
            // 
            // radioButtonOffice365
            // 
            this.radioButtonOffice365.AutoSize = true;
            this.radioButtonOffice365.Checked = true;
            this.radioButtonOffice365.Location = new System.Drawing.Point(12, 29);
            this.radioButtonOffice365.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.radioButtonOffice365.Name = "radioButtonOffice365";
            this.radioButtonOffice365.Size = new System.Drawing.Size(74, 17);
            this.radioButtonOffice365.TabIndex = 2;
            this.radioButtonOffice365.TabStop = true;
            this.radioButtonOffice365.Text = "Office 365";
            this.radioButtonOffice365.UseVisualStyleBackColor = true;
            this.radioButtonOffice365.CheckedChanged += new System.EventHandler(this.radioButtonOffice365_CheckedChanged);
            // 
            // groupBoxNaming
            // 
            this.groupBoxNaming.Controls.Add(this.label3);
            this.groupBoxNaming.Controls.Add(this.comboBoxNaming);
            this.groupBoxNaming.Enabled = false;
            this.groupBoxNaming.Location = new System.Drawing.Point(11, 119);
            this.groupBoxNaming.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBoxNaming.Name = "groupBoxNaming";
            this.groupBoxNaming.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBoxNaming.Size = new System.Drawing.Size(623, 89);
            this.groupBoxNaming.TabIndex = 29;
            this.groupBoxNaming.TabStop = false;
            this.groupBoxNaming.Text = "Naming Convention ( Applicable Only For Mails )";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 41);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(214, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Select Naming Convention For Saving Mails";
            // 
            // comboBoxNaming
            // 
            this.comboBoxNaming.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F);
            this.comboBoxNaming.FormattingEnabled = true;
            this.comboBoxNaming.Items.AddRange(new object[] {
            "Subject",
            "Subject+Date(YYYY-MM-DD)",
            "Subject+Date(DD-MM-YYYY)",
            "Date(YYYY-MM-DD)+Subject",
            "From+Subject+Date(DD-MM-YYYY)",
            "From+Subject+Date(YYYY-MM-DD)",
            "Date(DD-MM-YYYY)+From+Subject",
            "Date(YYYY-MM-DD)+From+Subject"});
            this.comboBoxNaming.Location = new System.Drawing.Point(240, 36);
            this.comboBoxNaming.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.comboBoxNaming.Name = "comboBoxNaming";
            this.comboBoxNaming.Size = new System.Drawing.Size(364, 23);
            this.comboBoxNaming.TabIndex = 0;
            this.comboBoxNaming.Text = "Subject";
            // 
            // Browse
            // 
            this.Browse.Image = global::TelmeFen.Properties.Resources.Folder;
            this.Browse.Location = new System.Drawing.Point(561, 22);
            this.Browse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Browse.Name = "Browse";
            this.Browse.Size = new System.Drawing.Size(48, 46);
            this.Browse.TabIndex = 2;
            this.Browse.TabStop = false;
            this.Browse.Click += new System.EventHandler(this.Browse_Click);
            this.Browse.MouseEnter += new System.EventHandler(this.Browse_MouseEnter);
            this.Browse.MouseLeave += new System.EventHandler(this.Browse_MouseLeave);
            // 
            // DestinationPath
            // 
            this.DestinationPath.BackColor = System.Drawing.Color.White;
            this.DestinationPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.DestinationPath.Location = new System.Drawing.Point(134, 38);
            this.DestinationPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.DestinationPath.Name = "DestinationPath";
            this.DestinationPath.ReadOnly = true;
            this.DestinationPath.Size = new System.Drawing.Size(419, 23);
            this.DestinationPath.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 43);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(118, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Select Destination Path";
            // 
            // groupBoxDestinationPath
            // 
            this.groupBoxDestinationPath.Controls.Add(this.Browse);
            this.groupBoxDestinationPath.Controls.Add(this.DestinationPath);
            this.groupBoxDestinationPath.Controls.Add(this.label4);
            this.groupBoxDestinationPath.Enabled = false;
            this.groupBoxDestinationPath.Location = new System.Drawing.Point(13, 221);
            this.groupBoxDestinationPath.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBoxDestinationPath.Name = "groupBoxDestinationPath";
            this.groupBoxDestinationPath.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBoxDestinationPath.Size = new System.Drawing.Size(621, 87);
            this.groupBoxDestinationPath.TabIndex = 28;
            this.groupBoxDestinationPath.TabStop = false;
            this.groupBoxDestinationPath.Text = "Destination Path";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonPst);
            this.groupBox1.Controls.Add(this.radioButtonOffice365);
            this.groupBox1.Controls.Add(this.radioButtonVcf);
            this.groupBox1.Controls.Add(this.radioButtonIcs);
            this.groupBox1.Location = new System.Drawing.Point(11, 12);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(623, 95);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = " Select Export Option";
            // 
            // radioButtonVcf
            // 
            this.radioButtonVcf.AutoSize = true;
            this.radioButtonVcf.Location = new System.Drawing.Point(301, 62);
            this.radioButtonVcf.Name = "radioButtonVcf";
            this.radioButtonVcf.Size = new System.Drawing.Size(72, 17);
            this.radioButtonVcf.TabIndex = 1;
            this.radioButtonVcf.Text = "VCF (.vcf)";
            this.radioButtonVcf.UseVisualStyleBackColor = true;
            this.radioButtonVcf.CheckedChanged += new System.EventHandler(this.radioButtonVcf_CheckedChanged);
            // 
            // radioButtonIcs
            // 
            this.radioButtonIcs.AutoSize = true;
            this.radioButtonIcs.Location = new System.Drawing.Point(12, 62);
            this.radioButtonIcs.Name = "radioButtonIcs";
            this.radioButtonIcs.Size = new System.Drawing.Size(67, 17);
            this.radioButtonIcs.TabIndex = 1;
            this.radioButtonIcs.Text = "ICS (.ics)";
            this.radioButtonIcs.UseVisualStyleBackColor = true;
            this.radioButtonIcs.CheckedChanged += new System.EventHandler(this.radioButtonIcs_CheckedChanged);
            // 
            // ExportSelected
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(642, 365);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.groupBoxNaming);
            this.Controls.Add(this.groupBoxDestinationPath);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(658, 404);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(658, 404);
            this.Name = "ExportSelected";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export Selected";
            this.groupBoxNaming.ResumeLayout(false);
            this.groupBoxNaming.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Browse)).EndInit();
            this.groupBoxDestinationPath.ResumeLayout(false);
            this.groupBoxDestinationPath.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Button btnCancel;
        private Button btnExport;
        private RadioButton radioButtonPst;
        private RadioButton radioButtonOffice365;
        private GroupBox groupBoxNaming;
        private Label label3;
        /// <summary>
        /// Its Text, not a selected index, is passed to ExportSelectedMails. The designer sets no
        /// DropDownStyle, so typed text is passed along as it is.
        /// </summary>
        private ComboBox comboBoxNaming;
        private PictureBox Browse;
        /// <summary>
        /// The box is read-only, so its text comes only from Browse_Click. An empty string is what
        /// the missing-path check looks for.
        /// </summary>
        private TextBox DestinationPath;
        private Label label4;
        private GroupBox groupBoxDestinationPath;
        private FolderBrowserDialog folderBrowserDialog;
        private GroupBox groupBox1;
        private RadioButton radioButtonVcf;
        private RadioButton radioButtonIcs;
        #endregion
    }
}
