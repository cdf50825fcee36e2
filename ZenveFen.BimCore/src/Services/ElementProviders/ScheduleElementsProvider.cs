using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.BimCore.Models.BimElement;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;

namespace ZenveFen.BimCore.Services.ElementProviders
{
    /// <summary>
    /// The elements that a schedule lists, each wrapped with no linked-model instance; none for a
    /// null schedule.
    /// </summary>
    public class ScheduleElementsProvider : IValueProvider<ViewSchedule, IEnumerable<IBimElement>>
    {
        private readonly DocumentContainer _docH;

        public ScheduleElementsProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IEnumerable<IBimElement> Provide(ViewSchedule schedule)
        {
            if (schedule == null)
                return Enumerable.Empty<IBimElement>();
            return CollectorUtils.GetElementsOfView(schedule).Select(e => (IBimElement)new ElementAndDocInstance { E = e }).ToList();
        }
    }
}
