using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WOMapper.Tests
{
    /// <summary>
    /// Every test shares one run: the app data folder (maps, settings.dat) points at a temporary
    /// folder through XDG_DATA_HOME, the hub setting points at the stand-in hub in
    /// stubs/AnnotationHub, which this fixture starts on 127.0.0.1, and tests run one at a time
    /// because the forms share one X display.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public const string HubUrl = "http://127.0.0.1:5287/";
        private readonly Process _hub;

        public AppFixture()
        {
            DataHome = Path.Combine(Path.GetTempPath(), "WOMapper.Tests." + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            Properties.Settings.Default["HubBaseUrl"] = HubUrl;

            string root = Path.GetDirectoryName(typeof(AppFixture).Assembly.Location);
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root);
            }

            string hubDll = Path.Combine(root, "stubs", "AnnotationHub", "bin", "Debug", "net10.0", "AnnotationHub.dll");
            var startInfo = new ProcessStartInfo("dotnet", $"\"{hubDll}\" --urls {HubUrl.TrimEnd('/')}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            _hub = Process.Start(startInfo);
            _hub.BeginOutputReadLine();

            using (var httpClient = new HttpClient())
            {
                for (int attempt = 0; attempt < 100; attempt++)
                {
                    try
                    {
                        httpClient.GetStringAsync(HubUrl + "maps").Wait();
                        return;
                    }
                    catch (AggregateException)
                    {
                        Thread.Sleep(200);
                    }
                }
            }

            throw new InvalidOperationException("The stand-in hub did not start at " + HubUrl);
        }

        public string DataHome { get; }

        public string MapsFolder => Path.Combine(DataHome, "WOMapper", "Maps");

        public void Dispose()
        {
            _hub.Kill();
            _hub.WaitForExit();
            Directory.Delete(DataHome, true);
        }

        /// <summary>
        /// Writes a plain map image into the maps folder.
        /// </summary>
        public void AddMap(string mapName, int width = 400, int height = 300)
        {
            Directory.CreateDirectory(MapsFolder);
            using (var bitmap = new System.Drawing.Bitmap(width, height))
            {
                bitmap.Save(Path.Combine(MapsFolder, mapName + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>
        /// Runs the message loop until the condition holds, as the forms' async handlers and log
        /// reader events need.
        /// </summary>
        public static void PumpUntil(Func<bool> condition, int timeoutMilliseconds = 10000)
        {
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }

            var stopwatch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(stopwatch.ElapsedMilliseconds < timeoutMilliseconds, "Timed out waiting for the UI.");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Get<T>(object target, string fieldName)
        {
            return (T)target.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static object Call(object target, string methodName, params object[] args)
        {
            return target.GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
