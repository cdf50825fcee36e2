/*
 * Compares Revit edges by turning each into its curve, cast to a Line, and handing both to a
 * LineOnPlanesEqualityComparer built from the same planes.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class EdgeOnPlanesEqualityComparer : IEqualityComparer<Edge>
    {
        private IEqualityComparer<Autodesk.Revit.DB.Line> _lineOnPlanesEqualityComparer;

        public EdgeOnPlanesEqualityComparer(IEnumerable<Plane> planes)
        {
            Planes = planes;
            _lineOnPlanesEqualityComparer = new LineOnPlanesEqualityComparer(planes);
        }

        public IEnumerable<Plane> Planes { get; private set; }

        public bool Equals(Edge edge1, Edge edge2)
        {
            // Only straight edges are supported: a curved edge casts to null, and the inner
            // comparer then calls GetEndPoint on that null.
            return _lineOnPlanesEqualityComparer.Equals(edge1.AsCurve() as Autodesk.Revit.DB.Line, edge2.AsCurve() as Autodesk.Revit.DB.Line);
        }

        public int GetHashCode(Edge edge)
        {
            return _lineOnPlanesEqualityComparer.GetHashCode(edge.AsCurve() as Autodesk.Revit.DB.Line);
        }
    }
}
