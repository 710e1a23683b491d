/*
 * Loads the saved settings and fills in defaults. It then starts a reader on the event log and one
 * reader per selected skill on the skills log, and runs the map window with the settings and the
 * event reader. Once the window closes, every reader is stopped and the settings are saved, so
 * choices made in the window persist. A blank log path means the matching readers are not created.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AutoUpdaterDotNET;

namespace WOMapper
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Settings settings = Settings.Load();
            // Runs before any log path is read, since it may change WurmPath and DefaultCharacter.
            settings.Initialize();

            LogReader eventLogReader = CreateLogReader(settings.EventLogPath, null);
            LogReader[] skillLogReaders = CreateSkillLogReaders(settings.SkillsLogPath, settings.SelectedSkills);
            eventLogReader?.Start();
            foreach (LogReader skillLogReader in skillLogReaders)
            {
                // Each raise, with its sweet spot, is reported on the console.
                skillLogReader.OnSkillRaiseEvent += (sender, e) => Console.WriteLine(e.Message);
                skillLogReader.Start();
            }


            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AutoUpdater.Start(Properties.Settings.Default.UpdateUrl);
            Application.Run(new frmMap(settings, eventLogReader));

            eventLogReader?.Stop();
            foreach (LogReader skillLogReader in skillLogReaders)
            {
                skillLogReader.Stop();
            }

            settings.Save();
        }

        private static LogReader CreateLogReader(string path, string skill)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }

            return new LogReader(path, skill);
        }

        private static LogReader[] CreateSkillLogReaders(string path, string[] selectedSkills)
        {
            if (string.IsNullOrWhiteSpace(path) || selectedSkills == null)
            {
                return new LogReader[0];
            }

            // Blank names are dropped and case-insensitive duplicates keep their first spelling,
            // so Mining, mining and Digging give two readers.
            return selectedSkills
                .Where(skill => !string.IsNullOrWhiteSpace(skill))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(skill => new LogReader(path, skill))
                .ToArray();
        }
    }
}
