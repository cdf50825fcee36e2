// Stand-in for Prism.Events.PubSubEvent (Prism), which can't be had here: an event without payload;
// Publish calls every subscriber.
using System;

namespace Prism.Events
{
    public class PubSubEvent : EventBase
    {
        public void Subscribe(Action action) => InternalSubscribe(action);

        public void Unsubscribe(Action action) => InternalUnsubscribe(action);

        public void Publish() => InternalPublish();
    }
}
