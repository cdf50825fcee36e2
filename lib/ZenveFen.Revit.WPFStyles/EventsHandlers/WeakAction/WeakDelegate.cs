using System;
using System.Reflection;

namespace ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction
{
    /// <summary>
    /// A delegate whose target is held weakly: once the target is collected, Invoke does nothing.
    /// A delegate without a target (a static method) is held as it is.
    /// </summary>
    internal class WeakDelegate
    {
        private readonly Delegate _staticDelegate;
        private readonly MethodInfo _method;
        private readonly WeakReference _target;

        public WeakDelegate(Delegate action)
        {
            if (action.Target == null)
            {
                _staticDelegate = action;
            }
            else
            {
                _method = action.Method;
                _target = new WeakReference(action.Target);
            }
        }

        public bool IsAlive => _staticDelegate != null || _target.IsAlive;

        public void Invoke(params object[] arguments)
        {
            if (_staticDelegate != null)
            {
                _staticDelegate.DynamicInvoke(arguments);
                return;
            }

            object target = _target.Target;
            if (target != null)
            {
                _method.Invoke(target, arguments);
            }
        }
    }
}
