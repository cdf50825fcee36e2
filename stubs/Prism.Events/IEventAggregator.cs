// Stand-in for Prism.Events.IEventAggregator (Prism), which can't be had here: hands out one event
// object of each event type, through which publishers reach the subscribers.
namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
