// Stand-in for TestStack.White.UIItems.ListBoxItems.ComboBox (TestStack.White), which can't be had
// here: a combo box of another window; its items are read after expanding it, and SetValue selects
// the item with that text.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation;

namespace TestStack.White.UIItems.ListBoxItems
{
    public class ComboBox : UIItem
    {
        public ComboBox(AutomationElement element) : base(element)
        {
        }

        public List<ListItem> Items
        {
            get
            {
                if (AutomationElement.TryGetCurrentPattern(ExpandCollapsePattern.Pattern, out var expand))
                    ((ExpandCollapsePattern)expand).Expand();
                var condition = new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.ListItem);
                return AutomationElement.FindAll(TreeScope.Descendants, condition)
                    .Cast<AutomationElement>()
                    .Select(e => new ListItem(e))
                    .ToList();
            }
        }

        public void SetValue(string text)
        {
            var item = Items.FirstOrDefault(i => i.Text == text);
            if (item != null)
                ((SelectionItemPattern)item.AutomationElement.GetCurrentPattern(SelectionItemPattern.Pattern)).Select();
        }
    }
}
