using System;
using System.Windows.Forms;

namespace WOMapper
{
    /// <summary>
    /// Embeds forms as borderless child controls in a tool host panel. It tracks one replaceable
    /// hosted tool form alongside any number of persistent forms, and keeps the title label, the
    /// menu item's check state and focus in step. A hosted form replaces the previous one, which is
    /// closed. The owner should call ClearHostedForm when a form closes so the title and reference
    /// reset.
    /// </summary>
    internal sealed class ToolHostStateManager
    {
        private readonly Panel _toolHostPanel;
        private readonly Panel _toolHostContentPanel;
        private readonly Label _toolHostTitleLabel;
        private readonly Control? _focusTarget;
        private readonly ToolStripMenuItem _showToolHost;

        public Form? HostedToolForm { get; private set; }

        /// <summary>
        /// Unlike the three panels and label, the menu item is not checked for null, and the focus
        /// target may be null.
        /// </summary>
        public ToolHostStateManager(Panel toolHostPanel, Panel toolHostContentPanel, Label toolHostTitleLabel, Control? focusTarget, ToolStripMenuItem showToolHost)
        {
            _showToolHost = showToolHost;
            _toolHostPanel = toolHostPanel ?? throw new ArgumentNullException(nameof(toolHostPanel));
            _toolHostContentPanel = toolHostContentPanel ?? throw new ArgumentNullException(nameof(toolHostContentPanel));
            _toolHostTitleLabel = toolHostTitleLabel ?? throw new ArgumentNullException(nameof(toolHostTitleLabel));
            _focusTarget = focusTarget;
        }

        public void EnsureHostVisible()
        {
            // Unlike ShowHideHost, this leaves the menu item's check state and focus untouched.
            _toolHostPanel.Visible = true;
        }

        public void ShowPersistentForm(Form form, DockStyle dock, int fixedHeight)
        {
            if (form == null)
            {
                return;
            }

            // A form must stop being top-level before it can be added as a child control. Setup
            // runs only the first time a form is placed in the content panel.
            if (form.Parent != _toolHostContentPanel)
            {
                form.TopLevel = false;
                form.FormBorderStyle = FormBorderStyle.None;
                form.Dock = dock;
                // A zero or negative height keeps the form's own height.
                if (fixedHeight > 0)
                {
                    form.Height = fixedHeight;
                }

                _toolHostContentPanel.Controls.Add(form);
                form.Show();
            }

            // Persistent forms never become HostedToolForm, so CloseHostedFormOrHide and
            // ClearHostedForm leave them alone.
            form.BringToFront();
        }

        public void ShowHostedForm(Form form, string title)
        {
            if (form == null)
            {
                return;
            }

            if (HostedToolForm != null && !ReferenceEquals(HostedToolForm, form) && !HostedToolForm.IsDisposed)
            {
                // Closing the previous form may run its close handlers, which can call
                // ClearHostedForm. The reference is overwritten just below anyway.
                HostedToolForm.Close();
            }

            if (form.Parent != _toolHostContentPanel)
            {
                form.TopLevel = false;
                form.FormBorderStyle = FormBorderStyle.None;
                form.Dock = DockStyle.Fill;
                _toolHostContentPanel.Controls.Add(form);
            }

            HostedToolForm = form;
            _toolHostTitleLabel.Text = string.IsNullOrWhiteSpace(title) ? "Tool Host" : title;
            // The host is shown here without updating the menu item's check state.
            _toolHostPanel.Visible = true;
            if (!form.Visible)
            {
                form.Show();
            }
            form.BringToFront();
            form.Focus();
        }

        public void CloseHostedFormOrHide()
        {
            // While a live hosted form exists, the first call only closes it and the panel stays
            // visible. Once that form has been cleared or disposed, the next call hides the host.
            if (HostedToolForm != null && !HostedToolForm.IsDisposed)
            {
                HostedToolForm.Close();
                return;
            }

            ShowHideHost(false);
        }

        public void ShowHideHost(bool visible)
        {
            _toolHostPanel.Visible = visible;
            _showToolHost.Checked = visible;
            FocusFallback();
        }

        /// <summary>
        /// Returns false for any other form, such as a persistent one, so the caller can tell
        /// whether the hosted slot was freed.
        /// </summary>
        public bool ClearHostedForm(Form closedForm)
        {
            if (!ReferenceEquals(HostedToolForm, closedForm))
            {
                return false;
            }

            HostedToolForm = null;
            _toolHostTitleLabel.Text = "Tool Host";
            return true;
        }

        public void FocusFallback()
        {
            _focusTarget?.Focus();
        }
    }
}
