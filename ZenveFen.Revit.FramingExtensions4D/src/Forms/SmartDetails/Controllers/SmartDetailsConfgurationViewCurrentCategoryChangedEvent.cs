/*
 * Payload-free Prism event; subscribers receive only notice that it was published, no data.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
	public class SmartDetailsConfgurationViewCurrentCategoryChangedEvent : Prism.Events.PubSubEvent
	{ }
}
