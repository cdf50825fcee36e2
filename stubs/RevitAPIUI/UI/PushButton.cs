// Stand-in for Autodesk.Revit.UI.PushButton (Revit API): a button on a panel that runs an external command.
namespace Autodesk.Revit.UI
{
    public class PushButton : RibbonItem
    {
        internal PushButton(PushButtonData data) : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; }
    }
}
