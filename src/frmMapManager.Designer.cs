using System;

namespace WOMapper
{
    partial class frmMapManager
    {
        private System.ComponentModel.IContainer? components = null!;
        private System.Windows.Forms.Label lblStatus = null!;
        private System.Windows.Forms.ListBox lstMaps = null!;
        private System.Windows.Forms.Button btnSelectMap = null!;
        private System.Windows.Forms.Button btnImportMap = null!;
        private System.Windows.Forms.Button btnDeleteMap = null!;
        private System.Windows.Forms.Button btnClose = null!;
        private System.Windows.Forms.Label lblCurrentMap = null!;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.lstMaps = new System.Windows.Forms.ListBox();
            this.btnSelectMap = new System.Windows.Forms.Button();
            this.btnImportMap = new System.Windows.Forms.Button();
            this.btnDeleteMap = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblCurrentMap = new System.Windows.Forms.Label();

            this.SuspendLayout();

            // lblStatus
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 15);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(82, 13);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Available Maps:";

            // lstMaps
            this.lstMaps.FormattingEnabled = true;
            this.lstMaps.Location = new System.Drawing.Point(12, 34);
            this.lstMaps.Name = "lstMaps";
            this.lstMaps.Size = new System.Drawing.Size(361, 173);
            this.lstMaps.TabIndex = 1;
            this.lstMaps.SelectedIndexChanged += new System.EventHandler(this.LstMaps_SelectedIndexChanged);

            // btnSelectMap
            this.btnSelectMap.Location = new System.Drawing.Point(12, 222);
            this.btnSelectMap.Name = "btnSelectMap";
            this.btnSelectMap.Size = new System.Drawing.Size(85, 25);
            this.btnSelectMap.TabIndex = 2;
            this.btnSelectMap.Text = "Select Map";
            this.btnSelectMap.UseVisualStyleBackColor = true;
            this.btnSelectMap.Click += new System.EventHandler(this.BtnSelectMap_Click);

            // btnImportMap
            this.btnImportMap.Location = new System.Drawing.Point(103, 222);
            this.btnImportMap.Name = "btnImportMap";
            this.btnImportMap.Size = new System.Drawing.Size(85, 25);
            this.btnImportMap.TabIndex = 3;
            this.btnImportMap.Text = "Import Map";
            this.btnImportMap.UseVisualStyleBackColor = true;
            this.btnImportMap.Click += new System.EventHandler(this.BtnImportMap_Click);

            // btnDeleteMap
            this.btnDeleteMap.Enabled = false;
            this.btnDeleteMap.Location = new System.Drawing.Point(194, 222);
            this.btnDeleteMap.Name = "btnDeleteMap";
            this.btnDeleteMap.Size = new System.Drawing.Size(85, 25);
            this.btnDeleteMap.TabIndex = 4;
            this.btnDeleteMap.Text = "Delete Map";
            this.btnDeleteMap.UseVisualStyleBackColor = true;
            this.btnDeleteMap.Click += new System.EventHandler(this.BtnDeleteMap_Click);

            // btnClose
            this.btnClose.Location = new System.Drawing.Point(288, 222);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(85, 25);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.BtnClose_Click);

            // lblCurrentMap
            this.lblCurrentMap.AutoSize = true;
            this.lblCurrentMap.Location = new System.Drawing.Point(12, 263);
            this.lblCurrentMap.Name = "lblCurrentMap";
            this.lblCurrentMap.Size = new System.Drawing.Size(68, 13);
            this.lblCurrentMap.TabIndex = 6;
            this.lblCurrentMap.Text = "Current Map:";

            // linkWebsite
            this.linkWebsite = new System.Windows.Forms.LinkLabel();
            this.linkWebsite.AutoSize = true;
            this.linkWebsite.Location = new System.Drawing.Point(12, 327);
            this.linkWebsite.Name = "linkWebsite";
            this.linkWebsite.Size = new System.Drawing.Size(46, 13);
            this.linkWebsite.TabIndex = 7;
            this.linkWebsite.TabStop = true;
            this.linkWebsite.Text = "Website";
            this.linkWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWebsite_LinkClicked);

            // label1
            this.label1 = new System.Windows.Forms.Label();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 314);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Wurm official map dumps:";

            // frmMapManager
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 349);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkWebsite);
            this.Controls.Add(this.lblCurrentMap);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnDeleteMap);
            this.Controls.Add(this.btnImportMap);
            this.Controls.Add(this.btnSelectMap);
            this.Controls.Add(this.lstMaps);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMapManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Map Manager";
            this.Load += new System.EventHandler(this.frmMapManager_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.LinkLabel linkWebsite = null!;
        private System.Windows.Forms.Label label1 = null!;
    }
}
