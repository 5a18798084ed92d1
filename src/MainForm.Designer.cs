namespace TelmeFen
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.btnAddNSF = new System.Windows.Forms.Button();
            this.treeViewNSF = new System.Windows.Forms.TreeView();
            this.listViewMessages = new System.Windows.Forms.ListView();
            this.columnFrom = new System.Windows.Forms.ColumnHeader();
            this.columnSubject = new System.Windows.Forms.ColumnHeader();
            this.columnDate = new System.Windows.Forms.ColumnHeader();
            this.btnExportSelected = new System.Windows.Forms.Button();
            this.groupBoxFormat = new System.Windows.Forms.GroupBox();
            this.radioButtonPst = new System.Windows.Forms.RadioButton();
            this.radioButtonOffice365 = new System.Windows.Forms.RadioButton();
            this.groupBoxOption = new System.Windows.Forms.GroupBox();
            this.radioButtonAll = new System.Windows.Forms.RadioButton();
            this.radioButtonSelected = new System.Windows.Forms.RadioButton();
            this.radioButtonContacts = new System.Windows.Forms.RadioButton();
            this.radioButtonCalendars = new System.Windows.Forms.RadioButton();
            this.groupBoxPst = new System.Windows.Forms.GroupBox();
            this.textBoxDestination = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.checkBoxSinglePst = new System.Windows.Forms.CheckBox();
            this.checkBoxSplit = new System.Windows.Forms.CheckBox();
            this.numericUpDownSize = new System.Windows.Forms.NumericUpDown();
            this.comboBoxUnit = new System.Windows.Forms.ComboBox();
            this.groupBoxOffice = new System.Windows.Forms.GroupBox();
            this.radioButtonPrimary = new System.Windows.Forms.RadioButton();
            this.radioButtonSeparate = new System.Windows.Forms.RadioButton();
            this.textBoxFolderName = new System.Windows.Forms.TextBox();
            this.checkBoxCalendarPrimary = new System.Windows.Forms.CheckBox();
            this.checkBoxDateFilter = new System.Windows.Forms.CheckBox();
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.checkBoxExcludeAll = new System.Windows.Forms.CheckBox();
            this.checkBoxLogs = new System.Windows.Forms.CheckBox();
            this.btnBulkExport = new System.Windows.Forms.Button();
            this.btnImpersonation = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.openFileDialogNSF = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogCsv = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBoxFormat.SuspendLayout();
            this.groupBoxOption.SuspendLayout();
            this.groupBoxPst.SuspendLayout();
            this.groupBoxOffice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSize)).BeginInit();
            this.SuspendLayout();
            // 
            // btnAddNSF
            // 
            this.btnAddNSF.BackColor = System.Drawing.Color.White;
            this.btnAddNSF.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddNSF.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddNSF.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnAddNSF.Location = new System.Drawing.Point(12, 12);
            this.btnAddNSF.Size = new System.Drawing.Size(105, 31);
            this.btnAddNSF.Name = "btnAddNSF";
            this.btnAddNSF.Text = "Add NSF";
            this.btnAddNSF.UseVisualStyleBackColor = false;
            this.btnAddNSF.TabIndex = 0;
            this.btnAddNSF.Click += new System.EventHandler(this.btnAddNSF_Click);
            this.btnAddNSF.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            this.btnAddNSF.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            // 
            // treeViewNSF
            // 
            this.treeViewNSF.CheckBoxes = true;
            this.treeViewNSF.HideSelection = false;
            this.treeViewNSF.Location = new System.Drawing.Point(12, 50);
            this.treeViewNSF.ShowNodeToolTips = true;
            this.treeViewNSF.Size = new System.Drawing.Size(260, 560);
            this.treeViewNSF.Name = "treeViewNSF";
            this.treeViewNSF.TabIndex = 1;
            this.treeViewNSF.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewNSF_AfterCheck);
            this.treeViewNSF.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewNSF_AfterSelect);
            // 
            // listViewMessages
            // 
            this.listViewMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnFrom, 
            this.columnSubject, 
            this.columnDate});
            this.listViewMessages.FullRowSelect = true;
            this.listViewMessages.HideSelection = false;
            this.listViewMessages.Location = new System.Drawing.Point(284, 50);
            this.listViewMessages.Size = new System.Drawing.Size(684, 250);
            this.listViewMessages.UseCompatibleStateImageBehavior = false;
            this.listViewMessages.View = System.Windows.Forms.View.Details;
            this.listViewMessages.Name = "listViewMessages";
            this.listViewMessages.TabIndex = 2;
            // 
            // columnFrom
            // 
            this.columnFrom.Text = "From";
            this.columnFrom.Width = 200;
            // 
            // columnSubject
            // 
            this.columnSubject.Text = "Subject";
            this.columnSubject.Width = 320;
            // 
            // columnDate
            // 
            this.columnDate.Text = "Date";
            this.columnDate.Width = 150;
            // 
            // btnExportSelected
            // 
            this.btnExportSelected.BackColor = System.Drawing.Color.White;
            this.btnExportSelected.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExportSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExportSelected.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnExportSelected.Location = new System.Drawing.Point(838, 306);
            this.btnExportSelected.Size = new System.Drawing.Size(130, 31);
            this.btnExportSelected.Name = "btnExportSelected";
            this.btnExportSelected.Text = "Export Selected";
            this.btnExportSelected.UseVisualStyleBackColor = false;
            this.btnExportSelected.TabIndex = 3;
            this.btnExportSelected.Click += new System.EventHandler(this.btnExportSelected_Click);
            this.btnExportSelected.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            this.btnExportSelected.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            // 
            // groupBoxFormat
            // 
            this.groupBoxFormat.Controls.Add(this.radioButtonPst);
            this.groupBoxFormat.Controls.Add(this.radioButtonOffice365);
            this.groupBoxFormat.Location = new System.Drawing.Point(284, 345);
            this.groupBoxFormat.Size = new System.Drawing.Size(220, 50);
            this.groupBoxFormat.TabStop = false;
            this.groupBoxFormat.Name = "groupBoxFormat";
            this.groupBoxFormat.Text = "Format";
            this.groupBoxFormat.TabIndex = 4;
            // 
            // radioButtonPst
            // 
            this.radioButtonPst.AutoSize = true;
            this.radioButtonPst.Checked = true;
            this.radioButtonPst.Location = new System.Drawing.Point(12, 20);
            this.radioButtonPst.Size = new System.Drawing.Size(47, 17);
            this.radioButtonPst.Name = "radioButtonPst";
            this.radioButtonPst.Text = "PST";
            this.radioButtonPst.UseVisualStyleBackColor = true;
            this.radioButtonPst.TabIndex = 5;
            // 
            // radioButtonOffice365
            // 
            this.radioButtonOffice365.AutoSize = true;
            this.radioButtonOffice365.Location = new System.Drawing.Point(90, 20);
            this.radioButtonOffice365.Size = new System.Drawing.Size(74, 17);
            this.radioButtonOffice365.Name = "radioButtonOffice365";
            this.radioButtonOffice365.Text = "Office 365";
            this.radioButtonOffice365.UseVisualStyleBackColor = true;
            this.radioButtonOffice365.TabIndex = 6;
            // 
            // groupBoxOption
            // 
            this.groupBoxOption.Controls.Add(this.radioButtonAll);
            this.groupBoxOption.Controls.Add(this.radioButtonSelected);
            this.groupBoxOption.Controls.Add(this.radioButtonContacts);
            this.groupBoxOption.Controls.Add(this.radioButtonCalendars);
            this.groupBoxOption.Location = new System.Drawing.Point(514, 345);
            this.groupBoxOption.Size = new System.Drawing.Size(454, 50);
            this.groupBoxOption.TabStop = false;
            this.groupBoxOption.Name = "groupBoxOption";
            this.groupBoxOption.Text = "Option";
            this.groupBoxOption.TabIndex = 7;
            // 
            // radioButtonAll
            // 
            this.radioButtonAll.AutoSize = true;
            this.radioButtonAll.Checked = true;
            this.radioButtonAll.Location = new System.Drawing.Point(12, 20);
            this.radioButtonAll.Size = new System.Drawing.Size(76, 17);
            this.radioButtonAll.Name = "radioButtonAll";
            this.radioButtonAll.Text = "All Folders";
            this.radioButtonAll.UseVisualStyleBackColor = true;
            this.radioButtonAll.TabIndex = 8;
            // 
            // radioButtonSelected
            // 
            this.radioButtonSelected.AutoSize = true;
            this.radioButtonSelected.Location = new System.Drawing.Point(110, 20);
            this.radioButtonSelected.Size = new System.Drawing.Size(103, 17);
            this.radioButtonSelected.Name = "radioButtonSelected";
            this.radioButtonSelected.Text = "Selected Folders";
            this.radioButtonSelected.UseVisualStyleBackColor = true;
            this.radioButtonSelected.TabIndex = 9;
            // 
            // radioButtonContacts
            // 
            this.radioButtonContacts.AutoSize = true;
            this.radioButtonContacts.Location = new System.Drawing.Point(240, 20);
            this.radioButtonContacts.Size = new System.Drawing.Size(67, 17);
            this.radioButtonContacts.Name = "radioButtonContacts";
            this.radioButtonContacts.Text = "Contacts";
            this.radioButtonContacts.UseVisualStyleBackColor = true;
            this.radioButtonContacts.TabIndex = 10;
            // 
            // radioButtonCalendars
            // 
            this.radioButtonCalendars.AutoSize = true;
            this.radioButtonCalendars.Location = new System.Drawing.Point(340, 20);
            this.radioButtonCalendars.Size = new System.Drawing.Size(72, 17);
            this.radioButtonCalendars.Name = "radioButtonCalendars";
            this.radioButtonCalendars.Text = "Calendars";
            this.radioButtonCalendars.UseVisualStyleBackColor = true;
            this.radioButtonCalendars.TabIndex = 11;
            // 
            // groupBoxPst
            // 
            this.groupBoxPst.Controls.Add(this.textBoxDestination);
            this.groupBoxPst.Controls.Add(this.btnBrowse);
            this.groupBoxPst.Controls.Add(this.checkBoxSinglePst);
            this.groupBoxPst.Controls.Add(this.checkBoxSplit);
            this.groupBoxPst.Controls.Add(this.numericUpDownSize);
            this.groupBoxPst.Controls.Add(this.comboBoxUnit);
            this.groupBoxPst.Location = new System.Drawing.Point(284, 400);
            this.groupBoxPst.Size = new System.Drawing.Size(684, 80);
            this.groupBoxPst.TabStop = false;
            this.groupBoxPst.Name = "groupBoxPst";
            this.groupBoxPst.Text = "PST";
            this.groupBoxPst.TabIndex = 12;
            // 
            // textBoxDestination
            // 
            this.textBoxDestination.Location = new System.Drawing.Point(12, 20);
            this.textBoxDestination.ReadOnly = true;
            this.textBoxDestination.Size = new System.Drawing.Size(555, 20);
            this.textBoxDestination.Name = "textBoxDestination";
            this.textBoxDestination.TabIndex = 13;
            // 
            // btnBrowse
            // 
            this.btnBrowse.BackColor = System.Drawing.Color.White;
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowse.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnBrowse.Location = new System.Drawing.Point(577, 14);
            this.btnBrowse.Size = new System.Drawing.Size(95, 29);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.TabIndex = 14;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            this.btnBrowse.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            this.btnBrowse.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            // 
            // checkBoxSinglePst
            // 
            this.checkBoxSinglePst.AutoSize = true;
            this.checkBoxSinglePst.Checked = true;
            this.checkBoxSinglePst.Location = new System.Drawing.Point(12, 52);
            this.checkBoxSinglePst.Size = new System.Drawing.Size(78, 17);
            this.checkBoxSinglePst.Name = "checkBoxSinglePst";
            this.checkBoxSinglePst.Text = "Single PST";
            this.checkBoxSinglePst.UseVisualStyleBackColor = true;
            this.checkBoxSinglePst.TabIndex = 15;
            // 
            // checkBoxSplit
            // 
            this.checkBoxSplit.AutoSize = true;
            this.checkBoxSplit.Location = new System.Drawing.Point(130, 52);
            this.checkBoxSplit.Size = new System.Drawing.Size(70, 17);
            this.checkBoxSplit.Name = "checkBoxSplit";
            this.checkBoxSplit.Text = "Split PST";
            this.checkBoxSplit.UseVisualStyleBackColor = true;
            this.checkBoxSplit.TabIndex = 16;
            // 
            // numericUpDownSize
            // 
            this.numericUpDownSize.Location = new System.Drawing.Point(230, 50);
            this.numericUpDownSize.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numericUpDownSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownSize.Size = new System.Drawing.Size(70, 20);
            this.numericUpDownSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownSize.Name = "numericUpDownSize";
            this.numericUpDownSize.TabIndex = 17;
            // 
            // comboBoxUnit
            // 
            this.comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnit.FormattingEnabled = true;
            this.comboBoxUnit.Items.AddRange(new object[] {
            "MB",
            "GB"});
            this.comboBoxUnit.Location = new System.Drawing.Point(310, 49);
            this.comboBoxUnit.Size = new System.Drawing.Size(60, 21);
            this.comboBoxUnit.Name = "comboBoxUnit";
            this.comboBoxUnit.TabIndex = 18;
            // 
            // groupBoxOffice
            // 
            this.groupBoxOffice.Controls.Add(this.radioButtonPrimary);
            this.groupBoxOffice.Controls.Add(this.radioButtonSeparate);
            this.groupBoxOffice.Controls.Add(this.textBoxFolderName);
            this.groupBoxOffice.Controls.Add(this.checkBoxCalendarPrimary);
            this.groupBoxOffice.Location = new System.Drawing.Point(284, 485);
            this.groupBoxOffice.Size = new System.Drawing.Size(684, 50);
            this.groupBoxOffice.TabStop = false;
            this.groupBoxOffice.Name = "groupBoxOffice";
            this.groupBoxOffice.Text = "Office 365";
            this.groupBoxOffice.TabIndex = 19;
            // 
            // radioButtonPrimary
            // 
            this.radioButtonPrimary.AutoSize = true;
            this.radioButtonPrimary.Checked = true;
            this.radioButtonPrimary.Location = new System.Drawing.Point(12, 20);
            this.radioButtonPrimary.Size = new System.Drawing.Size(100, 17);
            this.radioButtonPrimary.Name = "radioButtonPrimary";
            this.radioButtonPrimary.Text = "Primary Mailbox";
            this.radioButtonPrimary.UseVisualStyleBackColor = true;
            this.radioButtonPrimary.TabIndex = 20;
            // 
            // radioButtonSeparate
            // 
            this.radioButtonSeparate.AutoSize = true;
            this.radioButtonSeparate.Location = new System.Drawing.Point(130, 20);
            this.radioButtonSeparate.Size = new System.Drawing.Size(99, 17);
            this.radioButtonSeparate.Name = "radioButtonSeparate";
            this.radioButtonSeparate.Text = "Separate Folder";
            this.radioButtonSeparate.UseVisualStyleBackColor = true;
            this.radioButtonSeparate.TabIndex = 21;
            // 
            // textBoxFolderName
            // 
            this.textBoxFolderName.Location = new System.Drawing.Point(240, 18);
            this.textBoxFolderName.Size = new System.Drawing.Size(250, 20);
            this.textBoxFolderName.Name = "textBoxFolderName";
            this.textBoxFolderName.Text = "Notes Archive";
            this.textBoxFolderName.TabIndex = 22;
            // 
            // checkBoxCalendarPrimary
            // 
            this.checkBoxCalendarPrimary.AutoSize = true;
            this.checkBoxCalendarPrimary.Location = new System.Drawing.Point(510, 20);
            this.checkBoxCalendarPrimary.Size = new System.Drawing.Size(121, 17);
            this.checkBoxCalendarPrimary.Name = "checkBoxCalendarPrimary";
            this.checkBoxCalendarPrimary.Text = "Calendar To Primary";
            this.checkBoxCalendarPrimary.UseVisualStyleBackColor = true;
            this.checkBoxCalendarPrimary.TabIndex = 23;
            // 
            // checkBoxDateFilter
            // 
            this.checkBoxDateFilter.AutoSize = true;
            this.checkBoxDateFilter.Location = new System.Drawing.Point(284, 548);
            this.checkBoxDateFilter.Size = new System.Drawing.Size(74, 17);
            this.checkBoxDateFilter.Name = "checkBoxDateFilter";
            this.checkBoxDateFilter.Text = "Date Filter";
            this.checkBoxDateFilter.UseVisualStyleBackColor = true;
            this.checkBoxDateFilter.TabIndex = 24;
            // 
            // dateTimePickerFrom
            // 
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerFrom.Location = new System.Drawing.Point(370, 546);
            this.dateTimePickerFrom.Size = new System.Drawing.Size(110, 20);
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.TabIndex = 25;
            // 
            // dateTimePickerTo
            // 
            this.dateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerTo.Location = new System.Drawing.Point(490, 546);
            this.dateTimePickerTo.Size = new System.Drawing.Size(110, 20);
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            this.dateTimePickerTo.TabIndex = 26;
            // 
            // checkBoxExcludeAll
            // 
            this.checkBoxExcludeAll.AutoSize = true;
            this.checkBoxExcludeAll.Location = new System.Drawing.Point(620, 548);
            this.checkBoxExcludeAll.Size = new System.Drawing.Size(120, 17);
            this.checkBoxExcludeAll.Name = "checkBoxExcludeAll";
            this.checkBoxExcludeAll.Text = "Exclude \"All\" Folder";
            this.checkBoxExcludeAll.UseVisualStyleBackColor = true;
            this.checkBoxExcludeAll.TabIndex = 27;
            // 
            // checkBoxLogs
            // 
            this.checkBoxLogs.AutoSize = true;
            this.checkBoxLogs.Location = new System.Drawing.Point(770, 548);
            this.checkBoxLogs.Size = new System.Drawing.Size(83, 17);
            this.checkBoxLogs.Name = "checkBoxLogs";
            this.checkBoxLogs.Text = "Create Logs";
            this.checkBoxLogs.UseVisualStyleBackColor = true;
            this.checkBoxLogs.TabIndex = 28;
            // 
            // btnBulkExport
            // 
            this.btnBulkExport.BackColor = System.Drawing.Color.White;
            this.btnBulkExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBulkExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBulkExport.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnBulkExport.Location = new System.Drawing.Point(284, 579);
            this.btnBulkExport.Size = new System.Drawing.Size(130, 31);
            this.btnBulkExport.Name = "btnBulkExport";
            this.btnBulkExport.Text = "Bulk Export";
            this.btnBulkExport.UseVisualStyleBackColor = false;
            this.btnBulkExport.TabIndex = 29;
            this.btnBulkExport.Click += new System.EventHandler(this.btnBulkExport_Click);
            this.btnBulkExport.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            this.btnBulkExport.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            // 
            // btnImpersonation
            // 
            this.btnImpersonation.BackColor = System.Drawing.Color.White;
            this.btnImpersonation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImpersonation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImpersonation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnImpersonation.Location = new System.Drawing.Point(424, 579);
            this.btnImpersonation.Size = new System.Drawing.Size(160, 31);
            this.btnImpersonation.Name = "btnImpersonation";
            this.btnImpersonation.Text = "Impersonation Export";
            this.btnImpersonation.UseVisualStyleBackColor = false;
            this.btnImpersonation.TabIndex = 30;
            this.btnImpersonation.Click += new System.EventHandler(this.btnImpersonation_Click);
            this.btnImpersonation.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            this.btnImpersonation.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.White;
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExport.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnExport.Location = new System.Drawing.Point(863, 579);
            this.btnExport.Size = new System.Drawing.Size(105, 31);
            this.btnExport.Name = "btnExport";
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.TabIndex = 31;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            this.btnExport.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            this.btnExport.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            // 
            // openFileDialogNSF
            // 
            this.openFileDialogNSF.Filter = "NSF Files (*.nsf)|*.nsf|All Files (*.*)|*.*";
            this.openFileDialogNSF.Multiselect = true;
            // 
            // openFileDialogCsv
            // 
            this.openFileDialogCsv.Filter = "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*";
            // 
            // folderBrowserDialog
            // 
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(980, 622);
            this.Controls.Add(this.btnAddNSF);
            this.Controls.Add(this.treeViewNSF);
            this.Controls.Add(this.listViewMessages);
            this.Controls.Add(this.btnExportSelected);
            this.Controls.Add(this.groupBoxFormat);
            this.Controls.Add(this.groupBoxOption);
            this.Controls.Add(this.groupBoxPst);
            this.Controls.Add(this.groupBoxOffice);
            this.Controls.Add(this.checkBoxDateFilter);
            this.Controls.Add(this.dateTimePickerFrom);
            this.Controls.Add(this.dateTimePickerTo);
            this.Controls.Add(this.checkBoxExcludeAll);
            this.Controls.Add(this.checkBoxLogs);
            this.Controls.Add(this.btnBulkExport);
            this.Controls.Add(this.btnImpersonation);
            this.Controls.Add(this.btnExport);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Notes To Office 365";
            this.groupBoxFormat.ResumeLayout(false);
            this.groupBoxFormat.PerformLayout();
            this.groupBoxOption.ResumeLayout(false);
            this.groupBoxOption.PerformLayout();
            this.groupBoxPst.ResumeLayout(false);
            this.groupBoxPst.PerformLayout();
            this.groupBoxOffice.ResumeLayout(false);
            this.groupBoxOffice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnAddNSF;
        private System.Windows.Forms.TreeView treeViewNSF;
        private System.Windows.Forms.ListView listViewMessages;
        private System.Windows.Forms.ColumnHeader columnFrom;
        private System.Windows.Forms.ColumnHeader columnSubject;
        private System.Windows.Forms.ColumnHeader columnDate;
        private System.Windows.Forms.Button btnExportSelected;
        private System.Windows.Forms.GroupBox groupBoxFormat;
        private System.Windows.Forms.RadioButton radioButtonPst;
        private System.Windows.Forms.RadioButton radioButtonOffice365;
        private System.Windows.Forms.GroupBox groupBoxOption;
        private System.Windows.Forms.RadioButton radioButtonAll;
        private System.Windows.Forms.RadioButton radioButtonSelected;
        private System.Windows.Forms.RadioButton radioButtonContacts;
        private System.Windows.Forms.RadioButton radioButtonCalendars;
        private System.Windows.Forms.GroupBox groupBoxPst;
        private System.Windows.Forms.TextBox textBoxDestination;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.CheckBox checkBoxSinglePst;
        private System.Windows.Forms.CheckBox checkBoxSplit;
        private System.Windows.Forms.NumericUpDown numericUpDownSize;
        private System.Windows.Forms.ComboBox comboBoxUnit;
        private System.Windows.Forms.GroupBox groupBoxOffice;
        private System.Windows.Forms.RadioButton radioButtonPrimary;
        private System.Windows.Forms.RadioButton radioButtonSeparate;
        private System.Windows.Forms.TextBox textBoxFolderName;
        private System.Windows.Forms.CheckBox checkBoxCalendarPrimary;
        private System.Windows.Forms.CheckBox checkBoxDateFilter;
        private System.Windows.Forms.DateTimePicker dateTimePickerFrom;
        private System.Windows.Forms.DateTimePicker dateTimePickerTo;
        private System.Windows.Forms.CheckBox checkBoxExcludeAll;
        private System.Windows.Forms.CheckBox checkBoxLogs;
        private System.Windows.Forms.Button btnBulkExport;
        private System.Windows.Forms.Button btnImpersonation;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.OpenFileDialog openFileDialogNSF;
        private System.Windows.Forms.OpenFileDialog openFileDialogCsv;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
    }
}
