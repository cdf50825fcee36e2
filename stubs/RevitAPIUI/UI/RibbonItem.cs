// Stand-in for Autodesk.Revit.UI.RibbonItem (Revit API): an item on a ribbon panel.
namespace Autodesk.Revit.UI
{
    public class RibbonItem
    {
        internal RibbonItem(RibbonItemData data)
        {
            Name = data.Name;
            ToolTip = data.ToolTip;
            ItemText = (data as ButtonData)?.Text ?? data.Name;
        }

        public string Name { get; }

        public string ItemText { get; set; }

        public string ToolTip { get; set; }

        public bool Visible { get; set; } = true;
    }
}
