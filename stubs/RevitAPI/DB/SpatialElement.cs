// Stand-in for Autodesk.Revit.DB.SpatialElement (Revit API): a room, space or area bounded by the
// segments that the host gives it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class SpatialElement : Element
    {
        /// <summary>Stand-in: the boundary loops, the outer one first, as the host set them.</summary>
        public List<List<BoundarySegment>> Boundary { get; } = new List<List<BoundarySegment>>();

        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options) =>
            Boundary.Select(loop => (IList<BoundarySegment>)loop.ToList()).ToList();
    }
}
