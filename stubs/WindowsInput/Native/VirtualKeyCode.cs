// Stand-in for WindowsInput.Native.VirtualKeyCode (InputSimulator), which can't be had here: Windows'
// virtual-key codes, with their numbers.
namespace WindowsInput.Native
{
    public enum VirtualKeyCode
    {
        ESCAPE = 0x1B
    }
}
