// Stand-in for TestStack.White.Application (TestStack.White), which can't be had here: a running
// process, whose top-level windows it finds through UI Automation.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Automation;
using TestStack.White.UIItems.WindowItems;

namespace TestStack.White
{
    public class Application
    {
        private readonly int _processId;

        private Application(int processId)
        {
            _processId = processId;
        }

        public static Application Attach(Process process) => new Application(process.Id);

        public List<Window> GetWindows()
        {
            var condition = new PropertyCondition(AutomationElement.ProcessIdProperty, _processId);
            return AutomationElement.RootElement.FindAll(TreeScope.Children, condition)
                .Cast<AutomationElement>()
                .Select(e => new Window(e))
                .ToList();
        }
    }
}
