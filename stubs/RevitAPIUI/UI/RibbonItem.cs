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

        /// <summary>Stand-in: the help that SetContextualHelp gave the item.</summary>
        public ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp)
        {
            ContextualHelp = contextualHelp;
        }
    }
}
