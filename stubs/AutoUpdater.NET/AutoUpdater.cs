// Stand-in for the AutoUpdater.NET package (namespace AutoUpdaterDotNET), which the NuGet registry
// here does not serve. It holds only AutoUpdater.Start(url), the member WOMapper calls, and does its
// work: it fetches the update XML (<item><version>…</version><url>…</url></item>) in the
// background, and when the offered version is newer than the running program's, asks the user and
// opens the download URL on Yes. An unreachable URL or a bad file stays silent.
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        public static void Start(string appCastUrl)
        {
            // The question is posted back to the UI thread, where it shows once Application.Run
            // pumps messages.
            SynchronizationContext uiContext = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
            Version installedVersion = Assembly.GetEntryAssembly().GetName().Version;

            Task.Run(async () =>
            {
                try
                {
                    using (HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                    {
                        XElement item = XDocument.Parse(await httpClient.GetStringAsync(appCastUrl)).Root;
                        Version offeredVersion = Version.Parse(item.Element("version").Value.Trim());
                        string downloadUrl = item.Element("url").Value.Trim();

                        if (offeredVersion > installedVersion)
                        {
                            uiContext.Post(_ => AskToDownload(offeredVersion, installedVersion, downloadUrl), null);
                        }
                    }
                }
                catch (Exception)
                {
                    // No update information could be read: nothing is shown.
                }
            });
        }

        private static void AskToDownload(Version offeredVersion, Version installedVersion, string downloadUrl)
        {
            string message = string.Format("There is a new version {0} available. You are using version {1}. Do you want to download it now?", offeredVersion, installedVersion);
            if (MessageBox.Show(message, "Update Available", MessageBoxButtons.YesNo, MessageBoxIcon.Information) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                Process.Start(downloadUrl);
            }
            catch (Exception)
            {
            }
        }
    }
}
