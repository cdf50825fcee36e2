// Stand-in for WindowsInput.KeyboardSimulator (InputSimulator), which can't be had here: presses a key
// (down and up) in the window that has the focus, through Windows Forms' SendKeys.
using System.Windows.Forms;
using WindowsInput.Native;

namespace WindowsInput
{
    public class KeyboardSimulator
    {
        public KeyboardSimulator KeyPress(VirtualKeyCode keyCode)
        {
            SendKeys.SendWait(SendKeysCode(keyCode));
            return this;
        }

        private static string SendKeysCode(VirtualKeyCode keyCode)
        {
            switch (keyCode)
            {
                case VirtualKeyCode.ESCAPE: return "{ESC}";
                default: return "{" + keyCode + "}";
            }
        }
    }
}
