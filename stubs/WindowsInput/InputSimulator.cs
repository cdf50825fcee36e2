// Stand-in for WindowsInput.InputSimulator (InputSimulator), which can't be had here: the entry point
// to simulated input; its Keyboard sends keys to the window that has the focus.
namespace WindowsInput
{
    public class InputSimulator
    {
        public KeyboardSimulator Keyboard { get; } = new KeyboardSimulator();
    }
}
