/*
 * Prism pub-sub event whose payload is a sequence of MeasureRule instances, passed as IEnumerable
 * and not copied.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    using System.Collections.Generic;
    using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
    using Prism.Events;

    public class MeasureRulesOrderChangeEvent : PubSubEvent<IEnumerable<MeasureRule>>
    {
    }
}
