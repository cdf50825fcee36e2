// Stand-in for Autodesk.Revit.UI.RibbonPanel (Revit API): a panel of a ribbon tab and the items on it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal RibbonPanel(string tabName, string name)
        {
            TabName = tabName;
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>Stand-in: the tab the panel stands on.</summary>
        public string TabName { get; }

        public string Title { get => Name; set => Name = value; }

        /// <summary>Adds a push or pull-down button; as in Revit the item's name must be unique within the panel.</summary>
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            if (_items.Any(i => i.Name == itemData.Name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The panel has an item named " + itemData.Name + " already.");
            RibbonItem item;
            if (itemData is PushButtonData pushButtonData)
                item = new PushButton(pushButtonData);
            else if (itemData is PulldownButtonData pulldownButtonData)
                item = new PulldownButton(pulldownButtonData);
            else
                throw new System.NotSupportedException("The stand-in adds push and pull-down buttons only.");
            _items.Add(item);
            return item;
        }

        public IList<RibbonItem> GetItems() => _items.ToList();
    }
}
