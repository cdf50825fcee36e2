/*
 * Prism pub-sub event whose payload is the MeasureRuleWrapper that it concerns, raised through an
 * IEventAggregator.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    public class MeasureRuleChangeEvent : PubSubEvent<MeasureRuleWrapper>
    {
    }
}
