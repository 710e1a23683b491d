/*
 * Holds the user's preferences, map view state and credentials, and writes the whole object with
 * BinaryFormatter to settings.dat under the per-user local application data folder. Path and
 * character properties delegate to a CharacterSettings object that EnsureCharacterSettings
 * recreates when null, so they never dereference null. Load returns the stored object or a fresh
 * one. Initialize then fills in a default Wurm folder, lists players and picks a default
 * character, and Save writes the object back. The password is kept both as a SHA-256 hash and as a
 * user-protected copy that GetPassword can decrypt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using WOMapper.Annotations;

namespace WOMapper
{
    /// <summary>
    /// BinaryFormatter only writes types marked serializable, so every type reachable from these
    /// properties, including WurmCharacterSettings and UnmatchedEncounteredDeed, must be marked as
    /// well.
    /// </summary>
    [Serializable()]
    public class Settings
    {
        public bool Verified { get; set; }
        public string WurmPath
        {
            get => EnsureCharacterSettings().WurmPath;
            // A null assignment is stored as empty, so the getter never returns null.
            set => EnsureCharacterSettings().WurmPath = value ?? string.Empty;
        }
        public string PlayersPath => EnsureCharacterSettings().PlayersPath;
        public string CharacterPath => EnsureCharacterSettings().CharacterPath;
        public string DumpsPath => EnsureCharacterSettings().DumpsPath;
        public string LogsPath => EnsureCharacterSettings().LogsPath;
        public string EventLogPath => EnsureCharacterSettings().EventLogPath;
        public string SkillsLogPath => EnsureCharacterSettings().SkillsLogPath;
        public string SkillDumpPath => EnsureCharacterSettings().SkillDumpPath;
        public string Author { get; set; } = "Unknown";
        public string Email { get; set; } = string.Empty;
        public string PasswordHash { get; set; } = string.Empty;
        public string ProtectedPassword { get; set; } = string.Empty;
        public string AvatarImageBase64 { get; set; } = string.Empty;
        public string HubAccessToken { get; set; } = string.Empty;
        public DateTime HubAccessTokenExpiresAtUtc { get; set; } = DateTime.MinValue;

        public string[] Players { get; set; } = new string[0]; //Names of the player(s) to load the character files of
        public string DefaultCharacter
        {
            get => EnsureCharacterSettings().DefaultCharacter;
            set => EnsureCharacterSettings().DefaultCharacter = value ?? string.Empty;
        }
        public string[] SelectedSkills
        {
            // The getter never yields null, even when the stored array is missing.
            get => EnsureCharacterSettings().SelectedSkills ?? new string[0];
            set => EnsureCharacterSettings().SelectedSkills = value ?? new string[0];
        }

        public WurmCharacterSettings CharacterSettings { get; set; } = new WurmCharacterSettings();

        public bool ShowDeeds { get; set; } = true;
        public bool ShowRuins { get; set; } = true;
        public bool ShowMissions { get; set; } = true;
        public bool ShowTowers { get; set; } = true;
        public bool ShowVeins { get; set; } = true;
        public bool ShowLabels { get; set; } = true;
        public DateTime LastExported { get; set; } = DateTime.MinValue;
        public Point ImageOffset { get; set; } = new Point(0, 0);
        public float ZoomLevel { get; set; } = 1;
        public bool HasPinnedLocation { get; set; }
        public Point PinnedLocation { get; set; } = new Point(0, 0);
        public string PinnedLocationMapName { get; set; } = string.Empty;
        public string WomliveApiKey { get; set; } = string.Empty;
        public string CurrentMapName { get; set; } = string.Empty;
        public List<UnmatchedEncounteredDeed> UnmatchedEncounteredDeeds { get; set; } = new List<UnmatchedEncounteredDeed>();

        public Settings() {}

        public void Initialize()
        {
            EnsureCharacterSettings();

            // Only an empty path gets the default, the profile folder followed by \wurm; a saved
            // path is kept.
            if (string.IsNullOrEmpty(WurmPath))
            {
                WurmPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\wurm";
            }

            GetPlayers();

            // If the saved default character is not one of the player folders (compared ignoring
            // case), the first in sorted order takes its place; with no folders it is left as it
            // is.
            if (Players.Length > 0 && !Players.Contains(DefaultCharacter, StringComparer.OrdinalIgnoreCase))
            {
                DefaultCharacter = Players[0];
            }
        }


        public void Save()
        {
            string settingsPath = GetSettingsFilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(settingsPath));

            // FileMode.Create truncates an existing file, so every save replaces the whole
            // previous content.
            using (FileStream fstream = new FileStream(settingsPath, FileMode.Create))
            {
                BinaryFormatter b = new BinaryFormatter();
                b.Serialize(fstream, this);
            }



        }

        public static Settings Load()
        {
            string settingsPath = GetSettingsFilePath();
            // A settings.dat beside the executable is moved to the per-user folder only when none
            // exists there yet; a failed move is ignored and that file is then left unread.
            string legacySettingsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.dat");

            if (File.Exists(legacySettingsPath) && !File.Exists(settingsPath))
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(settingsPath));
                    File.Move(legacySettingsPath, settingsPath);
                }
                catch {}
            }

            if (!File.Exists(settingsPath))
            {
                return new Settings();
            }

            FileStream fstream = null;

            try
            {
                fstream = new FileStream(settingsPath, FileMode.Open);

                BinaryFormatter b = new BinaryFormatter();
                // Deserialization skips constructors and property initializers, so properties
                // absent from the stored data come back null and are reset to empty values below.
                Settings settings = (Settings)b.Deserialize(fstream);

                settings.EnsureCharacterSettings();
                settings.Players = settings.Players ?? new string[0];
                settings.SelectedSkills = settings.SelectedSkills ?? new string[0];
                settings.UnmatchedEncounteredDeeds = settings.UnmatchedEncounteredDeeds ?? new List<UnmatchedEncounteredDeed>();

                return settings;
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                // Unreadable settings file — move it aside and start fresh.
                try
                {
                    // Only serialization failures reach here. The stream is closed first so the
                    // file can be renamed; if the rename fails, for instance because a .bak
                    // already exists, the unreadable file stays and the next Load meets it again.
                    // Other exceptions, such as a failed cast, leave Load uncaught.
                    fstream?.Dispose();
                    File.Move(settingsPath, settingsPath + ".bak");
                }
                catch {}

                return new Settings();
            }
            finally
            {
                // Also runs on the success path; a second Dispose after the catch block's has no
                // effect.
                fstream?.Dispose();
            }
        }



        public void GetPlayers()
        {
            EnsureCharacterSettings();

            if (!Directory.Exists(PlayersPath))
            {
                Players = new string[0];
                return;
            }

            // Each subdirectory name becomes a player, sorted ignoring case; files in the folder
            // are not listed.
            Players = Directory.GetDirectories(PlayersPath)
                .Select(Path.GetFileName)
                .Where(f => !string.IsNullOrWhiteSpace(f))
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }

        private WurmCharacterSettings EnsureCharacterSettings()
        {
            if (CharacterSettings == null)
            {
                CharacterSettings = new WurmCharacterSettings();
            }

            return CharacterSettings;
        }

        /// <summary>
        /// The same password always yields the same 44-character Base64 string, and null or empty
        /// yields empty.
        /// </summary>
        public static string HashPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return string.Empty;
            }

            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(password);
                byte[] hash = sha256.ComputeHash(bytes);
                return Convert.ToBase64String(hash);
            }
        }

        public void SetPassword(string password)
        {
            // Clearing the password also clears the hub token and resets its expiry to
            // DateTime.MinValue.
            if (string.IsNullOrEmpty(password))
            {
                PasswordHash = string.Empty;
                ProtectedPassword = string.Empty;
                HubAccessToken = string.Empty;
                HubAccessTokenExpiresAtUtc = DateTime.MinValue;
                return;
            }

            // A non-empty password updates the hash and protected copy but leaves any hub token in
            // place.
            PasswordHash = HashPassword(password);
            ProtectedPassword = ProtectPassword(password);
        }

        /// <summary>
        /// Returns empty when nothing is stored or when decryption throws. The value is protected
        /// for the current user, so one stored by another user does not decrypt to the original.
        /// </summary>
        public string GetPassword()
        {
            if (string.IsNullOrWhiteSpace(ProtectedPassword))
            {
                return string.Empty;
            }

            try
            {
                // UnprotectPassword can throw on malformed Base64 or a failed fallback decryption;
                // both end as empty here.
                return UnprotectPassword(ProtectedPassword);
            }
            catch
            {
                return string.Empty;
            }
        }

        private static string ProtectPassword(string password)
        {
            byte[] plainBytes = Encoding.UTF8.GetBytes(password);

            // Protected for the current user by the system's data protection (DPAPI; under Mono a
            // key kept in the user's own profile), so the settings file alone does not reveal it.
            return Convert.ToBase64String(ProtectedData.Protect(plainBytes, null, DataProtectionScope.CurrentUser));
        }

        private static string UnprotectPassword(string protectedPassword)
        {
            // Invalid Base64 throws here, before either decryption is tried, and the exception
            // goes to the caller.
            byte[] cipherBytes = Convert.FromBase64String(protectedPassword);

            try
            {
                // Only a CryptographicException falls through to the AES fallback below; other
                // failures propagate.
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(cipherBytes, null, DataProtectionScope.CurrentUser));
            }
            catch (CryptographicException)
            {
                // A value stored by an earlier version, with the key derived from the user name.
            }

            // Ciphertext that does not decrypt with this key and IV throws from ReadToEnd, which
            // GetPassword turns into empty.
            using (Aes aes = Aes.Create())
            {
                // The earlier version's key and IV: one derivation, the first 32 bytes the key,
                // the next 16 the IV.
                using (Rfc2898DeriveBytes keyDerivation = new Rfc2898DeriveBytes(Environment.UserName + "|WOMapper", Encoding.UTF8.GetBytes("WOMapperPasswordSalt"), 10000))
                {
                    aes.Key = keyDerivation.GetBytes(32);
                    aes.IV = keyDerivation.GetBytes(16);
                }

                using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader streamReader = new StreamReader(cryptoStream, Encoding.UTF8))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        private static string GetSettingsFilePath()
        {
            // Creates the folder on every call, so Load and Save can rely on it existing even on
            // first run.
            string appSupportPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WOMapper");
            Directory.CreateDirectory(appSupportPath);
            return Path.Combine(appSupportPath, "settings.dat");
        }
    }
}
