// Stand-in for TestStack.White.UIItems.Button (TestStack.White), which can't be had here: a button of
// another window, clicked through its UI Automation invoke pattern.
using System.Windows.Automation;

namespace TestStack.White.UIItems
{
    public class Button : UIItem
    {
        public Button(AutomationElement element) : base(element)
        {
        }

        public void Click()
        {
            ((InvokePattern)AutomationElement.GetCurrentPattern(InvokePattern.Pattern)).Invoke();
        }
    }
}
