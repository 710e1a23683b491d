/*
 * Stores the game install path, the chosen character and the selected skills. From these it
 * derives nested folders: players, then the character, then dumps and logs. Each derived path is
 * empty as soon as an earlier piece is blank. The newest-log and newest-dump properties search the
 * disk on every read.
 */
using System;
using System.IO;
using System.Linq;

namespace WOMapper
{
    [Serializable]
    public class WurmCharacterSettings
    {
        public string WurmPath { get; set; } = string.Empty;
        public string DefaultCharacter { get; set; } = string.Empty;
        public string[] SelectedSkills { get; set; } = Array.Empty<string>();

        public string PlayersPath =>
            string.IsNullOrWhiteSpace(WurmPath)
                ? string.Empty
                : Path.Combine(WurmPath, "players");

        /// <summary>
        /// With WurmPath "C:\Wurm" and DefaultCharacter "Char1", this gives C:\Wurm\players\Char1,
        /// and LogsPath then gives C:\Wurm\players\Char1\logs.
        /// </summary>
        public string CharacterPath =>
            string.IsNullOrWhiteSpace(PlayersPath) || string.IsNullOrWhiteSpace(DefaultCharacter)
                ? string.Empty
                : Path.Combine(PlayersPath, DefaultCharacter);

        public string DumpsPath =>
            string.IsNullOrWhiteSpace(CharacterPath)
                ? string.Empty
                : Path.Combine(CharacterPath, "dumps");

        public string LogsPath =>
            string.IsNullOrWhiteSpace(CharacterPath)
                ? string.Empty
                : Path.Combine(CharacterPath, "logs");

        /// <summary>
        /// Each read lists the logs folder again, so a newer file is picked up without reloading
        /// the settings.
        /// </summary>
        public string EventLogPath => GetNewestLogFile("_event");
        public string SkillsLogPath => GetNewestLogFile("_skills");
        public string SkillDumpPath => GetNewestDumpFile();

        private string GetNewestLogFile(string prefix)
        {
            if (string.IsNullOrWhiteSpace(LogsPath) || !Directory.Exists(LogsPath))
            {
                return string.Empty;
            }

            // Matches files whose names start with the prefix in any case and picks the newest by
            // last write time. The result is empty when none match.
            return Directory.GetFiles(LogsPath)
                .Where(file => Path.GetFileName(file).StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(File.GetLastWriteTimeUtc)
                .FirstOrDefault() ?? string.Empty;
        }

        private string GetNewestDumpFile()
        {
            if (string.IsNullOrWhiteSpace(DumpsPath) || !Directory.Exists(DumpsPath))
            {
                return string.Empty;
            }

            // The last pattern already covers the first two, and Distinct drops the repeats, so
            // any .txt file in the dumps folder can win by write time. On a tie, the stable sort
            // keeps the earlier match, so skilldump names come before other names.
            return Directory.GetFiles(DumpsPath, "*skilldump*.txt")
                .Concat(Directory.GetFiles(DumpsPath, "*skills*.txt"))
                .Concat(Directory.GetFiles(DumpsPath, "*.txt"))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderByDescending(File.GetLastWriteTimeUtc)
                .FirstOrDefault() ?? string.Empty;
        }
    }
}
