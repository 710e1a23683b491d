namespace WOMapper
{
    partial class frmMap
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.MenuStrip mnuMainStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuMap;
        private System.Windows.Forms.ToolStripMenuItem mnuMapManager;
        private System.Windows.Forms.ToolStripMenuItem mnuSettings;
        private System.Windows.Forms.ToolStripMenuItem mnuAnnotations;
        private System.Windows.Forms.ToolStripMenuItem mnuManageAnnotations;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mnuAddAnnotation;
        private System.Windows.Forms.ToolStripMenuItem mnuAddDeed;
        private System.Windows.Forms.ToolStripMenuItem mnuAddRuin;
        private System.Windows.Forms.ToolStripMenuItem mnuAddMission;
        private System.Windows.Forms.ToolStripMenuItem mnuAddTower;
        private System.Windows.Forms.ToolStripMenuItem mnuAddVein;
        private System.Windows.Forms.ToolStripMenuItem mnuAddMisc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnuImportAnnotations;
        private System.Windows.Forms.ToolStripMenuItem mnuExportAnnotations;
        private System.Windows.Forms.ToolStripMenuItem mnuCave;
        private System.Windows.Forms.ToolStripMenuItem mnuToggleCaveMode;
        private System.Windows.Forms.ToolStripMenuItem mnuSelectCaveTile;
        private System.Windows.Forms.ToolStripMenuItem mnuToggleCaveTransparency;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem miAddDeed;
        private System.Windows.Forms.ToolStripMenuItem miAddRuin;
        private System.Windows.Forms.ToolStripMenuItem miAddMission;
        private System.Windows.Forms.ToolStripMenuItem miAddTower;
        private System.Windows.Forms.ToolStripMenuItem miAddVein;
        private System.Windows.Forms.StatusStrip stripStatusMain;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Panel panelSprite;
        private System.Windows.Forms.Label lblSpriteCoord;
        private System.Windows.Forms.TextBox txtSpriteLabel;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnSpriteDelete;
        private System.Windows.Forms.CheckBox chkTowers;
        private System.Windows.Forms.CheckBox chkMission;
        private System.Windows.Forms.CheckBox chkRuins;
        private System.Windows.Forms.CheckBox chkDeeds;
        private System.Windows.Forms.CheckBox chkVeins;
        private System.Windows.Forms.CheckBox chkLabels;
        private System.Windows.Forms.TextBox txtNearbySprites;
        private System.Windows.Forms.TextBox txtSpriteComments;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSpriteY;
        private System.Windows.Forms.TextBox txtSpriteX;
        private System.Windows.Forms.DateTimePicker dtExportFrom;
        private System.Windows.Forms.ToolStripMenuItem miAddMisc;
        private System.Windows.Forms.CheckBox chkMisc;
        private System.Windows.Forms.ComboBox cmbType;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem miSettings;
        private System.Windows.Forms.ToolStripSplitButton mnuUnmatchedDeeds;
        private System.Windows.Forms.CheckBox chkShowInCave;
        private System.Windows.Forms.CheckBox chkShowOnSurface;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem miMaps;
        private System.Windows.Forms.ToolStripMenuItem miManageAnnotations;
        private System.Windows.Forms.Panel panelToolHost;
        private System.Windows.Forms.Panel panelToolHostContent;
        private System.Windows.Forms.Panel panelToolHostHeader;
        private System.Windows.Forms.Button btnCloseToolHost;
        private System.Windows.Forms.Label lblToolHostTitle;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuAbout;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuStayOnTop;
        private System.Windows.Forms.ToolStripMenuItem mnuShowToolHost;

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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(frmMap));
            this.mnuMainStrip = new System.Windows.Forms.MenuStrip();
            this.mnuMap = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMapManager = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAnnotations = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuManageAnnotations = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAddAnnotation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddDeed = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddRuin = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddMission = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddTower = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddVein = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAddMisc = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuImportAnnotations = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportAnnotations = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuToggleCaveMode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSelectCaveTile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuToggleCaveTransparency = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStayOnTop = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miAddDeed = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddRuin = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddMission = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddTower = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddVein = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddMisc = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miMaps = new System.Windows.Forms.ToolStripMenuItem();
            this.miManageAnnotations = new System.Windows.Forms.ToolStripMenuItem();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.stripStatusMain = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.mnuUnmatchedDeeds = new System.Windows.Forms.ToolStripSplitButton();
            this.panelSprite = new System.Windows.Forms.Panel();

            // Sprite panel controls
            this.chkShowInCave = new System.Windows.Forms.CheckBox();
            this.chkShowOnSurface = new System.Windows.Forms.CheckBox();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSpriteY = new System.Windows.Forms.TextBox();
            this.txtSpriteX = new System.Windows.Forms.TextBox();
            this.txtSpriteComments = new System.Windows.Forms.TextBox();
            this.btnSpriteDelete = new System.Windows.Forms.Button();
            this.txtSpriteLabel = new System.Windows.Forms.TextBox();
            this.lblSpriteCoord = new System.Windows.Forms.Label();

            // Map panel controls
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dtExportFrom = new System.Windows.Forms.DateTimePicker();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkMisc = new System.Windows.Forms.CheckBox();
            this.chkMission = new System.Windows.Forms.CheckBox();
            this.chkDeeds = new System.Windows.Forms.CheckBox();
            this.chkRuins = new System.Windows.Forms.CheckBox();
            this.chkLabels = new System.Windows.Forms.CheckBox();
            this.chkTowers = new System.Windows.Forms.CheckBox();
            this.chkVeins = new System.Windows.Forms.CheckBox();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtNearbySprites = new System.Windows.Forms.TextBox();
            this.panelToolHost = new System.Windows.Forms.Panel();
            this.panelToolHostContent = new System.Windows.Forms.Panel();
            this.panelToolHostHeader = new System.Windows.Forms.Panel();
            this.btnCloseToolHost = new System.Windows.Forms.Button();
            this.lblToolHostTitle = new System.Windows.Forms.Label();
            this.mnuShowToolHost = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMainStrip.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.stripStatusMain.SuspendLayout();
            this.panelSprite.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelToolHost.SuspendLayout();
            this.panelToolHostHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();

            // mnuMainStrip
            this.mnuMainStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuMap, this.mnuAnnotations, this.mnuCave, this.mnuView, this.mnuHelp});
            this.mnuMainStrip.Location = new System.Drawing.Point(0, 0);
            this.mnuMainStrip.Name = "mnuMainStrip";
            this.mnuMainStrip.Size = new System.Drawing.Size(1125, 24);
            this.mnuMainStrip.TabIndex = 6;
            this.mnuMainStrip.Text = "menuStrip1";

            // mnuMap
            this.mnuMap.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuMapManager, this.mnuSettings});
            this.mnuMap.Name = "mnuMap";
            this.mnuMap.Size = new System.Drawing.Size(46, 20);
            this.mnuMap.Text = "Main";
            // mnuMapManager
            this.mnuMapManager.Name = "mnuMapManager";
            this.mnuMapManager.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M;
            this.mnuMapManager.Size = new System.Drawing.Size(193, 22);
            this.mnuMapManager.Text = "Map manager";
            this.mnuMapManager.Click += this.mnuMapManager_Click;

            // mnuSettings
            this.mnuSettings.Name = "mnuSettings";
            this.mnuSettings.Size = new System.Drawing.Size(193, 22);
            this.mnuSettings.Text = "Settings";
            this.mnuSettings.Click += this.mnuSettings_Click;


            // mnuAnnotations
            this.mnuAnnotations.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuManageAnnotations, this.toolStripSeparator3, this.mnuAddAnnotation, this.toolStripSeparator4, this.mnuImportAnnotations, this.mnuExportAnnotations});
            this.mnuAnnotations.Name = "mnuAnnotations";
            this.mnuAnnotations.Size = new System.Drawing.Size(84, 20);
            this.mnuAnnotations.Text = "Annotations";
            // mnuManageAnnotations
            this.mnuManageAnnotations.Name = "mnuManageAnnotations";
            this.mnuManageAnnotations.Size = new System.Drawing.Size(192, 22);
            this.mnuManageAnnotations.Text = "Manage annotations";
            this.mnuManageAnnotations.Click += this.mnuManageAnnotations_Click;
            // toolStripSeparator3
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(189, 6);
            // mnuAddAnnotation
            this.mnuAddAnnotation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuAddDeed, this.mnuAddRuin, this.mnuAddMission, this.mnuAddTower, this.mnuAddVein, this.mnuAddMisc});
            this.mnuAddAnnotation.Name = "mnuAddAnnotation";
            this.mnuAddAnnotation.Size = new System.Drawing.Size(192, 22);
            this.mnuAddAnnotation.Text = "Add annotation";
            // various add menu items (mnuAddDeed, etc.)
            this.mnuAddDeed.Name = "mnuAddDeed";
            this.mnuAddDeed.Size = new System.Drawing.Size(146, 22);
            this.mnuAddDeed.Text = "Deed";
            this.mnuAddDeed.Click += this.mnuAddDeed_Click;
            this.mnuAddRuin.Name = "mnuAddRuin";
            this.mnuAddRuin.Size = new System.Drawing.Size(146, 22);
            this.mnuAddRuin.Text = "Ruin";
            this.mnuAddRuin.Click += this.mnuAddRuin_Click;
            this.mnuAddMission.Name = "mnuAddMission";
            this.mnuAddMission.Size = new System.Drawing.Size(146, 22);
            this.mnuAddMission.Text = "Mission thing";
            this.mnuAddMission.Click += this.mnuAddMission_Click;
            this.mnuAddTower.Name = "mnuAddTower";
            this.mnuAddTower.Size = new System.Drawing.Size(146, 22);
            this.mnuAddTower.Text = "Guard tower";
            this.mnuAddTower.Click += this.mnuAddTower_Click;
            this.mnuAddVein.Name = "mnuAddVein";
            this.mnuAddVein.Size = new System.Drawing.Size(146, 22);
            this.mnuAddVein.Text = "Vein";
            this.mnuAddVein.Click += this.mnuAddVein_Click;
            this.mnuAddMisc.Name = "mnuAddMisc";
            this.mnuAddMisc.Size = new System.Drawing.Size(146, 22);
            this.mnuAddMisc.Text = "Misc";
            this.mnuAddMisc.Click += this.mnuAddMisc_Click;

            // toolStripSeparator4
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(189, 6);
            // mnuImportAnnotations
            this.mnuImportAnnotations.Name = "mnuImportAnnotations";
            this.mnuImportAnnotations.Size = new System.Drawing.Size(192, 22);
            this.mnuImportAnnotations.Text = "Import from clipboard";
            this.mnuImportAnnotations.Click += this.mnuImportAnnotations_Click;
            // mnuExportAnnotations
            this.mnuExportAnnotations.Name = "mnuExportAnnotations";
            this.mnuExportAnnotations.Size = new System.Drawing.Size(192, 22);
            this.mnuExportAnnotations.Text = "Export to clipboard";
            this.mnuExportAnnotations.Click += this.mnuExportAnnotations_Click;
            // Cave menu
            this.mnuCave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuToggleCaveMode, this.mnuSelectCaveTile, this.mnuToggleCaveTransparency});
            this.mnuCave.Name = "mnuCave";
            this.mnuCave.Size = new System.Drawing.Size(45, 20);
            this.mnuCave.Text = "Cave";
            // mnuToggleCaveMode
            this.mnuToggleCaveMode.Name = "mnuToggleCaveMode";
            this.mnuToggleCaveMode.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.mnuToggleCaveMode.Size = new System.Drawing.Size(200, 22);
            this.mnuToggleCaveMode.Text = "Toggle cave mode";
            this.mnuToggleCaveMode.Click += this.mnuToggleCaveMode_Click;
            // mnuSelectCaveTile
            this.mnuSelectCaveTile.Name = "mnuSelectCaveTile";
            this.mnuSelectCaveTile.ShortcutKeyDisplayString = "T";
            this.mnuSelectCaveTile.Size = new System.Drawing.Size(200, 22);
            this.mnuSelectCaveTile.Text = "Select cave tile";
            this.mnuSelectCaveTile.Click += this.mnuSelectCaveTile_Click;
            // mnuToggleCaveTransparency
            this.mnuToggleCaveTransparency.Name = "mnuToggleCaveTransparency";
            this.mnuToggleCaveTransparency.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.mnuToggleCaveTransparency.Size = new System.Drawing.Size(200, 22);
            this.mnuToggleCaveTransparency.Text = "Toggle transparency";
            this.mnuToggleCaveTransparency.Click += this.mnuToggleCaveTransparency_Click;

            // mnuView
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuStayOnTop, this.mnuShowToolHost});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new System.Drawing.Size(44, 20);
            this.mnuView.Text = "View";
            // mnuStayOnTop
            this.mnuStayOnTop.Name = "mnuStayOnTop";
            this.mnuStayOnTop.Size = new System.Drawing.Size(180, 22);
            this.mnuStayOnTop.Text = "Stay on top";
            this.mnuStayOnTop.Click += this.mnuStayOnTop_Click;

            // mnuHelp
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(44, 20);
            this.mnuHelp.Text = "Help";
            // mnuAbout
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Size = new System.Drawing.Size(107, 22);
            this.mnuAbout.Text = "About";
            this.mnuAbout.Click += this.mnuAbout_Click;

            // contextMenuStrip1
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.miAddDeed, this.miAddRuin, this.miAddMission, this.miAddTower, this.miAddVein, this.miAddMisc,
                this.toolStripSeparator1, this.miSettings, this.toolStripSeparator2, this.miMaps, this.miManageAnnotations});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(184, 214);

            // (1) miAddDeed
            this.miAddDeed.Name = "miAddDeed";
            this.miAddDeed.Size = new System.Drawing.Size(183, 22);
            this.miAddDeed.Text = "Deed";
            this.miAddDeed.Click += this.miAdd_Click;
            // (2) miAddRuin
            this.miAddRuin.Name = "miAddRuin";
            this.miAddRuin.Size = new System.Drawing.Size(183, 22);
            this.miAddRuin.Text = "Ruin";
            this.miAddRuin.Click += this.miAddRuin_Click;
            // (3) miAddMission
            this.miAddMission.Name = "miAddMission";
            this.miAddMission.Size = new System.Drawing.Size(183, 22);
            this.miAddMission.Text = "Mission thing";
            this.miAddMission.Click += this.miAddMission_Click;
            // (4) miAddTower
            this.miAddTower.Name = "miAddTower";
            this.miAddTower.Size = new System.Drawing.Size(183, 22);
            this.miAddTower.Text = "Guard tower";
            this.miAddTower.Click += this.miAddTower_Click;
            // (5) miAddVein
            this.miAddVein.Name = "miAddVein";
            this.miAddVein.Size = new System.Drawing.Size(183, 22);
            this.miAddVein.Text = "Vein";
            this.miAddVein.Click += this.miAddVein_Click;
            // (6) miAddMisc
            this.miAddMisc.Name = "miAddMisc";
            this.miAddMisc.Size = new System.Drawing.Size(183, 22);
            this.miAddMisc.Text = "Misc";
            this.miAddMisc.Click += this.miAddMisc_Click;
            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(180, 6);
            // miSettings
            this.miSettings.Name = "miSettings";
            this.miSettings.Size = new System.Drawing.Size(183, 22);
            this.miSettings.Text = "Settings";
            this.miSettings.Click += this.miSettings_Click;
            // toolStripSeparator2
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(180, 6);
            // miMaps
            this.miMaps.Name = "miMaps";
            this.miMaps.Size = new System.Drawing.Size(183, 22);
            this.miMaps.Text = "Map manager";
            this.miMaps.Click += this.miMaps_Click;
            // miManageAnnotations
            this.miManageAnnotations.Name = "miManageAnnotations";
            this.miManageAnnotations.Size = new System.Drawing.Size(183, 22);
            this.miManageAnnotations.Text = "Manage annotations";
            this.miManageAnnotations.Click += this.miManageAnnotations_Click;

            // pictureBox1
            this.pictureBox1.ContextMenuStrip = this.contextMenuStrip1;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(1125, 652);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += this.pictureBox1_Paint;
            this.pictureBox1.MouseDown += this.pictureBox1_MouseDown;
            this.pictureBox1.MouseMove += this.pictureBox1_MouseMove;
            this.pictureBox1.MouseUp += this.pictureBox1_MouseUp;

            // stripStatusMain
            this.stripStatusMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripStatusLabel1, this.mnuUnmatchedDeeds});
            this.stripStatusMain.Location = new System.Drawing.Point(0, 630);
            this.stripStatusMain.Name = "stripStatusMain";
            this.stripStatusMain.Size = new System.Drawing.Size(1125, 22);
            this.stripStatusMain.TabIndex = 2;
            // status label
            this.toolStripStatusLabel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            this.mnuUnmatchedDeeds.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.mnuUnmatchedDeeds.Enabled = false;
            this.mnuUnmatchedDeeds.Name = "mnuUnmatchedDeeds";
            this.mnuUnmatchedDeeds.Size = new System.Drawing.Size(136, 20);
            this.mnuUnmatchedDeeds.Text = "Unmatched deeds (0)";
            this.mnuUnmatchedDeeds.ButtonClick += this.mnuUnmatchedDeeds_ButtonClick;

            // panelSprite
            this.panelSprite.BackColor = System.Drawing.SystemColors.Control;
            this.panelSprite.Controls.Add(this.chkShowInCave);
            this.panelSprite.Controls.Add(this.chkShowOnSurface);
            this.panelSprite.Controls.Add(this.cmbType);
            this.panelSprite.Controls.Add(this.label4);
            this.panelSprite.Controls.Add(this.label3);
            this.panelSprite.Controls.Add(this.txtSpriteY);
            this.panelSprite.Controls.Add(this.txtSpriteX);
            this.panelSprite.Controls.Add(this.txtSpriteComments);
            this.panelSprite.Controls.Add(this.btnSpriteDelete);
            this.panelSprite.Controls.Add(this.txtSpriteLabel);
            this.panelSprite.Controls.Add(this.lblSpriteCoord);
            this.panelSprite.Location = new System.Drawing.Point(358, 268);
            this.panelSprite.Name = "panelSprite";
            this.panelSprite.Size = new System.Drawing.Size(243, 285);
            this.panelSprite.TabIndex = 3;
            this.panelSprite.Visible = false;

            // chkShowInCave
            this.chkShowInCave.AutoSize = true;
            this.chkShowInCave.Location = new System.Drawing.Point(140, 207);
            this.chkShowInCave.Name = "chkShowInCave";
            this.chkShowInCave.Size = new System.Drawing.Size(91, 17);
            this.chkShowInCave.TabIndex = 17;
            this.chkShowInCave.Text = "Show in cave";
            this.chkShowInCave.UseVisualStyleBackColor = true;
            this.chkShowInCave.CheckedChanged += this.ChkShowInCave_CheckedChanged;
            // chkShowOnSurface
            this.chkShowOnSurface.AutoSize = true;
            this.chkShowOnSurface.Location = new System.Drawing.Point(9, 207);
            this.chkShowOnSurface.Name = "chkShowOnSurface";
            this.chkShowOnSurface.Size = new System.Drawing.Size(106, 17);
            this.chkShowOnSurface.TabIndex = 16;
            this.chkShowOnSurface.Text = "Show on surface";
            this.chkShowOnSurface.UseVisualStyleBackColor = true;
            this.chkShowOnSurface.CheckedChanged += this.ChkShowOnSurface_CheckedChanged;
            // cmbType
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new System.Drawing.Point(10, 230);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(121, 21);
            this.cmbType.TabIndex = 15;
            this.cmbType.SelectionChangeCommitted += this.cmbType_SelectionChangeCommitted;
            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(98, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "Y:";
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "X:";
            // txtSpriteY
            this.txtSpriteY.Location = new System.Drawing.Point(121, 21);
            this.txtSpriteY.Name = "txtSpriteY";
            this.txtSpriteY.Size = new System.Drawing.Size(64, 20);
            this.txtSpriteY.TabIndex = 6;
            this.txtSpriteY.TextChanged += this.txtSpriteY_TextChanged;
            // txtSpriteX
            this.txtSpriteX.Location = new System.Drawing.Point(28, 21);
            this.txtSpriteX.Name = "txtSpriteX";
            this.txtSpriteX.Size = new System.Drawing.Size(64, 20);
            this.txtSpriteX.TabIndex = 5;
            this.txtSpriteX.TextChanged += this.txtSpriteX_TextChanged;
            // txtSpriteComments
            this.txtSpriteComments.Location = new System.Drawing.Point(7, 73);
            this.txtSpriteComments.Multiline = true;
            this.txtSpriteComments.Name = "txtSpriteComments";
            this.txtSpriteComments.Size = new System.Drawing.Size(230, 128);
            this.txtSpriteComments.TabIndex = 4;
            this.txtSpriteComments.TextChanged += this.txtSpriteComments_TextChanged;
            // btnSpriteDelete
            this.btnSpriteDelete.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.btnSpriteDelete.Location = new System.Drawing.Point(162, 228);
            this.btnSpriteDelete.Name = "btnSpriteDelete";
            this.btnSpriteDelete.Size = new System.Drawing.Size(75, 23);
            this.btnSpriteDelete.TabIndex = 2;
            this.btnSpriteDelete.Text = "DELETE";
            this.btnSpriteDelete.UseVisualStyleBackColor = true;
            this.btnSpriteDelete.Click += this.btnSpriteDelete_Click;
            // txtSpriteLabel
            this.txtSpriteLabel.Location = new System.Drawing.Point(7, 47);
            this.txtSpriteLabel.Name = "txtSpriteLabel";
            this.txtSpriteLabel.Size = new System.Drawing.Size(230, 20);
            this.txtSpriteLabel.TabIndex = 1;
            this.txtSpriteLabel.TextChanged += this.txtSpriteLabel_TextChanged;
            // lblSpriteCoord
            this.lblSpriteCoord.AutoSize = true;
            this.lblSpriteCoord.Location = new System.Drawing.Point(4, 4);
            this.lblSpriteCoord.Name = "lblSpriteCoord";
            this.lblSpriteCoord.Size = new System.Drawing.Size(72, 13);
            this.lblSpriteCoord.TabIndex = 0;
            this.lblSpriteCoord.Text = "lblSpriteCoord";

            // panel1
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.txtSearch);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(358, 61);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(243, 201);
            this.panel1.TabIndex = 4;
            // groupBox2
            this.groupBox2.Controls.Add(this.dtExportFrom);
            this.groupBox2.Controls.Add(this.btnExport);
            this.groupBox2.Controls.Add(this.btnImport);
            this.groupBox2.Location = new System.Drawing.Point(7, 99);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(230, 97);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Transfer";
            // dtExportFrom
            this.dtExportFrom.Checked = false;
            this.dtExportFrom.CustomFormat = "dd.MM.yyyy";
            this.dtExportFrom.Location = new System.Drawing.Point(6, 19);
            this.dtExportFrom.Name = "dtExportFrom";
            this.dtExportFrom.Size = new System.Drawing.Size(200, 20);
            this.dtExportFrom.TabIndex = 13;
            // btnExport
            this.btnExport.Location = new System.Drawing.Point(6, 45);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += this.btnExport_Click;
            // btnImport
            this.btnImport.Location = new System.Drawing.Point(6, 69);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 23);
            this.btnImport.TabIndex = 3;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += this.btnImport_Click;
            // groupBox1
            this.groupBox1.Controls.Add(this.chkMisc);
            this.groupBox1.Controls.Add(this.chkMission);
            this.groupBox1.Controls.Add(this.chkDeeds);
            this.groupBox1.Controls.Add(this.chkRuins);
            this.groupBox1.Controls.Add(this.chkLabels);
            this.groupBox1.Controls.Add(this.chkTowers);
            this.groupBox1.Controls.Add(this.chkVeins);
            this.groupBox1.Location = new System.Drawing.Point(7, 32);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(230, 68);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filters";
            // chkMisc
            this.chkMisc.AutoSize = true;
            this.chkMisc.Checked = true;
            this.chkMisc.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMisc.Location = new System.Drawing.Point(71, 46);
            this.chkMisc.Name = "chkMisc";
            this.chkMisc.Size = new System.Drawing.Size(48, 17);
            this.chkMisc.TabIndex = 11;
            this.chkMisc.Text = "Misc";
            this.chkMisc.UseVisualStyleBackColor = true;
            this.chkMisc.CheckedChanged += this.chkMisc_CheckedChanged;
            // chkMission
            this.chkMission.AutoSize = true;
            this.chkMission.Checked = true;
            this.chkMission.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMission.Location = new System.Drawing.Point(12, 46);
            this.chkMission.Name = "chkMission";
            this.chkMission.Size = new System.Drawing.Size(61, 17);
            this.chkMission.TabIndex = 7;
            this.chkMission.Text = "Mission";
            this.chkMission.UseVisualStyleBackColor = true;
            this.chkMission.CheckedChanged += this.chkMission_CheckedChanged;
            // chkDeeds
            this.chkDeeds.AutoSize = true;
            this.chkDeeds.Checked = true;
            this.chkDeeds.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDeeds.Location = new System.Drawing.Point(12, 16);
            this.chkDeeds.Name = "chkDeeds";
            this.chkDeeds.Size = new System.Drawing.Size(57, 17);
            this.chkDeeds.TabIndex = 5;
            this.chkDeeds.Text = "Deeds";
            this.chkDeeds.UseVisualStyleBackColor = true;
            this.chkDeeds.CheckedChanged += this.chkDeeds_CheckedChanged;
            // chkRuins
            this.chkRuins.AutoSize = true;
            this.chkRuins.Checked = true;
            this.chkRuins.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRuins.Location = new System.Drawing.Point(12, 31);
            this.chkRuins.Name = "chkRuins";
            this.chkRuins.Size = new System.Drawing.Size(53, 17);
            this.chkRuins.TabIndex = 6;
            this.chkRuins.Text = "Ruins";
            this.chkRuins.UseVisualStyleBackColor = true;
            this.chkRuins.CheckedChanged += this.chkRuins_CheckedChanged;
            // chkLabels
            this.chkLabels.AutoSize = true;
            this.chkLabels.Checked = true;
            this.chkLabels.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLabels.Location = new System.Drawing.Point(167, 16);
            this.chkLabels.Name = "chkLabels";
            this.chkLabels.Size = new System.Drawing.Size(57, 17);
            this.chkLabels.TabIndex = 10;
            this.chkLabels.Text = "Labels";
            this.chkLabels.UseVisualStyleBackColor = true;
            this.chkLabels.CheckedChanged += this.chkLabels_CheckedChanged;
            // chkTowers
            this.chkTowers.AutoSize = true;
            this.chkTowers.Checked = true;
            this.chkTowers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTowers.Location = new System.Drawing.Point(71, 16);
            this.chkTowers.Name = "chkTowers";
            this.chkTowers.Size = new System.Drawing.Size(61, 17);
            this.chkTowers.TabIndex = 8;
            this.chkTowers.Text = "Towers";
            this.chkTowers.UseVisualStyleBackColor = true;
            this.chkTowers.CheckedChanged += this.chkTowers_CheckedChanged;
            // chkVeins
            this.chkVeins.AutoSize = true;
            this.chkVeins.Checked = true;
            this.chkVeins.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVeins.Location = new System.Drawing.Point(71, 31);
            this.chkVeins.Name = "chkVeins";
            this.chkVeins.Size = new System.Drawing.Size(52, 17);
            this.chkVeins.TabIndex = 9;
            this.chkVeins.Text = "Veins";
            this.chkVeins.UseVisualStyleBackColor = true;
            this.chkVeins.CheckedChanged += this.chkVeins_CheckedChanged;
            // txtSearch
            this.txtSearch.Location = new System.Drawing.Point(72, 6);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(165, 20);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.TextChanged += this.txtSearch_TextChanged;
            this.txtSearch.KeyPress += this.txtSearch_KeyPress;
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Search";

            // txtNearbySprites
            this.txtNearbySprites.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
            this.txtNearbySprites.Location = new System.Drawing.Point(695, 513);
            this.txtNearbySprites.Multiline = true;
            this.txtNearbySprites.Name = "txtNearbySprites";
            this.txtNearbySprites.Size = new System.Drawing.Size(430, 114);
            this.txtNearbySprites.TabIndex = 5;
            this.txtNearbySprites.Visible = false;

            // panelToolHost
            this.panelToolHost.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
            this.panelToolHost.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelToolHost.Controls.Add(this.panelToolHostContent);
            this.panelToolHost.Controls.Add(this.panelToolHostHeader);
            this.panelToolHost.Location = new System.Drawing.Point(5, 27);
            this.panelToolHost.Name = "panelToolHost";
            this.panelToolHost.Size = new System.Drawing.Size(241, 602);
            this.panelToolHost.TabIndex = 6;
            this.panelToolHost.Visible = false;

            // panelToolHostContent
            this.panelToolHostContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelToolHostContent.Location = new System.Drawing.Point(0, 32);
            this.panelToolHostContent.Name = "panelToolHostContent";
            this.panelToolHostContent.Size = new System.Drawing.Size(239, 568);
            this.panelToolHostContent.TabIndex = 1;

            // panelToolHostHeader
            this.panelToolHostHeader.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panelToolHostHeader.Controls.Add(this.btnCloseToolHost);
            this.panelToolHostHeader.Controls.Add(this.lblToolHostTitle);
            this.panelToolHostHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelToolHostHeader.Location = new System.Drawing.Point(0, 0);
            this.panelToolHostHeader.Name = "panelToolHostHeader";
            this.panelToolHostHeader.Size = new System.Drawing.Size(239, 32);
            this.panelToolHostHeader.TabIndex = 0;

            // btnCloseToolHost
            this.btnCloseToolHost.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.btnCloseToolHost.Location = new System.Drawing.Point(161, 4);
            this.btnCloseToolHost.Name = "btnCloseToolHost";
            this.btnCloseToolHost.Size = new System.Drawing.Size(75, 23);
            this.btnCloseToolHost.TabIndex = 1;
            this.btnCloseToolHost.Text = "Close";
            this.btnCloseToolHost.UseVisualStyleBackColor = true;
            this.btnCloseToolHost.Click += this.btnCloseToolHost_Click;

            // lblToolHostTitle
            this.lblToolHostTitle.AutoSize = true;
            this.lblToolHostTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblToolHostTitle.Location = new System.Drawing.Point(7, 8);
            this.lblToolHostTitle.Name = "lblToolHostTitle";
            this.lblToolHostTitle.Size = new System.Drawing.Size(68, 15);
            this.lblToolHostTitle.TabIndex = 0;
            this.lblToolHostTitle.Text = "Tool Host";
            // mnuShowToolHost
            this.mnuShowToolHost.Checked = true;
            this.mnuShowToolHost.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuShowToolHost.Name = "mnuShowToolHost";
            this.mnuShowToolHost.Size = new System.Drawing.Size(180, 22);
            this.mnuShowToolHost.Text = "Show tool host";
            this.mnuShowToolHost.Click += this.mnuShowToolHost_Click;

            // Form settings
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(1125, 652);
            this.Controls.Add(this.mnuMainStrip);
            this.Controls.Add(this.txtNearbySprites);
            this.Controls.Add(this.panelToolHost);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelSprite);
            this.Controls.Add(this.stripStatusMain);
            this.Controls.Add(this.pictureBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mnuMainStrip;
            this.Name = "frmMap";
            this.Text = "frmMap";
            this.FormClosing += this.frmMap_FormClosing;
            this.Load += this.frmMap_Load;
            this.KeyPress += this.frmMap_KeyPress;
            this.mnuMainStrip.ResumeLayout(false);
            this.mnuMainStrip.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.stripStatusMain.ResumeLayout(false);
            this.stripStatusMain.PerformLayout();
            this.panelSprite.ResumeLayout(false);
            this.panelSprite.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelToolHost.ResumeLayout(false);
            this.panelToolHostHeader.ResumeLayout(false);
            this.panelToolHostHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
