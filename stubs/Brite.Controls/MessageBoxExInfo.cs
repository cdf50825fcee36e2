// Stand-in for Brite.Controls.MessageBoxExInfo (Brite.Controls), which can't be had here: what a
// message box shows (title, text, icon, buttons, owner window) and its option check box, whose
// ticked state Show writes back into OptionCheckValue.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brite.Controls
{
    public class MessageBoxExInfo
    {
        public IWin32Window FormOwner { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public MessageBoxExIcons Icon { get; set; }

        public IList<MessageBoxExButton> Buttons { get; set; } = new List<MessageBoxExButton>();

        public bool UseOptionCheck { get; set; }

        public string OptionCheckText { get; set; }

        public bool? OptionCheckValue { get; set; }
    }
}
