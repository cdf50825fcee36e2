using System;

namespace ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction
{
    /// <summary>
    /// An action with one argument that holds its target weakly; see WeakAction.
    /// </summary>
    public class WeakAction<T>
    {
        private readonly WeakDelegate _action;

        public WeakAction(Action<T> action)
        {
            _action = new WeakDelegate(action);
        }

        public bool IsAlive => _action.IsAlive;

        public void Execute(T parameter)
        {
            _action.Invoke(parameter);
        }
    }
}
