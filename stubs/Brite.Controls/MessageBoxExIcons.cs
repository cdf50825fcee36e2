// Stand-in for Brite.Controls.MessageBoxExIcons (Brite.Controls), which can't be had here: the icon
// that a message box shows.
namespace Brite.Controls
{
    public enum MessageBoxExIcons
    {
        None,
        Information,
        Question,
        Warning
    }
}
