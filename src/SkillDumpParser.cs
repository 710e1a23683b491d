/*
 * Reads a skill dump text file line by line and turns each "name: start current affinities" line
 * into a Skill. Lines that do not match are skipped. Duplicate names are dropped, ignoring case
 * and keeping the first, and the list is sorted by name. A blank or missing path gives an empty
 * list.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace WOMapper
{
    internal static class SkillDumpParser
    {
        /// <summary>
        /// The name runs up to the first colon. Start and current allow a minus sign and a dot
        /// decimal, and affinities is a whole number. "Mining: 10.5 12.25 1" yields Mining, 10.5,
        /// 12.25 and 1.
        /// </summary>
        private static readonly Regex SkillLineRegex = new Regex(@"^\s*(?<name>[^:]+):\s+(?<start>-?\d+(?:\.\d+)?)\s+(?<current>-?\d+(?:\.\d+)?)\s+(?<affinities>-?\d+)\s*$", RegexOptions.Compiled);

        public static List<Skill> ParseFile(string filePath)
        {
            List<Skill> skills = new List<Skill>();
            if (string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
            {
                return skills;
            }

            foreach (string line in File.ReadLines(filePath))
            {
                Match match = SkillLineRegex.Match(line);
                if (!match.Success)
                {
                    continue;
                }

                skills.Add(new Skill
                {
                    Name = match.Groups["name"].Value.Trim(),
                    Start = double.Parse(match.Groups["start"].Value, CultureInfo.InvariantCulture),
                    Current = double.Parse(match.Groups["current"].Value, CultureInfo.InvariantCulture),
                    Affinities = int.Parse(match.Groups["affinities"].Value, CultureInfo.InvariantCulture)
                });
            }

            return skills
                .Where(s => !string.IsNullOrWhiteSpace(s.Name))
                .GroupBy(s => s.Name, System.StringComparer.OrdinalIgnoreCase)
                .Select(g => g.First())
                .OrderBy(s => s.Name, System.StringComparer.OrdinalIgnoreCase)
                .ToList();
        }
    }
}
