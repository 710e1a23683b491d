namespace WOMapper
{
    partial class frmSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtDefaultCharacter = new System.Windows.Forms.TextBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.txtWurmPath = new System.Windows.Forms.TextBox();
            this.txtPlayersPath = new System.Windows.Forms.TextBox();
            this.lblAuthor = new System.Windows.Forms.Label();
            this.txtAuthor = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.lblWurmPath = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.picAvatar = new System.Windows.Forms.PictureBox();
            this.btnSelectAvatar = new System.Windows.Forms.Button();
            this.btnVerify = new System.Windows.Forms.Button();
            this.btnBrowseWurmPath = new System.Windows.Forms.Button();
            this.lblCharacters = new System.Windows.Forms.Label();
            this.checkedListCharacters = new System.Windows.Forms.CheckedListBox();
            this.lblPlayersPath = new System.Windows.Forms.Label();
            this.lblCharacterPath = new System.Windows.Forms.Label();
            this.lblDumpsPath = new System.Windows.Forms.Label();
            this.lblLogsPath = new System.Windows.Forms.Label();
            this.lblEventLogPath = new System.Windows.Forms.Label();
            this.lblSkillsLogPath = new System.Windows.Forms.Label();
            this.txtCharacterPath = new System.Windows.Forms.TextBox();
            this.txtDumpsPath = new System.Windows.Forms.TextBox();
            this.txtLogsPath = new System.Windows.Forms.TextBox();
            this.txtEventLogPath = new System.Windows.Forms.TextBox();
            this.txtSkillsLogPath = new System.Windows.Forms.TextBox();
            this.lblSkillDumpPath = new System.Windows.Forms.Label();
            this.txtSkillDumpPath = new System.Windows.Forms.TextBox();
            this.lblCharacterStatus = new System.Windows.Forms.Label();
            this.lblLogStatus = new System.Windows.Forms.Label();
            this.lblTrackedSkills = new System.Windows.Forms.Label();
            this.checkedListSkills = new System.Windows.Forms.CheckedListBox();
            this.btnCheckAllSkills = new System.Windows.Forms.Button();
            this.btnUncheckAllSkills = new System.Windows.Forms.Button();
            this.tcSettings = new System.Windows.Forms.TabControl();
            this.tabUser = new System.Windows.Forms.TabPage();
            this.tabWurmPaths = new System.Windows.Forms.TabPage();
            this.tabSkillsTracker = new System.Windows.Forms.TabPage();
            this.bsSettings = new System.Windows.Forms.BindingSource(this.components);
            this.lblSkillDumpStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picAvatar)).BeginInit();
            this.tcSettings.SuspendLayout();
            this.tabUser.SuspendLayout();
            this.tabWurmPaths.SuspendLayout();
            this.tabSkillsTracker.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsSettings)).BeginInit();
            this.SuspendLayout();
            // 
            // txtDefaultCharacter
            // 
            this.txtDefaultCharacter.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsSettings, "DefaultCharacter", true));
            this.txtDefaultCharacter.Location = new System.Drawing.Point(45, 369);
            this.txtDefaultCharacter.Name = "txtDefaultCharacter";
            this.txtDefaultCharacter.Size = new System.Drawing.Size(100, 20);
            this.txtDefaultCharacter.TabIndex = 0;
            this.txtDefaultCharacter.Visible = false;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(715, 359);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(170, 28);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // txtWurmPath
            // 
            this.txtWurmPath.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsSettings, "WurmPath", true));
            this.txtWurmPath.Location = new System.Drawing.Point(76, 10);
            this.txtWurmPath.Name = "txtWurmPath";
            this.txtWurmPath.Size = new System.Drawing.Size(611, 20);
            this.txtWurmPath.TabIndex = 2;
            this.txtWurmPath.TextChanged += new System.EventHandler(this.txtWurmPath_TextChanged);
            // 
            // txtPlayersPath
            // 
            this.txtPlayersPath.Location = new System.Drawing.Point(405, 37);
            this.txtPlayersPath.Name = "txtPlayersPath";
            this.txtPlayersPath.ReadOnly = true;
            this.txtPlayersPath.Size = new System.Drawing.Size(377, 20);
            this.txtPlayersPath.TabIndex = 3;
            // 
            // lblAuthor
            // 
            this.lblAuthor.AutoSize = true;
            this.lblAuthor.Location = new System.Drawing.Point(7, 78);
            this.lblAuthor.Name = "lblAuthor";
            this.lblAuthor.Size = new System.Drawing.Size(38, 13);
            this.lblAuthor.TabIndex = 4;
            this.lblAuthor.Text = "Author";
            // 
            // txtAuthor
            // 
            this.txtAuthor.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsSettings, "Author", true));
            this.txtAuthor.Location = new System.Drawing.Point(77, 75);
            this.txtAuthor.Name = "txtAuthor";
            this.txtAuthor.Size = new System.Drawing.Size(121, 20);
            this.txtAuthor.TabIndex = 5;
            this.txtAuthor.TextChanged += new System.EventHandler(this.txtAuthor_TextChanged);
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(7, 101);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(32, 13);
            this.lblEmail.TabIndex = 5;
            this.lblEmail.Text = "Email";
            // 
            // txtEmail
            // 
            this.txtEmail.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bsSettings, "Email", true));
            this.txtEmail.Location = new System.Drawing.Point(77, 98);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(241, 20);
            this.txtEmail.TabIndex = 6;
            this.txtEmail.TextChanged += new System.EventHandler(this.txtEmail_TextChanged);
            // 
            // lblWurmPath
            // 
            this.lblWurmPath.AutoSize = true;
            this.lblWurmPath.Location = new System.Drawing.Point(6, 13);
            this.lblWurmPath.Name = "lblWurmPath";
            this.lblWurmPath.Size = new System.Drawing.Size(59, 13);
            this.lblWurmPath.TabIndex = 6;
            this.lblWurmPath.Text = "Wurm path";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(7, 127);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 7;
            this.lblPassword.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(77, 124);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(143, 20);
            this.txtPassword.TabIndex = 8;
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // picAvatar
            // 
            this.picAvatar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picAvatar.Location = new System.Drawing.Point(77, 6);
            this.picAvatar.Name = "picAvatar";
            this.picAvatar.Size = new System.Drawing.Size(64, 64);
            this.picAvatar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picAvatar.TabIndex = 9;
            this.picAvatar.TabStop = false;
            // 
            // btnSelectAvatar
            // 
            this.btnSelectAvatar.Location = new System.Drawing.Point(228, 6);
            this.btnSelectAvatar.Name = "btnSelectAvatar";
            this.btnSelectAvatar.Size = new System.Drawing.Size(90, 23);
            this.btnSelectAvatar.TabIndex = 10;
            this.btnSelectAvatar.Text = "Select Avatar";
            this.btnSelectAvatar.UseVisualStyleBackColor = true;
            this.btnSelectAvatar.Click += new System.EventHandler(this.btnSelectAvatar_Click);
            // 
            // btnVerify
            // 
            this.btnVerify.Location = new System.Drawing.Point(228, 122);
            this.btnVerify.Name = "btnVerify";
            this.btnVerify.Size = new System.Drawing.Size(90, 23);
            this.btnVerify.TabIndex = 11;
            this.btnVerify.Text = "Verify";
            this.btnVerify.UseVisualStyleBackColor = true;
            this.btnVerify.Click += new System.EventHandler(this.btnVerify_Click);
            // 
            // btnBrowseWurmPath
            // 
            this.btnBrowseWurmPath.Location = new System.Drawing.Point(693, 8);
            this.btnBrowseWurmPath.Name = "btnBrowseWurmPath";
            this.btnBrowseWurmPath.Size = new System.Drawing.Size(89, 23);
            this.btnBrowseWurmPath.TabIndex = 12;
            this.btnBrowseWurmPath.Text = "Browse...";
            this.btnBrowseWurmPath.UseVisualStyleBackColor = true;
            this.btnBrowseWurmPath.Click += new System.EventHandler(this.btnBrowseWurmPath_Click);
            // 
            // lblCharacters
            // 
            this.lblCharacters.AutoSize = true;
            this.lblCharacters.Location = new System.Drawing.Point(6, 40);
            this.lblCharacters.Name = "lblCharacters";
            this.lblCharacters.Size = new System.Drawing.Size(58, 13);
            this.lblCharacters.TabIndex = 13;
            this.lblCharacters.Text = "Characters";
            // 
            // checkedListCharacters
            // 
            this.checkedListCharacters.CheckOnClick = true;
            this.checkedListCharacters.FormattingEnabled = true;
            this.checkedListCharacters.Location = new System.Drawing.Point(76, 37);
            this.checkedListCharacters.Name = "checkedListCharacters";
            this.checkedListCharacters.Size = new System.Drawing.Size(224, 124);
            this.checkedListCharacters.TabIndex = 14;
            this.checkedListCharacters.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListCharacters_ItemCheck);
            // 
            // lblPlayersPath
            // 
            this.lblPlayersPath.AutoSize = true;
            this.lblPlayersPath.Location = new System.Drawing.Point(318, 40);
            this.lblPlayersPath.Name = "lblPlayersPath";
            this.lblPlayersPath.Size = new System.Drawing.Size(65, 13);
            this.lblPlayersPath.TabIndex = 15;
            this.lblPlayersPath.Text = "Players path";
            // 
            // lblCharacterPath
            // 
            this.lblCharacterPath.AutoSize = true;
            this.lblCharacterPath.Location = new System.Drawing.Point(318, 66);
            this.lblCharacterPath.Name = "lblCharacterPath";
            this.lblCharacterPath.Size = new System.Drawing.Size(77, 13);
            this.lblCharacterPath.TabIndex = 16;
            this.lblCharacterPath.Text = "Character path";
            // 
            // lblDumpsPath
            // 
            this.lblDumpsPath.AutoSize = true;
            this.lblDumpsPath.Location = new System.Drawing.Point(318, 92);
            this.lblDumpsPath.Name = "lblDumpsPath";
            this.lblDumpsPath.Size = new System.Drawing.Size(64, 13);
            this.lblDumpsPath.TabIndex = 17;
            this.lblDumpsPath.Text = "Dumps path";
            // 
            // lblLogsPath
            // 
            this.lblLogsPath.AutoSize = true;
            this.lblLogsPath.Location = new System.Drawing.Point(318, 118);
            this.lblLogsPath.Name = "lblLogsPath";
            this.lblLogsPath.Size = new System.Drawing.Size(54, 13);
            this.lblLogsPath.TabIndex = 18;
            this.lblLogsPath.Text = "Logs path";
            // 
            // lblEventLogPath
            // 
            this.lblEventLogPath.AutoSize = true;
            this.lblEventLogPath.Location = new System.Drawing.Point(318, 144);
            this.lblEventLogPath.Name = "lblEventLogPath";
            this.lblEventLogPath.Size = new System.Drawing.Size(79, 13);
            this.lblEventLogPath.TabIndex = 19;
            this.lblEventLogPath.Text = "Newest _event";
            // 
            // lblSkillsLogPath
            // 
            this.lblSkillsLogPath.AutoSize = true;
            this.lblSkillsLogPath.Location = new System.Drawing.Point(318, 170);
            this.lblSkillsLogPath.Name = "lblSkillsLogPath";
            this.lblSkillsLogPath.Size = new System.Drawing.Size(74, 13);
            this.lblSkillsLogPath.TabIndex = 20;
            this.lblSkillsLogPath.Text = "Newest _skills";
            // 
            // txtCharacterPath
            // 
            this.txtCharacterPath.Location = new System.Drawing.Point(405, 63);
            this.txtCharacterPath.Name = "txtCharacterPath";
            this.txtCharacterPath.ReadOnly = true;
            this.txtCharacterPath.Size = new System.Drawing.Size(377, 20);
            this.txtCharacterPath.TabIndex = 21;
            // 
            // txtDumpsPath
            // 
            this.txtDumpsPath.Location = new System.Drawing.Point(405, 89);
            this.txtDumpsPath.Name = "txtDumpsPath";
            this.txtDumpsPath.ReadOnly = true;
            this.txtDumpsPath.Size = new System.Drawing.Size(377, 20);
            this.txtDumpsPath.TabIndex = 22;
            // 
            // txtLogsPath
            // 
            this.txtLogsPath.Location = new System.Drawing.Point(405, 115);
            this.txtLogsPath.Name = "txtLogsPath";
            this.txtLogsPath.ReadOnly = true;
            this.txtLogsPath.Size = new System.Drawing.Size(377, 20);
            this.txtLogsPath.TabIndex = 23;
            // 
            // txtEventLogPath
            // 
            this.txtEventLogPath.Location = new System.Drawing.Point(405, 141);
            this.txtEventLogPath.Name = "txtEventLogPath";
            this.txtEventLogPath.ReadOnly = true;
            this.txtEventLogPath.Size = new System.Drawing.Size(377, 20);
            this.txtEventLogPath.TabIndex = 24;
            // 
            // txtSkillsLogPath
            // 
            this.txtSkillsLogPath.Location = new System.Drawing.Point(405, 167);
            this.txtSkillsLogPath.Name = "txtSkillsLogPath";
            this.txtSkillsLogPath.ReadOnly = true;
            this.txtSkillsLogPath.Size = new System.Drawing.Size(377, 20);
            this.txtSkillsLogPath.TabIndex = 25;
            // 
            // lblSkillDumpPath
            // 
            this.lblSkillDumpPath.AutoSize = true;
            this.lblSkillDumpPath.Location = new System.Drawing.Point(318, 196);
            this.lblSkillDumpPath.Name = "lblSkillDumpPath";
            this.lblSkillDumpPath.Size = new System.Drawing.Size(72, 13);
            this.lblSkillDumpPath.TabIndex = 26;
            this.lblSkillDumpPath.Text = "Newest dump";
            // 
            // txtSkillDumpPath
            // 
            this.txtSkillDumpPath.Location = new System.Drawing.Point(405, 193);
            this.txtSkillDumpPath.Name = "txtSkillDumpPath";
            this.txtSkillDumpPath.ReadOnly = true;
            this.txtSkillDumpPath.Size = new System.Drawing.Size(377, 20);
            this.txtSkillDumpPath.TabIndex = 27;
            // 
            // lblCharacterStatus
            // 
            this.lblCharacterStatus.AutoSize = true;
            this.lblCharacterStatus.Location = new System.Drawing.Point(73, 168);
            this.lblCharacterStatus.Name = "lblCharacterStatus";
            this.lblCharacterStatus.Size = new System.Drawing.Size(77, 13);
            this.lblCharacterStatus.TabIndex = 28;
            this.lblCharacterStatus.Text = "No characters.";
            // 
            // lblLogStatus
            // 
            this.lblLogStatus.AutoSize = true;
            this.lblLogStatus.Location = new System.Drawing.Point(402, 220);
            this.lblLogStatus.Name = "lblLogStatus";
            this.lblLogStatus.Size = new System.Drawing.Size(61, 13);
            this.lblLogStatus.TabIndex = 29;
            this.lblLogStatus.Text = "Logs status";
            // 
            // lblTrackedSkills
            // 
            this.lblTrackedSkills.AutoSize = true;
            this.lblTrackedSkills.Location = new System.Drawing.Point(9, 14);
            this.lblTrackedSkills.Name = "lblTrackedSkills";
            this.lblTrackedSkills.Size = new System.Drawing.Size(72, 13);
            this.lblTrackedSkills.TabIndex = 31;
            this.lblTrackedSkills.Text = "Tracked skills";
            // 
            // checkedListSkills
            // 
            this.checkedListSkills.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.checkedListSkills.CheckOnClick = true;
            this.checkedListSkills.FormattingEnabled = true;
            this.checkedListSkills.Location = new System.Drawing.Point(79, 38);
            this.checkedListSkills.Name = "checkedListSkills";
            this.checkedListSkills.Size = new System.Drawing.Size(224, 259);
            this.checkedListSkills.TabIndex = 32;
            this.checkedListSkills.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListSkills_ItemCheck);
            // 
            // btnCheckAllSkills
            // 
            this.btnCheckAllSkills.Location = new System.Drawing.Point(79, 9);
            this.btnCheckAllSkills.Name = "btnCheckAllSkills";
            this.btnCheckAllSkills.Size = new System.Drawing.Size(75, 23);
            this.btnCheckAllSkills.TabIndex = 33;
            this.btnCheckAllSkills.Text = "Check all";
            this.btnCheckAllSkills.UseVisualStyleBackColor = true;
            this.btnCheckAllSkills.Click += new System.EventHandler(this.btnCheckAllSkills_Click);
            // 
            // btnUncheckAllSkills
            // 
            this.btnUncheckAllSkills.Location = new System.Drawing.Point(160, 9);
            this.btnUncheckAllSkills.Name = "btnUncheckAllSkills";
            this.btnUncheckAllSkills.Size = new System.Drawing.Size(87, 23);
            this.btnUncheckAllSkills.TabIndex = 34;
            this.btnUncheckAllSkills.Text = "Uncheck all";
            this.btnUncheckAllSkills.UseVisualStyleBackColor = true;
            this.btnUncheckAllSkills.Click += new System.EventHandler(this.btnUncheckAllSkills_Click);
            // 
            // tcSettings
            // 
            this.tcSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tcSettings.Controls.Add(this.tabUser);
            this.tcSettings.Controls.Add(this.tabWurmPaths);
            this.tcSettings.Controls.Add(this.tabSkillsTracker);
            this.tcSettings.Location = new System.Drawing.Point(1, 2);
            this.tcSettings.Name = "tcSettings";
            this.tcSettings.SelectedIndex = 0;
            this.tcSettings.Size = new System.Drawing.Size(942, 358);
            this.tcSettings.TabIndex = 35;
            // 
            // tabUser
            // 
            this.tabUser.Controls.Add(this.btnSelectAvatar);
            this.tabUser.Controls.Add(this.lblAuthor);
            this.tabUser.Controls.Add(this.txtAuthor);
            this.tabUser.Controls.Add(this.lblEmail);
            this.tabUser.Controls.Add(this.txtEmail);
            this.tabUser.Controls.Add(this.lblPassword);
            this.tabUser.Controls.Add(this.txtPassword);
            this.tabUser.Controls.Add(this.picAvatar);
            this.tabUser.Controls.Add(this.btnVerify);
            this.tabUser.Location = new System.Drawing.Point(4, 22);
            this.tabUser.Name = "tabUser";
            this.tabUser.Padding = new System.Windows.Forms.Padding(3);
            this.tabUser.Size = new System.Drawing.Size(934, 332);
            this.tabUser.TabIndex = 0;
            this.tabUser.Text = "User";
            this.tabUser.UseVisualStyleBackColor = true;
            // 
            // tabWurmPaths
            // 
            this.tabWurmPaths.Controls.Add(this.lblWurmPath);
            this.tabWurmPaths.Controls.Add(this.txtWurmPath);
            this.tabWurmPaths.Controls.Add(this.lblLogStatus);
            this.tabWurmPaths.Controls.Add(this.txtPlayersPath);
            this.tabWurmPaths.Controls.Add(this.lblCharacterStatus);
            this.tabWurmPaths.Controls.Add(this.btnBrowseWurmPath);
            this.tabWurmPaths.Controls.Add(this.txtSkillDumpPath);
            this.tabWurmPaths.Controls.Add(this.lblCharacters);
            this.tabWurmPaths.Controls.Add(this.lblSkillDumpPath);
            this.tabWurmPaths.Controls.Add(this.checkedListCharacters);
            this.tabWurmPaths.Controls.Add(this.txtSkillsLogPath);
            this.tabWurmPaths.Controls.Add(this.lblPlayersPath);
            this.tabWurmPaths.Controls.Add(this.txtEventLogPath);
            this.tabWurmPaths.Controls.Add(this.lblCharacterPath);
            this.tabWurmPaths.Controls.Add(this.txtLogsPath);
            this.tabWurmPaths.Controls.Add(this.lblDumpsPath);
            this.tabWurmPaths.Controls.Add(this.txtDumpsPath);
            this.tabWurmPaths.Controls.Add(this.lblLogsPath);
            this.tabWurmPaths.Controls.Add(this.txtCharacterPath);
            this.tabWurmPaths.Controls.Add(this.lblEventLogPath);
            this.tabWurmPaths.Controls.Add(this.lblSkillsLogPath);
            this.tabWurmPaths.Location = new System.Drawing.Point(4, 22);
            this.tabWurmPaths.Name = "tabWurmPaths";
            this.tabWurmPaths.Padding = new System.Windows.Forms.Padding(3);
            this.tabWurmPaths.Size = new System.Drawing.Size(934, 332);
            this.tabWurmPaths.TabIndex = 1;
            this.tabWurmPaths.Text = "Wurm Paths";
            this.tabWurmPaths.UseVisualStyleBackColor = true;
            // 
            // tabSkillsTracker
            // 
            this.tabSkillsTracker.Controls.Add(this.lblSkillDumpStatus);
            this.tabSkillsTracker.Controls.Add(this.checkedListSkills);
            this.tabSkillsTracker.Controls.Add(this.btnUncheckAllSkills);
            this.tabSkillsTracker.Controls.Add(this.lblTrackedSkills);
            this.tabSkillsTracker.Controls.Add(this.btnCheckAllSkills);
            this.tabSkillsTracker.Location = new System.Drawing.Point(4, 22);
            this.tabSkillsTracker.Name = "tabSkillsTracker";
            this.tabSkillsTracker.Padding = new System.Windows.Forms.Padding(3);
            this.tabSkillsTracker.Size = new System.Drawing.Size(934, 332);
            this.tabSkillsTracker.TabIndex = 2;
            this.tabSkillsTracker.Text = "Skills Tracker";
            this.tabSkillsTracker.UseVisualStyleBackColor = true;
            // 
            // bsSettings
            // 
            this.bsSettings.DataSource = typeof(WOMapper.Settings);
            // 
            // lblSkillDumpStatus
            // 
            this.lblSkillDumpStatus.AutoSize = true;
            this.lblSkillDumpStatus.Location = new System.Drawing.Point(76, 300);
            this.lblSkillDumpStatus.Name = "lblSkillDumpStatus";
            this.lblSkillDumpStatus.Size = new System.Drawing.Size(86, 13);
            this.lblSkillDumpStatus.TabIndex = 35;
            this.lblSkillDumpStatus.Text = "Skill dump status";
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(944, 393);
            this.Controls.Add(this.tcSettings);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.txtDefaultCharacter);
            this.Name = "frmSettings";
            this.Text = "frmSettings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSettings_FormClosing);
            this.Load += new System.EventHandler(this.frmSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picAvatar)).EndInit();
            this.tcSettings.ResumeLayout(false);
            this.tabUser.ResumeLayout(false);
            this.tabUser.PerformLayout();
            this.tabWurmPaths.ResumeLayout(false);
            this.tabWurmPaths.PerformLayout();
            this.tabSkillsTracker.ResumeLayout(false);
            this.tabSkillsTracker.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsSettings)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.BindingSource bsSettings;
        private System.Windows.Forms.TextBox txtDefaultCharacter;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.TextBox txtWurmPath;
        private System.Windows.Forms.TextBox txtPlayersPath;
        private System.Windows.Forms.Label lblAuthor;
        private System.Windows.Forms.TextBox txtAuthor;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Label lblWurmPath;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.PictureBox picAvatar;
        private System.Windows.Forms.Button btnSelectAvatar;
        private System.Windows.Forms.Button btnVerify;
        private System.Windows.Forms.Button btnBrowseWurmPath;
        private System.Windows.Forms.Label lblCharacters;
        private System.Windows.Forms.CheckedListBox checkedListCharacters;
        private System.Windows.Forms.Label lblPlayersPath;
        private System.Windows.Forms.Label lblCharacterPath;
        private System.Windows.Forms.Label lblDumpsPath;
        private System.Windows.Forms.Label lblLogsPath;
        private System.Windows.Forms.Label lblEventLogPath;
        private System.Windows.Forms.Label lblSkillsLogPath;
        private System.Windows.Forms.TextBox txtCharacterPath;
        private System.Windows.Forms.TextBox txtDumpsPath;
        private System.Windows.Forms.TextBox txtLogsPath;
        private System.Windows.Forms.TextBox txtEventLogPath;
        private System.Windows.Forms.TextBox txtSkillsLogPath;
        private System.Windows.Forms.Label lblSkillDumpPath;
        private System.Windows.Forms.TextBox txtSkillDumpPath;
        private System.Windows.Forms.Label lblCharacterStatus;
        private System.Windows.Forms.Label lblLogStatus;
        private System.Windows.Forms.Label lblTrackedSkills;
        private System.Windows.Forms.CheckedListBox checkedListSkills;
        private System.Windows.Forms.Button btnCheckAllSkills;
        private System.Windows.Forms.Button btnUncheckAllSkills;
        private System.Windows.Forms.TabControl tcSettings;
        private System.Windows.Forms.TabPage tabUser;
        private System.Windows.Forms.TabPage tabWurmPaths;
        private System.Windows.Forms.TabPage tabSkillsTracker;
        private System.Windows.Forms.Label lblSkillDumpStatus;
    }
}
