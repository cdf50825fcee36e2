using System;
using System.Reflection;

namespace ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction
{
    /// <summary>
    /// An action with one argument that holds its target weakly; see WeakAction.
    /// </summary>
    public class WeakAction<T>
    {
        private readonly Action<T> _staticAction;
        private readonly MethodInfo _method;
        private readonly WeakReference _target;

        public WeakAction(Action<T> action)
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

        public void Execute(T parameter)
        {
            if (_staticAction != null)
            {
                _staticAction(parameter);
                return;
            }

            object target = _target?.Target;
            if (target != null)
            {
                _method.Invoke(target, new object[] { parameter });
            }
        }
    }
}
