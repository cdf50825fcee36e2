using WindowsInput;
using WindowsInput.Native;

namespace ZenveFen.Revit.Extentions.Utilities
{
    /// <summary>
    /// Keys sent to the host's window, as the user would press them.
    /// </summary>
    public static class RevitSendKeys
    {
        /// <summary>Presses Escape once (leaves one level of the host's edit or pick mode).</summary>
        public static void PressEscape()
        {
            new InputSimulator().Keyboard.KeyPress(VirtualKeyCode.ESCAPE);
        }
    }
}
