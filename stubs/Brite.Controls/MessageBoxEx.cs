// Stand-in for Brite.Controls.MessageBoxEx (Brite.Controls), which can't be had here: a Windows Forms
// message box with the buttons of a MessageBoxExInfo; returns the Name of the button clicked, or null
// when the box is closed without one.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brite.Controls
{
    public static class MessageBoxEx
    {
        public static string Show(string text, string title, System.Collections.Generic.IList<MessageBoxExButton> buttons, MessageBoxExIcons icon)
        {
            return Show(new MessageBoxExInfo { Text = text, Title = title, Buttons = buttons, Icon = icon });
        }

        public static string Show(MessageBoxExInfo info)
        {
            string clicked = null;
            using (var form = new Form())
            {
                form.Text = info.Title ?? string.Empty;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                form.MinimizeBox = form.MaximizeBox = false;

                var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
                var message = new FlowLayoutPanel { FlowDirection = FlowDirection.LeftToRight, AutoSize = true };
                var icon = IconOf(info.Icon);
                if (icon != null)
                    message.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Size = icon.Size });
                message.Controls.Add(new Label { Text = info.Text ?? string.Empty, AutoSize = true, MaximumSize = new Size(480, 0) });
                layout.Controls.Add(message);

                CheckBox check = null;
                if (info.UseOptionCheck)
                {
                    check = new CheckBox { Text = info.OptionCheckText ?? string.Empty, AutoSize = true, Checked = info.OptionCheckValue ?? false };
                    layout.Controls.Add(check);
                }

                var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.LeftToRight, AutoSize = true };
                foreach (var b in info.Buttons ?? Enumerable.Empty<MessageBoxExButton>())
                {
                    var button = new Button { Text = (b.Text ?? b.Name).Replace("_", "&"), AutoSize = true };
                    var name = b.Name;
                    button.Click += (s, e) => { clicked = name; form.Close(); };
                    buttons.Controls.Add(button);
                }
                layout.Controls.Add(buttons);
                form.Controls.Add(layout);

                form.ShowDialog(info.FormOwner);
                if (check != null) info.OptionCheckValue = check.Checked;
            }
            return clicked;
        }

        private static Icon IconOf(MessageBoxExIcons icon)
        {
            switch (icon)
            {
                case MessageBoxExIcons.Information: return SystemIcons.Information;
                case MessageBoxExIcons.Question: return SystemIcons.Question;
                case MessageBoxExIcons.Warning: return SystemIcons.Warning;
                default: return null;
            }
        }
    }
}
