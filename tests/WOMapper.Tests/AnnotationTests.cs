/*
 * xUnit tests cover AnnotationList saving and loading, export and import as compressed Base64, and
 * author listing and removal. They also drive the annotation manager form by reaching its private
 * fields and handlers through AppFixture's Get and Call. All the tests share one AppFixture
 * through the App collection, so they run one at a time against its temporary data folder and its
 * local hub.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WOMapper.Annotations;
using Xunit;
using static WOMapper.Tests.AppFixture;

namespace WOMapper.Tests
{
    /// <summary>
    /// Joining the App collection gives each test the shared fixture and keeps these tests from
    /// running in parallel with the others in it.
    /// </summary>
    [Collection("App")]
    public class AnnotationTests
    {
        private readonly AppFixture _app;

        public AnnotationTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Every annotation from Make is a Vein at (7, 9), so the tests tell them apart by author,
        /// label, map and the Updated date.
        /// </summary>
        private static Annotation Make(string author, string label, DateTime updated, string mapName = "Isle")
        {
            return new Annotation(author, mapName, AnnotationEnum.Vein, new Point(7, 9), label) { Updated = updated };
        }

        [Fact]
        public void SavedAnnotationsLoadBackForTheirMapWithTheirImages()
        {
            // The map name is saved empty, and the assert below expects LoadFromFile to fill in
            // the name it is given.
            var annotations = new AnnotationList
            {
                new Annotation("Ann", "", AnnotationEnum.Tower, new Point(12, 34), "Watch") { Comments = "north", Tag = "t", ShowInCave = true, ShowOnSurface = false }
            };
            string path = MapManager.GetAnnotationsFilePath("Isle");
            annotations.SaveToFile(path);

            // The list starts with one unrelated annotation, so Assert.Single shows that loading
            // replaces the contents rather than appending to them.
            var loaded = new AnnotationList { Make("Old", "Gone", DateTime.Now) };
            loaded.LoadFromFile(path, "Isle");
            Annotation annotation = Assert.Single(loaded);
            Assert.Equal(annotations[0].id, annotation.id);
            Assert.Equal(("Ann", "Isle", AnnotationEnum.Tower, new Point(12, 34), "Watch", "north", "t"),
                (annotation.Author, annotation.MapName, annotation.Type, annotation.Position, annotation.Label, annotation.Comments, annotation.Tag));
            Assert.True(annotation.ShowInCave);
            Assert.False(annotation.ShowOnSurface);
            Assert.NotNull(annotation.Image);

            // A file that does not exist is expected to leave the list as it was, without
            // throwing.
            loaded.LoadFromFile(Path.Combine(_app.DataHome, "none.json"));
            Assert.Single(loaded);
            File.Delete(path);
        }

        [Fact]
        public void ExportCarriesOnlyTheAuthorsAnnotationsChangedSinceTheDate()
        {
            var since = new DateTime(2026, 1, 10);
            // Only "new" is expected to export: "old" is a day before since, "other case" differs
            // from "Ann" only in case, and Bob's belongs to another author.
            var annotations = new AnnotationList
            {
                Make("Ann", "new", since.AddDays(1)),
                Make("Ann", "old", since.AddDays(-1)),
                Make("ann", "other case", since.AddDays(1)),
                Make("Bob", "bob's", since.AddDays(1))
            };

            var received = new AnnotationList();
            Assert.Equal(1, received.MergeFromCompressedBase64(annotations.ToCompressedBase64(since, "Ann")));
            Assert.Equal("new", Assert.Single(received).Label);

            received.Clear();
            // DateTime.MinValue with an empty author is expected to select all 4 annotations.
            Assert.Equal(4, received.MergeFromCompressedBase64(annotations.ToCompressedBase64(DateTime.MinValue, "")));
        }

        [Fact]
        public void ImportAddsOnlyUnknownIdsFillsAMissingMapNameAndRejectsOtherText()
        {
            // The first annotation has an empty map name and the second names another map. The
            // local annotation takes the second one's id so that the two collide.
            var sent = new AnnotationList { Make("Bob", "a", DateTime.Now, ""), Make("Bob", "b", DateTime.Now, "Elsewhere") };
            var local = new AnnotationList { Make("Ann", "mine", DateTime.Now) };
            local[0].id = sent[1].id;
            string data = sent.ToCompressedBase64(DateTime.MinValue, "");

            // The merge returns how many it added: 1 for the unknown id, then 0 on the same data
            // because both ids are now present.
            Assert.Equal(1, local.MergeFromCompressedBase64(data, "Isle"));
            Assert.Equal(0, local.MergeFromCompressedBase64(data, "Isle"));
            Assert.Equal(2, local.Count);
            // On a colliding id the local annotation is kept and the imported one is dropped.
            Assert.Equal("mine", local.Single(a => a.id == sent[1].id).Label);
            Annotation imported = local.Single(a => a.id == sent[0].id);
            // The empty map name is replaced by the map given to the merge.
            Assert.Equal("Isle", imported.MapName);
            Assert.NotNull(imported.Image);

            // Text that is not Base64 fails in decoding with FormatException. Valid Base64 of
            // bytes that are not a compressed list only has to throw something.
            Assert.Throws<FormatException>(() => local.MergeFromCompressedBase64("not base64!"));
            Assert.ThrowsAny<Exception>(() => local.MergeFromCompressedBase64(Convert.ToBase64String(new byte[] { 1, 2, 3 })));
        }

        [Fact]
        public void AuthorsAreListedOnceAndRemovedIgnoringCase()
        {
            var annotations = new AnnotationList
            {
                Make("Bob", "1", DateTime.Now),
                Make("ann", "2", DateTime.Now),
                Make("Ann", "3", DateTime.Now)
            };

            // One entry per author ignoring case, in case-insensitive order; ordinal order would
            // put "Bob" before "ann".
            Assert.Equal(new[] { "ann", "Bob" }, annotations.GetDistinctAuthors());
            // Both spellings match "ANN", so 2 are removed.
            Assert.Equal(2, annotations.RemoveByAuthor("ANN"));
            Assert.Equal("Bob", Assert.Single(annotations).Author);
        }

        [Fact]
        public void AnnotationManagerShowsAnAuthorsAnnotationsAndTagsTheShownOrTheSelectedOnes()
        {
            var annotations = new AnnotationList
            {
                Make("Ann", "a1", DateTime.Now),
                Make("Ann", "a2", DateTime.Now),
                Make("Bob", "b1", DateTime.Now)
            };

            using (var manager = new frmAnnotationManager(annotations, "Isle", "", "", false))
            {
                // Show rather than ShowDialog keeps the test running. PumpUntil then runs the
                // message loop until the form's check against the fixture's hub reports ready.
                manager.Show();
                Label hubStatus = Get<Label>(manager, "lblHubStatus");
                PumpUntil(() => hubStatus.Text.StartsWith("Hub ready"));
                Assert.Contains("credentials are missing", Get<Label>(manager, "lblHubVerificationWarning").Text);
                // Without credentials the export button is expected to stay disabled.
                Assert.False(Get<Button>(manager, "btnHubExport").Enabled);

                ListBox authors = Get<ListBox>(manager, "lstAuthors");
                // The list starts with an All Authors entry, so index 1 is Ann, whose two
                // annotations fill the grid.
                Assert.Equal(new[] { "All Authors", "Ann", "Bob" }, authors.Items.Cast<object>().Select(i => i.ToString()));
                authors.SelectedIndex = 1;
                DataGridView grid = Get<DataGridView>(manager, "dgvAnnotations");
                Assert.Equal(2, grid.Rows.Count);

                TextBox tag = Get<TextBox>(manager, "txtAnnotationTag");
                // The padded text checks that the tag is trimmed before it goes to the two shown
                // annotations; Bob's, not shown, keeps an empty tag.
                tag.Text = " camp ";
                Call(manager, "btnApplyTagToShown_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "camp", "camp", "" }, annotations.Select(a => a.Tag));

                // The grid is rebuilt after each apply and must not add its first row.
                grid.ClearSelection();
                // Row 1 is a2. The mouse-click handler is called directly in place of a real click
                // on the grid.
                grid.Rows[1].Selected = true;
                Call(manager, "dgvAnnotations_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                // Applying twice leaves a2 with "two" and a1 with "camp", as the assert after the
                // loop checks.
                foreach (string each in new[] { "one", "two" })
                {
                    tag.Text = each;
                    Get<Button>(manager, "btnApplyTagToSelected").PerformClick();
                }

                Assert.Equal(new[] { "camp", "two", "" }, annotations.Select(a => a.Tag));

                // With the tag box cleared, double-clicking row 0 (a1) is expected to load its
                // tag, "camp", into the box.
                tag.Text = string.Empty;
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                Call(manager, "dgvAnnotations_DoubleClick", null, EventArgs.Empty);
                Assert.Equal("camp", tag.Text);
                manager.Close();
            }
        }
    }
}
