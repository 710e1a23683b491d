/*
 * Edits a Settings object through the bsSettings binding and direct writes, signs the author in to
 * an annotation hub, and lists the characters and skills found under the Wurm path. Author, email
 * and path text boxes flow into _settings through the binding. The password, avatar, character
 * choice and skill choices are copied in by hand. Load fills the controls with _isLoading set, so
 * the TextChanged handlers do not clear the hub login while stored values are shown. It then tries
 * a silent login. The two ItemCheck handlers defer their work with BeginInvoke because a
 * CheckedListBox updates its check state only after ItemCheck returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using WOMapper.Services;

namespace WOMapper
{
    public partial class frmSettings : Form
    {
        /// <summary>
        /// Side, in pixels, of the square bitmap every avatar is redrawn into. Aspect ratio is not
        /// kept, so a 200x100 image is stretched to 64x64.
        /// </summary>
        private const int AvatarSize = 64;
        /// <summary>
        /// The form writes into this instance both through bsSettings and by direct assignment, so
        /// the two paths must stay on the same object.
        /// </summary>
        private readonly Settings _settings;
        private readonly IAnnotationHubClient _hubClient;
        /// <summary>
        /// True only while Load fills the controls. Handlers that would clear verification or
        /// rescan paths return early while it is set.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Set while code itself changes check marks in checkedListCharacters, so those changes are
        /// not taken as user choices.
        /// </summary>
        private bool _isUpdatingCharacterSelection;
        /// <summary>
        /// Same guard for checkedListSkills, so a bulk check or repopulation does not queue one
        /// deferred update per item.
        /// </summary>
        private bool _isUpdatingSkillSelection;

        /// <summary>
        /// A null hubClient falls back to AnnotationHubClient.Default. Replacing the designer's
        /// type-only data source with the real instance is what makes the bound text boxes show its
        /// values.
        /// </summary>
        public frmSettings(Settings settings, IAnnotationHubClient hubClient = null)
        {
            InitializeComponent();
            _settings = settings;
            _hubClient = hubClient ?? AnnotationHubClient.Default;
            bsSettings.DataSource = settings;
        }

        private async void frmSettings_Load(object sender, EventArgs e)
        {
            _isLoading = true;
            // txtPassword has no data binding, so the stored password is copied in by hand and
            // later read back from the text box.
            txtPassword.Text = _settings.GetPassword();
            LoadAvatarFromBase64(_settings.AvatarImageBase64);
            RefreshCharacterSettingsUi();
            _isLoading = false;
            // Runs after _isLoading is cleared. With showMessage false, a failed login only resets
            // the token fields and shows nothing.
            await TryLoginAsync(showMessage: false);
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            SaveSettings();
        }

        private void btnSelectAvatar_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Image Files|*.png;*.jpg;*.jpeg;*.bmp;*.gif";
                openFileDialog.Title = "Select Avatar";

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The source image is disposed once a resized copy exists, so the picture box
                    // holds an independent 64x64 bitmap and the file is not left locked.
                    using (Image original = Image.FromFile(openFileDialog.FileName))
                    {
                        picAvatar.Image = ResizeAvatarImage(original);
                    }
                }
            }
        }

        private async void btnVerify_Click(object sender, EventArgs e)
        {
            await TryRegisterAuthorAsync(showSuccessMessage: true);
        }

        /// <summary>
        /// Validates the inputs, then calls RegisterAuthorAsync. The flag gates error messages as
        /// well as success messages. It returns the login result when the hub reports "matched";
        /// otherwise it returns true when the request succeeded, even though the account still
        /// awaits confirmation.
        /// </summary>
        private async Task<bool> TryRegisterAuthorAsync(bool showSuccessMessage)
        {
            // Commits pending edits in the bound text boxes, so Author and Email reflect what was
            // just typed.
            bsSettings.EndEdit();
            string author = _settings.Author ?? string.Empty;
            string email = _settings.Email ?? string.Empty;
            string password = txtPassword.Text ?? string.Empty;

            if (string.IsNullOrWhiteSpace(author))
            {
                if (showSuccessMessage)
                {
                    MessageBox.Show("Author is required.");
                }

                return false;
            }

            if (string.IsNullOrWhiteSpace(email))
            {
                if (showSuccessMessage)
                {
                    MessageBox.Show("Email is required for new hub registrations.");
                }

                return false;
            }

            if (string.IsNullOrWhiteSpace(password))
            {
                if (showSuccessMessage)
                {
                    MessageBox.Show("Password is required.");
                }

                return false;
            }

            try
            {
                // Disabled for the duration of the request and re-enabled in finally, so an
                // exception cannot leave the button dead.
                btnVerify.Enabled = false;
                AnnotationHubRegisterRequest request = new AnnotationHubRegisterRequest
                {
                    Author = author,
                    Email = email,
                    Password = password,
                    AvatarBase64 = string.IsNullOrWhiteSpace(GetAvatarBase64()) ? null : GetAvatarBase64()
                };

                AnnotationHubRegisterResponse response = await _hubClient.RegisterAuthorAsync(request);

                // Password and avatar are stored only after the hub call returns without throwing.
                _settings.SetPassword(password);
                _settings.AvatarImageBase64 = request.AvatarBase64 ?? string.Empty;

                // A "matched" status, compared ignoring case, means the account already exists and
                // matches, so the method moves straight to a login.
                if (string.Equals(response.Status, "matched", StringComparison.OrdinalIgnoreCase))
                {
                    return await TryLoginAsync(showMessage: showSuccessMessage);
                }

                // Any other status leaves the author unconfirmed, so a stored token is cleared.
                _settings.Verified = false;
                _settings.HubAccessToken = string.Empty;
                _settings.HubAccessTokenExpiresAtUtc = DateTime.MinValue;

                if (showSuccessMessage)
                {
                    // "pending_confirmation" gets the resend wording. Any other non-matched status
                    // is reported as a new registration.
                    string message = string.Equals(response.Status, "pending_confirmation", StringComparison.OrdinalIgnoreCase)
                        ? string.Format("Confirmation email resent to '{0}'. Confirm your email before login.", email)
                        : string.Format("Registration created for '{0}'. Confirm the email sent to '{1}' before login.", author, email);

                    // When the hub supplies a confirmation URL, it is appended to the message and
                    // also placed on the clipboard.
                    if (!string.IsNullOrWhiteSpace(response.ConfirmationUrl))
                    {
                        message += Environment.NewLine + Environment.NewLine + "Development confirmation URL:" + Environment.NewLine + response.ConfirmationUrl;
                        message += Environment.NewLine + Environment.NewLine + "Note: The confirmation URL is copied to clipboard.";
                        Clipboard.SetText(response.ConfirmationUrl);
                    }

                    MessageBox.Show(message);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, from the hub or while building the message, reports false and
                // changes no stored settings.
                if (showSuccessMessage)
                {
                    MessageBox.Show("Registration failed: " + ex.Message);
                }

                return false;
            }
            finally
            {
                btnVerify.Enabled = true;
            }
        }

        /// <summary>
        /// With a blank author or password it clears the login state and returns false without
        /// calling the hub. Otherwise a successful call stores the password, token and expiry, and
        /// any exception clears all three login fields.
        /// </summary>
        private async Task<bool> TryLoginAsync(bool showMessage)
        {
            bsSettings.EndEdit();
            string author = _settings.Author ?? string.Empty;
            string password = txtPassword.Text ?? string.Empty;

            if (string.IsNullOrWhiteSpace(author) || string.IsNullOrWhiteSpace(password))
            {
                _settings.Verified = false;
                _settings.HubAccessToken = string.Empty;
                _settings.HubAccessTokenExpiresAtUtc = DateTime.MinValue;
                return false;
            }

            try
            {
                AnnotationHubLoginResponse response = await _hubClient.LoginAsync(new AnnotationHubLoginRequest
                {
                    Author = author,
                    Password = password
                });

                _settings.SetPassword(password);
                _settings.Verified = true;
                _settings.HubAccessToken = response.AccessToken ?? string.Empty;

                DateTime expiresAtUtc;
                // DateTime.TryParse turns a string with a trailing Z or offset into Local kind,
                // and one without a zone into Unspecified. ToUniversalTime treats both as local,
                // so the stored value is the UTC instant. A null or unparsable value stores
                // DateTime.MinValue.
                if (DateTime.TryParse(response.ExpiresAt, out expiresAtUtc))
                {
                    _settings.HubAccessTokenExpiresAtUtc = expiresAtUtc.Kind == DateTimeKind.Utc
                        ? expiresAtUtc
                        : expiresAtUtc.ToUniversalTime();
                }
                else
                {
                    _settings.HubAccessTokenExpiresAtUtc = DateTime.MinValue;
                }

                if (showMessage)
                {
                    MessageBox.Show("Login successful.");
                }

                return true;
            }
            catch (Exception ex)
            {
                _settings.Verified = false;
                _settings.HubAccessToken = string.Empty;
                _settings.HubAccessTokenExpiresAtUtc = DateTime.MinValue;

                if (showMessage)
                {
                    MessageBox.Show(BuildLoginFailureMessage(ex.Message));
                }

                return false;
            }
        }

        /// <summary>
        /// A case-insensitive "confirm" anywhere in the error text selects the pending-confirmation
        /// wording. For example, "Please confirm your email" matches, while "Invalid password"
        /// yields "Login failed: Invalid password".
        /// </summary>
        private string BuildLoginFailureMessage(string errorMessage)
        {
            if (!string.IsNullOrWhiteSpace(errorMessage) && errorMessage.IndexOf("confirm", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                string confirmationEmail = _settings.Email ?? string.Empty;
                if (!string.IsNullOrWhiteSpace(confirmationEmail))
                {
                    return string.Format(
                        "Email confirmation is still pending for '{0}'. Open the confirmation email sent to '{1}', then try login again.",
                        _settings.Author,
                        confirmationEmail);
                }

                return "Email confirmation is still pending. Confirm the registration email, then try login again.";
            }

            return "Login failed: " + errorMessage;
        }

        /// <summary>
        /// A blank string clears the picture. Invalid base64 or bytes that are not an image are
        /// swallowed and also clear it. The decoded image is copied to a new bitmap before the
        /// stream is disposed.
        /// </summary>
        private void LoadAvatarFromBase64(string avatarBase64)
        {
            if (string.IsNullOrWhiteSpace(avatarBase64))
            {
                picAvatar.Image = null;
                return;
            }

            try
            {
                byte[] bytes = Convert.FromBase64String(avatarBase64);
                using (MemoryStream stream = new MemoryStream(bytes))
                using (Image loadedImage = Image.FromStream(stream))
                {
                    picAvatar.Image = ResizeAvatarImage(loadedImage);
                }
            }
            catch
            {
                picAvatar.Image = null;
            }
        }

        /// <summary>
        /// Returns an empty string when there is no picture. Otherwise it re-encodes the current
        /// image as a 64x64 PNG, which is what gets stored and sent to the hub.
        /// </summary>
        private string GetAvatarBase64()
        {
            if (picAvatar.Image == null)
            {
                return string.Empty;
            }

            using (MemoryStream stream = new MemoryStream())
            using (Bitmap resizedImage = ResizeAvatarImage(picAvatar.Image))
            {
                resizedImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// The caller owns the returned bitmap. Clearing to transparent keeps see-through areas
        /// transparent when the result is saved as PNG.
        /// </summary>
        private static Bitmap ResizeAvatarImage(Image source)
        {
            Bitmap output = new Bitmap(AvatarSize, AvatarSize);
            using (Graphics graphics = Graphics.FromImage(output))
            {
                graphics.Clear(Color.Transparent);
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.DrawImage(source, new Rectangle(0, 0, AvatarSize, AvatarSize));
            }

            return output;
        }

        private void frmSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Steps run in this order: commit bindings, trim the path over the bound value, copy
        /// skills, password and avatar, rescan players, then save. Any exception is shown to the
        /// user, and changes made before the failure stay in _settings.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                bsSettings.EndEdit();
                _settings.WurmPath = txtWurmPath.Text.Trim();
                UpdateSelectedSkillsFromUi();
                _settings.SetPassword(txtPassword.Text);
                _settings.AvatarImageBase64 = GetAvatarBase64();
                _settings.GetPlayers();
                _settings.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to save settings: " + ex.Message);
            }
        }

        /// <summary>
        /// Outside loading, any change to author clears the hub verification and token, so a login
        /// made with other credentials is not kept.
        /// </summary>
        private void txtAuthor_TextChanged(object sender, EventArgs e)
        {
            if (_isLoading)
            {
                return;
            }

            _settings.Verified = false;
            _settings.HubAccessToken = string.Empty;
            _settings.HubAccessTokenExpiresAtUtc = DateTime.MinValue;
        }

        /// <summary>
        /// Same invalidation as for author, applied to email.
        /// </summary>
        private void txtEmail_TextChanged(object sender, EventArgs e)
        {
            if (_isLoading)
            {
                return;
            }

            _settings.Verified = false;
            _settings.HubAccessToken = string.Empty;
            _settings.HubAccessTokenExpiresAtUtc = DateTime.MinValue;
        }

        /// <summary>
        /// Same invalidation, applied to password.
        /// </summary>
        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            if (_isLoading)
            {
                return;
            }

            _settings.Verified = false;
            _settings.HubAccessToken = string.Empty;
            _settings.HubAccessTokenExpiresAtUtc = DateTime.MinValue;
        }

        private void btnBrowseWurmPath_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.Description = "Select Wurm installation folder";
                // The dialog starts in the current folder only when that text names an existing
                // directory.
                if (!string.IsNullOrWhiteSpace(txtWurmPath.Text) && Directory.Exists(txtWurmPath.Text))
                {
                    folderBrowserDialog.SelectedPath = txtWurmPath.Text;
                }

                if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Assigning Text raises txtWurmPath_TextChanged, which rescans characters and
                    // refreshes the tabs.
                    txtWurmPath.Text = folderBrowserDialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Fires on every keystroke, so typing a path rescans players once per character typed.
        /// </summary>
        private void txtWurmPath_TextChanged(object sender, EventArgs e)
        {
            if (_isLoading)
            {
                return;
            }

            _settings.WurmPath = txtWurmPath.Text.Trim();
            _settings.GetPlayers();

            // The selected character is dropped if it is not found under the new path, compared
            // case-insensitively. A path with no characters, as one typed partway, keeps it.
            if (_settings.Players.Length > 0 && !_settings.Players.Contains(_settings.DefaultCharacter, StringComparer.OrdinalIgnoreCase))
            {
                _settings.DefaultCharacter = string.Empty;
            }

            RefreshCharacterSettingsUi();
        }

        /// <summary>
        /// Index and new state are captured from the event args, because the list's own checked
        /// items have not changed yet when this runs.
        /// </summary>
        private void checkedListCharacters_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_isLoading || _isUpdatingCharacterSelection)
            {
                return;
            }

            BeginInvoke((Action)(() =>
            {
                ApplyCharacterSelection(e.Index, e.NewValue == CheckState.Checked);
            }));
        }

        /// <summary>
        /// Makes the list behave like radio buttons. With items A, B, C and index 1 checked, the
        /// loop leaves only B checked and DefaultCharacter becomes "B". Unchecking clears
        /// DefaultCharacter. The bounds check covers a list repopulated before the deferred call
        /// ran.
        /// </summary>
        private void ApplyCharacterSelection(int index, bool isChecked)
        {
            if (index < 0 || index >= checkedListCharacters.Items.Count)
            {
                return;
            }

            _isUpdatingCharacterSelection = true;
            try
            {
                for (int i = 0; i < checkedListCharacters.Items.Count; i++)
                {
                    checkedListCharacters.SetItemChecked(i, isChecked && i == index);
                }

                _settings.DefaultCharacter = isChecked ? checkedListCharacters.Items[index].ToString() : string.Empty;
                // Afterwards the skills list is rebuilt from SkillDumpPath and the path fields and
                // status labels are refreshed.
                PopulateSkills();
                UpdateCharacterPathFields();
            }
            finally
            {
                _isUpdatingCharacterSelection = false;
            }
        }

        /// <summary>
        /// Path fields come last because the skill-dump status label counts the items
        /// PopulateSkills just added.
        /// </summary>
        private void RefreshCharacterSettingsUi()
        {
            _settings.GetPlayers();
            PopulateCharacters();
            PopulateSkills();
            UpdateCharacterPathFields();
        }

        private void PopulateCharacters()
        {
            _isUpdatingCharacterSelection = true;
            try
            {
                checkedListCharacters.Items.Clear();
                foreach (string character in _settings.Players)
                {
                    // An entry is checked when it equals DefaultCharacter ignoring case.
                    checkedListCharacters.Items.Add(character, string.Equals(character, _settings.DefaultCharacter, StringComparison.OrdinalIgnoreCase));
                }

                // Sets the hidden text box bound to DefaultCharacter to the current value.
                txtDefaultCharacter.Text = _settings.DefaultCharacter ?? string.Empty;
            }
            finally
            {
                _isUpdatingCharacterSelection = false;
            }
        }

        private void PopulateSkills()
        {
            // A null SelectedSkills counts as empty, and matching ignores case, so a saved
            // "mining" checks a dump entry "Mining".
            HashSet<string> selectedSkills = new HashSet<string>(_settings.SelectedSkills ?? new string[0], StringComparer.OrdinalIgnoreCase);
            List<Skill> skills = SkillDumpParser.ParseFile(_settings.SkillDumpPath);

            _isUpdatingSkillSelection = true;
            try
            {
                checkedListSkills.Items.Clear();
                foreach (Skill skill in skills)
                {
                    checkedListSkills.Items.Add(skill.Name, selectedSkills.Contains(skill.Name));
                }
            }
            finally
            {
                _isUpdatingSkillSelection = false;
            }
        }

        private void UpdateCharacterPathFields()
        {
            txtPlayersPath.Text = _settings.PlayersPath;
            txtCharacterPath.Text = _settings.CharacterPath;
            txtDumpsPath.Text = _settings.DumpsPath;
            txtLogsPath.Text = _settings.LogsPath;
            txtEventLogPath.Text = _settings.EventLogPath;
            txtSkillsLogPath.Text = _settings.SkillsLogPath;
            txtSkillDumpPath.Text = _settings.SkillDumpPath;

            // Counts come from _settings.Players, and a blank selection is shown as "(none)".
            lblCharacterStatus.Text = _settings.Players.Length == 0
                ? "No characters found."
                : string.Format("Characters found: {0} | Selected: {1}",
                    _settings.Players.Length,
                    string.IsNullOrWhiteSpace(_settings.DefaultCharacter) ? "(none)" : _settings.DefaultCharacter);

            // Both log files are checked on disk at each refresh, so the labels track files
            // created or removed since the last call.
            lblLogStatus.Text = string.Format("Event log: {0} | Skills log: {1}",
                File.Exists(_settings.EventLogPath) ? "found" : "missing",
                File.Exists(_settings.SkillsLogPath) ? "found" : "missing");

            lblSkillDumpStatus.Text = File.Exists(_settings.SkillDumpPath)
                ? string.Format("Skill dump found. Skills loaded: {0} | Selected: {1}",
                    checkedListSkills.Items.Count,
                    checkedListSkills.CheckedItems.Count)
                : "Skill dump not found.";
        }

        /// <summary>
        /// Deferred because CheckedItems does not yet include this click. The queued call copies
        /// the checked skills and refreshes the counts.
        /// </summary>
        private void checkedListSkills_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_isLoading || _isUpdatingSkillSelection)
            {
                return;
            }

            BeginInvoke((Action)(() =>
            {
                UpdateSelectedSkillsFromUi();
                UpdateCharacterPathFields();
            }));
        }

        private void btnCheckAllSkills_Click(object sender, EventArgs e)
        {
            SetAllSkillSelections(true);
        }

        private void btnUncheckAllSkills_Click(object sender, EventArgs e)
        {
            SetAllSkillSelections(false);
        }

        /// <summary>
        /// The guard suppresses the per-item handler during the loop. The selection is then copied
        /// and the labels refreshed once.
        /// </summary>
        private void SetAllSkillSelections(bool isChecked)
        {
            _isUpdatingSkillSelection = true;
            try
            {
                for (int i = 0; i < checkedListSkills.Items.Count; i++)
                {
                    checkedListSkills.SetItemChecked(i, isChecked);
                }
            }
            finally
            {
                _isUpdatingSkillSelection = false;
            }

            UpdateSelectedSkillsFromUi();
            UpdateCharacterPathFields();
        }

        /// <summary>
        /// Items are added as skill name strings, so the cast succeeds. Blank names are skipped.
        /// </summary>
        private void UpdateSelectedSkillsFromUi()
        {
            List<string> skills = new List<string>();
            foreach (object checkedItem in checkedListSkills.CheckedItems)
            {
                string skillName = checkedItem as string;
                if (!string.IsNullOrWhiteSpace(skillName))
                {
                    skills.Add(skillName);
                }
            }

            // Replaces the whole array. Saved skills that are absent from the current dump are
            // therefore dropped at this point.
            _settings.SelectedSkills = skills.ToArray();
        }
    }
}
