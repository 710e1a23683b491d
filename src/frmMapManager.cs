/*
 * Lets the user pick, import or delete map images in a modal dialog backed by the static
 * MapManager. On load, and after each successful import or delete, RefreshMapList rebuilds the
 * list from MapManager and preselects the active map. Only Select Map stores the highlighted name
 * in SelectedMap and closes with DialogResult.OK, so a caller should read SelectedMap only after
 * that result; other exits leave it null.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace WOMapper
{
    public partial class frmMapManager : System.Windows.Forms.Form
    {
        public frmMapManager()
        {
            InitializeComponent();
        }

        private void frmMapManager_Load(object? sender, EventArgs e)
        {
            RefreshMapList();

            // List Link
            string link = "https://drive.google.com/drive/folders/0B6J_aGQ6URL8UURFN2VadWxtSWs?resourcekey=0-DuurGPuGLSABmTTu7-999g";
            // The label's text is replaced by the address, and one link region spanning the whole
            // text carries the address as LinkData, which linkWebsite_LinkClicked reads back.
            linkWebsite.Text = link;
            linkWebsite.Links.Clear();
            linkWebsite.Links.Add(0, link.Length, link);
        }

        private string? _selectedMap;
        public string? SelectedMap => _selectedMap;

        private void RefreshMapList()
        {
            lstMaps.Items.Clear();
            var maps = MapManager.GetAvailableMaps();

            lblCurrentMap.Text = "Current Map: " + MapManager.CurrentMapName;

            foreach (var map in maps)
            {
                lstMaps.Items.Add(map);
            }

            // The list was just cleared, so if the active name is not among the loaded maps
            // nothing ends up selected; a successful selection also fires
            // LstMaps_SelectedIndexChanged.
            if (!string.IsNullOrEmpty(MapManager.CurrentMapName))
            {
                lstMaps.SelectedItem = MapManager.CurrentMapName;
            }

            // Set here as well so Delete is disabled when nothing got selected, such as an empty
            // list or no active map.
            btnDeleteMap.Enabled = lstMaps.SelectedIndex >= 0;
        }

        private void LstMaps_SelectedIndexChanged(object? sender, EventArgs e)
        {
            btnDeleteMap.Enabled = lstMaps.SelectedIndex >= 0;
        }

        private void BtnSelectMap_Click(object? sender, EventArgs e)
        {
            if (lstMaps.SelectedIndex < 0)
            {
                MessageBox.Show("Please select a map to load.");
                return;
            }

            // Items are the names added from GetAvailableMaps, so the cast expects each one to be
            // a string.
            _selectedMap = (string)lstMaps.SelectedItem!;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void BtnImportMap_Click(object? sender, EventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Filter = "PNG Image (*.png)|*.png|All Files (*.*)|*.*";
                ofd.Title = "Select Map Image to Import";

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // The map is named after the file without its folder or extension, so choosing
                    // C:\maps\Xanadu.png imports it as Xanadu.
                    string mapName = Path.GetFileNameWithoutExtension(ofd.FileName);

                    // Declining the overwrite prompt returns before anything is written.
                    if (MapManager.MapExists(mapName))
                    {
                        if (MessageBox.Show($"Map '{mapName}' already exists. Overwrite?", "Confirm", MessageBoxButtons.YesNo) != DialogResult.Yes)
                        {
                            return;
                        }
                    }

                    try
                    {
                        // The maps folder is ensured before the copy; if either call throws, the
                        // list is not refreshed and only the error message is shown.
                        MapManager.EnsureMapsFolder();
                        MapManager.ImportMap(ofd.FileName, mapName);
                        RefreshMapList();
                        MessageBox.Show($"Map '{mapName}' imported successfully!");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error importing map: " + ex.Message);
                    }
                }
            }
        }

        private void BtnDeleteMap_Click(object? sender, EventArgs e)
        {
            if (lstMaps.SelectedIndex < 0)
            {
                MessageBox.Show("Please select a map to delete.");
                return;
            }

            string mapName = (string)lstMaps.SelectedItem!;

            // Because RefreshMapList preselects the active map, Delete can be enabled for it, so
            // the active map is refused here instead.
            if (mapName == MapManager.CurrentMapName)
            {
                MessageBox.Show("Cannot delete the currently active map. Switch to another map first.");
                return;
            }

            if (MessageBox.Show($"Delete map '{mapName}'? This will also delete the cave data.", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                MapManager.DeleteMap(mapName);
                RefreshMapList();
                MessageBox.Show($"Map '{mapName}' deleted successfully!");
            }
        }

        private void BtnClose_Click(object? sender, EventArgs e)
        {
            this.Close();
        }

        private void linkWebsite_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // LinkData holds the address stored on load; any failure while starting it is
                // silently ignored.
                string link = (e.Link.LinkData as string)!;
                if (!string.IsNullOrEmpty(link))
                {
                    System.Diagnostics.Process.Start(link);
                }
            }
            catch { }
        }
    }
}
