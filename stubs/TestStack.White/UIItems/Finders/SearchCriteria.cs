// Stand-in for TestStack.White.UIItems.Finders.SearchCriteria (TestStack.White), which can't be had
// here: the condition that finds a control among a window's descendants.
using System.Windows.Automation;

namespace TestStack.White.UIItems.Finders
{
    public class SearchCriteria
    {
        private SearchCriteria(Condition condition)
        {
            Condition = condition;
        }

        public Condition Condition { get; }

        public static SearchCriteria ByAutomationId(string id) =>
            new SearchCriteria(new PropertyCondition(AutomationElement.AutomationIdProperty, id));
    }
}
