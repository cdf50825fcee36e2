using Prism.Events;

namespace ZenveFen.Common.Events
{
    /// <summary>
    /// Published when the item chosen in a view model changes; the payload is the new item.
    /// </summary>
    public class ItemChangedEvent<T> : PubSubEvent<T>
    {
    }
}
