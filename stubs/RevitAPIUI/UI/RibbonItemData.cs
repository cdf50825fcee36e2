// Stand-in for Autodesk.Revit.UI.RibbonItemData (Revit API): what a ribbon item is made from.
namespace Autodesk.Revit.UI
{
    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name)
        {
            Name = name;
        }

        /// <summary>The name that is unique within the panel.</summary>
        public string Name { get; }

        public string ToolTip { get; set; }
    }
}
