using System.Drawing;

namespace ZenveFen.Revit.MenuBuilder
{
    /// <summary>
    /// A button that runs an external command: the class of that name in the assembly at AssemblyPath.
    /// </summary>
    public class Command : MenuItem
    {
        public Command(string name, string text, string assemblyPath, string className, Image image = null)
        {
            Name = name;
            Text = text;
            AssemblyPath = assemblyPath;
            ClassName = className;
            Image = image;
        }

        public string Name { get; }

        public string Text { get; }

        public string AssemblyPath { get; }

        public string ClassName { get; }

        public Image Image { get; }
    }
}
