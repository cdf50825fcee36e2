/*
 * Prism pub-sub event whose payload is a MeasureConfigurationWrapper, published and subscribed
 * through an IEventAggregator.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    public class MeasureConfigurationChangeEvent : PubSubEvent<MeasureConfigurationWrapper>
    {
    }
}
