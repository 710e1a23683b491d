using System.Windows.Forms;

namespace WOMapper.Forms.ToolForms
{
    /// <summary>
    /// Hosts panelSprite (sprite details); frmMap.RefreshSpritePanel decides when it shows.
    /// </summary>
    public class frmMapSpriteTool : frmPanelTool
    {
        public frmMapSpriteTool(Panel panel) : base(panel)
        {
        }
    }
}
