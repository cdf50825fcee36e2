// Stand-in for Autodesk.Revit.UI.PulldownButton (Revit API): a button on a panel whose push buttons
// drop down under it, with separators between groups.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class PulldownButton : RibbonItem
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal PulldownButton(PulldownButtonData data) : base(data)
        {
        }

        /// <summary>As in Revit, the item's name must be unique within the button.</summary>
        public PushButton AddPushButton(PushButtonData buttonData)
        {
            if (_items.Any(i => i != null && i.Name == buttonData.Name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The button has an item named " + buttonData.Name + " already.");
            PushButton button = new PushButton(buttonData);
            _items.Add(button);
            return button;
        }

        public void AddSeparator()
        {
            _items.Add(null);
        }

        /// <summary>The push buttons, without the separators.</summary>
        public IList<PushButton> GetItems() => _items.OfType<PushButton>().ToList();

        /// <summary>Stand-in: the items in order, a separator as null, for the host to show the list.</summary>
        public IList<RibbonItem> GetItemsWithSeparators() => _items.ToList();
    }
}
