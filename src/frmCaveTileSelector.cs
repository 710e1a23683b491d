/*
 * Shows a topmost tool window with a grid of colored buttons, one per cave tile type, plus Delete
 * and Close buttons underneath. Clicking a tile or Delete stores that type, moves the highlight
 * border to the clicked button and passes the type to the onTileSelected callback, and the window
 * stays open. Arrow keys are consumed and passed to the navigation callback instead. The grid and
 * Delete button are only built in the Load handler that InitializeComponent wires up, and
 * SelectTile depends on both, so it must not run before the form has loaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WOMapper.Cave;

namespace WOMapper
{
    /// <summary>
    /// Small popup form showing all possible cave tile types as clickable buttons.
    /// Allows selection without using cycling - super fast!
    /// </summary>
    public class frmCaveTileSelector : Form
    {
        /// <summary>
        /// Starts as Rock, but the constructor always replaces it with its currentTileType
        /// argument.
        /// </summary>
        private CaveTileEnum _selectedTileType = CaveTileEnum.Rock;
        /// <summary>
        /// Indexed [row, col]. With 14 types in 4 columns the last row holds only two buttons, so
        /// [3,2] and [3,3] stay null.
        /// </summary>
        private Button[,] _tileButtons;
        private Button _btnClose;
        private Button _btnDelete;
        /// <summary>
        /// Both callbacks may be null; every call site invokes them with ?. so a missing callback
        /// is just skipped.
        /// </summary>
        private Action<CaveTileEnum> _onTileSelected;
        private Action<Keys> _onNavigationKeyPressed;

        public CaveTileEnum SelectedTileType => _selectedTileType;

        public frmCaveTileSelector(CaveTileEnum currentTileType = CaveTileEnum.Rock, Action<CaveTileEnum> onTileSelected = null, Action<Keys> onNavigationKeyPressed = null)
        {
            // Must run first: it registers the Load handler and sets a placeholder size that Load
            // later replaces.
            InitializeComponent();
            _selectedTileType = currentTileType;
            _onTileSelected = onTileSelected;
            _onNavigationKeyPressed = onNavigationKeyPressed;
            this.Text = "Cave Tile Selector";
            this.StartPosition = FormStartPosition.Manual;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = true;
            this.TopMost = true;
            this.KeyPreview = true;
        }

        private void frmCaveTileSelector_Load(object sender, EventArgs e)
        {
            // List of all tile types we want to show
            List<CaveTileEnum> caveTileTypes = new List<CaveTileEnum>
            {
                CaveTileEnum.Rock,
                CaveTileEnum.Reinforced,
                CaveTileEnum.Copper,
                CaveTileEnum.Iron,
                CaveTileEnum.Sandstone,
                CaveTileEnum.Entrance,
                CaveTileEnum.Tin,
                CaveTileEnum.Zinc,
                CaveTileEnum.Silver,
                CaveTileEnum.Gold,
                CaveTileEnum.Slate,
                CaveTileEnum.Lead,
                CaveTileEnum.Marble,
                CaveTileEnum.Floor
            };

            int columns = 4; // Fixed to 4 columns
            int totalTiles = caveTileTypes.Count;
            // Rounds up so a partial last row still gets space, for example 14 / 4 = 3.5 gives 4
            // rows.
            int rows = (int)Math.Ceiling((double)totalTiles / columns);

            int buttonSize = 53;
            int spacing = 3;

            // With 4 columns, 53 px buttons and 3 px gaps the width is 4*53 + 5*3 = 227. The
            // height is 4*53 + 7*3 + 60 = 293, which leaves room under the grid for the 25 px
            // Delete/Close row.
            int popupWidth = (columns * buttonSize) + ((columns + 1) * spacing);
            int popupHeight = (rows * buttonSize) + ((rows + 3) * spacing) + 60;
            
            this.ClientSize = new Size(popupWidth, popupHeight);

            // Create a 2D array to store buttons
            _tileButtons = new Button[rows, columns];

            // Create buttons for each tile type
            for (int i = 0; i < caveTileTypes.Count; i++)
            {
                // Fills row by row, so index 13 (Floor) lands at row 3, column 1.
                int row = i / columns;
                int col = i % columns;
                CaveTileEnum tileType = caveTileTypes[i];

                Button btn = new Button();
                btn.Size = new Size(buttonSize, buttonSize);
                // Each cell is 56 px apart, so column 3 starts at x = 171 and ends at 224, leaving
                // a 3 px margin inside the 227 px width.
                btn.Location = new Point(col * (buttonSize + spacing) + spacing, 
                                        row * (buttonSize + spacing) + spacing);
                btn.BackColor = GetColorFromTileType(tileType);
                btn.Text = tileType.ToString();
                btn.TextAlign = ContentAlignment.BottomCenter;
                btn.ForeColor = System.Drawing.Color.White;
                btn.Font = new Font("Arial", 7, FontStyle.Bold);
                btn.FlatStyle = FlatStyle.Flat;
                btn.FlatAppearance.BorderSize = 2;
                btn.Cursor = Cursors.Hand;
                btn.TabStop = false; // Prevent dialog from handling keys

                // Highlight currently selected tile type
                if (tileType == _selectedTileType)
                {
                    btn.FlatAppearance.BorderColor = System.Drawing.Color.Lime;
                    btn.FlatAppearance.BorderSize = 3;
                }
                else
                {
                    btn.FlatAppearance.BorderColor = System.Drawing.Color.Black;
                }

                // tileType and btn are declared inside the loop body, so each handler captures its
                // own button and type, not the last ones from the loop.
                btn.Click += (snd, evt) => { SelectTile(tileType, btn); };
                
                this.Controls.Add(btn);
                _tileButtons[row, col] = btn;
            }

            // Add Delete button
            Button btnDelete = new Button();
            // Delete and Close split the width that is left after three gaps: (227 - 9) / 2 = 109
            // px each. Both sit at y = 4*56 + 6 = 230, just below the grid.
            btnDelete.Size = new Size((popupWidth - spacing * 3) / 2, 25);
            btnDelete.Location = new Point(spacing, rows * (buttonSize + spacing) + spacing * 2);
            btnDelete.Text = "Delete (X)";
            btnDelete.BackColor = System.Drawing.Color.FromArgb(200, 50, 50);
            btnDelete.ForeColor = System.Drawing.Color.White;
            btnDelete.FlatStyle = FlatStyle.Flat;
            btnDelete.Font = new Font("Arial", 8, FontStyle.Bold);
            btnDelete.TabStop = false; // Prevent dialog from handling keys
            btnDelete.Click += (snd, evt) => 
            { 
                // Delete is handled as choosing the Empty type, so the callback receives Empty
                // rather than a separate delete signal.
                SelectTile(CaveTileEnum.Empty, btnDelete);
            };
            this.Controls.Add(btnDelete);
            _btnDelete = btnDelete;

            // Add Close button
            _btnClose = new Button();
            _btnClose.Size = new Size((popupWidth - spacing * 3) / 2, 25);
            // x = 3 + 109 + 3 = 115, so Close ends at 224, level with the grid's right edge.
            _btnClose.Location = new Point(spacing + btnDelete.Width + spacing, rows * (buttonSize + spacing) + spacing * 2);
            _btnClose.Text = "Close";
            _btnClose.FlatStyle = FlatStyle.Flat;
            _btnClose.TabStop = false;
            _btnClose.Click += (snd, evt) => { this.Close(); };
            this.Controls.Add(_btnClose);
        }

        /// <summary>
        /// keyData carries modifier flags, so only a bare arrow key matches. Shift+Arrow and
        /// similar keys go to the base handler. A bare arrow is reported as handled even when no
        /// navigation callback was supplied.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Intercept arrow keys and forward to MainForm instead of dialog controls
            if (keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right)
            {
                _onNavigationKeyPressed?.Invoke(keyData);
                return true; // Mark as handled so dialog doesn't process it
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Clears every highlight and then marks only the clicked button, so exactly one button
        /// carries the thick border at a time.
        /// </summary>
        private void SelectTile(CaveTileEnum tileType, Button selectedButton)
        {
            _selectedTileType = tileType;
            
            // Reset all button borders
            for (int row = 0; row < _tileButtons.GetLength(0); row++)
            {
                for (int col = 0; col < _tileButtons.GetLength(1); col++)
                {
                    // Skips the empty cells in the last grid row.
                    if (_tileButtons[row, col] != null)
                    {
                        _tileButtons[row, col].FlatAppearance.BorderSize = 2;
                        _tileButtons[row, col].FlatAppearance.BorderColor = System.Drawing.Color.Black;
                    }
                }
            }

            // Delete sits outside the grid, so its own border is reset here.
            _btnDelete.FlatAppearance.BorderSize = 1;
            // Gives Delete back its plain look, so an earlier Empty selection no longer shows its
            // white border.
            _btnDelete.FlatAppearance.BorderColor = System.Drawing.Color.Empty;

            // Highlight selected button - White border for Empty, Lime for tiles
            selectedButton.FlatAppearance.BorderSize = 3;
            if (tileType == CaveTileEnum.Empty)
            {
                selectedButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            }
            else
            {
                selectedButton.FlatAppearance.BorderColor = System.Drawing.Color.Lime;
            }

            // Call callback - selector stays ALWAYS open for fast painting
            _onTileSelected?.Invoke(tileType);
        }

        private Color GetColorFromTileType(CaveTileEnum type)
        {
            // Uses the same colour mapping as CaveTile, so the buttons match the colours tiles are
            // drawn with.
            return CaveTile.GetColorFromTileType(type);
        }

        /// <summary>
        /// Only registers the Load handler and sets base form properties. Its 229x350 client size
        /// is replaced by the size computed in the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(229, 350);
            this.Name = "frmCaveTileSelector";
            this.Text = "Cave Tile Selector";
            this.Load += new EventHandler(this.frmCaveTileSelector_Load);
            this.ResumeLayout(false);
        }
    }
}
