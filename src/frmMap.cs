/*
 * Runs the main map window: the map image is drawn through a pan-and-zoom viewport with a grid,
 * annotation markers, a pin and, in cave mode, a dimmed map with painted cave tiles. Mouse
 * handlers decide per press between dragging a marker, panning, selecting a marker and moving the
 * pin, while ProcessCmdKey moves a one-map-pixel cursor and paints tiles; both feed the shared
 * last-clicked map point. The selected marker is edited through the sprite panel, whose handlers
 * write straight back into it, and tool forms are swapped in a side host through
 * ToolHostStateManager. Deeds reported by the log reader are looked up among the annotations, and
 * misses queue up for a form that can turn them into annotations. Annotations and cave tiles are
 * written per map when switching maps and on close, together with the settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using WOMapper.Annotations;
using WOMapper.Cave;
using WOMapper.Forms.ToolForms;

namespace WOMapper
{
    public partial class frmMap : Form
    {
        /// <summary>
        /// Switches painting, hit testing and click handling between the surface view and the cave
        /// view: in cave mode markers use ShowInCave instead of ShowOnSurface, a left press never
        /// starts a marker drag, and a click on empty map does not move the pin.
        /// </summary>
        private bool _caveMode = false;
        /// <summary>
        /// The form reads its startup state from this shared object, writes the pin, filters,
        /// viewport, current map and export date back into it, and saves it in FormClosing.
        /// </summary>
        private readonly Settings _settings; // Declare the settings object

        /// <summary>
        /// Source of deed-enter events; when it is null no deed handler is attached and the
        /// unmatched list only holds what the settings loaded.
        /// </summary>
        private readonly LogReader _logReader;
        /// <summary>
        /// The same list object the settings hold, so deeds added when encountered and removed when
        /// turned into annotations are what the settings save.
        /// </summary>
        private readonly List<UnmatchedEncounteredDeed> _unmatchedEncounteredDeeds;

        /// <summary>
        /// Annotations of the current map only; LoadMap clears and refills it, and painting, hit
        /// testing and search all walk it.
        /// </summary>
        private readonly AnnotationList _sprites = new();
        /// <summary>
        /// Holds pan offset and zoom; throughout this form screen = Offset + map × Zoom, so offset
        /// (40,30) and zoom 2 put map point (100,50) at screen (240,130).
        /// </summary>
        private readonly MapViewport _viewport;
        /// <summary>
        /// Cave tiles of the current map, sized to its image; null until a LoadMap succeeds, hence
        /// the null-conditional calls on it.
        /// </summary>
        private CaveTileList _caveTiles;

        /// <summary>
        /// Empty until a map loads; it names the annotation and cave files, owns the pin, and is
        /// stamped on new annotations.
        /// </summary>
        private string _currentMapName = string.Empty;
        /// <summary>
        /// Each tool form is kept so a second open reuses the live instance; each is set back to
        /// null in its own FormClosed handler.
        /// </summary>
        private frmMapFiltersTool _filtersToolForm;
        private frmMapSpriteTool _spriteToolForm;
        private frmCaveTileSelector _caveTileSelectorForm;
        private frmUnmatchedDeeds _unmatchedDeedsForm;
        /// <summary>
        /// Owns the side host panel: which form is hosted in it, its title, and whether the host is
        /// shown.
        /// </summary>
        private readonly ToolHostStateManager _toolHostManager;
        /// <summary>
        /// Snapshot of the pin and the open map taken when the unmatched-deeds form opens; its
        /// FormClosed handler restores from these, undoing the map switches and pins made while
        /// browsing deeds.
        /// </summary>
        private bool _hadPinnedLocationBeforeUnmatchedForm;
        private Point _originalPinnedLocationBeforeUnmatchedForm = Point.Empty;
        private string _originalPinnedLocationMapNameBeforeUnmatchedForm = string.Empty;
        private string _originalMapNameBeforeUnmatchedForm = string.Empty;
        /// <summary>
        /// Marker under a left press; it stays non-null from MouseDown to MouseUp, and while set
        /// MouseMove moves it instead of panning.
        /// </summary>
        private Annotation? _draggedSprite;
        /// <summary>
        /// Set only once a drag really changes the position; MouseUp uses it to tell a move from a
        /// plain click on the marker.
        /// </summary>
        private bool _draggedSpriteMoved;
        /// <summary>
        /// Marker the sprite panel shows and edits; null hides the panel, and the edit handlers
        /// assume it is set.
        /// </summary>
        private Annotation? _clickedSprite = null;
        /// <summary>
        /// Tile type stored by Space; CaveTileEnum.Empty is shown as DELETE MODE in the title and
        /// status.
        /// </summary>
        private CaveTileEnum _selectedCaveTileType = CaveTileEnum.Rock;
        /// <summary>
        /// Screen point of the last right-button release; it is converted to a map point only when
        /// a context-menu add runs, with the viewport as it is then.
        /// </summary>
        private Point _lastContextMenuClick = Point.Empty;
        /// <summary>
        /// One map point shared by several features: left clicks, marker drags, arrow/WASD moves
        /// and unmatched-deed focusing set it, while main-menu adds place markers there, Space
        /// paints there and cave mode draws its cursor box there. Point.Empty counts as unset, so a
        /// click on map point (0,0) is treated as unset too.
        /// </summary>
        private Point _lastClickedMapCoord = Point.Empty;
        /// <summary>
        /// Grab point minus marker position at MouseDown, so the marker keeps its place under the
        /// pointer instead of jumping its centre to it.
        /// </summary>
        private Point _draggedSpriteOffset = Point.Empty;

        /// <summary>
        /// Raised for a click on a marker that did not move; the form subscribes its own
        /// OnSpriteClicked to select that marker.
        /// </summary>
        public event EventHandler<Annotation>? SpriteClicked; // Define SpriteClicked event

        public frmMap(Settings settings, LogReader logReader)
        {
            // Must run first: the panels, label, picture box and menu item handed to
            // ToolHostStateManager below are created here.
            InitializeComponent();
            _settings = settings;
            _logReader = logReader;
            _toolHostManager = new ToolHostStateManager(
                panelToolHost,
                panelToolHostContent,
                lblToolHostTitle,
                pictureBox1,
                mnuShowToolHost);
            // A missing list in settings is replaced and written back, so settings and this form
            // then share one list object.
            _unmatchedEncounteredDeeds = _settings.UnmatchedEncounteredDeeds
                ?? new List<UnmatchedEncounteredDeed>();
            _settings.UnmatchedEncounteredDeeds = _unmatchedEncounteredDeeds;
            // The view starts from the pan and zoom saved at the last close.
            _viewport = new MapViewport(settings.ImageOffset, settings.ZoomLevel);
            // LoadMap creates the real tile list once an image has loaded.
            _caveTiles = null!; // Will be initialized in LoadMap
            _caveTileSelectorForm = null;
            panelSprite.Visible = false;
            panel1.Visible = false;
            SpriteClicked += OnSpriteClicked;

            // The form's wheel: Mono gives it to the form, and Windows passes on to it a wheel
            // that the picture box leaves unhandled. The picture box fills the form from 0,0.
            MouseWheel += pictureBox1_MouseWheel;

            pictureBox1.Focus();

            if (_logReader != null)
            {
                _logReader.OnDeedEnterEvent += HandleDeedEnterEvent;
            }
        }

        /// <summary>
        /// Adds a marker, selects it and opens its details with the label text selected, so typing
        /// replaces the coordinate label. Checking Show tool host first lets RefreshSpritePanel
        /// show the panel even if the user had switched it off.
        /// </summary>
        public void AddSprite(Annotation sprite)
        {
            mnuShowToolHost.Checked = true;
            _sprites.Add(sprite);
            _clickedSprite = sprite;
            RefreshSpritePanel();
            txtSpriteLabel.Focus();
            txtSpriteLabel.SelectAll();
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Map point under the centre of the picture box at the current pan and zoom; (0,0) when no
        /// image is loaded.
        /// </summary>
        private Point GetCurrentViewCenterMapPoint()
        {
            if (pictureBox1.Image == null)
            {
                return Point.Empty;
            }

            return _viewport.GetCenterMapPoint(pictureBox1.ClientSize, pictureBox1.Image.Size);
        }

        /// <summary>
        /// Stores the pin in settings together with the open map's name, so it is drawn only while
        /// that map is open.
        /// </summary>
        private void SetPinnedLocation(Point point)
        {
            _settings.HasPinnedLocation = true;
            _settings.PinnedLocation = point;
            _settings.PinnedLocationMapName = _currentMapName ?? string.Empty;
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// True only when a pin exists and was set on the open map; names compare ignoring case,
        /// and no open map means no pin.
        /// </summary>
        private bool HasPinnedLocationForCurrentMap()
        {
            if (!_settings.HasPinnedLocation || string.IsNullOrWhiteSpace(_currentMapName))
            {
                return false;
            }

            return string.Equals(
                _settings.PinnedLocationMapName ?? string.Empty,
                _currentMapName,
                StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Draws the pin icon at screen size: the transform is reset, the map point converted by
        /// hand, and the icon lifted by its height so its bottom-left corner marks the point. With
        /// offset (40,30), zoom 2, pin (100,50) and a 24-pixel-high icon, it is drawn at (240,106).
        /// </summary>
        private void DrawPinnedLocation(PaintEventArgs e)
        {
            if (!HasPinnedLocationForCurrentMap())
            {
                return;
            }

            using var pinIcon = Properties.Resources.pin;
            if (pinIcon == null)
            {
                return;
            }

            // Save and Restore put back the map transform that later layers of Paint draw with.
            var original = e.Graphics.Save();
            e.Graphics.ResetTransform();

            var pinLocation = new Point(
                (int)Math.Round(_viewport.Offset.X + (_settings.PinnedLocation.X * _viewport.Zoom)),
                (int)Math.Round(_viewport.Offset.Y + (_settings.PinnedLocation.Y * _viewport.Zoom) - pinIcon.Height));

            e.Graphics.DrawImage(pinIcon, pinLocation.X, pinLocation.Y, pinIcon.Width, pinIcon.Height);
            e.Graphics.Restore(original);
        }

        /// <summary>
        /// Used by the main menu: places the marker at the shared last map point, or at the view
        /// centre while that point is unset, and labels it with its coordinates, such as "100, 50".
        /// </summary>
        private void AddMenuSprite(AnnotationEnum type)
        {
            var mapPoint = _lastClickedMapCoord != Point.Empty
                ? _lastClickedMapCoord
                : GetCurrentViewCenterMapPoint();

            AddSprite(new Annotation(_settings.Author, _currentMapName, type, mapPoint, $"{mapPoint.X}, {mapPoint.Y}"));
        }

        /// <summary>
        /// A left press on a visible marker outside cave mode begins a marker drag; any other left
        /// press begins a pan. Other buttons do nothing here, and the right button is handled on
        /// release.
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // If we clicked on a sprite, prepare for dragging instead of panning.
                if (!_caveMode)
                {
                    // Hit testing uses the same visibility rules as painting, so hidden or
                    // filtered-out markers cannot be grabbed.
                    var spriteUnderMouse = HitTestSprite(e.Location);
                    if (spriteUnderMouse != null)
                    {
                        _draggedSprite = spriteUnderMouse;
                        _draggedSpriteMoved = false;
                        var clickedMapPoint = pictureBox1.Image == null
                            ? Point.Empty
                            : _viewport.ScreenToMap(e.Location, pictureBox1.Image.Size);
                        // With the marker at (100,50) and the press at map point (103,48), the
                        // offset is (3,-2); MouseMove subtracts it so the marker follows the
                        // pointer without jumping.
                        _draggedSpriteOffset = new Point(
                            clickedMapPoint.X - spriteUnderMouse.Position.X,
                            clickedMapPoint.Y - spriteUnderMouse.Position.Y);
                        _clickedSprite = spriteUnderMouse;

                        // Details are refreshed only while the tool host is switched on; otherwise
                        // the selection changes without showing the panel.
                        if (mnuShowToolHost.Checked)
                        {
                            RefreshSpritePanel();
                        }

                        // Returning here keeps the viewport from starting a pan under the marker.
                        pictureBox1.Cursor = Cursors.SizeAll;
                        return;
                    }
                }

                _viewport.BeginDrag(e.Location);
                pictureBox1.Cursor = Cursors.Hand;
            }
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            // While a marker is held the pointer moves it, clamped to the image, and panning is
            // skipped. Continuing the press example, moving the pointer to map point (120,60) puts
            // the marker at (117,62).
            if (_draggedSprite != null && pictureBox1.Image != null)
            {
                var currentMapPoint = _viewport.ScreenToMap(e.Location, pictureBox1.Image.Size);
                var adjustedMapPoint = ClampMapPointToImageBounds(new Point(
                    currentMapPoint.X - _draggedSpriteOffset.X,
                    currentMapPoint.Y - _draggedSpriteOffset.Y));

                // A move is recorded and repainted only on a real position change, so a press that
                // wiggles inside one map pixel still counts as a click on release.
                if (_draggedSprite.Position != adjustedMapPoint)
                {
                    _draggedSprite.Position = adjustedMapPoint;
                    _lastClickedMapCoord = adjustedMapPoint;
                    _draggedSpriteMoved = true;
                    pictureBox1.Invalidate();
                }

                return;
            }

            // UpdateDrag reports whether the pan changed anything; only then is a repaint needed.
            if (_viewport.UpdateDrag(e.Location))
            {
                pictureBox1.Invalidate();
            }

            // Check if Ctrl is pressed to show nearby sprites
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                // Holding Ctrl while moving shows the nearby list, which Paint fills while drawing
                // the box. Both branches repaint, so the box follows the pointer and vanishes on
                // the first move after Ctrl is released.
                txtNearbySprites.Visible = true;
                pictureBox1.Invalidate();
            }
            else
            {
                txtNearbySprites.Visible = false;
                pictureBox1.Invalidate();
            }
        }

        /// <summary>
        /// Ends whatever the matching MouseDown began; the right button only records where the
        /// context menu was opened.
        /// </summary>
        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _lastContextMenuClick = e.Location;
            }

            if (e.Button == MouseButtons.Left)
            {
                // Takes focus out of the sprite and search fields so later key presses are not
                // typed into them. Mono ignores a null ActiveControl, so the picture box takes it.
                ActiveControl = null;
                pictureBox1.Focus();

                // If we were dragging a sprite, update it and exit.
                if (_draggedSprite != null)
                {
                    // Drag state is cleared before any handler runs, so the refresh or event below
                    // already sees no marker held.
                    var dragged = _draggedSprite;
                    var movedDragged = _draggedSpriteMoved;
                    _draggedSprite = null;
                    _draggedSpriteOffset = Point.Empty;
                    _draggedSpriteMoved = false;
                    pictureBox1.Cursor = Cursors.Default;
                    _clickedSprite = dragged;
                    _lastClickedMapCoord = dragged.Position;

                    // A moved marker is stamped as updated and its panel refreshed; one pressed
                    // and released in place is handled as a click on it.
                    if (movedDragged)
                    {
                        dragged.Update();
                        RefreshSpritePanel();
                        pictureBox1.Invalidate();
                    }
                    else
                    {
                        SpriteClicked?.Invoke(this, dragged);
                    }

                    return;
                }

                // EndDrag's result tells a click from a pan. The release point becomes the shared
                // last map point even after a pan, which in cave mode also moves the painting
                // cursor.
                var isClick = _viewport.EndDrag();
                pictureBox1.Cursor = Cursors.Default;
                var clickMapPoint = pictureBox1.Image == null
                    ? Point.Empty
                    : _viewport.ScreenToMap(e.Location, pictureBox1.Image.Size);
                _lastClickedMapCoord = clickMapPoint;

                if (isClick) // Ensure it's not a drag operation
                {
                    // A click that misses every visible marker clears the selection; on the
                    // surface it also moves the pin to the clicked point.
                    var spriteAtClick = HitTestSprite(e.Location);
                    if (spriteAtClick != null)
                    {
                        SpriteClicked?.Invoke(this, spriteAtClick);
                    }
                    else
                    {
                        _clickedSprite = null;
                        RefreshSpritePanel();

                        if (!_caveMode)
                        {
                            SetPinnedLocation(clickMapPoint);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a marker type to its filter checkbox; any type not listed returns false, so such
        /// markers are neither drawn, hit nor found by search.
        /// </summary>
        private bool IsTypeChecked(AnnotationEnum type)
        {
            return type switch
            {
                AnnotationEnum.Deed => chkDeeds.Checked,
                AnnotationEnum.Ruin => chkRuins.Checked,
                AnnotationEnum.Mission => chkMission.Checked,
                AnnotationEnum.Tower => chkTowers.Checked,
                AnnotationEnum.Vein => chkVeins.Checked,
                AnnotationEnum.Misc => chkMisc.Checked,
                _ => false
            };
        }
        /// <summary>
        /// Copies the filter checkboxes into settings; FormClosing calls it just before saving
        /// them.
        /// </summary>
        private void SaveFilters()
        {
            _settings.ShowDeeds = chkDeeds.Checked;
            _settings.ShowRuins = chkRuins.Checked;
            _settings.ShowMissions = chkMission.Checked;
            _settings.ShowTowers = chkTowers.Checked;
            _settings.ShowVeins = chkVeins.Checked;
            _settings.ShowLabels = chkLabels.Checked;
        }

        /// <summary>
        /// Chooses the map to open: the saved one, the dialog's choice when the saved one is gone,
        /// or the first available map when none is saved. With no maps at all it returns early, so
        /// the filters, export date, type list and tool host below are not set up.
        /// </summary>
        private void frmMap_Load(object sender, EventArgs e)
        {
            // Try to load last selected map or prompt selection.
            if (!string.IsNullOrEmpty(_settings.CurrentMapName))
            {
                if (!MapManager.MapExists(_settings.CurrentMapName!))
                {
                    MessageBox.Show($"Map '{_settings.CurrentMapName}' not found. Please select a map.");
                    // After the dialog, LoadMap below runs again with whatever name settings now
                    // hold; when the dialog loaded a map, that is the same name, so the
                    // save-before-switch step is skipped.
                    PromptMapSelection();
                }
            }
            else
            {
                var maps = MapManager.GetAvailableMaps();
                if (maps.Count == 0)
                {
                    MessageBox.Show("No maps available. Please import a map first.");
                    return;
                }
                _currentMapName = maps[0];
                _settings.CurrentMapName = _currentMapName;
            }
            LoadMap(_settings.CurrentMapName!);

            // Load filter settings
            chkDeeds.Checked = _settings.ShowDeeds;
            chkRuins.Checked = _settings.ShowRuins;
            chkMission.Checked = _settings.ShowMissions;
            chkTowers.Checked = _settings.ShowTowers;
            chkVeins.Checked = _settings.ShowVeins;
            chkLabels.Checked = _settings.ShowLabels;

            dtExportFrom.Format = DateTimePickerFormat.Custom;
            // Exporting starts from the last export date, or from seven days before now when no
            // export was ever saved.
            dtExportFrom.Value = _settings.LastExported > DateTime.MinValue ? _settings.LastExported : DateTime.Now.AddDays(-7);

            // The combo box lists every AnnotationEnum value, so RefreshSpritePanel can set
            // SelectedItem to a marker's Type directly.
            cmbType.DataSource = Enum.GetValues(typeof(AnnotationEnum));

            UpdateWindowTitle();
            EnsureToolFormsHosted();
            UpdateUnmatchedDeedsButtonState();
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// A map named "north" with Rock selected gives "WOMapper - Map: north - Selected: Rock";
        /// no open map gives "(no map)", and CaveTileEnum.Empty gives "DELETE MODE".
        /// </summary>
        private void UpdateWindowTitle()
        {
            var mapTitle = string.IsNullOrWhiteSpace(_currentMapName) ? "(no map)" : _currentMapName;
            var tileTitle = _selectedCaveTileType == CaveTileEnum.Empty
                ? "DELETE MODE"
                : $"{_selectedCaveTileType}";

            Text = $"WOMapper - Map: {mapTitle} - Selected: {tileTitle}";
        }

        /// <summary>
        /// Switches maps: saves the outgoing map's annotations and cave tiles, swaps the image,
        /// then reloads annotations and tiles from the new map's files. Reopening the open map
        /// skips the save. A null image stops before anything changes; an exception is shown in a
        /// message box, and the steps already done stay in effect.
        /// </summary>
        private void LoadMap(string mapName)
        {
            try
            {
                MapManager.EnsureMapsFolder();

                // Save current map before switching.
                if (!string.IsNullOrEmpty(_currentMapName) && _currentMapName != mapName)
                {
                    _sprites.SaveToFile(MapManager.GetAnnotationsFilePath(_currentMapName));
                    _caveTiles?.SaveToFile(MapManager.GetCaveFilePath(_currentMapName));
                }
                var bmp = MapManager.LoadMapImage(mapName);
                if (bmp == null)
                {
                    MessageBox.Show($"Failed to load map '{mapName}'.");
                    return;
                }
                // The old bitmap is disposed only after the new one has loaded, so a failed load
                // keeps the old map on screen.
                pictureBox1.Image?.Dispose();
                pictureBox1.Image = bmp;
                _currentMapName = mapName;
                // Persist last selected map.
                _settings.CurrentMapName = mapName;
                MapManager.CurrentMapName = mapName;

                // Clearing first keeps markers of the previous map from mixing into the new one.
                _sprites.Clear();
                _sprites.LoadFromFile(MapManager.GetAnnotationsFilePath(mapName), mapName);
                // Load cave tiles for this map.
                _caveTiles = new CaveTileList(pictureBox1.Image.Width, pictureBox1.Image.Height);
                // A fresh tile list is created at the new image's size before its file is read.
                var tilesPath = MapManager.GetCaveFilePath(mapName);
                _caveTiles.LoadFromFile(tilesPath);
                UpdateWindowTitle();
                pictureBox1.Invalidate();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error loading map '{mapName}': {ex.Message}");
            }
        }

        /// <summary>
        /// Loads the chosen map only when the dialog returns OK; cancelling leaves the current map
        /// open.
        /// </summary>
        private void PromptMapSelection()
        {
            using var mapForm = new frmMapManager();
            if (mapForm.ShowDialog() == DialogResult.OK)
            {
                LoadMap(mapForm.SelectedMap);
            }
        }

        /// <summary>
        /// Returns the marker whose icon, centred on its screen position, contains the point;
        /// walking from the last index down makes the highest index win among overlapping markers.
        /// With offset (40,30), zoom 2, position (100,50) and a 32×32 icon, the box spans x 224–255
        /// and y 114–145.
        /// </summary>
        private Annotation? HitTestSprite(Point mouseLocation)
        {
            for (var i = _sprites.Count - 1; i >= 0; i--)
            {
                var sprite = _sprites[i];
                bool visible = _caveMode ? sprite.ShowInCave : sprite.ShowOnSurface;
                if (sprite.Image != null && IsTypeChecked(sprite.Type) && visible)
                {
                    var spriteRect = new Rectangle(
                        (int)Math.Round(_viewport.Offset.X + (sprite.Position.X * _viewport.Zoom) - (sprite.Image.Width / 2f)),
                        (int)Math.Round(_viewport.Offset.Y + (sprite.Position.Y * _viewport.Zoom) - (sprite.Image.Height / 2f)),
                        sprite.Image.Width,
                        sprite.Image.Height
                    );

                    if (spriteRect.Contains(mouseLocation))
                    {
                        return sprite;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Handler of the form's own SpriteClicked event: selects the marker and refreshes its
        /// panel.
        /// </summary>
        private void OnSpriteClicked(object sender, Annotation sprite)
        {
            _clickedSprite = sprite;
            RefreshSpritePanel();
        }

        /// <summary>
        /// Shows the selected marker in the sprite panel, hosting the sprite tool form if it is
        /// missing, or hides the panel when nothing is selected or the tool host is switched off.
        /// </summary>
        private void RefreshSpritePanel()
        {
            if (_clickedSprite != null && mnuShowToolHost.Checked)
            {
                if (_spriteToolForm == null || _spriteToolForm.IsDisposed)
                {
                    ShowSpriteToolForm();
                }

                // The text handlers are unhooked too, as the checkbox handlers below, so selecting
                // a marker does not stamp it as updated.
                txtSpriteLabel.TextChanged -= txtSpriteLabel_TextChanged;
                txtSpriteComments.TextChanged -= txtSpriteComments_TextChanged;
                txtSpriteX.TextChanged -= txtSpriteX_TextChanged;
                txtSpriteY.TextChanged -= txtSpriteY_TextChanged;
                // The header shows when and by whom the marker was last updated, as day.month.year
                // hour:minute.
                lblSpriteCoord.Text = $"{_clickedSprite.Updated:dd.MM.yyyy HH:mm} by {_clickedSprite.Author}";
                txtSpriteLabel.Text = _clickedSprite.Label;
                txtSpriteComments.Text = _clickedSprite.Comments;
                txtSpriteX.Text = _clickedSprite.Position.X.ToString();
                txtSpriteY.Text = _clickedSprite.Position.Y.ToString();
                // cmbType needs no unhooking: its handler is on SelectionChangeCommitted, which
                // fires only for changes made by the user.
                cmbType.SelectedItem = _clickedSprite.Type;
                chkShowOnSurface.CheckedChanged -= ChkShowOnSurface_CheckedChanged;
                chkShowInCave.CheckedChanged -= ChkShowInCave_CheckedChanged;
                chkShowOnSurface.Checked = _clickedSprite.ShowOnSurface;
                chkShowInCave.Checked = _clickedSprite.ShowInCave;
                chkShowOnSurface.CheckedChanged += ChkShowOnSurface_CheckedChanged;
                chkShowInCave.CheckedChanged += ChkShowInCave_CheckedChanged;
                txtSpriteLabel.TextChanged += txtSpriteLabel_TextChanged;
                txtSpriteComments.TextChanged += txtSpriteComments_TextChanged;
                txtSpriteX.TextChanged += txtSpriteX_TextChanged;
                txtSpriteY.TextChanged += txtSpriteY_TextChanged;
                panelSprite.Visible = true;
            }
            else
            {
                panelSprite.Visible = false;
            }
        }
        /// <summary>
        /// Toggling a visibility flag can hide the marker in the current mode, so the map repaints
        /// at once.
        /// </summary>
        private void ChkShowOnSurface_CheckedChanged(object sender, EventArgs e)
        {
            if (_clickedSprite != null)
            {
                _clickedSprite.ShowOnSurface = chkShowOnSurface.Checked;
                _clickedSprite.Update();
                pictureBox1.Invalidate();
            }
        }
        private void ChkShowInCave_CheckedChanged(object sender, EventArgs e)
        {
            if (_clickedSprite != null)
            {
                _clickedSprite.ShowInCave = chkShowInCave.Checked;
                _clickedSprite.Update();
                pictureBox1.Invalidate();
            }
        }


        /// <summary>
        /// The new marker's map point as "x, y". With offset (40,30), zoom 2 and a right-click at
        /// (240,130), the point and so the text are "100, 50".
        /// </summary>
        private string CoordinateLabel(Point mapPoint)
        {
            return mapPoint.X.ToString() + ", " + mapPoint.Y.ToString();
        }

        /// <summary>
        /// Used by the context menu: converts the stored right-click screen point with the current
        /// viewport, so the marker lands where the menu was opened; with no image it falls back to
        /// (0,0).
        /// </summary>
        private void AddClickedSprite(AnnotationEnum type)
        {
            var mapPoint = pictureBox1.Image == null
                ? Point.Empty
                : _viewport.ScreenToMap(_lastContextMenuClick, pictureBox1.Image.Size);
            AddSprite(new Annotation(_settings.Author, _currentMapName, type, mapPoint, CoordinateLabel(mapPoint)));
        }
        private void miAdd_Click(object sender, EventArgs e)
        {
            AddClickedSprite(AnnotationEnum.Deed);
        }

        private void miAddRuin_Click(object sender, EventArgs e)
        {
            AddClickedSprite(AnnotationEnum.Ruin);
        }

        private void miAddMission_Click(object sender, EventArgs e)
        {
            AddClickedSprite(AnnotationEnum.Mission);
        }

        private void miAddTower_Click(object sender, EventArgs e)
        {
            AddClickedSprite(AnnotationEnum.Tower);
        }

        private void miAddVein_Click(object sender, EventArgs e)
        {
            AddClickedSprite(AnnotationEnum.Vein);
        }

        private void mnuMapManager_Click(object? sender, EventArgs e)
        {
            PromptMapSelection();
        }

        /// <summary>
        /// The main-menu handlers forward to the matching context-menu or button handlers.
        /// </summary>
        private void mnuSettings_Click(object? sender, EventArgs e)
        {
            miSettings_Click(sender, e);
        }

        private void mnuManageAnnotations_Click(object? sender, EventArgs e)
        {
            miManageAnnotations_Click(sender, e);
        }

        private void mnuImportAnnotations_Click(object? sender, EventArgs e)
        {
            btnImport_Click(sender, e);
        }

        private void mnuExportAnnotations_Click(object? sender, EventArgs e)
        {
            btnExport_Click(sender, e);
        }

        /// <summary>
        /// Main-menu adds go through AddMenuSprite and so use the shared last map point or the view
        /// centre, not the right-click point.
        /// </summary>
        private void mnuAddDeed_Click(object? sender, EventArgs e)
        {
            AddMenuSprite(AnnotationEnum.Deed);
        }

        private void mnuAddRuin_Click(object? sender, EventArgs e)
        {
            AddMenuSprite(AnnotationEnum.Ruin);
        }

        private void mnuAddMission_Click(object? sender, EventArgs e)
        {
            AddMenuSprite(AnnotationEnum.Mission);
        }

        private void mnuAddTower_Click(object? sender, EventArgs e)
        {
            AddMenuSprite(AnnotationEnum.Tower);
        }

        private void mnuAddVein_Click(object? sender, EventArgs e)
        {
            AddMenuSprite(AnnotationEnum.Vein);
        }

        private void mnuAddMisc_Click(object? sender, EventArgs e)
        {
            AddMenuSprite(AnnotationEnum.Misc);
        }

        /// <summary>
        /// Writes the label back and stamps the marker. The refresh that follows rewrites the text
        /// boxes with their handlers detached, so it does not re-enter this handler.
        /// </summary>
        private void txtSpriteLabel_TextChanged(object sender, EventArgs e)
        {
            _clickedSprite!.Label = txtSpriteLabel.Text;
            _clickedSprite.Update();
            RefreshSpritePanel();
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// ZoomAt takes the pointer location and the wheel delta; the repaint then shows the new
        /// scale.
        /// </summary>
        private void pictureBox1_MouseWheel(object? sender, MouseEventArgs e)
        {
            _viewport.ZoomAt(e.Location, e.Delta);

            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Draws in layers: the map, dimmed in cave mode, then the grid and its labels in map
        /// coordinates, cave tiles and the cave cursor, markers and labels at screen size, the pin
        /// on the surface, and the Ctrl box with its list. Nothing is drawn while no image is
        /// loaded.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            if (pictureBox1.Image != null)
            {
                // Nearest-neighbour sampling keeps map pixels as sharp squares when zoomed in.
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

                // Clearing wipes the picture box's own untransformed drawing of its image before
                // the transformed copy is drawn.
                e.Graphics.Clear(pictureBox1.BackColor);
                // From here drawing is in map coordinates: screen = Offset + map × Zoom.
                e.Graphics.TranslateTransform(_viewport.Offset.X, _viewport.Offset.Y);
                e.Graphics.ScaleTransform(_viewport.Zoom, _viewport.Zoom);

                // Show "Normal Mode" in status.
                if (_caveMode)
                {
                    // Create a ColorMatrix to dim the image (30% brightness)
                    using var attributes = new ImageAttributes();
                    float brightness = 0.3f; // 30% brightness
                    // The matrix scales red, green and blue by 0.3 and keeps alpha, so a pixel
                    // (200,100,50) is drawn as (60,30,15).
                    ColorMatrix colorMatrix = new ColorMatrix(
                    [
                        [brightness, 0, 0, 0, 0],
                        [0, brightness, 0, 0, 0],
                        [0, 0, brightness, 0, 0],
                        [0, 0, 0, 1, 0],
                        [0, 0, 0, 0, 1]
                    ]);
                    attributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                    // Draw the image with the dimming effect
                    e.Graphics.DrawImage(
                        pictureBox1.Image,
                        new Rectangle(0, 0, pictureBox1.Image.Width, pictureBox1.Image.Height),
                        0,
                        0,
                        pictureBox1.Image.Width,
                        pictureBox1.Image.Height,
                        GraphicsUnit.Pixel,
                        attributes);
                }
                if (!_caveMode)
                {
                    e.Graphics.DrawImage(pictureBox1.Image, Point.Empty);

                    toolStripStatusLabel1.Text = "Normal Mode. F5 to toggle Cave Mode.";
                }

                // Draw grid above the image.
                int gridSize = 213;
                // Grid lines and labels use the fixed cell size in map coordinates, so they scale
                // with the zoom.
                DrawGrid(e.Graphics, gridSize, Color.FromArgb(80, Color.Gray));

                // Calculate number of grid cells (approximate) for labeling.
                int imgWidth = pictureBox1.Image.Width;
                int imgHeight = pictureBox1.Image.Height;
                // Integer division counts whole cells, and the loops run to <=, so one more row
                // and column of labels is drawn; an image 1000 wide gives cols 4 and five label
                // columns.
                int cols = imgWidth / gridSize;
                int rows = imgHeight / gridSize;
                using (var gridLabelFont = new Font("Arial", 18, FontStyle.Bold))
                using (var gridLabelBrush = new SolidBrush(Color.FromArgb(80, Color.White)))
                {
                    for (int col = 0; col <= cols; col++)
                    {
                        for (int row = 0; row <= rows; row++)
                        {
                            char letter = (char)('b' + row); // row 0 = 'b', row 1 = 'c', etc.
                            int number = col + 6 + 1;        // col 0 = 7 (i.e. b7, b8, ...)
                            string gridLabel = $"{letter}{number}";
                            int cellX = col * gridSize;
                            int cellY = row * gridSize;
                            // Labels sit 30 map pixels up and left of each cell corner: the first,
                            // "b7", is drawn at (-30,-30), and row 1, column 2 gives "c9" at
                            // (396,183).
                            float labelX = cellX - 30;
                            float labelY = cellY - 30;
                            e.Graphics.DrawString(gridLabel, gridLabelFont, gridLabelBrush, labelX, labelY);
                        }
                    }
                }

                if (_caveMode)
                {
                    // Render and the cursor box reset the transform; it is restored below for the
                    // nearby box, which is drawn in map coordinates.
                    var mapTransform = e.Graphics.Save();
                    // Render is handed the offset and zoom to place the tiles itself.
                    _caveTiles?.Render(pictureBox1, e, _viewport.Offset, _viewport.Zoom);
                    string tileLabel = _selectedCaveTileType == CaveTileEnum.Empty ? "DELETE MODE" : $"{_selectedCaveTileType}";
                    toolStripStatusLabel1.Text = $"Cave Mode: {tileLabel} | Arrows/WASD=Move, Space=Paint, T=Tile, F5=Mode, F6=Transparency";

                    // An unset cursor (Point.Empty) draws no box.
                    if (_lastClickedMapCoord != Point.Empty)
                    {
                        // Draw a selection rectangle around the last clicked map coordinate (1x1 tile)
                        RectangleF tileRect = new RectangleF(_lastClickedMapCoord.X, _lastClickedMapCoord.Y, 1, 1);
                        // The box is computed in screen pixels: with offset (40,30), zoom 4 and
                        // cursor (10,20) it is 4×4 at (78,108), shifted half a tile up and left,
                        // and the pen is at least one screen pixel wide.
                        float drawX = _viewport.Offset.X + tileRect.X * _viewport.Zoom;
                        float drawY = _viewport.Offset.Y + tileRect.Y * _viewport.Zoom;
                        float drawWidth = tileRect.Width * _viewport.Zoom;
                        float drawHeight = tileRect.Height * _viewport.Zoom;
                        using (Pen cursorPen = new Pen(Color.Yellow, Math.Max(1, 1f / _viewport.Zoom)))
                        {
                            e.Graphics.ResetTransform(); // Ensure drawing in image space
                            e.Graphics.DrawRectangle(cursorPen, drawX - (0.5f*_viewport.Zoom), drawY - (0.5f * _viewport.Zoom), drawWidth, drawHeight);
                        }
                    }

                    e.Graphics.Restore(mapTransform);
                }

                // Draw markers (sprites).
                foreach (var sprite in _sprites)
                {
                    // Same visibility test as HitTestSprite, so what is drawn is what can be
                    // clicked.
                    bool visible = _caveMode ? sprite.ShowInCave : sprite.ShowOnSurface;
                    if (sprite.Image != null && IsTypeChecked(sprite.Type) && visible)
                    {
                        // Each marker is drawn with the transform reset, so icons and labels keep
                        // screen size at any zoom; the state is restored for the next marker and
                        // layer.
                        var original = e.Graphics.Save();
                        e.Graphics.ResetTransform();

                        var drawLocation = new Point(
                            (int)(_viewport.Offset.X + (sprite.Position.X * _viewport.Zoom) - (sprite.Image.Width / 2f)),
                            (int)(_viewport.Offset.Y + (sprite.Position.Y * _viewport.Zoom) - (sprite.Image.Height / 2f)));

                        e.Graphics.DrawImage(sprite.Image, drawLocation.X, drawLocation.Y, sprite.Image.Width, sprite.Image.Height);

                        // Only draw the label if Show Labels is checked
                        if (!string.IsNullOrEmpty(sprite.Label) && chkLabels.Checked)
                        {
                            using var font = new Font("Arial", 10, FontStyle.Bold);
                            using var textBrush = new SolidBrush(Color.White);
                            var textSize = e.Graphics.MeasureString(sprite.Label, font);
                            // Centres the label under the icon, 2 pixels below it: a 32-pixel icon
                            // and 60-pixel-wide text start the text 14 pixels left of the icon.
                            var textX = drawLocation.X + (sprite.Image.Width - (int)textSize.Width) / 2;
                            var textY = drawLocation.Y + sprite.Image.Height + 2;
                            var textPosition = new Point(textX, textY);
                            e.Graphics.DrawString(sprite.Label, font, textBrush, textPosition);
                        }

                        e.Graphics.Restore(original);
                    }
                }

                if (!_caveMode)
                {
                    // The pin is surface-only, matching MouseUp, which moves it only outside cave
                    // mode.
                    DrawPinnedLocation(e);
                }

                // Draw a 64x64 square around the mouse pointer and show nearby sprites
                // Show nearby sprites if Ctrl is pressed
                if (txtNearbySprites.Visible)
                {
                    // The pointer comes from the cursor, not a mouse event, and is converted back
                    // to map coordinates; the transform here is again the map transform, so the
                    // 64-pixel box is in map pixels and the 2/Zoom pen stays 2 screen pixels wide.
                    // A pointer at (240,130) with offset (40,30) and zoom 2 gives map point
                    // (100,50) and a box from (68,18) to (132,82).
                    var mousePoint = pictureBox1.PointToClient(Cursor.Position);
                    var mapMousePoint = new PointF((mousePoint.X - _viewport.Offset.X) / _viewport.Zoom,
                                                (mousePoint.Y - _viewport.Offset.Y) / _viewport.Zoom);
                    int boxSize = 64;
                    int halfBox = boxSize / 2;
                    var nearbyRect = new RectangleF(mapMousePoint.X - halfBox, mapMousePoint.Y - halfBox, boxSize, boxSize);

                    using (var pen = new Pen(Color.Red, 2f/_viewport.Zoom))
                    {
                        e.Graphics.DrawRectangle(pen, nearbyRect.X, nearbyRect.Y, nearbyRect.Width, nearbyRect.Height);
                    }

                    // Check for sprites within the rectangle
                    txtNearbySprites.Text = "Nearby sprites:\r\n";
                    // Each marker's rectangle here starts at its position and has its icon size in
                    // map pixels; any marker overlapping the box is listed, whatever the filters
                    // or mode.
                    foreach (var sprite in _sprites)
                    {
                        if (sprite.Image != null)
                        {
                            var spriteRect = new RectangleF(sprite.Position, sprite.Image.Size);
                            if (nearbyRect.IntersectsWith(spriteRect))
                            {
                                txtNearbySprites.AppendText($"{sprite.Type} at {sprite.Position} by {sprite.Author}: {sprite.Label}\r\n");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enter runs the search: one match is centred directly, several open a chooser, none does
        /// nothing. The key is marked handled and focus returns to the picture box, so following
        /// keys reach the map shortcuts instead of the search text.
        /// </summary>
        private void txtSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Return)
            {
                var matches = GetMatchingSprites(txtSearch.Text);

                if (matches.Count == 1)
                {
                    FocusSprite(matches[0]);
                }
                else if (matches.Count > 1)
                {
                    using var resultsForm = new frmAnnotationSearchResults(matches);
                    if (resultsForm.ShowDialog(this) == DialogResult.OK && resultsForm.SelectedAnnotation != null)
                    {
                        FocusSprite(resultsForm.SelectedAnnotation);
                    }
                }

                e.Handled = true;
                ActiveControl = null;
                pictureBox1.Focus();
            }
        }

        /// <summary>
        /// Case-insensitive substring match in label or comments over markers whose type filter is
        /// checked; cave or surface visibility is not checked. An empty keyword matches every such
        /// marker with a non-empty label or comments, since IndexOf of an empty string returns 0.
        /// </summary>
        private List<Annotation> GetMatchingSprites(string keyWordToSearch)
        {
            var matches = new List<Annotation>();

            foreach (var sprite in _sprites)
            {
                if (IsTypeChecked(sprite.Type))
                {
                    bool labelContains = !string.IsNullOrEmpty(sprite.Label) &&
                                         sprite.Label.IndexOf(keyWordToSearch, StringComparison.OrdinalIgnoreCase) >= 0;
                    bool commentsContains = !string.IsNullOrEmpty(sprite.Comments) &&
                                            sprite.Comments.IndexOf(keyWordToSearch, StringComparison.OrdinalIgnoreCase) >= 0;

                    if (labelContains || commentsContains)
                    {
                        matches.Add(sprite);
                    }
                }
            }

            return matches;
        }

        /// <summary>
        /// Selects the marker and centres the view on it; the panel is not refreshed here.
        /// </summary>
        private void FocusSprite(Annotation spr)
        {
            _clickedSprite = spr;
            _viewport.CenterOn(spr.Position, pictureBox1.ClientSize, spr.Image!.Size);
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Centres on the first match in list order and reports whether any match existed.
        /// </summary>
        private bool SearchSprites(string keyWordToSearch)
        {
            var matches = GetMatchingSprites(keyWordToSearch);

            if (matches.Count > 0)
            {
                FocusSprite(matches[0]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Queues a deed no annotation matched, placed at this map's pin, or at the view centre
        /// when this map has no pin, and refreshes the status button.
        /// </summary>
        private void StoreUnmatchedEncounteredDeed(string deedName)
        {
            var pinLocation = HasPinnedLocationForCurrentMap()
                ? _settings.PinnedLocation
                : GetCurrentViewCenterMapPoint();

            _unmatchedEncounteredDeeds.Add(new UnmatchedEncounteredDeed
            {
                DeedName = deedName ?? string.Empty,
                PinLocation = pinLocation,
                AnnotationType = AnnotationEnum.Deed,
                EncounteredAt = DateTime.Now,
                MapName = _currentMapName ?? string.Empty
            });

            UpdateUnmatchedDeedsButtonState();
        }

        /// <summary>
        /// Three queued deeds give an enabled "Unmatched deeds (3)"; an empty queue disables the
        /// button.
        /// </summary>
        private void UpdateUnmatchedDeedsButtonState()
        {
            mnuUnmatchedDeeds.Enabled = _unmatchedEncounteredDeeds.Count > 0;
            mnuUnmatchedDeeds.Text = $"Unmatched deeds ({_unmatchedEncounteredDeeds.Count})";
        }

        /// <summary>
        /// Opens the unmatched-deeds form, or brings an open one forward. Before opening it
        /// snapshots the pin and the open map, because its callbacks switch maps and move the pin
        /// while browsing; the FormClosed handler restores both.
        /// </summary>
        private void OpenUnmatchedDeedsForm()
        {
            if (_unmatchedEncounteredDeeds.Count == 0)
            {
                return;
            }

            if (_unmatchedDeedsForm != null && !_unmatchedDeedsForm.IsDisposed)
            {
                _unmatchedDeedsForm.BringToFront();
                _unmatchedDeedsForm.Focus();
                return;
            }

            _hadPinnedLocationBeforeUnmatchedForm = _settings.HasPinnedLocation;
            _originalPinnedLocationBeforeUnmatchedForm = _settings.PinnedLocation;
            _originalPinnedLocationMapNameBeforeUnmatchedForm = _settings.PinnedLocationMapName ?? string.Empty;
            _originalMapNameBeforeUnmatchedForm = _currentMapName ?? string.Empty;

            // The form receives the shared list itself, plus callbacks to create an annotation
            // from a deed and to focus a deed's location.
            _unmatchedDeedsForm = new frmUnmatchedDeeds(
                _unmatchedEncounteredDeeds,
                AddUnmatchedDeedAnnotation,
                FocusUnmatchedDeedLocation);
            _unmatchedDeedsForm.FormClosed += UnmatchedDeedsForm_FormClosed;
            _toolHostManager.ShowHostedForm(_unmatchedDeedsForm, "Unmatched Deeds");
        }

        /// <summary>
        /// ResetToolHost must run while the field still holds the form. Then the map open before
        /// browsing is reloaded if it changed and was known, and the snapshot pin is restored, or
        /// the pin cleared if there was none.
        /// </summary>
        private void UnmatchedDeedsForm_FormClosed(object? sender, FormClosedEventArgs e)
        {
            ResetToolHost(_unmatchedDeedsForm!);
            _unmatchedDeedsForm = null;

            if (!string.Equals(_currentMapName ?? string.Empty, _originalMapNameBeforeUnmatchedForm, StringComparison.OrdinalIgnoreCase) &&
                !string.IsNullOrWhiteSpace(_originalMapNameBeforeUnmatchedForm))
            {
                LoadMap(_originalMapNameBeforeUnmatchedForm);
            }

            if (_hadPinnedLocationBeforeUnmatchedForm)
            {
                _settings.HasPinnedLocation = true;
                _settings.PinnedLocation = _originalPinnedLocationBeforeUnmatchedForm;
                _settings.PinnedLocationMapName = _originalPinnedLocationMapNameBeforeUnmatchedForm;
            }
            else
            {
                _settings.HasPinnedLocation = false;
                _settings.PinnedLocation = Point.Empty;
                _settings.PinnedLocationMapName = string.Empty;
            }

            UpdateUnmatchedDeedsButtonState();
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Opens the deed's map when it names another one, then moves the cursor and the pin to the
        /// deed and centres the view; this pin lasts only until the unmatched form closes.
        /// </summary>
        private void FocusUnmatchedDeedLocation(UnmatchedEncounteredDeed deed)
        {
            if (deed == null)
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(deed.MapName) &&
                !string.Equals(_currentMapName, deed.MapName, StringComparison.OrdinalIgnoreCase))
            {
                LoadMap(deed.MapName);
            }

            _lastClickedMapCoord = deed.PinLocation;
            SetPinnedLocation(deed.PinLocation);
            _viewport.CenterOn(deed.PinLocation, pictureBox1.ClientSize, Size.Empty);
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Turns a queued deed into an annotation labelled with the deed name at its stored point
        /// on its own map, removes it from the queue and returns true; a null deed returns false.
        /// </summary>
        private bool AddUnmatchedDeedAnnotation(UnmatchedEncounteredDeed deed)
        {
            if (deed == null)
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(deed.MapName) &&
                !string.Equals(_currentMapName, deed.MapName, StringComparison.OrdinalIgnoreCase))
            {
                LoadMap(deed.MapName);
            }

            SetPinnedLocation(deed.PinLocation);

            _lastClickedMapCoord = deed.PinLocation;
            AddSprite(new Annotation(
                _settings.Author,
                _currentMapName,
                deed.AnnotationType,
                deed.PinLocation,
                deed.DeedName));

            _unmatchedEncounteredDeeds.Remove(deed);
            UpdateUnmatchedDeedsButtonState();
            return true;
        }

        /// <summary>
        /// Persists everything on close: the open map's annotations and cave tiles, the filters,
        /// the viewport and the export date, then the settings themselves.
        /// </summary>
        private void frmMap_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Save current map, filter settings or any other settings if needed.
            if (!string.IsNullOrEmpty(_currentMapName))
            {
                MapManager.EnsureMapsFolder();
                _sprites.SaveToFile(MapManager.GetAnnotationsFilePath(_currentMapName));
                _caveTiles?.SaveToFile(MapManager.GetCaveFilePath(_currentMapName));
            }

            SaveFilters();

            _settings.ImageOffset = _viewport.Offset;
            _settings.ZoomLevel = _viewport.Zoom;
            _settings.LastExported = dtExportFrom.Value;

            _settings.Save();
        }

        /// <summary>
        /// Puts the list's compressed Base64 export, built from the chosen date and the author, on
        /// the clipboard, then moves the date to now so the next export continues from here; the
        /// date is saved as LastExported on close.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(_sprites.ToCompressedBase64(dtExportFrom.Value, _settings.Author));
            dtExportFrom.Value = DateTime.Now;
            MessageBox.Show("Exported data copied to clipboard as Base64 GZip.");
        }

        /// <summary>
        /// Merges clipboard text into the open map's annotations and reports the count the merge
        /// returns; blank clipboard text stops early, and any exception is shown instead of thrown.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                var clipboard = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(clipboard))
                {
                    MessageBox.Show("Clipboard is empty or does not contain valid data.");
                    return;
                }
                int added = _sprites.MergeFromCompressedBase64(clipboard, _currentMapName);
                pictureBox1.Invalidate();
                MessageBox.Show($"Imported {added} annotation(s) from clipboard.");

            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to import sprites: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes the selected marker, then clears the selection, which hides the panel.
        /// </summary>
        private void btnSpriteDelete_Click(object sender, EventArgs e)
        {
            _sprites.Remove(_clickedSprite);
            _clickedSprite = null;
            RefreshSpritePanel();
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Filter changes only repaint; they reach settings through SaveFilters on close.
        /// </summary>
        private void chkDeeds_CheckedChanged(object sender, EventArgs e)
        {
            pictureBox1.Invalidate();
        }

        private void chkRuins_CheckedChanged(object sender, EventArgs e)
        {
            pictureBox1.Invalidate();
        }

        private void chkMission_CheckedChanged(object sender, EventArgs e)
        {
            pictureBox1.Invalidate();
        }

        private void chkTowers_CheckedChanged(object sender, EventArgs e)
        {
            pictureBox1.Invalidate();
        }

        private void chkVeins_CheckedChanged(object sender, EventArgs e)
        {
            pictureBox1.Invalidate();
        }

        private void chkLabels_CheckedChanged(object sender, EventArgs e)
        {
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Same write-back as the label handler, without a repaint.
        /// </summary>
        private void txtSpriteComments_TextChanged(object sender, EventArgs e)
        {
            _clickedSprite!.Comments = txtSpriteComments.Text;
            _clickedSprite.Update();
            RefreshSpritePanel();
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Draws in map coordinates under the current transform: vertical lines from x = -125 and
        /// horizontal ones from y = -124, stepping by the cell size across the image. A pen of
        /// 1/Zoom stays one screen pixel wide; at zoom 4 it is 0.25 map pixels.
        /// </summary>
        private void DrawGrid(Graphics g, int gridSize, Color gridColor)
        {
            if (pictureBox1.Image == null)
            {
                return;
            }

            int imgWidth = pictureBox1.Image.Width;
            int imgHeight = pictureBox1.Image.Height;

            using (Pen gridPen = new Pen(gridColor, 1/_viewport.Zoom))
            {
                // Draw vertical lines
                for (int x = -125; x <= imgWidth; x += gridSize)
                {
                    g.DrawLine(gridPen, x, 0, x, imgHeight);
                }
                // Draw horizontal lines
                for (int y = -124; y <= imgHeight; y += gridSize)
                {
                    g.DrawLine(gridPen, 0, y, imgWidth, y);
                }
            }
        }

        /// <summary>
        /// Text that is not an integer, such as a lone "-" while typing, is ignored until it
        /// parses; a parsed value is written without clamping to the image.
        /// </summary>
        private void txtSpriteX_TextChanged(object sender, EventArgs e)
        {
            if (!int.TryParse(txtSpriteX.Text, out var x))
            {
                return;
            }

            _clickedSprite!.Position = new Point(x, _clickedSprite.Position.Y);
            _clickedSprite.Update();
            RefreshSpritePanel();
            pictureBox1.Invalidate();
        }

        private void txtSpriteY_TextChanged(object sender, EventArgs e)
        {
            if (!int.TryParse(txtSpriteY.Text, out var y))
            {
                return;
            }

            _clickedSprite!.Position = new Point(_clickedSprite.Position.X, y);
            _clickedSprite.Update();
            RefreshSpritePanel();
            pictureBox1.Invalidate();
        }

        private void miAddMisc_Click(object sender, EventArgs e)
        {
            AddClickedSprite(AnnotationEnum.Misc);
        }

        private void chkMisc_CheckedChanged(object sender, EventArgs e)
        {
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// The type change reloads the icon through SetImage before stamping the marker, so the
        /// next repaint uses the new type's image and filter.
        /// </summary>
        private void cmbType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            _clickedSprite!.Type = (AnnotationEnum)cmbType.SelectedItem;
            _clickedSprite.SetImage();
            _clickedSprite.Update();
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Deed events can arrive off the UI thread; Invoke runs the handling on it and waits for
        /// it to finish.
        /// </summary>
        private void HandleDeedEnterEvent(object? sender, OnDeedEnterArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => HandleEncounteredDeed(e.DeedName)));
                return;
            }

            HandleEncounteredDeed(e.DeedName);
        }

        /// <summary>
        /// A deed whose name is found in an annotation's label or comments is centred; otherwise it
        /// joins the unmatched queue. Search honours the type filters, so an annotation whose type
        /// is unchecked is not found.
        /// </summary>
        private void HandleEncounteredDeed(string deedName)
        {
            if (!SearchSprites(deedName))
            {
                StoreUnmatchedEncounteredDeed(deedName);
            }
        }

        /// <summary>
        /// Settings are edited modally on the shared settings object.
        /// </summary>
        private void miSettings_Click(object sender, EventArgs e)
        {

            // Open the settings dialog.
            using (var settingsForm = new frmSettings(_settings))
            {
                settingsForm.ShowDialog(this);
            }
        }

        private void miMaps_Click(object sender, EventArgs e)
        {
            PromptMapSelection();
        }

        /// <summary>
        /// The manager edits the live annotation list; afterwards a selection that was removed is
        /// dropped, and the list is saved to the open map's file at once.
        /// </summary>
        private void miManageAnnotations_Click(object sender, EventArgs e)
        {
            // Show the annotation management dialog, passing in the current sprite list.
            using (var annotationManagerForm = new frmAnnotationManager(_sprites, _currentMapName, _settings.Author, _settings.GetPassword(), _settings.Verified))
            {
                annotationManagerForm.ShowDialog(this);
            }
            // After managing annotations, if the currently clicked sprite no longer exists, clear the sprite panel.
            if (_clickedSprite != null)
            {
                if (!_sprites.Contains(_clickedSprite))
                {
                    _clickedSprite = null;
                    RefreshSpritePanel();
                }
            }
            if (!string.IsNullOrEmpty(_currentMapName))
            {
                MapManager.EnsureMapsFolder();
                _sprites.SaveToFile(MapManager.GetAnnotationsFilePath(_currentMapName));
            }
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Called at the end of Load: hosts the filter panel, then makes the host visible.
        /// </summary>
        private void EnsureToolFormsHosted()
        {
            EnsureFiltersToolForm();
            _toolHostManager.EnsureHostVisible();
        }

        /// <summary>
        /// The filter form wraps the filter panel and is docked at the top at that panel's height
        /// through ShowPersistentForm, unlike the other tools, which go through ShowHostedForm.
        /// </summary>
        private void EnsureFiltersToolForm()
        {
            if (_filtersToolForm != null && !_filtersToolForm.IsDisposed)
            {
                return;
            }

            _filtersToolForm = new frmMapFiltersTool(panel1);
            _filtersToolForm.FormClosed += FiltersToolForm_FormClosed;
            _toolHostManager.ShowPersistentForm(_filtersToolForm, DockStyle.Top, panel1.Height);
        }

        private void FiltersToolForm_FormClosed(object? sender, FormClosedEventArgs e)
        {
            _filtersToolForm = null;
        }

        /// <summary>
        /// Creates the sprite tool when needed; an existing one that is already hosted is left
        /// alone, otherwise it is hosted under the title "Sprite Details".
        /// </summary>
        private void ShowSpriteToolForm()
        {
            if (_spriteToolForm == null || _spriteToolForm.IsDisposed)
            {
                _spriteToolForm = new frmMapSpriteTool(panelSprite);
                _spriteToolForm.FormClosed += SpriteToolForm_FormClosed;
            }
            else if (ReferenceEquals(_toolHostManager.HostedToolForm, _spriteToolForm))
            {
                return;
            }

            _toolHostManager.ShowHostedForm(_spriteToolForm, "Sprite Details");
        }

        /// <summary>
        /// ResetToolHost runs before the field is cleared, so it recognises the sprite form and
        /// only moves focus instead of reopening it.
        /// </summary>
        private void SpriteToolForm_FormClosed(object? sender, FormClosedEventArgs e)
        {
            ResetToolHost(_spriteToolForm!);
            _spriteToolForm = null;
        }

        private void btnCloseToolHost_Click(object? sender, EventArgs e)
        {
            _toolHostManager.CloseHostedFormOrHide();
        }

        /// <summary>
        /// When ClearHostedForm returns true, closing any other tool brings the sprite details back
        /// into the host, while closing the sprite tool itself falls back to focusing elsewhere.
        /// </summary>
        private void ResetToolHost(Form closedForm)
        {
            if (_toolHostManager.ClearHostedForm(closedForm))
            {
                if (!ReferenceEquals(closedForm, _spriteToolForm))
                {
                    ShowSpriteToolForm();
                }
                else
                {
                    _toolHostManager.FocusFallback();
                }
            }
        }

        private void frmMap_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// Single-instance tile picker: the first callback changes the painted type and the title,
        /// and the second passes arrow keys back so the cursor still moves while the picker has
        /// focus.
        /// </summary>
        private void OpenCaveTileSelector()
        {
            if (_caveTileSelectorForm != null && !_caveTileSelectorForm.IsDisposed)
            {
                _caveTileSelectorForm.BringToFront();
                _caveTileSelectorForm.Focus();
                return;
            }

            _caveTileSelectorForm = new frmCaveTileSelector(
                _selectedCaveTileType,
                selectedTile =>
                {
                    _selectedCaveTileType = selectedTile;
                    UpdateWindowTitle();
                },
                HandleCaveTileSelectorNavigationKey);
            _caveTileSelectorForm.FormClosed += CaveTileSelectorForm_FormClosed;
            _toolHostManager.ShowHostedForm(_caveTileSelectorForm, "Cave Tile Selector");
        }

        private void HandleCaveTileSelectorNavigationKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                    MoveCursor(new Point(0, -1));
                    break;
                case Keys.Down:
                    MoveCursor(new Point(0, 1));
                    break;
                case Keys.Left:
                    MoveCursor(new Point(-1, 0));
                    break;
                case Keys.Right:
                    MoveCursor(new Point(1, 0));
                    break;
            }
        }

        private void CaveTileSelectorForm_FormClosed(object? sender, FormClosedEventArgs e)
        {
            ResetToolHost(_caveTileSelectorForm!);
            _caveTileSelectorForm = null;
        }

        /// <summary>
        /// Focus moves to the picture box first, so the next keys reach ProcessCmdKey rather than a
        /// text box.
        /// </summary>
        private void ToggleCaveMode()
        {
            ActiveControl = null;
            pictureBox1.Focus();
            _caveMode = !_caveMode;
            pictureBox1.Invalidate();
        }

        private void ToggleCaveTransparency()
        {
            if (_caveTiles != null)
            {
                _caveTiles.ToggleCaveTransparency();
                pictureBox1.Invalidate();
            }
        }
        /// <summary>
        /// Steps the shared cursor by one map pixel, clamped to the image, and in cave mode
        /// recentres the view on it. Outside cave mode it still moves, changing where main-menu
        /// adds place markers.
        /// </summary>
        private void MoveCursor(Point delta)
        {
            _lastClickedMapCoord = ClampMapPointToImageBounds(new Point(
                _lastClickedMapCoord.X + delta.X,
                _lastClickedMapCoord.Y + delta.Y));

            if (_caveMode && pictureBox1.Image != null)
            {
                _viewport.CenterOn(_lastClickedMapCoord, pictureBox1.ClientSize, Size.Empty);
            }

            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Keeps a point inside the image: (-5,700) on an 800×600 map becomes (0,599). With no
        /// image the point is returned unchanged.
        /// </summary>
        private Point ClampMapPointToImageBounds(Point point)
        {
            if (pictureBox1.Image == null)
            {
                return point;
            }

            return new Point(
                Math.Max(0, Math.Min(pictureBox1.Image.Width - 1, point.X)),
                Math.Max(0, Math.Min(pictureBox1.Image.Height - 1, point.Y)));
        }

        private void mnuToggleCaveMode_Click(object? sender, EventArgs e)
        {
            ToggleCaveMode();
        }

        /// <summary>
        /// Tile picking, like transparency below, needs cave mode; otherwise a message is shown.
        /// </summary>
        private void mnuSelectCaveTile_Click(object? sender, EventArgs e)
        {
            if (_caveMode)
            {
                OpenCaveTileSelector();
                return;
            }

            MessageBox.Show("Enable Cave Mode first.");
        }

        private void mnuToggleCaveTransparency_Click(object? sender, EventArgs e)
        {
            if (_caveMode)
            {
                ToggleCaveTransparency();
                return;
            }

            MessageBox.Show("Enable Cave Mode first.");
        }

        /// <summary>
        /// Only Ctrl+M returns true, or its menu shortcut would open a second map manager. Every
        /// other key also goes to base, so menu shortcuts and the focused control still receive it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // A focused text box keeps its typing keys; only Ctrl+M and F12 still act from there.
            if (Control.FromHandle(msg.HWnd) is TextBoxBase && keyData != (Keys.M | Keys.Control) && keyData != Keys.F12)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }

            // Cursor keys and WASD work in both modes, and afterwards still fall through to base,
            // so menus and the focused control see them too.
            if (keyData == Keys.Up || keyData == Keys.W)
            {
                MoveCursor(new Point(0, -1)); // This follows image conventions, where Y increases downward, thus Up is subtracting Y
            }
            else if (keyData == Keys.Down || keyData == Keys.S)
            {
                MoveCursor(new Point(0, 1));
            }
            else if (keyData == Keys.Left || keyData == Keys.A)
            {
                MoveCursor(new Point(-1, 0));
            }
            else if (keyData == Keys.Right || keyData == Keys.D)
            {
                MoveCursor(new Point(1, 0));  
            }
            else if (keyData == Keys.T) // Tile selector, only in cave mode
            {
                // T with cave mode off does nothing here.
                if (_caveMode)
                {
                    OpenCaveTileSelector();
                }
            }
            else if (keyData == (Keys.M | Keys.Control))
            {
                PromptMapSelection();
                return true;
            }
            else if (keyData == Keys.F12)
            {
                ToggleMiniMapMode();
            }
            else if (keyData == Keys.Space && _caveMode && _caveTiles != null)
            {
                // Space stores the selected tile type at the cursor and repaints.
                _caveTiles.AddTile(_lastClickedMapCoord.X, _lastClickedMapCoord.Y, _selectedCaveTileType);
                pictureBox1.Invalidate();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A hidden menu means the mini-map layout: status bar hidden, window kept on top, tool
        /// host hidden. Pressing F12 again flips all of these back.
        /// </summary>
        private void ToggleMiniMapMode()
        {
            // Toggle the MenuStrip visibility, then update the form's TopMost to match.
            // If the MenuStrip is hidden, we want TopMost = true; otherwise false.
            // Adjust the StatusStrip visibility as before.
            mnuMainStrip.Visible = !mnuMainStrip.Visible;
            stripStatusMain.Visible = !stripStatusMain.Visible;

            ToggleStayOnTop(!mnuMainStrip.Visible);
            _toolHostManager.ShowHideHost(mnuMainStrip.Visible);
        }

        private void mnuUnmatchedDeeds_ButtonClick(object? sender, EventArgs e)
        {
            OpenUnmatchedDeedsForm();
        }

        private void mnuAbout_Click(object? sender, EventArgs e)
        {

            using (var aboutDialog = new frmAbout())
            {
                aboutDialog.ShowDialog(this);
            }
        }



        /// <summary>
        /// Flips from the item's current check state; ToggleStayOnTop keeps TopMost and the check
        /// mark equal.
        /// </summary>
        private void mnuStayOnTop_Click(object? sender, EventArgs e)
        {
            ToggleStayOnTop(!mnuStayOnTop.Checked);
        }

        /// <summary>
        /// Updates TopMost and the Stay on top menu trigger together.
        /// </summary>
        /// <param name="stayOnTop">Whether the form should stay on top.</param>
        private void ToggleStayOnTop(bool stayOnTop)
        {
            TopMost = stayOnTop;
            mnuStayOnTop.Checked = stayOnTop;
        }

        /// <summary>
        /// Passes the opposite of the item's check state to the host manager, then reruns
        /// RefreshSpritePanel, which shows the panel only while the item is checked.
        /// </summary>
        private void mnuShowToolHost_Click(object? sender, EventArgs e)
        {
            _toolHostManager.ShowHideHost(!mnuShowToolHost.Checked);
            RefreshSpritePanel();
        }
    }
}
