// Stand-in for TestStack.White.UIItems.ListBoxItems.ListItem (TestStack.White), which can't be had
// here: an item of a list or combo box, with its text.
using System.Windows.Automation;

namespace TestStack.White.UIItems.ListBoxItems
{
    public class ListItem : UIItem
    {
        public ListItem(AutomationElement element) : base(element)
        {
        }

        public string Text => AutomationElement.Current.Name;
    }
}
