/*
 * Compares lines by projecting both onto one fixed plane and asking LinePathEqualityComparer
 * whether the projections share a path. Equals and GetHashCode project the same way, so the two
 * stay consistent.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.Extensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class LineOnPlanePathEqualityComparer : IEqualityComparer<Autodesk.Revit.DB.Line>
    {
        private IEqualityComparer<Autodesk.Revit.DB.Line> _linePathEqualityComparer;

        public LineOnPlanePathEqualityComparer(Plane plane)
        {
            // Plane is set only here, so hashes of stored lines stay stable for the comparer's
            // lifetime.
            Plane = plane;
            _linePathEqualityComparer = new LinePathEqualityComparer();
        }

        public Plane Plane { get; private set; }

        public bool Equals(Autodesk.Revit.DB.Line x, Autodesk.Revit.DB.Line y)
        {
            return _linePathEqualityComparer.Equals(Plane.Project(x), Plane.Project(y));
        }

        /// <summary>
        /// The hash uses the line projected onto the plane, consistent with Equals.
        /// </summary>
        public int GetHashCode(Autodesk.Revit.DB.Line obj)
        {
            return _linePathEqualityComparer.GetHashCode(Plane.Project(obj));
        }
    }
}
