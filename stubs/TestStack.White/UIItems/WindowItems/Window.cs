// Stand-in for TestStack.White.UIItems.WindowItems.Window (TestStack.White), which can't be had here:
// a window of a process, with its title, the modal windows that it owns, and its controls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation;
using TestStack.White.UIItems.Finders;

namespace TestStack.White.UIItems.WindowItems
{
    public class Window : UIItem
    {
        public Window(AutomationElement element) : base(element)
        {
        }

        public string Title => AutomationElement.Current.Name;

        public List<Window> ModalWindows()
        {
            var condition = new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Window);
            return AutomationElement.FindAll(TreeScope.Children, condition)
                .Cast<AutomationElement>()
                .Select(e => new Window(e))
                .ToList();
        }

        /// <summary>The first control that matches, as a T; null when none does.</summary>
        public T Get<T>(SearchCriteria criteria) where T : UIItem
        {
            var found = AutomationElement.FindFirst(TreeScope.Descendants, criteria.Condition);
            return found == null ? null : (T)Activator.CreateInstance(typeof(T), found);
        }
    }
}
