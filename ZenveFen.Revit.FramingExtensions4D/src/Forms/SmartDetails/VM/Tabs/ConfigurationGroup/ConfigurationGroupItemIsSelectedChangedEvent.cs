/*
 * Prism event with no payload, published when a group row's IsSelected changes.
 */
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup
{
    public class ConfigurationGroupItemIsSelectedChangedEvent : PubSubEvent
    {
    }
}
