/*
 * A dialog that lists unmatched encountered deeds in a grid and lets the user add each one as an
 * annotation, drop it, or pass it to a focus callback. Removals are made on the same List the
 * caller passed in, so the caller sees them after the dialog closes, unless null was passed. Every
 * change rebuilds all rows from that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WOMapper.Annotations;

namespace WOMapper
{
    internal class frmUnmatchedDeeds : Form
    {
        private const string AddColumnName = "colAdd";
        private const string RemoveColumnName = "colRemove";

        private readonly List<UnmatchedEncounteredDeed> _deeds;
        private readonly Func<UnmatchedEncounteredDeed, bool> _addAnnotationAction;
        private readonly Action<UnmatchedEncounteredDeed> _focusAction;

        private IContainer components;
        private DataGridView dgvUnmatchedDeeds;
        private Button btnClose;
        private Label lblStatus;
        private DataGridViewTextBoxColumn colDeedName;
        private DataGridViewTextBoxColumn colMapName;
        private DataGridViewTextBoxColumn colLocation;
        private DataGridViewTextBoxColumn colType;
        private DataGridViewTextBoxColumn colEncounteredAt;
        private DataGridViewButtonColumn colAdd;
        private DataGridViewButtonColumn colRemove;

        public frmUnmatchedDeeds(List<UnmatchedEncounteredDeed> deeds, Func<UnmatchedEncounteredDeed, bool> addAnnotationAction, Action<UnmatchedEncounteredDeed> focusAction)
        {
            InitializeComponent();

            // A null list is replaced by a private empty one, whose changes the caller never sees.
            _deeds = deeds ?? new List<UnmatchedEncounteredDeed>();
            _addAnnotationAction = addAnnotationAction;
            _focusAction = focusAction;
        }

        private void frmUnmatchedDeeds_Load(object sender, EventArgs e)
        {
            PopulateGrid();
        }

        private void PopulateGrid()
        {
            dgvUnmatchedDeeds.Rows.Clear();

            foreach (UnmatchedEncounteredDeed deed in _deeds)
            {
                int rowIndex = dgvUnmatchedDeeds.Rows.Add(
                    deed.DeedName,
                    deed.MapName,
                    string.Format("{0}, {1}", deed.PinLocation.X, deed.PinLocation.Y),
                    deed.AnnotationType,
                    deed.EncounteredAt.ToString("dd.MM.yyyy HH:mm:ss"),
                    "Add",
                    "Remove");

                // The row's Tag carries the deed itself, so clicks resolve the entry without
                // parsing cell text.
                dgvUnmatchedDeeds.Rows[rowIndex].Tag = deed;

            }

            // The status count follows the list after each rebuild, for example 3 after one of
            // four deeds is removed.
            btnClose.Enabled = true;
            lblStatus.Text = string.Format("Unmatched deeds: {0}", _deeds.Count);
        }

        private void dgvUnmatchedDeeds_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with row index -1 and are ignored.
            if (e.RowIndex < 0 || e.RowIndex >= dgvUnmatchedDeeds.Rows.Count)
            {
                return;
            }

            UnmatchedEncounteredDeed deed = dgvUnmatchedDeeds.Rows[e.RowIndex].Tag as UnmatchedEncounteredDeed;

            if (deed == null)
            {
                return;
            }

            // Columns are told apart by Name, so the constants must match the names set in
            // InitializeComponent.
            if (dgvUnmatchedDeeds.Columns[e.ColumnIndex].Name == AddColumnName)
            {
                // The deed is removed only when the callback returns true; a missing callback or
                // false keeps the row.
                if (_addAnnotationAction != null && _addAnnotationAction(deed))
                {
                    _deeds.Remove(deed);
                    // Adding shows the new annotation's details in the tool host, which closes
                    // this list, and a closed list has no grid left to refill.
                    if (!IsDisposed)
                    {
                        PopulateGrid();
                    }
                }

                return;
            }

            if (dgvUnmatchedDeeds.Columns[e.ColumnIndex].Name == RemoveColumnName)
            {
                // Removal needs no callback; the deed leaves the list and the grid is rebuilt.
                _deeds.Remove(deed);
                PopulateGrid();
                return;
            }

            // Any other cell, for example the deed name, hands the deed to the focus callback if
            // one was given.
            if (_focusAction != null)
            {
                _focusAction(deed);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dgvUnmatchedDeeds = new DataGridView();
            this.colDeedName = new DataGridViewTextBoxColumn();
            this.colMapName = new DataGridViewTextBoxColumn();
            this.colLocation = new DataGridViewTextBoxColumn();
            this.colType = new DataGridViewTextBoxColumn();
            this.colEncounteredAt = new DataGridViewTextBoxColumn();
            this.colAdd = new DataGridViewButtonColumn();
            this.colRemove = new DataGridViewButtonColumn();
            this.btnClose = new Button();
            this.lblStatus = new Label();
            ((ISupportInitialize)this.dgvUnmatchedDeeds).BeginInit();
            this.SuspendLayout();

            this.dgvUnmatchedDeeds.AllowUserToAddRows = false;
            this.dgvUnmatchedDeeds.AllowUserToDeleteRows = false;
            this.dgvUnmatchedDeeds.AllowUserToResizeRows = false;
            this.dgvUnmatchedDeeds.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvUnmatchedDeeds.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvUnmatchedDeeds.Columns.AddRange(new DataGridViewColumn[]
            {
                this.colDeedName,
                this.colMapName,
                this.colLocation,
                this.colType,
                this.colEncounteredAt,
                this.colAdd,
                this.colRemove
            });
            this.dgvUnmatchedDeeds.Location = new Point(12, 12);
            this.dgvUnmatchedDeeds.MultiSelect = false;
            this.dgvUnmatchedDeeds.Name = "dgvUnmatchedDeeds";
            this.dgvUnmatchedDeeds.ReadOnly = true;
            this.dgvUnmatchedDeeds.RowHeadersVisible = false;
            this.dgvUnmatchedDeeds.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvUnmatchedDeeds.Size = new Size(760, 375);
            this.dgvUnmatchedDeeds.TabIndex = 0;
            this.dgvUnmatchedDeeds.CellClick += new DataGridViewCellEventHandler(this.dgvUnmatchedDeeds_CellClick);

            this.colDeedName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colDeedName.HeaderText = "Deed";
            this.colDeedName.Name = "colDeedName";
            this.colDeedName.ReadOnly = true;

            this.colMapName.HeaderText = "Map";
            this.colMapName.Name = "colMapName";
            this.colMapName.ReadOnly = true;
            this.colMapName.Width = 120;

            this.colLocation.HeaderText = "Pin location";
            this.colLocation.Name = "colLocation";
            this.colLocation.ReadOnly = true;
            this.colLocation.Width = 110;

            this.colType.HeaderText = "Type";
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            this.colType.Width = 70;

            this.colEncounteredAt.HeaderText = "Encountered";
            this.colEncounteredAt.Name = "colEncounteredAt";
            this.colEncounteredAt.ReadOnly = true;
            this.colEncounteredAt.Width = 140;

            this.colAdd.HeaderText = "Action";
            this.colAdd.Name = AddColumnName;
            this.colAdd.ReadOnly = true;
            this.colAdd.Text = "Add";
            this.colAdd.UseColumnTextForButtonValue = true;
            this.colAdd.Width = 70;

            this.colRemove.HeaderText = "Remove";
            this.colRemove.Name = RemoveColumnName;
            this.colRemove.ReadOnly = true;
            this.colRemove.Text = "Remove";
            this.colRemove.UseColumnTextForButtonValue = true;
            this.colRemove.Width = 75;

            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.Location = new Point(697, 402);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);

            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new Point(12, 407);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(82, 13);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "Unmatched: 0";

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 437);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.dgvUnmatchedDeeds);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUnmatchedDeeds";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Unmatched Deeds";
            this.Load += new EventHandler(this.frmUnmatchedDeeds_Load);
            ((ISupportInitialize)this.dgvUnmatchedDeeds).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
