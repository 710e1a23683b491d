/*
 * UI and model tests for the map window and its helpers. Most tests open a real frmMap on a named
 * map and drive it by calling its private event handlers and key processing through the fixture's
 * reflection helpers, then check the form's private state. The tests cover saving on close, the
 * map manager's files, viewport zoom and drag, pins, annotation editing, the tool host panel,
 * search, cave mode and log-driven deed tracking. The fixture's shared data folder holds maps,
 * annotations, cave files and settings between steps.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WOMapper.Annotations;
using WOMapper.Cave;
using WOMapper.Forms.ToolForms;
using Xunit;
using static WOMapper.Tests.AppFixture;

namespace WOMapper.Tests
{
    /// <summary>
    /// Tests in the "App" collection share one AppFixture and do not run in parallel, which the
    /// shared data folder, settings and environment variable depend on.
    /// </summary>
    [Collection("App")]
    public class MapTests
    {
        private readonly AppFixture _app;

        public MapTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Registers the map with the fixture and makes it the current map before constructing the
        /// form, because the form opens Settings.CurrentMapName. It then pumps messages until the
        /// title shows the map name, which means the map has finished loading.
        /// </summary>
        private frmMap OpenMap(string mapName, Settings settings, LogReader logReader = null)
        {
            _app.AddMap(mapName);
            settings.CurrentMapName = mapName;
            var form = new frmMap(settings, logReader);
            form.Show();
            PumpUntil(() => form.Text.Contains(mapName));
            return form;
        }

        /// <summary>
        /// Sends a press and a release at the same point, which the form treats as a click rather
        /// than a drag.
        /// </summary>
        private static void Click(frmMap form, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Call(form, "pictureBox1_MouseDown", null, new MouseEventArgs(button, 1, x, y, 0));
            Call(form, "pictureBox1_MouseUp", null, new MouseEventArgs(button, 1, x, y, 0));
        }

        private static void Key(frmMap form, Keys key, Control focused = null)
        {
            // Builds a WM_KEYDOWN (0x0100) message addressed to the focused control, or to the
            // form when none is given, and passes it to ProcessCmdKey. This lets a test send the
            // same key with a different control focused.
            Call(form, "ProcessCmdKey", Message.Create((focused ?? form).Handle, 0x0100, (IntPtr)(int)key, IntPtr.Zero), key);
        }

        [Fact]
        public void StartOpensTheLastMapAndClosingSavesAnnotationsCaveFiltersViewAndSettings()
        {
            // ZoomLevel and ShowRuins start away from their defaults, so the saved settings show
            // that the values actually round-trip.
            var settings = new Settings { ZoomLevel = 2f, ShowRuins = false };
            using (frmMap form = OpenMap("Start", settings))
            {
                Assert.Equal("WOMapper - Map: Start - Selected: Rock", form.Text);
                Assert.False(Get<CheckBox>(form, "chkRuins").Checked);
                Get<CheckBox>(form, "chkTowers").Checked = false;
                form.AddSprite(new Annotation("Ann", "Start", AnnotationEnum.Deed, new Point(10, 20), "Home"));
                // The cave grid is changed directly so that closing has a tile to save.
                Get<CaveTileList>(form, "_caveTiles").SetTile(3, 4, CaveTileEnum.Iron);
                // Closing is what writes the annotations, the cave file and the settings that the
                // checks below read back.
                form.Close();
            }

            Settings saved = Settings.Load();
            Assert.Equal("Start", saved.CurrentMapName);
            // Ruins stay off from the start settings, towers are off from the unchecked box, and
            // deeds keep their default of on.
            Assert.Equal((false, false, true), (saved.ShowRuins, saved.ShowTowers, saved.ShowDeeds));
            Assert.Equal(2f, saved.ZoomLevel);
            var annotations = new AnnotationList();
            annotations.LoadFromFile(MapManager.GetAnnotationsFilePath("Start"), "Start");
            Assert.Equal("Home", Assert.Single(annotations).Label);
            var cave = new CaveTileList(1, 1);
            cave.LoadFromFile(MapManager.GetCaveFilePath("Start"));
            Assert.Equal(CaveTileEnum.Iron, cave.GetTile(3, 4));

            // With the image gone, the messages and the map manager are closed and the window
            // with no map is closed: the missing map's annotations stay as they were.
            File.Delete(MapManager.GetMapFilePath("Start"));
            // With the map image deleted, the form opens modal dialogs, which would block the
            // test. The timer closes every modal form every 50 ms so that construction and Show
            // can return.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        dialog.Close();
                    }
                };
                timer.Start();
                using (var form = new frmMap(saved, null))
                {
                    form.Show();
                    // With no map loaded, the title shows "(no map)" in place of the map name.
                    Assert.Equal("WOMapper - Map: (no map) - Selected: Rock", form.Text);
                    form.Close();
                }
            }
            // The annotations are reloaded from disk to show that closing a window with no map did
            // not overwrite the missing map's file.
            annotations.Clear();
            annotations.LoadFromFile(MapManager.GetAnnotationsFilePath("Start"), "Start");
            Assert.Equal("Home", Assert.Single(annotations).Label);
        }

        [Fact]
        public void MapManagerImportsOverwritesListsWithoutCaveLayersAndDeletesAllThreeFiles()
        {
            string source = Path.Combine(_app.DataHome, "Alpha.png");
            using (var bitmap = new Bitmap(8, 6))
            {
                bitmap.Save(source);
            }

            // Importing copies the source image in under the given name. The empty cave and
            // annotation files are then written beside it, so the checks below can test listing
            // and deleting.
            MapManager.ImportMap(source, "Alpha");
            new CaveTileList(8, 6).SaveToFile(MapManager.GetCaveFilePath("Alpha"));
            new AnnotationList().SaveToFile(MapManager.GetAnnotationsFilePath("Alpha"));
            Assert.Contains("Alpha", MapManager.GetAvailableMaps());
            // The cave file must not appear as a map of its own in the list of available maps.
            Assert.DoesNotContain("Alpha_cave", MapManager.GetAvailableMaps());

            using (var bitmap = new Bitmap(16, 12))
            {
                bitmap.Save(source);
            }

            // Importing under the same name again must replace the image. The new image is 16 wide
            // where the old one was 8.
            MapManager.ImportMap(source, "Alpha");
            using (Bitmap loaded = MapManager.LoadMapImage("Alpha"))
            {
                Assert.Equal(16, loaded.Width);
            }

            // Deleting the map must remove the image, the cave file and the annotations file, all
            // three.
            MapManager.DeleteMap("Alpha");
            Assert.False(MapManager.MapExists("Alpha"));
            Assert.False(MapManager.CaveFileExists("Alpha"));
            Assert.False(File.Exists(MapManager.GetAnnotationsFilePath("Alpha")));
            // A missing source file must throw FileNotFoundException rather than create an empty
            // map.
            Assert.Throws<FileNotFoundException>(() => MapManager.ImportMap(Path.Combine(_app.DataHome, "missing.png"), "Missing"));
        }

        [Fact]
        public void MapsBesideTheProgramAreCopiedIntoANewMapsFolderOnceSoADeletedMapStaysDeleted()
        {
            // The legacy folder is the Maps folder beside the test binaries, which is the
            // program's own base directory.
            string legacyFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Maps");
            Directory.CreateDirectory(legacyFolder);
            // Pointing XDG_DATA_HOME at a folder that does not exist yet makes the next listing
            // set up a new maps folder and copy the legacy maps into it.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_app.DataHome, "fresh"));
            try
            {
                File.WriteAllText(Path.Combine(legacyFolder, "Legacy.png"), "legacy");

                Assert.Contains("Legacy", MapManager.GetAvailableMaps());
                // The legacy file is still in place, so the map staying gone after deletion shows
                // that the copy happens only once.
                MapManager.DeleteMap("Legacy");
                Assert.DoesNotContain("Legacy", MapManager.GetAvailableMaps());
            }
            finally
            {
                // Removes the legacy folder and restores the fixture's data home, so other tests
                // see neither.
                Directory.Delete(legacyFolder, true);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", _app.DataHome);
            }
        }

        [Fact]
        public void ZoomKeepsThePointUnderTheCursorWithinItsLimits()
        {
            var viewport = new MapViewport(Point.Empty, 1f);
            // A wheel delta of 120 is one notch and multiplies the zoom by 1.2, so 1.0 becomes
            // 1.2.
            viewport.ZoomAt(new Point(100, 50), 120);
            Assert.Equal(1.2f, viewport.Zoom, 3);
            // Passing Size.Empty skips the bounds clamp. The screen point (100, 50) must still map
            // to (100, 50), because zooming keeps the point under the cursor fixed.
            Assert.Equal(new Point(100, 50), viewport.ScreenToMap(new Point(100, 50), Size.Empty));

            // A hundred notches in each direction are more than enough to reach MaxZoom and then
            // MinZoom, which the zoom must stop at instead of passing them.
            for (int i = 0; i < 100; i++)
            {
                viewport.ZoomAt(Point.Empty, 120);
            }

            Assert.Equal(MapViewport.MaxZoom, viewport.Zoom);
            for (int i = 0; i < 100; i++)
            {
                viewport.ZoomAt(Point.Empty, -120);
            }

            Assert.Equal(MapViewport.MinZoom, viewport.Zoom);
            // A starting zoom of 0.1 is out of range, and the constructor replaces it with
            // DefaultZoom.
            Assert.Equal(MapViewport.DefaultZoom, new MapViewport(Point.Empty, 0.1f).Zoom);
            // With a 400 by 300 size, out-of-range points are clamped into 0 to 399 and 0 to 299,
            // so (5000, -10) becomes (399, 0).
            Assert.Equal(new Point(399, 0), viewport.ScreenToMap(new Point(5000, -10), new Size(400, 300)));
        }

        [Fact]
        public void DragPansTheViewAndOnlyAPressWithoutMovementIsAClick()
        {
            var viewport = new MapViewport(new Point(10, 10), 1f);
            // The offset starts at (10, 10) and the drag begins at (50, 50).
            viewport.BeginDrag(new Point(50, 50));
            // Moving to the same point is not a drag, so UpdateDrag returns false.
            Assert.False(viewport.UpdateDrag(new Point(50, 50)));
            Assert.True(viewport.UpdateDrag(new Point(70, 40)));
            // Moving to (70, 40) shifts the pointer by (20, -10), which takes the offset from (10,
            // 10) to (30, 0).
            Assert.Equal(new Point(30, 0), viewport.Offset);
            // EndDrag returns true only when the press never moved. This drag moved, so it returns
            // false.
            Assert.False(viewport.EndDrag());

            viewport.BeginDrag(new Point(5, 5));
            // A press released with no UpdateDrag in between counts as a click.
            Assert.True(viewport.EndDrag());
        }

        [Fact]
        public void AClickOnEmptyMapPinsThatPointForThatMapOnly()
        {
            var settings = new Settings();
            using (frmMap form = OpenMap("Pinned", settings))
            {
                // With no annotation at (40, 50), the click pins that map point and records the
                // current map's name with it.
                Click(form, 40, 50);
                Assert.True(settings.HasPinnedLocation);
                Assert.Equal(new Point(40, 50), settings.PinnedLocation);
                Assert.Equal("Pinned", settings.PinnedLocationMapName);
                Assert.True((bool)Call(form, "HasPinnedLocationForCurrentMap"));

                // Once the pin belongs to another map, the form must report no pin for the current
                // one, even though HasPinnedLocation is still set.
                settings.PinnedLocationMapName = "Other";
                Assert.False((bool)Call(form, "HasPinnedLocationForCurrentMap"));
                form.Close();
            }
        }

        [Fact]
        public void RightClickAddPlacesAnAnnotationThatAClickSelectsADragMovesAndDeleteRemoves()
        {
            var settings = new Settings { Author = "Ann" };
            using (frmMap form = OpenMap("Marks", settings))
            {
                // The right-click records the point for the context menu, and miAdd_Click then
                // adds the annotation there.
                Click(form, 100, 100, MouseButtons.Right);
                Call(form, "miAdd_Click", null, EventArgs.Empty);
                AnnotationList sprites = Get<AnnotationList>(form, "_sprites");
                Annotation added = Assert.Single(sprites);
                Assert.Equal(AnnotationEnum.Deed, added.Type);
                Assert.Equal(new Point(100, 100), added.Position);
                // The new annotation is a Deed labelled with its coordinates in the form "x, y",
                // and its author comes from the settings.
                Assert.Equal("100, 100", added.Label);
                Assert.Equal("Ann", added.Author);
                form.AddSprite(new Annotation("Ann", "Marks", AnnotationEnum.Ruin, new Point(200, 250), "Other"));
                // Updated is set to a known value to show that selecting the annotation later does
                // not change its timestamp.
                added.Updated = new DateTime(2020, 1, 1);

                // A click on empty space must hide the sprite panel and must not focus the label
                // box.
                Click(form, 300, 200);
                Assert.False(Get<Panel>(form, "panelSprite").Visible);
                Assert.False(Get<TextBox>(form, "txtSpriteLabel").Focused);
                // This click lands 5 pixels off the annotation at (100, 100) and still selects it,
                // so selection uses a hit area around the point.
                Click(form, 105, 95);
                Assert.Same(added, Get<Annotation>(form, "_clickedSprite"));
                Assert.True(Get<Panel>(form, "panelSprite").Visible);
                Assert.Equal(new DateTime(2020, 1, 1), added.Updated);
                // Editing the label and X boxes updates the selected annotation immediately, with
                // no separate apply step.
                Get<TextBox>(form, "txtSpriteLabel").Text = "Home";
                Get<TextBox>(form, "txtSpriteX").Text = "120";
                Assert.Equal("Home", added.Label);
                Assert.Equal(new Point(120, 100), added.Position);

                // The press starts on the selected annotation at (120, 100), so the move and
                // release drag it to (150, 130) instead of panning the view.
                Call(form, "pictureBox1_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 120, 100, 0));
                Call(form, "pictureBox1_MouseMove", null, new MouseEventArgs(MouseButtons.Left, 1, 150, 130, 0));
                Call(form, "pictureBox1_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 150, 130, 0));
                Assert.Equal(new Point(150, 130), added.Position);

                // The delete button removes the selected annotation from the form's list.
                Call(form, "btnSpriteDelete_Click", null, EventArgs.Empty);
                Assert.DoesNotContain(added, sprites);
                form.Close();
            }
        }

        [Fact]
        public void ClosingTheToolHostKeepsTheSpritePanelForTheNextClick()
        {
            using (frmMap form = OpenMap("Host", new Settings()))
            {
                form.AddSprite(new Annotation("Ann", "Host", AnnotationEnum.Ruin, new Point(60, 60), "Ruin"));
                // Adding a sprite puts its details tool into the tool host with the title "Sprite
                // Details".
                var toolHost = Get<ToolHostStateManager>(form, "_toolHostManager");
                Assert.IsType<frmMapSpriteTool>(toolHost.HostedToolForm);
                Assert.Equal("Sprite Details", Get<Label>(form, "lblToolHostTitle").Text);

                // Closing the host disposes the hosted tool form, but the sprite panel must
                // survive, because the next selection shows it again.
                Call(form, "btnCloseToolHost_Click", null, EventArgs.Empty);
                PumpUntil(() => toolHost.HostedToolForm == null);
                Panel panelSprite = Get<Panel>(form, "panelSprite");
                Assert.False(panelSprite.IsDisposed);

                // Clicking the sprite again hosts a new details tool, and the surviving panel is
                // visible in it.
                Click(form, 60, 60);
                Assert.IsType<frmMapSpriteTool>(toolHost.HostedToolForm);
                Assert.True(panelSprite.Visible);
                Assert.Equal("Sprite Details", Get<Label>(form, "lblToolHostTitle").Text);
                form.Close();
            }
        }

        [Fact]
        public void TheFormsWheelZoomsOnceAtTheCursorAndShowToolHostShowsAndHidesTheHost()
        {
            using (frmMap form = OpenMap("Wheel", new Settings()))
            {
                var viewport = Get<MapViewport>(form, "_viewport");
                float zoom = viewport.Zoom;
                Point mapPoint = viewport.ScreenToMap(new Point(100, 80), Size.Empty);
                // A single wheel event at (100, 80) must zoom exactly once by 1.2 and keep the map
                // point under the cursor, so the form must not also apply the zoom a second time.
                Call(form, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 80, 120));
                Assert.Equal(zoom * 1.2f, viewport.Zoom, 3);
                Assert.Equal(mapPoint, viewport.ScreenToMap(new Point(100, 80), Size.Empty));

                Panel host = Get<Panel>(form, "panelToolHost");
                var showToolHost = Get<ToolStripMenuItem>(form, "mnuShowToolHost");
                // The host is closed first, so the menu item's first click shows it and the second
                // hides it again, with the check mark following each time.
                Call(form, "btnCloseToolHost_Click", null, EventArgs.Empty);
                Assert.False(host.Visible);
                Call(form, "mnuShowToolHost_Click", null, EventArgs.Empty);
                Assert.True(host.Visible && showToolHost.Checked);
                Call(form, "mnuShowToolHost_Click", null, EventArgs.Empty);
                Assert.False(host.Visible || showToolHost.Checked);
                form.Close();
            }
        }

        [Fact]
        public void CtrlMOpensTheMapManagerOnce()
        {
            // A set of distinct forms, so the same manager seen on several timer ticks is counted
            // once.
            var managers = new System.Collections.Generic.HashSet<Form>();
            using (frmMap form = OpenMap("Keys", new Settings()))
            using (var timer = new Timer { Interval = 50 })
            {
                // The map manager is shown modally, so the timer records and closes it to let the
                // key handling return.
                timer.Tick += (sender, e) =>
                {
                    foreach (frmMapManager manager in Application.OpenForms.OfType<frmMapManager>().ToList())
                    {
                        managers.Add(manager);
                        manager.Close();
                    }
                };
                timer.Start();
                Key(form, Keys.Control | Keys.M);
                form.Close();
            }

            // Exactly one map manager must have opened for one Ctrl+M press.
            Assert.Single(managers);
        }

        [Fact]
        public void ToolHostReplacesTheHostedToolKeepsPersistentFormsAndHidesWhenEmpty()
        {
            using (var host = new Panel())
            using (var content = new Panel())
            using (var title = new Label())
            using (var menuItem = new ToolStripMenuItem { Checked = true })
            using (var persistent = new Form())
            using (var first = new Form())
            using (var second = new Form())
            {
                var manager = new ToolHostStateManager(host, content, title, null, menuItem);
                // The persistent form is placed inside the content panel, docked to the top, at
                // the given height of 40.
                manager.ShowPersistentForm(persistent, DockStyle.Top, 40);
                Assert.Same(content, persistent.Parent);
                Assert.Equal(40, persistent.Height);

                manager.ShowHostedForm(first, "First");
                // Hosting a second form disposes the first. A title of only whitespace falls back
                // to "Tool Host".
                manager.ShowHostedForm(second, " ");
                Assert.True(first.IsDisposed);
                Assert.Same(second, manager.HostedToolForm);
                Assert.Equal("Tool Host", title.Text);
                // The persistent form is not the hosted form, so ClearHostedForm must refuse it
                // and return false.
                Assert.False(manager.ClearHostedForm(persistent));

                // The first call closes and disposes the hosted form. The second, with nothing
                // left to close, hides the host and unchecks the menu item, while the persistent
                // form is kept.
                manager.CloseHostedFormOrHide();
                Assert.True(second.IsDisposed);
                Assert.True(manager.ClearHostedForm(second));
                manager.CloseHostedFormOrHide();
                Assert.False(host.Visible);
                Assert.False(menuItem.Checked);
                Assert.False(persistent.IsDisposed);
            }
        }

        [Fact]
        public void SearchFocusesTheOneMatchAndTheChooserReturnsThePickedOne()
        {
            using (frmMap form = OpenMap("Search", new Settings()))
            {
                var town = new Annotation("Ann", "Search", AnnotationEnum.Deed, new Point(50, 50), "Foo town");
                var hill = new Annotation("Ann", "Search", AnnotationEnum.Ruin, new Point(80, 80), "Foo hill");
                var bar = new Annotation("Ann", "Search", AnnotationEnum.Tower, new Point(200, 150), "Tower") { Comments = "near the bar" };
                form.AddSprite(town);
                form.AddSprite(hill);
                form.AddSprite(bar);

                // The search text is in upper case and matches only the comments of one
                // annotation, so the search is case-insensitive, also looks at comments, and with
                // one match selects it at once.
                Get<TextBox>(form, "txtSearch").Text = "BAR";
                Call(form, "txtSearch_KeyPress", null, new KeyPressEventArgs('\r'));
                Assert.Same(bar, Get<Annotation>(form, "_clickedSprite"));

                // Two labels contain "foo", and they come back in the order the annotations were
                // added.
                var matches = (System.Collections.Generic.List<Annotation>)Call(form, "GetMatchingSprites", "foo");
                Assert.Equal(new[] { town, hill }, matches);
                // Hiding ruins removes the ruin from the results, so search only returns
                // annotations whose type is shown.
                Get<CheckBox>(form, "chkRuins").Checked = false;
                Assert.Equal(new[] { town }, (System.Collections.Generic.List<Annotation>)Call(form, "GetMatchingSprites", "foo"));

                // The chooser lists the matches, and OK returns the selected row's annotation.
                using (var chooser = new frmAnnotationSearchResults(matches))
                {
                    chooser.Show();
                    Get<ListBox>(chooser, "lstResults").SelectedIndex = 1;
                    Get<Button>(chooser, "btnOK").PerformClick();
                    Assert.Equal(DialogResult.OK, chooser.DialogResult);
                    Assert.Same(hill, chooser.SelectedAnnotation);
                }

                // Cancel closes the chooser with no annotation selected.
                using (var chooser = new frmAnnotationSearchResults(matches))
                {
                    chooser.Show();
                    Get<Button>(chooser, "btnCancel").PerformClick();
                    Assert.Equal(DialogResult.Cancel, chooser.DialogResult);
                    Assert.Null(chooser.SelectedAnnotation);
                }

                form.Close();
            }
        }

        [Fact]
        public void CaveModeMovesTheCursorPaintsTheSelectedTileErasesAndTogglesTransparency()
        {
            using (frmMap form = OpenMap("Cave", new Settings()))
            {
                // F5 turns on cave mode, where keys move a tile cursor on the grid instead of
                // acting on the map.
                Key(form, Keys.F5);
                Assert.True(Get<bool>(form, "_caveMode"));
                // The cursor moves one right with D and one down with Down, and Space paints the
                // selected tile there, which is Rock by default, at (1, 1).
                Key(form, Keys.D);
                Key(form, Keys.Down);
                Key(form, Keys.Space);
                var tiles = Get<CaveTileList>(form, "_caveTiles");
                Assert.Equal(CaveTileEnum.Rock, tiles.GetTile(1, 1));
                // With the search box focused, D is typed into the box and does not move the
                // cursor, so it stays at (1, 1).
                Key(form, Keys.D, Get<TextBox>(form, "txtSearch"));
                Assert.Equal(new Point(1, 1), Get<Point>(form, "_lastClickedMapCoord"));

                // T hosts the tile selector. Its Delete button switches painting to erasing, so
                // Space clears the tile and the title shows DELETE MODE.
                Key(form, Keys.T);
                var selector = Assert.IsType<frmCaveTileSelector>(Get<ToolHostStateManager>(form, "_toolHostManager").HostedToolForm);
                selector.Controls.OfType<Button>().Single(b => b.Text == "Delete (X)").PerformClick();
                Key(form, Keys.Space);
                Assert.Equal(CaveTileEnum.Empty, tiles.GetTile(1, 1));
                Assert.Contains("DELETE MODE", form.Text);

                // F6 changes the cave layer's transparency, which must read 0.08 after one press.
                Key(form, Keys.F6);
                Assert.Equal(0.08f, tiles.CaveTransparency);
                form.Close();
            }

            // Closing the form saves the cave grid even though the test never saved it directly.
            Assert.True(MapManager.CaveFileExists("Cave"));
        }

        [Fact]
        public void EnteredDeedFocusesItsAnnotationOrIsQueuedAtThePinForTheUnmatchedList()
        {
            string eventLog = Path.Combine(_app.DataHome, "_event.deeds.txt");
            // The event log starts empty, so every deed line the test appends is new to the
            // reader.
            File.WriteAllText(eventLog, string.Empty);
            var settings = new Settings { Author = "Ann" };
            var reader = new LogReader(eventLog, null);
            // The reader is handed to the form, which subscribes to its deed events, and is
            // started only after the annotations exist.
            using (frmMap form = OpenMap("Deeds", settings, reader))
            {
                var home = new Annotation("Ann", "Deeds", AnnotationEnum.Deed, new Point(30, 30), "Home Town");
                form.AddSprite(home);
                form.AddSprite(new Annotation("Ann", "Deeds", AnnotationEnum.Ruin, new Point(90, 90), "Ruin"));
                reader.Start();
                LogReaderTests.WaitUntilReading(reader);

                // Entering a deed whose name matches an annotation's label selects that
                // annotation.
                File.AppendAllText(eventLog, "[10:00:00] You enter Home Town.\n");
                PumpUntil(() => Get<Annotation>(form, "_clickedSprite") == home);

                // Each click sets a new pin before a deed line is appended, so each unmatched deed
                // records the pin that was current when it was entered.
                Click(form, 40, 50);
                Point firstPin = settings.PinnedLocation;
                File.AppendAllText(eventLog, "[10:01:00] You enter Nowhere.\n");
                PumpUntil(() => settings.UnmatchedEncounteredDeeds.Count == 1);
                Click(form, 60, 70);
                Point secondPin = settings.PinnedLocation;
                File.AppendAllText(eventLog, "[10:02:00] You enter Elsewhere.\n");
                PumpUntil(() => settings.UnmatchedEncounteredDeeds.Count == 2);
                reader.Stop();

                // Each unmatched entry keeps the deed name, the pin location and the map it was
                // seen on, and the menu button shows how many are queued.
                UnmatchedEncounteredDeed nowhere = settings.UnmatchedEncounteredDeeds[0];
                Assert.Equal("Nowhere", nowhere.DeedName);
                Assert.Equal(firstPin, nowhere.PinLocation);
                Assert.Equal("Deeds", nowhere.MapName);
                Assert.Equal("Unmatched deeds (2)", Get<ToolStripSplitButton>(form, "mnuUnmatchedDeeds").Text);

                Call(form, "OpenUnmatchedDeedsForm");
                var deedsForm = Assert.IsType<frmUnmatchedDeeds>(Get<ToolHostStateManager>(form, "_toolHostManager").HostedToolForm);
                // The cell-click columns act differently on a row. Column 0 moves the pin to the
                // row's location, column 6 removes the row, and column 5 adds the deed as an
                // annotation and removes the row.
                Call(deedsForm, "dgvUnmatchedDeeds_CellClick", null, new DataGridViewCellEventArgs(0, 0));
                Assert.Equal(firstPin, settings.PinnedLocation);
                // Row 1 is the "Elsewhere" entry, which is removed without being added, leaving
                // only "Nowhere".
                Call(deedsForm, "dgvUnmatchedDeeds_CellClick", null, new DataGridViewCellEventArgs(6, 1));
                Assert.Equal("Nowhere", Assert.Single(settings.UnmatchedEncounteredDeeds).DeedName);
                // Adding "Nowhere" makes a Deed annotation at the first pin and empties the list.
                // The removed "Elsewhere" never becomes an annotation.
                Call(deedsForm, "dgvUnmatchedDeeds_CellClick", null, new DataGridViewCellEventArgs(5, 0));
                Assert.Empty(settings.UnmatchedEncounteredDeeds);
                Annotation added = Get<AnnotationList>(form, "_sprites").Single(a => a.Label == "Nowhere");
                Assert.Equal((AnnotationEnum.Deed, firstPin), (added.Type, added.Position));
                Assert.DoesNotContain(Get<AnnotationList>(form, "_sprites"), a => a.Label == "Elsewhere");

                // The new annotation's details take the tool host, which closes the list.
                PumpUntil(() => deedsForm.IsDisposed);
                // Once the list has closed, the pin is back at the second click's location and the
                // count in the menu button reads zero.
                Assert.IsType<frmMapSpriteTool>(Get<ToolHostStateManager>(form, "_toolHostManager").HostedToolForm);
                Assert.Equal(secondPin, settings.PinnedLocation);
                Assert.Equal("Unmatched deeds (0)", Get<ToolStripSplitButton>(form, "mnuUnmatchedDeeds").Text);
                form.Close();
            }
        }

        [Fact]
        public void AboutShowsTheProgramNameAndVersion()
        {
            using (var about = new frmAbout())
            {
                string text = Get<Label>(about, "lblAbout").Text;
                Assert.Contains("WOMapper", text);
                // The label must contain the running assembly's version, so it cannot fall behind
                // the build.
                Assert.Contains(typeof(frmMap).Assembly.GetName().Version.ToString(), text);
            }
        }
    }
}
