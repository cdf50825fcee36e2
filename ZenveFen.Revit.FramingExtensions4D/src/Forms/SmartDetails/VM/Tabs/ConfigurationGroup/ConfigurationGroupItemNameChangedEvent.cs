/*
 * Prism event with no payload, published when a wrapped group item's Name changes.
 */
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup
{
    public class ConfigurationGroupItemNameChangedEvent : PubSubEvent
    {
    }
}
