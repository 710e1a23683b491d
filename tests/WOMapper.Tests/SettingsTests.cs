/*
 * xUnit tests for settings storage, character file lookup, skill dump parsing and the settings
 * form, all sharing one AppFixture whose DataHome holds the settings file and each generated game
 * folder. Settings.Save and Settings.Load go through the single file named by SettingsFile, so a
 * test that saves leaves data that a later Load reads. The form test relies on this: it applies
 * changes through the form, then reloads from disk to see what was saved. MakeGameFolder builds
 * the files that the path, parser and form tests read.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static WOMapper.Tests.AppFixture;

namespace WOMapper.Tests
{
    /// <summary>
    /// Because of the shared collection, xUnit gives every test here the same AppFixture instance
    /// and does not run them in parallel with other classes in that collection.
    /// </summary>
    [Collection("App")]
    public class SettingsTests
    {
        private readonly AppFixture _app;

        public SettingsTests(AppFixture app)
        {
            _app = app;
        }

        private string SettingsFile => Path.Combine(_app.DataHome, "WOMapper", "settings.dat");

        /// <summary>
        /// A game folder with two characters; Bob has two logs of each kind and two skill dumps.
        /// </summary>
        private string MakeGameFolder()
        {
            // The Guid suffix gives each call its own folder, so files from one test never show up
            // in another.
            string wurm = Path.Combine(_app.DataHome, "wurm" + Guid.NewGuid().ToString("N"));
            string bob = Path.Combine(wurm, "players", "Bob");
            Directory.CreateDirectory(Path.Combine(wurm, "players", "Alice"));
            Directory.CreateDirectory(Path.Combine(bob, "logs"));
            Directory.CreateDirectory(Path.Combine(bob, "dumps"));
            // These files are backdated by a day, so the files written afterwards are newer by
            // write time and also sort later by name; the path test expects those later files.
            var old = DateTime.UtcNow.AddDays(-1);
            foreach (string name in new[] { "logs/_Event.2026-11.txt", "logs/_skills.2026-11.txt", "dumps/skills.1.txt" })
            {
                File.WriteAllText(Path.Combine(bob, name), "Mining: 1 1 0");
                File.SetLastWriteTimeUtc(Path.Combine(bob, name), old);
            }

            File.WriteAllText(Path.Combine(bob, "logs", "_Event.2026-12.txt"), "");
            File.WriteAllText(Path.Combine(bob, "logs", "_Skills.2026-12.txt"), "");
            // The dump holds a header, two valid lines, a lower-case repeat of the first skill
            // name and a malformed line. The parser test expects only two skills, with the first
            // keeping 10.5, 20.25 and 1, so the repeat and the broken line are dropped.
            File.WriteAllText(Path.Combine(bob, "dumps", "skills.2.txt"), "Skills:\nMining: 10.5 20.25 1\nStone cutting: 5 6 0\nmining: 1 1 1\nbroken line\n");
            return wurm;
        }

        [Fact]
        public void SettingsSaveAndLoadBack()
        {
            var settings = new Settings { Author = "Ann", Email = "ann@example.test", ZoomLevel = 3f, PinnedLocation = new Point(4, 5), SelectedSkills = new[] { "Mining" } };
            settings.UnmatchedEncounteredDeeds.Add(new Annotations.UnmatchedEncounteredDeed { DeedName = "Foo" });
            settings.Save();

            Settings loaded = Settings.Load();
            // Comparing tuples checks four loaded fields in one assertion.
            Assert.Equal(("Ann", "ann@example.test", 3f, new Point(4, 5)), (loaded.Author, loaded.Email, loaded.ZoomLevel, loaded.PinnedLocation));
            Assert.Equal(new[] { "Mining" }, loaded.SelectedSkills);
            Assert.Equal("Foo", loaded.UnmatchedEncounteredDeeds.Single().DeedName);
        }

        [Fact]
        public void AnUnreadableSettingsFileIsMovedAsideAndDefaultsAreUsed()
        {
            // An old backup is removed first, so the assertion below reads the copy this Load
            // made.
            File.Delete(SettingsFile + ".bak");
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllText(SettingsFile, "not a settings file");

            // The unreadable file gives default settings, shown by an Author of "Unknown", and it
            // is renamed to the .bak path rather than deleted.
            Settings loaded = Settings.Load();
            Assert.Equal("Unknown", loaded.Author);
            Assert.False(File.Exists(SettingsFile));
            Assert.Equal("not a settings file", File.ReadAllText(SettingsFile + ".bak"));
        }

        [Fact]
        public void ThePasswordIsStoredProtectedAndClearingItDropsTheHubToken()
        {
            // A token is set first, so the test can show that setting a non-empty password keeps
            // it.
            var settings = new Settings { HubAccessToken = "token", HubAccessTokenExpiresAtUtc = DateTime.UtcNow };
            settings.SetPassword("s3cret");
            Assert.DoesNotContain("s3cret", settings.ProtectedPassword);
            Assert.Equal(Settings.HashPassword("s3cret"), settings.PasswordHash);
            Assert.Equal("s3cret", settings.GetPassword());
            Assert.Equal("token", settings.HubAccessToken);
            string firstProtected = settings.ProtectedPassword;
            settings.SetPassword("s3cret");
            // Protecting the same password twice gives different text, so checks must use
            // GetPassword or PasswordHash, not ProtectedPassword.
            Assert.NotEqual(firstProtected, settings.ProtectedPassword);
            Assert.Equal("s3cret", settings.GetPassword());

            settings.ProtectedPassword = "garbage";
            // Protected text that cannot be read back yields an empty password instead of an
            // exception.
            Assert.Equal(string.Empty, settings.GetPassword());

            // An empty password clears the hash and the protected value, drops the hub token and
            // resets its expiry to DateTime.MinValue.
            settings.SetPassword("");
            Assert.Equal((string.Empty, string.Empty, string.Empty, DateTime.MinValue),
                (settings.PasswordHash, settings.ProtectedPassword, settings.HubAccessToken, settings.HubAccessTokenExpiresAtUtc));
        }

        [Fact]
        public void CharacterPathsLeadToTheNewestLogsAndDump()
        {
            string wurm = MakeGameFolder();
            var character = new WurmCharacterSettings { WurmPath = wurm, DefaultCharacter = "Bob" };
            string bob = Path.Combine(wurm, "players", "Bob");
            Assert.Equal(Path.Combine(bob, "logs"), character.LogsPath);
            Assert.Equal(Path.Combine(bob, "logs", "_Event.2026-12.txt"), character.EventLogPath);
            Assert.Equal(Path.Combine(bob, "logs", "_Skills.2026-12.txt"), character.SkillsLogPath);
            Assert.Equal(Path.Combine(bob, "dumps", "skills.2.txt"), character.SkillDumpPath);

            character.DefaultCharacter = "";
            // With no character chosen, every derived path is empty rather than pointing into the
            // players folder.
            Assert.Equal((string.Empty, string.Empty, string.Empty), (character.CharacterPath, character.EventLogPath, character.SkillDumpPath));

            var settings = new Settings { WurmPath = wurm, DefaultCharacter = "Nobody" };
            // Initialize fills Players from the players folder and replaces a character that does
            // not exist with the first listed player.
            settings.Initialize();
            Assert.Equal(new[] { "Alice", "Bob" }, settings.Players);
            Assert.Equal("Alice", settings.DefaultCharacter);
        }

        [Fact]
        public void SkillDumpLinesAreParsedOncePerNameInNameOrder()
        {
            var skills = SkillDumpParser.ParseFile(Path.Combine(MakeGameFolder(), "players", "Bob", "dumps", "skills.2.txt"));
            Assert.Equal(new[] { "Mining", "Stone cutting" }, skills.Select(s => s.Name));
            Assert.Equal((10.5, 20.25, 1), (skills[0].Start, skills[0].Current, skills[0].Affinities));
            // A missing file parses to an empty list.
            Assert.Empty(SkillDumpParser.ParseFile(Path.Combine(_app.DataHome, "none.txt")));
        }

        [Fact]
        public void SettingsFormListsTheDumpsSkillsChecksThemAllAndApplySaves()
        {
            var settings = new Settings { WurmPath = MakeGameFolder(), DefaultCharacter = "Bob", Author = "Ann" };
            using (var form = new frmSettings(settings))
            {
                form.Show();
                // Pending messages are pumped after Show, so the form fills its lists before they
                // are read.
                Application.DoEvents();
                // Get and Call come from AppFixture and reach private controls and handlers by
                // name.
                CheckedListBox characters = Get<CheckedListBox>(form, "checkedListCharacters");
                Assert.Equal(new[] { "Alice", "Bob" }, characters.Items.Cast<string>());
                Assert.Equal(new[] { "Bob" }, characters.CheckedItems.Cast<string>());
                CheckedListBox skills = Get<CheckedListBox>(form, "checkedListSkills");
                Assert.Equal(new[] { "Mining", "Stone cutting" }, skills.Items.Cast<string>());

                // Checking all skills updates settings.SelectedSkills right away, without Apply.
                Call(form, "btnCheckAllSkills_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Mining", "Stone cutting" }, settings.SelectedSkills);
                Get<TextBox>(form, "txtPassword").Text = "pw";
                Call(form, "btnApply_Click", null, EventArgs.Empty);
                // Unchecking after Apply changes only the object in memory, so the Load below
                // still sees the two skills and the password that Apply saved.
                Call(form, "btnUncheckAllSkills_Click", null, EventArgs.Empty);
                Assert.Empty(settings.SelectedSkills);
                form.Close();
            }

            Settings saved = Settings.Load();
            Assert.Equal(new[] { "Mining", "Stone cutting" }, saved.SelectedSkills);
            Assert.Equal("pw", saved.GetPassword());
        }
    }
}
