// Stand-in for TestStack.White.UIItems.UIItem (TestStack.White), which can't be had here: a control of
// another window, reached through its UI Automation element.
using System.Windows.Automation;

namespace TestStack.White.UIItems
{
    public class UIItem
    {
        public UIItem(AutomationElement element)
        {
            AutomationElement = element;
        }

        public AutomationElement AutomationElement { get; }
    }
}
