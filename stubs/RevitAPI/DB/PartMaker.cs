// Stand-in for Autodesk.Revit.DB.PartMaker (Revit API): the element that makes parts from an element (a
// host's layers) or divides parts along sketch curves.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class PartMaker : Element
    {
        private readonly List<ElementId> _sourceIds;

        internal PartMaker(IEnumerable<ElementId> sourceIds, PartMakerMethodToDivideVolumes divideMethod)
        {
            _sourceIds = sourceIds.ToList();
            DivideMethod = divideMethod;
        }

        /// <summary>Stand-in: how the maker divides, null for a maker that made parts from an element.</summary>
        internal PartMakerMethodToDivideVolumes DivideMethod { get; }

        public ICollection<LinkElementId> GetSourceElementIds() => _sourceIds.Select(id => new LinkElementId(id)).ToList();

        /// <summary>Stand-in: whether the maker works on the element of the id.</summary>
        internal bool HasSource(ElementId id) => _sourceIds.Contains(id);
    }
}
