// Stand-in for Autodesk.Revit.DB.Opening (Revit API): an opening cut in a host (a wall, floor, roof or shaft opening).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Opening : Element
    {
        /// <summary>The element the opening is cut in.</summary>
        public Element Host { get; set; }

        /// <summary>Stand-in: two opposite corners of a rectangular opening; null for one drawn by curves.</summary>
        public IList<XYZ> BoundaryRect { get; set; }

        /// <summary>Stand-in: the outline of an opening drawn by curves; null for a rectangular one.</summary>
        public CurveArray BoundaryCurves { get; set; }

        public bool IsRectBoundary => BoundaryRect != null && BoundaryRect.Count == 2;
    }
}
