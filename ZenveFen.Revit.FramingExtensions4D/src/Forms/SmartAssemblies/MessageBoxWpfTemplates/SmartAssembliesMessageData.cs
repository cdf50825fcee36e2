using System.Linq;
using System.Windows.Media;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates
{
    /// <summary>
    /// What a message box shows: up to five texts (Zero the message itself, the others the values
    /// of a report), the kind of message (Tag: "Normal" or the report's name) and the colour of
    /// its text. Without a template of its own the box shows it as its texts, one to a line.
    /// </summary>
    public class SmartAssembliesMessageData
    {
        public string Zero { get; set; }

        public string One { get; set; }

        public string Two { get; set; }

        public string Three { get; set; }

        public string Four { get; set; }

        public string Tag { get; set; }

        public Brush TextColor { get; set; } = Brushes.Black;

        public override string ToString()
        {
            return string.Join("\n", new[] { Zero, One, Two, Three, Four }.Where(t => !string.IsNullOrEmpty(t)));
        }
    }
}
