using System;
using System.Reflection;

namespace ZenveFen.Revit.WPFStyles.EventsHandlers
{
    /// <summary>
    /// Weak event handlers: a subscription that does not keep its subscriber alive.
    /// </summary>
    public static class EventHandlerUtils
    {
        /// <summary>
        /// Wraps an instance handler (sender, args) so that the event source holds its subscriber
        /// only weakly. While the subscriber lives, each call reaches it; the first call after it is
        /// collected calls unregister with the wrapper, which takes the wrapper off the event.
        /// </summary>
        public static TEventHandler MakeWeakSpecial<TEventHandler>(this TEventHandler handler, Action<TEventHandler> unregister)
            where TEventHandler : class
        {
            var original = (Delegate)(object)handler;
            if (original.Target == null)
                return handler;

            var subscriber = new WeakReference(original.Target);
            MethodInfo method = original.Method;
            TEventHandler weakHandler = null;
            Action<object, EventArgs> forward = (sender, e) =>
            {
                var target = subscriber.Target;
                if (target != null)
                    method.Invoke(target, new[] { sender, e });
                else
                    unregister?.Invoke(weakHandler);
            };
            weakHandler = (TEventHandler)(object)Delegate.CreateDelegate(typeof(TEventHandler), forward.Target, forward.Method);
            return weakHandler;
        }
    }
}
