using System.Windows.Forms;

namespace WOMapper.Forms.ToolForms
{
    /// <summary>
    /// Tool form that hosts one of frmMap's designer panels, filling the form. The form takes the
    /// panel's designed size first, so the panel keeps its height. Closing the form hands the
    /// panel back undisposed, so a later tool form can host it again.
    /// </summary>
    public class frmPanelTool : Form
    {
        private readonly Panel _panel;

        public frmPanelTool(Panel panel)
        {
            _panel = panel;
            ClientSize = panel.Size;
            panel.Dock = DockStyle.Fill;
            Controls.Add(panel);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Controls.Remove(_panel);
            base.OnFormClosed(e);
        }
    }
}
