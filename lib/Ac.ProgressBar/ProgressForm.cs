using System;
using System.Windows.Forms;

namespace Ac.ProgressBar
{
    /// <summary>
    /// The window of Progress: a title, a status and a comment line, a bar and a Cancel button.
    /// </summary>
    internal class ProgressForm : Form
    {
        internal readonly Label StatusLabel = new Label { Dock = DockStyle.Top, Height = 22 };
        internal readonly Label CommentLabel = new Label { Dock = DockStyle.Top, Height = 22 };
        internal readonly System.Windows.Forms.ProgressBar Bar = new System.Windows.Forms.ProgressBar { Dock = DockStyle.Top, Height = 20 };
        internal readonly Button CancelButtonControl = new Button { Text = "Cancel", Dock = DockStyle.Bottom, Visible = false };

        /// <summary>
        /// Raised when the user presses Cancel or closes the window.
        /// </summary>
        internal event EventHandler Cancelled;

        internal ProgressForm()
        {
            Width = 420;
            Height = 150;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            Controls.Add(Bar);
            Controls.Add(CommentLabel);
            Controls.Add(StatusLabel);
            Controls.Add(CancelButtonControl);
            CancelButtonControl.Click += (s, e) => Cancelled?.Invoke(this, EventArgs.Empty);
            FormClosing += (s, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Cancelled?.Invoke(this, EventArgs.Empty);
                }
            };
        }
    }
}
