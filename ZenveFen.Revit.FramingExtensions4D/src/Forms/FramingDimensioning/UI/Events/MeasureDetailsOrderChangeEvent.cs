/*
 * Prism pub-sub event with no payload. Subscribers only learn that it fired.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    using Prism.Events;

    public class MeasureDetailsOrderChangeEvent : PubSubEvent
    {
    }
}
