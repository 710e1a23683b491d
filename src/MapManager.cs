/*
 * Keeps map images as PNG files in a per-user folder under local application data, with an
 * optional cave image and an annotations JSON file per map that share the map's name. Every path
 * helper goes through GetMapsFolderPath, which creates the folder on each call and, the first time
 * it is made, copies in whatever sits in a Maps folder beside the executable. Listing, loading,
 * deleting and folder creation log failures to the console and return an empty or null result.
 * ImportMap logs and then rethrows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace WOMapper
{
    public class MapManager
    {
        private const string MAPS_FOLDER = "Maps";
        private const string APP_FOLDER = "WOMapper";
        private const string CAVE_SUFFIX = "_cave";
        private const string PNG_EXTENSION = ".png";

        /// <summary>
        /// Process-wide static state; no method in this class reads or writes it.
        /// </summary>
        public static string CurrentMapName { get; set; }

        public static List<string> GetAvailableMaps()
        {
            try
            {
                string mapsFolderPath = GetMapsFolderPath();
                // The path lookup above has just created the folder, so this branch is reached
                // only if it vanished in between.
                if (!Directory.Exists(mapsFolderPath))
                {
                    return new List<string>();
                }

                // The filter looks at the whole file name, so any PNG whose name contains the cave
                // suffix anywhere is hidden, for example both "Home_cave.png" and "old_caves.png".
                // Annotation files are left out by the extension pattern.
                return Directory.GetFiles(mapsFolderPath, "*" + PNG_EXTENSION)
                    .Where(f => !Path.GetFileName(f).Contains(CAVE_SUFFIX))
                    .Select(f => Path.GetFileNameWithoutExtension(f))
                    .OrderBy(name => name)
                    .ToList();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error getting available maps: {ex.Message}");
                return new List<string>();
            }
        }

        public static string GetMapFilePath(string mapName)
        {
            // The name is used as given, so "Home" maps to Home.png, Home_cave.png and
            // Home_annotations.json in the same folder.
            return Path.Combine(GetMapsFolderPath(), mapName + PNG_EXTENSION);
        }

        public static string GetCaveFilePath(string mapName)
        {
            return Path.Combine(GetMapsFolderPath(), mapName + CAVE_SUFFIX + PNG_EXTENSION);
        }

        public static string GetAnnotationsFilePath(string mapName)
        {
            return Path.Combine(GetMapsFolderPath(), mapName + "_annotations.json");
        }

        public static Bitmap? LoadMapImage(string mapName)
        {
            try
            {
                string filePath = GetMapFilePath(mapName);
                if (!File.Exists(filePath))
                {
                    Console.WriteLine($"Map file not found: {filePath}");
                    return null;
                }

                // A bitmap built from a file keeps that file locked while it lives, so the image
                // is copied into a new bitmap and the original is disposed, releasing the file.
                // The caller owns the returned copy and must dispose it.
                using (Bitmap originalImage = new Bitmap(filePath))
                {
                    return new Bitmap(originalImage);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error loading map image: {ex.Message}");
                return null;
            }
        }

        public static bool MapExists(string mapName)
        {
            return File.Exists(GetMapFilePath(mapName));
        }

        public static bool CaveFileExists(string mapName)
        {
            return File.Exists(GetCaveFilePath(mapName));
        }

        /// <summary>
        /// Removes up to three files, skipping any that are absent, so deleting an unknown map
        /// still prints success. An exception on one file skips the later deletions and the success
        /// message.
        /// </summary>
        public static void DeleteMap(string mapName)
        {
            try
            {
                string filePath = GetMapFilePath(mapName);
                string caveFilePath = GetCaveFilePath(mapName);
                string annotationsFilePath = GetAnnotationsFilePath(mapName);

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                if (File.Exists(caveFilePath))
                {
                    File.Delete(caveFilePath);
                }

                if (File.Exists(annotationsFilePath))
                {
                    File.Delete(annotationsFilePath);
                }

                Console.WriteLine($"Map '{mapName}' deleted successfully");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error deleting map: {ex.Message}");
            }
        }

        public static void EnsureMapsFolder()
        {
            try
            {
                // CreateDirectory does nothing when the folder exists. The path lookup has already
                // created it by this point, including any first-time copy.
                Directory.CreateDirectory(GetMapsFolderPath());
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error ensuring maps folder: {ex.Message}");
            }
        }

        public static void ImportMap(string sourceMapPath, string mapName)
        {
            try
            {
                EnsureMapsFolder();

                if (!File.Exists(sourceMapPath))
                {
                    // Thrown inside the try, so it is logged by the handler below and then
                    // rethrown to the caller.
                    throw new FileNotFoundException($"Source map file not found: {sourceMapPath}");
                }

                string destPath = GetMapFilePath(mapName);
                // An existing map of the same name is replaced. Its cave and annotation files are
                // left as they are.
                File.Copy(sourceMapPath, destPath, overwrite: true);
                Console.WriteLine($"Map '{mapName}' imported successfully from {sourceMapPath}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error importing map: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// Every path lookup creates the folder, so each call touches the disk. The maps beside the
        /// executable are copied in only when the folder is first made.
        /// </summary>
        private static string GetMapsFolderPath()
        {
            // On Windows this resolves to a folder like %LOCALAPPDATA%\WOMapper\Maps.
            string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string mapsFolder = Path.Combine(Path.Combine(appDataFolder, APP_FOLDER), MAPS_FOLDER);

            EnsureMapsFolderMigrated(mapsFolder);

            return mapsFolder;
        }

        private static void EnsureMapsFolderMigrated(string mapsFolder)
        {
            // Only a folder made here is filled from beside the executable, so a map the user
            // deletes later does not come back.
            bool firstMade = !Directory.Exists(mapsFolder);
            // This call sits outside the try below, so a failure here reaches whichever public
            // method asked for a path. Some callers catch it and some do not, for example
            // MapExists.
            Directory.CreateDirectory(mapsFolder);

            string legacyMapsFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MAPS_FOLDER);
            if (!firstMade || !Directory.Exists(legacyMapsFolder))
            {
                return;
            }

            try
            {
                // Copies every top-level file, not only PNGs, so cave images and annotation files
                // come across too. Subfolders are not copied.
                foreach (string legacyFile in Directory.GetFiles(legacyMapsFolder))
                {
                    string fileName = Path.GetFileName(legacyFile);
                    string targetPath = Path.Combine(mapsFolder, fileName);
                    if (!File.Exists(targetPath))
                    {
                        // With overwrite off, a file that appears between the check and the copy
                        // throws. The handler below then stops the remaining copies.
                        File.Copy(legacyFile, targetPath, overwrite: false);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error migrating maps folder: {ex.Message}");
            }
        }
    }
}
