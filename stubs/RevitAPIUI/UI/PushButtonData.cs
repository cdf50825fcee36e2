// Stand-in for Autodesk.Revit.UI.PushButtonData (Revit API): a button that runs an external command,
// given by the assembly that holds it and the full name of its class.
namespace Autodesk.Revit.UI
{
    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; set; }
    }
}
