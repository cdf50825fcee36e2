using System;
using System.Reflection;

namespace ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction
{
    /// <summary>
    /// An action that holds its target weakly, so that keeping the action does not keep the
    /// target alive. Once the target is collected, Execute does nothing. An action without a
    /// target (a static method) is held as it is.
    /// </summary>
    public class WeakAction
    {
        private readonly Action _staticAction;
        private readonly MethodInfo _method;
        private readonly WeakReference _target;

        public WeakAction(Action action)
        {
            if (action.Target == null)
            {
                _staticAction = action;
            }
            else
            {
                _method = action.Method;
                _target = new WeakReference(action.Target);
            }
        }

        public bool IsAlive => _staticAction != null || (_target != null && _target.IsAlive);

        public void Execute()
        {
            if (_staticAction != null)
            {
                _staticAction();
                return;
            }

            object target = _target?.Target;
            if (target != null)
            {
                _method.Invoke(target, null);
            }
        }
    }
}
