using System;

namespace ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction
{
    /// <summary>
    /// An action that holds its target weakly, so that keeping the action does not keep the
    /// target alive. Once the target is collected, Execute does nothing.
    /// </summary>
    public class WeakAction
    {
        private readonly WeakDelegate _action;

        public WeakAction(Action action)
        {
            _action = new WeakDelegate(action);
        }

        public bool IsAlive => _action.IsAlive;

        public void Execute()
        {
            _action.Invoke();
        }
    }
}
