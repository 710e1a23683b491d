using System.Windows.Forms;

namespace WOMapper.Forms.ToolForms
{
    /// <summary>
    /// Hosts panel1 (search, filters and transfer), which shows from the start.
    /// </summary>
    public class frmMapFiltersTool : frmPanelTool
    {
        public frmMapFiltersTool(Panel panel) : base(panel)
        {
            panel.Visible = true;
        }
    }
}
