// Stand-in for Autodesk.Revit.DB.WallSweep (Revit API): a sweep or reveal run along walls.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class WallSweep : Element
    {
        /// <summary>The walls that the sweep runs along.</summary>
        public List<ElementId> HostIds { get; set; } = new List<ElementId>();

        public IList<ElementId> GetHostIds() => new List<ElementId>(HostIds);
    }
}
