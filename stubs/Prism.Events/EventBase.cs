// Stand-in for Prism.Events.EventBase (Prism), which can't be had here: the subscribers of one event,
// called in the order they subscribed.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public abstract class EventBase
    {
        private readonly List<Delegate> _subscriptions = new List<Delegate>();

        protected void InternalSubscribe(Delegate action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            lock (_subscriptions) _subscriptions.Add(action);
        }

        protected void InternalUnsubscribe(Delegate action)
        {
            lock (_subscriptions) _subscriptions.Remove(action);
        }

        protected void InternalPublish(params object[] arguments)
        {
            Delegate[] current;
            lock (_subscriptions) current = _subscriptions.ToArray();
            foreach (var action in current)
                action.DynamicInvoke(arguments);
        }
    }
}
