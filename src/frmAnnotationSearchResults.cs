/*
 * The dialog holds the matches as the objects themselves, and lstResults_Format turns each one
 * into text when it is drawn. OK and a double-click share btnOK_Click. Enter presses OK, and
 * Escape presses Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WOMapper.Annotations;

namespace WOMapper
{
    /// <summary>
    /// Chooser for a search that matched several annotations. Picking one with a double-click or
    /// OK sets SelectedAnnotation and closes with OK; Cancel closes without one.
    /// </summary>
    internal class frmAnnotationSearchResults : Form
    {
        private ListBox lstResults;
        private Button btnOK;
        private Button btnCancel;

        public Annotation? SelectedAnnotation { get; private set; }

        public frmAnnotationSearchResults(List<Annotation> matches)
        {
            InitializeComponent();

            foreach (Annotation match in matches)
            {
                lstResults.Items.Add(match);
            }

            // An empty match list leaves nothing selected, so OK then does nothing and only Cancel
            // closes the dialog.
            if (lstResults.Items.Count > 0)
            {
                lstResults.SelectedIndex = 0;
            }
        }

        private void lstResults_Format(object sender, ListControlConvertEventArgs e)
        {
            Annotation annotation = (Annotation)e.ListItem;
            // A Vein labelled Camp at (7, 9) by Ann shows as "Vein: Camp (7, 9) by Ann".
            e.Value = string.Format("{0}: {1} ({2}, {3}) by {4}", annotation.Type, annotation.Label, annotation.Position.X, annotation.Position.Y, annotation.Author);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With nothing selected the click is ignored and the form stays open.
            if (lstResults.SelectedItem == null)
            {
                return;
            }

            SelectedAnnotation = (Annotation)lstResults.SelectedItem;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.lstResults = new ListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lstResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstResults.FormattingEnabled = true;
            this.lstResults.Location = new Point(12, 12);
            this.lstResults.Name = "lstResults";
            this.lstResults.Size = new Size(360, 199);
            this.lstResults.TabIndex = 0;
            this.lstResults.Format += new ListControlConvertEventHandler(this.lstResults_Format);
            this.lstResults.DoubleClick += new EventHandler(this.btnOK_Click);

            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(216, 226);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(297, 226);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(384, 261);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstResults);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAnnotationSearchResults";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Search Results";
            this.ResumeLayout(false);
        }
    }
}
