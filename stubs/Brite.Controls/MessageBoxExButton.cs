// Stand-in for Brite.Controls.MessageBoxExButton (Brite.Controls), which can't be had here: a button
// of a message box; Show returns the Name of the one clicked. In Text, "_" marks the access key.
namespace Brite.Controls
{
    public class MessageBoxExButton
    {
        public MessageBoxExButton(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; }

        public string Text { get; }
    }
}
