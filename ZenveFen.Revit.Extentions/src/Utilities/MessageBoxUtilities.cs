/*
 * Every message call first checks the shared set of suppressed texts and returns OK without
 * showing anything for a suppressed one. Plain messages use the standard message box, owned by a
 * new form whose TopMost is set and which is disposed right after. The suppressible variant builds
 * its own auto-sized dialog with an icon, wrapped text, a checkbox and an OK button, and adds the
 * text to the set when the box is ticked. The yes/no question neither checks nor fills the set.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.Extentions.Utilities
{
    /// <summary>
    /// The tools' message boxes, titled with the running tool's name unless a title is given. A
    /// message shown with its suppress checkbox can be turned off by
    /// the user ("Do not show this message again") for the rest of the session.
    /// </summary>
    public static class MessageBoxUtilities
    {
        /// <summary>
        /// The messages that the user turned off in this session.
        /// </summary>
        private static readonly HashSet<string> SuppressedMessages = new HashSet<string>();

        public static DialogResult ShowMessage(string message, MessageBoxIcon icon = MessageBoxIcon.Information, bool topMost = true, bool suppressCheckbox = false)
        {
            return ShowMessageWithTitle(message, ConfigAppDomain.GetComponentDisplayName(), icon, topMost, suppressCheckbox);
        }

        public static DialogResult ShowMessageWithTitle(string message, string title, MessageBoxIcon icon = MessageBoxIcon.Information, bool topMost = true, bool suppressCheckbox = false)
        {
            // Matching is on the exact text, so a suppressed message is also skipped by later
            // calls made without the checkbox, while a message differing by one character still
            // shows.
            if (SuppressedMessages.Contains(message))
                return DialogResult.OK;

            if (!suppressCheckbox)
            {
                using (var owner = new Form { TopMost = topMost })
                    return MessageBox.Show(owner, message, title, MessageBoxButtons.OK, icon);
            }

            // Closing with the title-bar button returns Cancel; the checkbox is still honoured
            // whichever way the dialog closes.
            using (var form = new Form())
            {
                form.Text = title;
                form.TopMost = topMost;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = form.MaximizeBox = false;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
                Icon systemIcon = GetSystemIcon(icon);
                if (systemIcon != null)
                    layout.Controls.Add(new PictureBox { Image = systemIcon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize });
                // The label wraps at 480 pixels wide, and the zero height sets no limit on how
                // tall it grows.
                layout.Controls.Add(new Label { Text = message, AutoSize = true, MaximumSize = new Size(480, 0) });
                var suppress = new CheckBox { Text = "Do not show this message again", AutoSize = true };
                layout.Controls.Add(suppress);
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                layout.Controls.Add(ok);
                form.Controls.Add(layout);
                form.AcceptButton = ok;
                var result = form.ShowDialog();
                if (suppress.Checked)
                    SuppressedMessages.Add(message);
                return result;
            }
        }

        private static Icon GetSystemIcon(MessageBoxIcon icon)
        {
            // The enum's aliases share these values, so Hand and Stop show the error icon,
            // Exclamation the warning one and Asterisk the information one; None gives no picture.
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Information: return SystemIcons.Information;
                default: return null;
            }
        }

        /// <summary>
        /// Asks a yes/no question; defaultBtnSelected false makes No the default button.
        /// </summary>
        public static DialogResult ShowMessageYesNo(string message, MessageBoxIcon icon = MessageBoxIcon.Question, bool defaultBtnSelected = true)
        {
            // Unlike the other calls, this one always shows and always asks, even for a message
            // suppressed earlier.
            using (var owner = new Form { TopMost = true })
                return MessageBox.Show(owner, message, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.YesNo, icon,
                    defaultBtnSelected ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
        }
    }
}
