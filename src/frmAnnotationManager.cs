/*
 * Lets the user browse, tag, delete, import and export the map annotations held in the shared
 * AnnotationList, both through the clipboard and through a remote hub reached via
 * IAnnotationHubClient. On load it tries to log the current author in to the hub, which decides
 * whether hub export is allowed, then fills the local author list and the hub map and author
 * filters. Local edits go straight into the AnnotationList passed in, and each change is followed
 * by RefreshAuthors or RefreshAnnotations, which rebuild the list and grid from that list. Hub
 * calls are awaited on the UI thread between SetHubBusy(true) and SetHubBusy(false), which locks
 * the hub controls while a request runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WOMapper.Annotations;
using WOMapper.Services;

namespace WOMapper {
    internal class frmAnnotationManager : Form {
        /// <summary>
        /// Edge length in pixels of hub author avatars; ResizeAvatarImage scales every avatar to
        /// this square and DrawItem reserves it.
        /// </summary>
        private const int HubAuthorAvatarSize = 24;
        /// <summary>
        /// Owner-drawn row height for the hub author list: 24 + 8 = 32, which leaves 4 pixels above
        /// and below a centred avatar.
        /// </summary>
        private const int HubAuthorItemHeight = HubAuthorAvatarSize + 8;
        private readonly AnnotationList _annotations;
        private readonly string _mapName;
        private readonly string _currentAuthor;
        private readonly string _currentPassword;
        /// <summary>
        /// Not readonly because the login check on load replaces the value passed to the
        /// constructor; it gates hub export.
        /// </summary>
        private bool _isVerified;
        /// <summary>
        /// Token from a successful login, passed with every hub upload; reset to empty whenever the
        /// login is missing or fails.
        /// </summary>
        private string _currentAccessToken = string.Empty;
        /// <summary>
        /// Shown in the hub warning label while unverified; replaced by the login error text, or
        /// kept when that text is blank.
        /// </summary>
        private string _verificationMessage = "Current author login could not be validated";
        /// <summary>
        /// Hub endpoint used for login, filter lists, upload and download.
        /// </summary>
        private readonly IAnnotationHubClient _hubClient;
        private System.ComponentModel.IContainer components;
        private Label lblAuthors;
        private ListBox lstAuthors;
        private Label lblAnnotations;
        private DataGridView dgvAnnotations;
        private DataGridViewTextBoxColumn colType;
        private DataGridViewTextBoxColumn colLabel;
        private DataGridViewTextBoxColumn colTag;
        private DataGridViewTextBoxColumn colPosition;
        private DataGridViewTextBoxColumn colAuthor;
        private DataGridViewTextBoxColumn colUpdated;
        private GroupBox grpExport;
        private RadioButton rbExportSelectedAuthor;
        private RadioButton rbExportAll;
        private Button btnDeleteAuthor;
        private Button btnExport;
        private Button btnImport;
        private Label lblTag;
        private TextBox txtAnnotationTag;
        private Button btnApplyTagToSelected;
        private Button btnApplyTagToShown;
        private Button btnClose;
        private Label lblStatus;
        private TabControl tabActions;
        private TabPage tabClipboard;
        private TabPage tabHub;
        private Label lblHubStatus;
        private Button btnHubImport;
        private Button btnHubExport;
        private Label lblHubVerificationWarning;
        private Button btnHubRefresh;
        private ListBox lstHubAuthors;
        private Label lblHubAuthor;
        private ListBox lstHubMaps;
        private Label lblHubMap;

        /// <summary>
        /// The annotation list is held by reference, so every change made here is seen by the
        /// caller; null author or password become empty strings and a missing hub client falls back
        /// to the default one.
        /// </summary>
        public frmAnnotationManager(AnnotationList annotations, string mapName, string currentAuthor, string currentPassword, bool isVerified, IAnnotationHubClient hubClient = null) {
            InitializeComponent();
            _annotations = annotations;
            _mapName = mapName;
            _currentAuthor = currentAuthor ?? string.Empty;
            _currentPassword = currentPassword ?? string.Empty;
            _isVerified = isVerified;
            _hubClient = hubClient ?? AnnotationHubClient.Default;
        }

        /// <summary>
        /// The order matters: filters get their default entries first, the login result must exist
        /// before UpdateHubVerificationState reads it, and the hub filter load comes last so a slow
        /// or failing hub does not delay the local list.
        /// </summary>
        private async void frmAnnotationManager_Load(object sender, EventArgs e) {
            if (!string.IsNullOrWhiteSpace(_mapName)) {
                Text = string.Format("Annotation Manager - {0}", _mapName);
            }

            // Gives both hub lists their fixed entries (current map, "All Authors") before any hub
            // call can fail.
            InitializeHubFilters();
            await ValidateCurrentAuthorCredentialsAsync();
            UpdateHubVerificationState();
            RefreshAuthors();
            // false keeps a failed hub at startup to the status label without a message box.
            await RefreshHubFiltersAsync(false);
        }

        /// <summary>
        /// Sets _isVerified, _currentAccessToken and _verificationMessage together; a blank author
        /// or password skips the hub call entirely, and any exception from the login counts as not
        /// verified.
        /// </summary>
        private async Task ValidateCurrentAuthorCredentialsAsync() {
            if (string.IsNullOrWhiteSpace(_currentAuthor) || string.IsNullOrWhiteSpace(_currentPassword)) {
                _isVerified = false;
                _currentAccessToken = string.Empty;
                _verificationMessage = "Current author credentials are missing";
                return;
            }

            try {
                AnnotationHubLoginResponse response = await _hubClient.LoginAsync(new AnnotationHubLoginRequest {
                    Author = _currentAuthor,
                    Password = _currentPassword
                });

                // Reaching this line without an exception is treated as success; a null token is
                // stored as empty.
                _isVerified = true;
                _currentAccessToken = response.AccessToken ?? string.Empty;
                _verificationMessage = string.Empty;
            } catch (Exception ex) {
                // The exception is swallowed so the form still opens; only the hub export path is
                // blocked.
                _isVerified = false;
                _currentAccessToken = string.Empty;
                _verificationMessage = !string.IsNullOrWhiteSpace(ex.Message) ? ex.Message : "Current author login could not be validated";
            }
        }

        /// <summary>
        /// Mirrors the login result onto the UI: the warning shows and export is disabled only when
        /// unverified.
        /// </summary>
        private void UpdateHubVerificationState() {
            lblHubVerificationWarning.Visible = !_isVerified;
            lblHubVerificationWarning.Text = _isVerified ? string.Empty : _verificationMessage;
            btnHubExport.Enabled = _isVerified;
        }

        /// <summary>
        /// Rebuilds the author list from the annotations while keeping the chosen author if that
        /// author still exists. For example, after deleting all annotations by "Bob", no "Bob"
        /// entry comes back and the list falls back to "All Authors".
        /// </summary>
        private void RefreshAuthors() {
            // Read before the list is cleared, because clearing drops the selection.
            AuthorItem selectedItem = GetSelectedAuthorItem();
            string selectedAuthor = selectedItem != null && !selectedItem.IsAll ? selectedItem.Author : null;

            lstAuthors.BeginUpdate();
            lstAuthors.Items.Clear();
            // The first entry is the "All Authors" item, so index 0 always means no author filter.
            lstAuthors.Items.Add(new AuthorItem(null, true));

            foreach (string author in _annotations.GetDistinctAuthors()) {
                lstAuthors.Items.Add(new AuthorItem(author, false));
            }

            lstAuthors.EndUpdate();

            // Names are matched ignoring case, the same rule GetFilteredAnnotations uses to filter
            // rows.
            if (selectedAuthor != null) {
                for (int i = 0; i < lstAuthors.Items.Count; i++) {
                    AuthorItem item = lstAuthors.Items[i] as AuthorItem;
                    if (item != null && !item.IsAll &&
                        string.Equals(item.Author ?? string.Empty, selectedAuthor ?? string.Empty, StringComparison.OrdinalIgnoreCase)) {
                        lstAuthors.SelectedIndex = i;
                        RefreshAnnotations();
                        return;
                    }
                }
            }

            // Selecting index 0 raises SelectedIndexChanged, whose handler refreshes the grid.
            if (lstAuthors.Items.Count > 0) {
                lstAuthors.SelectedIndex = 0;
            } else {
                RefreshAnnotations();
            }
        }

        /// <summary>
        /// Rebuilds the grid from GetFilteredAnnotations, restores the row selection by annotation
        /// id, and updates the delete and tag buttons and the status line.
        /// </summary>
        private void RefreshAnnotations() {
            // Captured before Rows.Clear so selected annotations stay selected after a re-tag or
            // refresh.
            HashSet<Guid> selectedIds = GetSelectedAnnotationIds();
            AuthorItem selectedItem = GetSelectedAuthorItem();
            List<Annotation> annotations = GetFilteredAnnotations().ToList();

            dgvAnnotations.Rows.Clear();

            foreach (Annotation annotation in annotations) {
                // Values go in the designer column order: Type, Label, Tag, Position, Author,
                // Updated. Position shows as "X,Y", e.g. 12,34 becomes "12,34".
                int rowIndex = dgvAnnotations.Rows.Add(
                    annotation.Type,
                    annotation.Label ?? string.Empty,
                    annotation.Tag ?? string.Empty,
                    string.Format("{0},{1}", annotation.Position.X, annotation.Position.Y),
                    annotation.Author ?? string.Empty,
                    annotation.Updated.ToString("dd.MM.yyyy HH:mm")
                );

                // The row keeps a reference to its Annotation so selection and tagging can reach
                // the object itself, not the displayed text.
                DataGridViewRow row = dgvAnnotations.Rows[rowIndex];
                row.Tag = annotation;

                // Set either way: the grid selects its first row by itself when rows are added.
                row.Selected = selectedIds.Contains(annotation.id);
            }

            // Deleting needs one specific author; the "All Authors" entry or no selection disables
            // it.
            btnDeleteAuthor.Enabled = selectedItem != null && !selectedItem.IsAll;
            UpdateTagControlsState();
            // The author count comes from the whole list, not just the shown rows, so it stays the
            // same whatever filter is chosen.
            lblStatus.Text = string.Format("Authors: {0} | Annotations shown: {1} | Total: {2}",
                _annotations.GetDistinctAuthors().Count,
                dgvAnnotations.Rows.Count,
                _annotations.Count);
        }

        /// <summary>
        /// Returns a lazy query over the live list, filtered by the selected author at call time
        /// and sorted by author, then label, then update time; null authors and labels sort as
        /// empty strings.
        /// </summary>
        private IEnumerable<Annotation> GetFilteredAnnotations() {
            AuthorItem selectedAuthor = GetSelectedAuthorItem();
            IEnumerable<Annotation> filtered = _annotations;

            // Null authors compare as empty, so annotations without an author still match an
            // author entry whose name is null or empty.
            if (selectedAuthor != null && !selectedAuthor.IsAll) {
                filtered = filtered.Where(a =>
                    string.Equals(a.Author ?? string.Empty, selectedAuthor.Author ?? string.Empty, StringComparison.OrdinalIgnoreCase));
            }

            return filtered
                .OrderBy(a => a.Author ?? string.Empty)
                .ThenBy(a => a.Label ?? string.Empty)
                .ThenBy(a => a.Updated);
        }

        /// <summary>
        /// Ids rather than objects, so the selection can be matched against rows rebuilt
        /// afterwards.
        /// </summary>
        private HashSet<Guid> GetSelectedAnnotationIds() {
            return new HashSet<Guid>(GetSelectedAnnotations().Select(a => a.id));
        }

        /// <summary>
        /// Annotations behind the selected rows, skipping rows without an Annotation tag and
        /// dropping repeats; the order follows the grid's SelectedRows collection.
        /// </summary>
        private List<Annotation> GetSelectedAnnotations() {
            return dgvAnnotations.SelectedRows.Cast<DataGridViewRow>()
                .Select(GetAnnotationFromRow)
                .Where(a => a != null)
                .Distinct()
                .ToList();
        }

        private Annotation GetAnnotationFromRow(DataGridViewRow row) {
            if (row == null) {
                return null;
            }

            return row.Tag as Annotation;
        }

        /// <summary>
        /// Apply-to-selected needs at least one selected annotation; apply-to-shown needs at least
        /// one row.
        /// </summary>
        private void UpdateTagControlsState() {
            btnApplyTagToSelected.Enabled = GetSelectedAnnotations().Count > 0;
            btnApplyTagToShown.Enabled = dgvAnnotations.Rows.Count > 0;
        }

        private AuthorItem GetSelectedAuthorItem() {
            return lstAuthors.SelectedItem as AuthorItem;
        }

        /// <summary>
        /// Any change of author filter, including the one made inside RefreshAuthors, rebuilds the
        /// grid.
        /// </summary>
        private void lstAuthors_SelectedIndexChanged(object sender, EventArgs e) {
            RefreshAnnotations();
        }

        /// <summary>
        /// Deletes every annotation by the selected author after a confirmation that shows how many
        /// will go.
        /// </summary>
        private void btnDeleteAuthor_Click(object sender, EventArgs e) {
            AuthorItem selectedItem = GetSelectedAuthorItem();
            if (selectedItem == null || selectedItem.IsAll) {
                MessageBox.Show("Please select an author to delete.");
                return;
            }

            // The count uses the same case-insensitive, null-as-empty match as the grid filter, so
            // it agrees with the rows shown for that author.
            int count = _annotations.Count(a => string.Equals(a.Author ?? string.Empty, selectedItem.Author ?? string.Empty, StringComparison.OrdinalIgnoreCase));
            if (count == 0) {
                MessageBox.Show("No annotations found for the selected author.");
                return;
            }

            DialogResult result = MessageBox.Show(
                string.Format("Delete {0} annotation(s) by '{1}'?", count, selectedItem.DisplayName),
                "Confirm Delete",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning);

            if (result != DialogResult.Yes) {
                return;
            }

            // RefreshAuthors then drops the deleted author from the list and reselects "All
            // Authors".
            _annotations.RemoveByAuthor(selectedItem.Author);
            RefreshAuthors();
        }

        /// <summary>
        /// Copies the whole list, or only the selected author's annotations, to the clipboard as
        /// one encoded string.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e) {
            string exportAuthor;
            string exportDescription;
            if (!TryGetExportSelection(out exportAuthor, out exportDescription)) {
                return;
            }

            // An empty author string is what TryGetExportSelection returns for the "All" scope.
            Clipboard.SetText(_annotations.ToCompressedBase64(DateTime.MinValue, exportAuthor));
            MessageBox.Show(string.Format("Exported {0} to clipboard as Base64 GZip.", exportDescription));
        }

        /// <summary>
        /// Merges clipboard data into the list under the current map name; any failure, from the
        /// clipboard or from a bad payload, ends in an error message and no refresh.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e) {
            try {
                string data = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(data)) {
                    MessageBox.Show("Clipboard is empty or does not contain valid data.");
                    return;
                }

                // The returned count is reported to the user as the number imported.
                int imported = _annotations.MergeFromCompressedBase64(data, _mapName);
                RefreshAuthors();
                MessageBox.Show(string.Format("Imported {0} annotation(s) from clipboard.", imported));
            } catch (Exception ex) {
                MessageBox.Show("Failed to import annotations: " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Tags only the annotations behind the currently selected rows.
        /// </summary>
        private void btnApplyTagToSelected_Click(object sender, EventArgs e) {
            ApplyTagToAnnotations(GetSelectedAnnotations(), "selected annotation(s)");
        }

        private void btnApplyTagToShown_Click(object sender, EventArgs e) {
            ApplyTagToAnnotations(GetFilteredAnnotations().ToList(), "shown annotation(s)");
        }

        /// <summary>
        /// Sets the trimmed tag box text on each given annotation, so an empty or whitespace-only
        /// box clears their tags, then rebuilds the grid with the same rows still selected.
        /// </summary>
        private void ApplyTagToAnnotations(List<Annotation> annotations, string scopeDescription) {
            if (annotations == null || annotations.Count == 0) {
                MessageBox.Show(string.Format("No {0} available.", scopeDescription));
                return;
            }

            string tag = txtAnnotationTag.Text.Trim();

            foreach (Annotation annotation in annotations) {
                annotation.Tag = tag;
                // Called after each tag change, before the grid is refreshed.
                annotation.Update();
            }

            RefreshAnnotations();
        }

        /// <summary>
        /// Returns false only when "Selected author" is checked but no specific author is picked;
        /// otherwise it gives the author to export (empty for all) and the wording for the
        /// confirmation message.
        /// </summary>
        private bool TryGetExportSelection(out string author, out string description) {
            author = string.Empty;
            description = "all annotations";

            if (!rbExportSelectedAuthor.Checked) {
                return true;
            }

            AuthorItem selectedItem = GetSelectedAuthorItem();
            if (selectedItem == null || selectedItem.IsAll) {
                MessageBox.Show("Please select an author to export.");
                return false;
            }

            author = selectedItem.Author ?? string.Empty;
            description = string.Format("annotations by '{0}'", selectedItem.DisplayName);
            return true;
        }

        /// <summary>
        /// Puts both hub lists in their default state so the import button has a map and author to
        /// read even if the hub never answers.
        /// </summary>
        private void InitializeHubFilters() {
            PopulateHubMaps(new List<string>());
            PopulateHubAuthors(new List<AnnotationHubAuthor>());
            lblHubStatus.Text = "Hub filters not loaded.";
        }

        /// <summary>
        /// Rebuilds the hub map list, keeping the current map first and restoring the earlier
        /// choice. For example, with current map "Dust" and hub maps ["dust", "Alpha", "alpha"],
        /// the list becomes "Current map (Dust)" then "Alpha".
        /// </summary>
        private void PopulateHubMaps(IEnumerable<string> maps) {
            string selectedMap = GetSelectedHubMap();
            IEnumerable<string> mapValues = maps == null ? Enumerable.Empty<string>() : maps;
            List<string> uniqueMaps = mapValues
                .Where(m => !string.IsNullOrWhiteSpace(m))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(m => m)
                .ToList();

            lstHubMaps.BeginUpdate();
            lstHubMaps.Items.Clear();

            // Added even when the hub does not know the map, so the current map can always be
            // picked.
            if (!string.IsNullOrWhiteSpace(_mapName)) {
                lstHubMaps.Items.Add(new FilterItem(_mapName, string.Format("Current map ({0})", _mapName)));
            }

            foreach (string mapName in uniqueMaps) {
                // Skips the hub's copy of the current map, compared ignoring case, so it is not
                // listed twice.
                if (string.Equals(mapName, _mapName, StringComparison.OrdinalIgnoreCase)) {
                    continue;
                }

                lstHubMaps.Items.Add(new FilterItem(mapName, mapName));
            }

            lstHubMaps.EndUpdate();
            // GetSelectedHubMap returns empty rather than null, so a missing earlier choice ends
            // at index 0, which is the current-map entry when one exists.
            SelectFilterItem(lstHubMaps, selectedMap ?? _mapName);
        }

        /// <summary>
        /// Rebuilds the hub author list, one entry per name ignoring case (the first one seen
        /// wins), with decoded avatars, and restores the earlier choice or falls back to "All
        /// Authors".
        /// </summary>
        private void PopulateHubAuthors(IEnumerable<AnnotationHubAuthor> authors) {
            string selectedAuthor = GetSelectedHubAuthor();
            IEnumerable<AnnotationHubAuthor> authorValues = authors == null ? Enumerable.Empty<AnnotationHubAuthor>() : authors;
            // Nameless authors are dropped; for names that differ only in case, only the first
            // author and its avatar are kept.
            List<AnnotationHubAuthor> uniqueAuthors = authorValues
                .Where(a => a != null && !string.IsNullOrWhiteSpace(a.Name))
                .GroupBy(a => a.Name ?? string.Empty, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.First())
                .OrderBy(a => a.Name)
                .ToList();

            lstHubAuthors.BeginUpdate();
            // Disposes the avatar bitmaps of the old entries before they are removed.
            ClearHubAuthorItems();
            // Empty value means no author filter: GetSelectedHubAuthor returns it and hub import
            // then asks for all authors.
            lstHubAuthors.Items.Add(new HubAuthorItem(string.Empty, "All Authors", null));

            foreach (AnnotationHubAuthor author in uniqueAuthors) {
                lstHubAuthors.Items.Add(new HubAuthorItem(author.Name, author.Name, TryCreateAvatarImage(author.AvatarBase64)));
            }

            lstHubAuthors.EndUpdate();
            // Falls back to index 0, "All Authors", when the earlier author no longer exists.
            SelectFilterItem(lstHubAuthors, selectedAuthor);
        }

        /// <summary>
        /// Selects the entry whose Value matches ignoring case; a blank value or no match selects
        /// index 0, and an empty list is left alone.
        /// </summary>
        private void SelectFilterItem(ListBox listBox, string value) {
            if (listBox.Items.Count == 0) {
                return;
            }

            if (!string.IsNullOrWhiteSpace(value)) {
                for (int i = 0; i < listBox.Items.Count; i++) {
                    IFilterValueItem item = listBox.Items[i] as IFilterValueItem;
                    if (item != null && string.Equals(item.Value ?? string.Empty, value ?? string.Empty, StringComparison.OrdinalIgnoreCase)) {
                        listBox.SelectedIndex = i;
                        return;
                    }
                }
            }

            listBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Empty string when nothing is selected, never null.
        /// </summary>
        private string GetSelectedHubMap() {
            FilterItem item = lstHubMaps.SelectedItem as FilterItem;
            return item == null ? string.Empty : item.Value;
        }

        private string GetSelectedHubAuthor() {
            HubAuthorItem item = lstHubAuthors.SelectedItem as HubAuthorItem;
            return item == null ? string.Empty : item.Value;
        }

        /// <summary>
        /// Locks or unlocks every hub control at once; export stays disabled after unlocking while
        /// the author is unverified, and a null or blank status keeps the current label text.
        /// </summary>
        private void SetHubBusy(bool isBusy, string statusText) {
            btnHubRefresh.Enabled = !isBusy;
            btnHubExport.Enabled = !isBusy && _isVerified;
            btnHubImport.Enabled = !isBusy;
            lstHubMaps.Enabled = !isBusy;
            lstHubAuthors.Enabled = !isBusy;
            if (!string.IsNullOrWhiteSpace(statusText)) {
                lblHubStatus.Text = statusText;
            }
        }

        /// <summary>
        /// Loads maps, then authors, from the hub and rebuilds both lists only after both calls
        /// succeed, so a failure leaves the old lists as they were.
        /// </summary>
        private async Task RefreshHubFiltersAsync(bool showMessageOnFailure) {
            try {
                SetHubBusy(true, "Loading hub filters...");
                AnnotationHubStringListResponse mapsResponse = await _hubClient.GetMapsAsync();
                AnnotationHubAuthorsResponse authorsResponse = await _hubClient.GetAuthorsAsync();

                PopulateHubMaps(mapsResponse.Values);
                PopulateHubAuthors(authorsResponse.Authors);
                // The map count includes the current-map entry; the author count leaves out the
                // "All Authors" entry.
                lblHubStatus.Text = string.Format("Hub ready at {0}. Maps: {1} | Authors: {2}",
                    _hubClient.BaseUrl,
                    lstHubMaps.Items.Count,
                    Math.Max(0, lstHubAuthors.Items.Count - 1));
            } catch (Exception ex) {
                lblHubStatus.Text = "Hub unavailable: " + ex.Message;
                // The refresh button passes true so a user-started refresh reports failure in a
                // message box.
                if (showMessageOnFailure) {
                    MessageBox.Show("Failed to load hub filters: " + ex.Message);
                }
            } finally {
                // Runs on success and failure alike, so the hub controls never stay locked.
                SetHubBusy(false, null);
            }
        }

        /// <summary>
        /// Draws one hub author row: background, optional avatar centred vertically, name trimmed
        /// with an ellipsis, then the focus frame.
        /// </summary>
        private void lstHubAuthors_DrawItem(object sender, DrawItemEventArgs e) {
            // Drawn before the index check so an invalid index still clears its area.
            e.DrawBackground();

            if (e.Index < 0 || e.Index >= lstHubAuthors.Items.Count) {
                return;
            }

            HubAuthorItem item = lstHubAuthors.Items[e.Index] as HubAuthorItem;
            if (item == null) {
                return;
            }

            Color textColor = ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                ? SystemColors.HighlightText
                : e.ForeColor;

            int textLeft = e.Bounds.Left + 4;
            if (item.Avatar != null) {
                // With a 32-pixel row and 24-pixel avatar the top offset is (32 - 24) / 2 = 4.
                Rectangle avatarBounds = new Rectangle(
                    textLeft,
                    e.Bounds.Top + ((e.Bounds.Height - HubAuthorAvatarSize) / 2),
                    HubAuthorAvatarSize,
                    HubAuthorAvatarSize);
                e.Graphics.DrawImage(item.Avatar, avatarBounds);
                // Text then starts 6 pixels past the avatar, at Left + 4 + 24 + 6 = Left + 34;
                // without an avatar it starts at Left + 4.
                textLeft = avatarBounds.Right + 6;
            }

            Rectangle textBounds = new Rectangle(
                textLeft,
                e.Bounds.Top,
                e.Bounds.Right - textLeft - 2,
                e.Bounds.Height);

            TextRenderer.DrawText(
                e.Graphics,
                item.DisplayName,
                e.Font,
                textBounds,
                textColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Disposes the avatar bitmaps held by the hub author entries when the form closes.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e) {
            ClearHubAuthorItems();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Disposes each entry's avatar before removing the entries, so replaced images are
        /// released right away.
        /// </summary>
        private void ClearHubAuthorItems() {
            foreach (HubAuthorItem item in lstHubAuthors.Items.OfType<HubAuthorItem>()) {
                item.Dispose();
            }

            lstHubAuthors.Items.Clear();
        }

        /// <summary>
        /// Decodes a Base64 image and returns a 24x24 copy, or null for blank input or any decoding
        /// or image-loading failure; the row is then drawn without an avatar.
        /// </summary>
        private static Image TryCreateAvatarImage(string avatarBase64) {
            if (string.IsNullOrWhiteSpace(avatarBase64)) {
                return null;
            }

            try {
                // The resized copy is a new bitmap, so the stream and the source image can be
                // disposed as soon as this block ends.
                using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(avatarBase64)))
                using (Image source = Image.FromStream(stream)) {
                    return ResizeAvatarImage(source);
                }
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Stretches the source into a square of HubAuthorAvatarSize pixels without keeping its
        /// aspect ratio, on a transparent background.
        /// </summary>
        private static Bitmap ResizeAvatarImage(Image source) {
            Bitmap avatar = new Bitmap(HubAuthorAvatarSize, HubAuthorAvatarSize);
            using (Graphics graphics = Graphics.FromImage(avatar)) {
                graphics.Clear(Color.Transparent);
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.DrawImage(source, new Rectangle(0, 0, HubAuthorAvatarSize, HubAuthorAvatarSize));
            }

            return avatar;
        }

        /// <summary>
        /// User-started refresh, so a failure is reported in a message box.
        /// </summary>
        private async void btnHubRefresh_Click(object sender, EventArgs e) {
            await RefreshHubFiltersAsync(true);
        }

        /// <summary>
        /// Uploads only the current author's annotations, after checking verification and that both
        /// author and password are set, using the token from the login on load.
        /// </summary>
        private async void btnHubExport_Click(object sender, EventArgs e) {
            if (!_isVerified) {
                MessageBox.Show("Current author has not been verified.");
                return;
            }

            if (string.IsNullOrWhiteSpace(_currentAuthor)) {
                MessageBox.Show("Current author is not set.");
                return;
            }

            if (string.IsNullOrWhiteSpace(_currentPassword)) {
                MessageBox.Show("Current author password is not set.");
                return;
            }

            try {
                SetHubBusy(true, "Exporting annotations to hub...");

                // Authors are matched ignoring case, and annotations without an author never match
                // because _currentAuthor is non-blank here.
                List<Annotation> annotationsToExport = _annotations
                    .Where(a => string.Equals(a.Author ?? string.Empty, _currentAuthor, StringComparison.OrdinalIgnoreCase))
                    .ToList();

                if (annotationsToExport.Count == 0) {
                    MessageBox.Show(string.Format("There are no annotations to export for author '{0}'.", _currentAuthor));
                    lblHubStatus.Text = "No annotations were exported.";
                    return;
                }

                // Fills a blank map name with the current map on the annotation objects in the
                // shared list itself, so the change stays after the upload.
                foreach (Annotation annotation in annotationsToExport) {
                    if (string.IsNullOrWhiteSpace(annotation.MapName)) {
                        annotation.MapName = _mapName ?? string.Empty;
                    }
                }

                // A separate list so only the chosen annotations go into the encoded payload.
                AnnotationList payload = new AnnotationList();
                payload.AddRange(annotationsToExport);
                string data = payload.ToCompressedBase64(DateTime.MinValue, _currentAuthor);

                await _hubClient.UploadAnnotationsAsync(new AnnotationHubImportRequest {
                    Author = _currentAuthor,
                    Password = _currentPassword,
                    Persist = true,
                    Data = data
                }, _currentAccessToken);

                lblHubStatus.Text = string.Format("Exported {0} annotation(s) for map '{1}'.", annotationsToExport.Count, string.IsNullOrWhiteSpace(_mapName) ? "(unknown)" : _mapName);
                MessageBox.Show(string.Format("Exported annotations by '{0}' to the hub.", _currentAuthor));
                // Reloads the filters so a map or author that is new on the hub shows up.
                await RefreshHubFiltersAsync(false);
            } catch (Exception ex) {
                lblHubStatus.Text = "Hub export failed: " + ex.Message;
                MessageBox.Show("Failed to export annotations to hub: " + ex.Message);
            } finally {
                SetHubBusy(false, null);
            }
        }

        /// <summary>
        /// Downloads annotations for the chosen hub map and author and merges them under the
        /// current map name; a hub map different from the current one is refused.
        /// </summary>
        private async void btnHubImport_Click(object sender, EventArgs e) {
            string hubMapName = GetSelectedHubMap();
            string selectedAuthor = GetSelectedHubAuthor();

            // The mismatch check is skipped when either name is blank, so imports still work when
            // no current map is known.
            if (!string.IsNullOrWhiteSpace(hubMapName) && !string.IsNullOrWhiteSpace(_mapName) &&
                !string.Equals(hubMapName, _mapName, StringComparison.OrdinalIgnoreCase)) {
                MessageBox.Show(string.Format("The current annotation manager is for map '{0}'. Switch to map '{1}' before importing from the hub.",
                    _mapName, hubMapName));
                return;
            }

            try {
                SetHubBusy(true, "Importing annotations from hub...");
                // A blank hub selection falls back to the current map; an empty author asks the
                // hub for all authors.
                AnnotationHubExportResponse response = await _hubClient.GetExportAsync(string.IsNullOrWhiteSpace(hubMapName) ? _mapName : hubMapName, selectedAuthor);

                string data = response.Data;
                if (string.IsNullOrWhiteSpace(data)) {
                    MessageBox.Show("The hub returned no annotation data.");
                    lblHubStatus.Text = "Hub import returned no data.";
                    return;
                }

                // Merged like a clipboard import, then the local author list is rebuilt to show
                // any new authors.
                int imported = _annotations.MergeFromCompressedBase64(data, _mapName);
                RefreshAuthors();
                string scopeDescription = string.IsNullOrWhiteSpace(selectedAuthor) ? "all authors" : string.Format("author '{0}'", selectedAuthor);
                lblHubStatus.Text = string.Format("Imported {0} annotation(s) from hub for map '{1}' ({2}).",
                    imported,
                    string.IsNullOrWhiteSpace(_mapName) ? "(unknown)" : _mapName,
                    scopeDescription);
                MessageBox.Show(string.Format("Imported {0} annotation(s) from the hub.", imported));
            } catch (Exception ex) {
                lblHubStatus.Text = "Hub import failed: " + ex.Message;
                MessageBox.Show("Failed to import annotations from hub: " + ex.Message);
            } finally {
                SetHubBusy(false, null);
            }
        }

        private void lblAuthors_Click(object sender, EventArgs e) {

        }

        /// <summary>
        /// Copies the tag of the first selected annotation into the tag box so it can be edited and
        /// reapplied.
        /// </summary>
        private void dgvAnnotations_DoubleClick(object sender, EventArgs e) {
            Annotation selectedAnnotation = GetSelectedAnnotations().FirstOrDefault();
            if (selectedAnnotation != null) {
                txtAnnotationTag.Text = selectedAnnotation.Tag ?? string.Empty;
            }

            UpdateTagControlsState();
        }

        private void dgvAnnotations_MouseClick(object sender, MouseEventArgs e) {
            // Only Ctrl+left click copies the tag; plain clicks just change the selection, and the
            // tag buttons follow it either way.
            if (e.Button == MouseButtons.Left && (ModifierKeys & Keys.Control) == Keys.Control) {
                Annotation selectedAnnotation = GetSelectedAnnotations().FirstOrDefault();
                if (selectedAnnotation != null) {
                    txtAnnotationTag.Text = selectedAnnotation.Tag ?? string.Empty;
                }
            }

            UpdateTagControlsState();
        }

        /// <summary>
        /// Releases the designer component container before the base form cleans up its controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds and places the controls and wires their events; the hub author list is
        /// owner-drawn at HubAuthorItemHeight so lstHubAuthors_DrawItem renders each row.
        /// </summary>
        private void InitializeComponent() {
            this.lblAuthors = new System.Windows.Forms.Label();
            this.lstAuthors = new System.Windows.Forms.ListBox();
            this.lblAnnotations = new System.Windows.Forms.Label();
            this.dgvAnnotations = new System.Windows.Forms.DataGridView();
            this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPosition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAuthor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUpdated = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grpExport = new System.Windows.Forms.GroupBox();
            this.rbExportSelectedAuthor = new System.Windows.Forms.RadioButton();
            this.rbExportAll = new System.Windows.Forms.RadioButton();
            this.btnDeleteAuthor = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.lblTag = new System.Windows.Forms.Label();
            this.txtAnnotationTag = new System.Windows.Forms.TextBox();
            this.btnApplyTagToSelected = new System.Windows.Forms.Button();
            this.btnApplyTagToShown = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.tabActions = new System.Windows.Forms.TabControl();
            this.tabClipboard = new System.Windows.Forms.TabPage();
            this.tabHub = new System.Windows.Forms.TabPage();
            this.lblHubStatus = new System.Windows.Forms.Label();
            this.btnHubImport = new System.Windows.Forms.Button();
            this.btnHubExport = new System.Windows.Forms.Button();
            this.lblHubVerificationWarning = new System.Windows.Forms.Label();
            this.btnHubRefresh = new System.Windows.Forms.Button();
            this.lstHubAuthors = new System.Windows.Forms.ListBox();
            this.lblHubAuthor = new System.Windows.Forms.Label();
            this.lstHubMaps = new System.Windows.Forms.ListBox();
            this.lblHubMap = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAnnotations)).BeginInit();
            this.grpExport.SuspendLayout();
            this.tabActions.SuspendLayout();
            this.tabClipboard.SuspendLayout();
            this.tabHub.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblAuthors
            // 
            this.lblAuthors.AutoSize = true;
            this.lblAuthors.Location = new System.Drawing.Point(3, 3);
            this.lblAuthors.Name = "lblAuthors";
            this.lblAuthors.Size = new System.Drawing.Size(43, 13);
            this.lblAuthors.TabIndex = 0;
            this.lblAuthors.Text = "Authors";
            this.lblAuthors.Click += new System.EventHandler(this.lblAuthors_Click);
            // 
            // lstAuthors
            // 
            this.lstAuthors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstAuthors.FormattingEnabled = true;
            this.lstAuthors.Location = new System.Drawing.Point(3, 19);
            this.lstAuthors.Name = "lstAuthors";
            this.lstAuthors.Size = new System.Drawing.Size(188, 394);
            this.lstAuthors.TabIndex = 1;
            this.lstAuthors.SelectedIndexChanged += new System.EventHandler(this.lstAuthors_SelectedIndexChanged);
            // 
            // lblAnnotations
            // 
            this.lblAnnotations.AutoSize = true;
            this.lblAnnotations.Location = new System.Drawing.Point(197, 3);
            this.lblAnnotations.Name = "lblAnnotations";
            this.lblAnnotations.Size = new System.Drawing.Size(63, 13);
            this.lblAnnotations.TabIndex = 2;
            this.lblAnnotations.Text = "Annotations";
            // 
            // dgvAnnotations
            // 
            this.dgvAnnotations.AllowUserToAddRows = false;
            this.dgvAnnotations.AllowUserToDeleteRows = false;
            this.dgvAnnotations.AllowUserToResizeRows = false;
            this.dgvAnnotations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvAnnotations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAnnotations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colType,
            this.colLabel,
            this.colTag,
            this.colPosition,
            this.colAuthor,
            this.colUpdated});
            this.dgvAnnotations.Location = new System.Drawing.Point(197, 19);
            this.dgvAnnotations.Name = "dgvAnnotations";
            this.dgvAnnotations.ReadOnly = true;
            this.dgvAnnotations.RowHeadersVisible = false;
            this.dgvAnnotations.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAnnotations.Size = new System.Drawing.Size(629, 370);
            this.dgvAnnotations.TabIndex = 3;
            this.dgvAnnotations.DoubleClick += new System.EventHandler(this.dgvAnnotations_DoubleClick);
            this.dgvAnnotations.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dgvAnnotations_MouseClick);
            // 
            // colType
            // 
            this.colType.HeaderText = "Type";
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            this.colType.Width = 60;
            // 
            // colLabel
            // 
            this.colLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLabel.HeaderText = "Label";
            this.colLabel.Name = "colLabel";
            this.colLabel.ReadOnly = true;
            // 
            // colTag
            // 
            this.colTag.HeaderText = "Tag";
            this.colTag.Name = "colTag";
            this.colTag.ReadOnly = true;
            this.colTag.Width = 90;
            // 
            // colPosition
            // 
            this.colPosition.HeaderText = "Position";
            this.colPosition.Name = "colPosition";
            this.colPosition.ReadOnly = true;
            this.colPosition.Width = 85;
            // 
            // colAuthor
            // 
            this.colAuthor.HeaderText = "Author";
            this.colAuthor.Name = "colAuthor";
            this.colAuthor.ReadOnly = true;
            this.colAuthor.Width = 85;
            // 
            // colUpdated
            // 
            this.colUpdated.HeaderText = "Updated";
            this.colUpdated.Name = "colUpdated";
            this.colUpdated.ReadOnly = true;
            this.colUpdated.Width = 110;
            // 
            // grpExport
            // 
            this.grpExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpExport.Controls.Add(this.rbExportSelectedAuthor);
            this.grpExport.Controls.Add(this.rbExportAll);
            this.grpExport.Location = new System.Drawing.Point(6, 431);
            this.grpExport.Name = "grpExport";
            this.grpExport.Size = new System.Drawing.Size(188, 70);
            this.grpExport.TabIndex = 4;
            this.grpExport.TabStop = false;
            this.grpExport.Text = "Export scope";
            // 
            // rbExportSelectedAuthor
            // 
            this.rbExportSelectedAuthor.AutoSize = true;
            this.rbExportSelectedAuthor.Location = new System.Drawing.Point(7, 43);
            this.rbExportSelectedAuthor.Name = "rbExportSelectedAuthor";
            this.rbExportSelectedAuthor.Size = new System.Drawing.Size(100, 17);
            this.rbExportSelectedAuthor.TabIndex = 1;
            this.rbExportSelectedAuthor.Text = "Selected author";
            this.rbExportSelectedAuthor.UseVisualStyleBackColor = true;
            // 
            // rbExportAll
            // 
            this.rbExportAll.AutoSize = true;
            this.rbExportAll.Checked = true;
            this.rbExportAll.Location = new System.Drawing.Point(7, 20);
            this.rbExportAll.Name = "rbExportAll";
            this.rbExportAll.Size = new System.Drawing.Size(36, 17);
            this.rbExportAll.TabIndex = 0;
            this.rbExportAll.TabStop = true;
            this.rbExportAll.Text = "All";
            this.rbExportAll.UseVisualStyleBackColor = true;
            // 
            // btnDeleteAuthor
            // 
            this.btnDeleteAuthor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteAuthor.Location = new System.Drawing.Point(200, 449);
            this.btnDeleteAuthor.Name = "btnDeleteAuthor";
            this.btnDeleteAuthor.Size = new System.Drawing.Size(141, 23);
            this.btnDeleteAuthor.TabIndex = 5;
            this.btnDeleteAuthor.Text = "Delete Author Annotations";
            this.btnDeleteAuthor.UseVisualStyleBackColor = true;
            this.btnDeleteAuthor.Click += new System.EventHandler(this.btnDeleteAuthor_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExport.Location = new System.Drawing.Point(347, 449);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(123, 23);
            this.btnExport.TabIndex = 6;
            this.btnExport.Text = "Export to Clipboard";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnImport.Location = new System.Drawing.Point(476, 449);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(123, 23);
            this.btnImport.TabIndex = 7;
            this.btnImport.Text = "Import from Clipboard";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // lblTag
            // 
            this.lblTag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblTag.AutoSize = true;
            this.lblTag.Location = new System.Drawing.Point(196, 398);
            this.lblTag.Name = "lblTag";
            this.lblTag.Size = new System.Drawing.Size(29, 13);
            this.lblTag.TabIndex = 8;
            this.lblTag.Text = "Tag:";
            // 
            // txtAnnotationTag
            // 
            this.txtAnnotationTag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtAnnotationTag.Location = new System.Drawing.Point(231, 395);
            this.txtAnnotationTag.Name = "txtAnnotationTag";
            this.txtAnnotationTag.Size = new System.Drawing.Size(145, 20);
            this.txtAnnotationTag.TabIndex = 9;
            // 
            // btnApplyTagToSelected
            // 
            this.btnApplyTagToSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnApplyTagToSelected.Location = new System.Drawing.Point(382, 393);
            this.btnApplyTagToSelected.Name = "btnApplyTagToSelected";
            this.btnApplyTagToSelected.Size = new System.Drawing.Size(111, 23);
            this.btnApplyTagToSelected.TabIndex = 10;
            this.btnApplyTagToSelected.Text = "Apply to Selected";
            this.btnApplyTagToSelected.UseVisualStyleBackColor = true;
            this.btnApplyTagToSelected.Click += new System.EventHandler(this.btnApplyTagToSelected_Click);
            // 
            // btnApplyTagToShown
            // 
            this.btnApplyTagToShown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnApplyTagToShown.Location = new System.Drawing.Point(499, 393);
            this.btnApplyTagToShown.Name = "btnApplyTagToShown";
            this.btnApplyTagToShown.Size = new System.Drawing.Size(111, 23);
            this.btnApplyTagToShown.TabIndex = 11;
            this.btnApplyTagToShown.Text = "Apply to All Shown";
            this.btnApplyTagToShown.UseVisualStyleBackColor = true;
            this.btnApplyTagToShown.Click += new System.EventHandler(this.btnApplyTagToShown_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(685, 558);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(105, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 567);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(38, 13);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = "Ready";
            // 
            // tabActions
            // 
            this.tabActions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabActions.Controls.Add(this.tabClipboard);
            this.tabActions.Controls.Add(this.tabHub);
            this.tabActions.Location = new System.Drawing.Point(3, 2);
            this.tabActions.Name = "tabActions";
            this.tabActions.SelectedIndex = 0;
            this.tabActions.Size = new System.Drawing.Size(814, 554);
            this.tabActions.TabIndex = 10;
            // 
            // tabClipboard
            // 
            this.tabClipboard.Controls.Add(this.grpExport);
            this.tabClipboard.Controls.Add(this.btnDeleteAuthor);
            this.tabClipboard.Controls.Add(this.btnExport);
            this.tabClipboard.Controls.Add(this.btnApplyTagToShown);
            this.tabClipboard.Controls.Add(this.btnApplyTagToSelected);
            this.tabClipboard.Controls.Add(this.txtAnnotationTag);
            this.tabClipboard.Controls.Add(this.lblTag);
            this.tabClipboard.Controls.Add(this.dgvAnnotations);
            this.tabClipboard.Controls.Add(this.btnImport);
            this.tabClipboard.Controls.Add(this.lblAnnotations);
            this.tabClipboard.Controls.Add(this.lstAuthors);
            this.tabClipboard.Controls.Add(this.lblAuthors);
            this.tabClipboard.Location = new System.Drawing.Point(4, 22);
            this.tabClipboard.Name = "tabClipboard";
            this.tabClipboard.Padding = new System.Windows.Forms.Padding(3);
            this.tabClipboard.Size = new System.Drawing.Size(834, 523);
            this.tabClipboard.TabIndex = 0;
            this.tabClipboard.Text = "Clipboard";
            this.tabClipboard.UseVisualStyleBackColor = true;
            // 
            // tabHub
            // 
            this.tabHub.Controls.Add(this.lblHubStatus);
            this.tabHub.Controls.Add(this.btnHubImport);
            this.tabHub.Controls.Add(this.lstHubMaps);
            this.tabHub.Controls.Add(this.btnHubExport);
            this.tabHub.Controls.Add(this.lblHubMap);
            this.tabHub.Controls.Add(this.lblHubVerificationWarning);
            this.tabHub.Controls.Add(this.lblHubAuthor);
            this.tabHub.Controls.Add(this.btnHubRefresh);
            this.tabHub.Controls.Add(this.lstHubAuthors);
            this.tabHub.Location = new System.Drawing.Point(4, 22);
            this.tabHub.Name = "tabHub";
            this.tabHub.Padding = new System.Windows.Forms.Padding(3);
            this.tabHub.Size = new System.Drawing.Size(806, 528);
            this.tabHub.TabIndex = 1;
            this.tabHub.Text = "Hub";
            this.tabHub.UseVisualStyleBackColor = true;
            // 
            // lblHubStatus
            // 
            this.lblHubStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblHubStatus.AutoSize = true;
            this.lblHubStatus.Location = new System.Drawing.Point(6, 509);
            this.lblHubStatus.Name = "lblHubStatus";
            this.lblHubStatus.Size = new System.Drawing.Size(99, 13);
            this.lblHubStatus.TabIndex = 7;
            this.lblHubStatus.Text = "Hub not connected";
            // 
            // btnHubImport
            // 
            this.btnHubImport.Location = new System.Drawing.Point(525, 65);
            this.btnHubImport.Name = "btnHubImport";
            this.btnHubImport.Size = new System.Drawing.Size(112, 23);
            this.btnHubImport.TabIndex = 6;
            this.btnHubImport.Text = "Import from Hub";
            this.btnHubImport.UseVisualStyleBackColor = true;
            this.btnHubImport.Click += new System.EventHandler(this.btnHubImport_Click);
            // 
            // btnHubExport
            // 
            this.btnHubExport.Location = new System.Drawing.Point(525, 98);
            this.btnHubExport.Name = "btnHubExport";
            this.btnHubExport.Size = new System.Drawing.Size(112, 23);
            this.btnHubExport.TabIndex = 5;
            this.btnHubExport.Text = "Export to Hub";
            this.btnHubExport.UseVisualStyleBackColor = true;
            this.btnHubExport.Click += new System.EventHandler(this.btnHubExport_Click);
            // 
            // lblHubVerificationWarning
            // 
            this.lblHubVerificationWarning.ForeColor = System.Drawing.Color.Red;
            this.lblHubVerificationWarning.Location = new System.Drawing.Point(643, 103);
            this.lblHubVerificationWarning.Name = "lblHubVerificationWarning";
            this.lblHubVerificationWarning.Size = new System.Drawing.Size(153, 30);
            this.lblHubVerificationWarning.TabIndex = 8;
            this.lblHubVerificationWarning.Text = "Current author has not verified";
            // 
            // btnHubRefresh
            // 
            this.btnHubRefresh.Location = new System.Drawing.Point(525, 20);
            this.btnHubRefresh.Name = "btnHubRefresh";
            this.btnHubRefresh.Size = new System.Drawing.Size(112, 23);
            this.btnHubRefresh.TabIndex = 4;
            this.btnHubRefresh.Text = "Refresh Hub Filters";
            this.btnHubRefresh.UseVisualStyleBackColor = true;
            this.btnHubRefresh.Click += new System.EventHandler(this.btnHubRefresh_Click);
            // 
            // lstHubAuthors
            // 
            this.lstHubAuthors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstHubAuthors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstHubAuthors.FormattingEnabled = true;
            this.lstHubAuthors.ItemHeight = HubAuthorItemHeight;
            this.lstHubAuthors.Location = new System.Drawing.Point(280, 20);
            this.lstHubAuthors.Name = "lstHubAuthors";
            this.lstHubAuthors.Size = new System.Drawing.Size(226, 420);
            this.lstHubAuthors.TabIndex = 3;
            this.lstHubAuthors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstHubAuthors_DrawItem);
            // 
            // lblHubAuthor
            // 
            this.lblHubAuthor.AutoSize = true;
            this.lblHubAuthor.Location = new System.Drawing.Point(277, 4);
            this.lblHubAuthor.Name = "lblHubAuthor";
            this.lblHubAuthor.Size = new System.Drawing.Size(38, 13);
            this.lblHubAuthor.TabIndex = 2;
            this.lblHubAuthor.Text = "Author";
            // 
            // lstHubMaps
            // 
            this.lstHubMaps.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstHubMaps.FormattingEnabled = true;
            this.lstHubMaps.Location = new System.Drawing.Point(3, 20);
            this.lstHubMaps.Name = "lstHubMaps";
            this.lstHubMaps.Size = new System.Drawing.Size(268, 433);
            this.lstHubMaps.TabIndex = 1;
            // 
            // lblHubMap
            // 
            this.lblHubMap.AutoSize = true;
            this.lblHubMap.Location = new System.Drawing.Point(4, 4);
            this.lblHubMap.Name = "lblHubMap";
            this.lblHubMap.Size = new System.Drawing.Size(28, 13);
            this.lblHubMap.TabIndex = 0;
            this.lblHubMap.Text = "Map";
            // 
            // frmAnnotationManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(817, 589);
            this.Controls.Add(this.tabActions);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAnnotationManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Annotation Manager";
            this.Load += new System.EventHandler(this.frmAnnotationManager_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAnnotations)).EndInit();
            this.grpExport.ResumeLayout(false);
            this.grpExport.PerformLayout();
            this.tabActions.ResumeLayout(false);
            this.tabClipboard.ResumeLayout(false);
            this.tabClipboard.PerformLayout();
            this.tabHub.ResumeLayout(false);
            this.tabHub.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Entry in the local author list: either the single "All Authors" entry or one author
        /// name, which may be null or empty.
        /// </summary>
        private class AuthorItem {
            public string Author { get; private set; }
            public bool IsAll { get; private set; }

            public string DisplayName {
                get {
                    if (IsAll) {
                        return "All Authors";
                    }

                    // Blank author names show as "(No author)"; Author itself keeps the raw value
                    // for matching.
                    return string.IsNullOrWhiteSpace(Author) ? "(No author)" : Author;
                }
            }

            public AuthorItem(string author, bool isAll) {
                Author = author;
                IsAll = isAll;
            }

            /// <summary>
            /// ListBox shows this text for the entry.
            /// </summary>
            public override string ToString() {
                return DisplayName;
            }
        }

        /// <summary>
        /// Shared by both hub list entry types so SelectFilterItem can match either list by Value.
        /// </summary>
        private interface IFilterValueItem {
            string Value { get; }
        }

        /// <summary>
        /// Hub map list entry: Value is the map name sent to the hub, DisplayName is what the list
        /// shows.
        /// </summary>
        private class FilterItem : IFilterValueItem {
            public string Value { get; private set; }
            public string DisplayName { get; private set; }

            public FilterItem(string value, string displayName) {
                // Null becomes empty, and a blank display name falls back to the value.
                Value = value ?? string.Empty;
                DisplayName = string.IsNullOrWhiteSpace(displayName) ? Value : displayName;
            }

            public override string ToString() {
                return DisplayName;
            }
        }

        /// <summary>
        /// Hub author list entry that owns its avatar image; ClearHubAuthorItems disposes it before
        /// the entry is removed.
        /// </summary>
        private class HubAuthorItem : IFilterValueItem, IDisposable {
            public string Value { get; private set; }
            public string DisplayName { get; private set; }
            public Image Avatar { get; private set; }

            public HubAuthorItem(string value, string displayName, Image avatar) {
                Value = value ?? string.Empty;
                DisplayName = string.IsNullOrWhiteSpace(displayName) ? Value : displayName;
                Avatar = avatar;
            }

            /// <summary>
            /// Nulling the avatar after disposing makes a second call do nothing, and DrawItem then
            /// skips the image.
            /// </summary>
            public void Dispose() {
                if (Avatar != null) {
                    Avatar.Dispose();
                    Avatar = null;
                }
            }

            public override string ToString() {
                return DisplayName;
            }
        }
    }
}
