/*
 * A fixed-border dialog built in code; its Close button closes it with OK and Enter also presses
 * it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace WOMapper
{
    /// <summary>
    /// Help > About: the program's name and assembly version.
    /// </summary>
    internal class frmAbout : Form
    {
        private Label lblAbout;
        private Button btnClose;

        public frmAbout()
        {
            InitializeComponent();
            // InitializeComponent has to run first, because lblAbout stays null until it creates
            // the label.
            lblAbout.Text = string.Format("WOMapper{0}Version {1}", Environment.NewLine, Assembly.GetExecutingAssembly().GetName().Version);
        }

        private void InitializeComponent()
        {
            this.lblAbout = new Label();
            this.btnClose = new Button();
            this.SuspendLayout();

            this.lblAbout.Location = new Point(12, 12);
            this.lblAbout.Name = "lblAbout";
            this.lblAbout.Size = new Size(260, 40);
            this.lblAbout.TabIndex = 0;

            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new Point(197, 60);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;

            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 95);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblAbout);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About WOMapper";
            this.ResumeLayout(false);
        }
    }
}
