/*
 * Prism event without payload, so handlers learn only that it fired, nothing more.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
	public class SmartDetailsConfigurationGroupChangedEvent : Prism.Events.PubSubEvent
	{ }
}
