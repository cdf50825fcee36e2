// Stand-in for Prism.Events.PubSubEvent<TPayload> (Prism), which can't be had here: an event with a
// payload; Publish calls every subscriber with it.
using System;

namespace Prism.Events
{
    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action) => InternalSubscribe(action);

        public void Unsubscribe(Action<TPayload> action) => InternalUnsubscribe(action);

        public void Publish(TPayload payload) => InternalPublish(payload);
    }
}
