/*
 * Compares lines after pushing both endpoints through a sequence of planes, then hands the rebuilt
 * lines to IgnoreDirectionLineEqualityComparer. Equals and GetHashCode share GetProjectedLine, so
 * equal lines hash alike as long as Planes is unchanged.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class LineOnPlanesEqualityComparer : IEqualityComparer<Autodesk.Revit.DB.Line>
    {
        private IEqualityComparer<Autodesk.Revit.DB.Line> _ignoreDirectionLineEqualityComparer;

        public LineOnPlanesEqualityComparer(IEnumerable<Plane> planes)
        {
            _ignoreDirectionLineEqualityComparer = new IgnoreDirectionLineEqualityComparer();
            Planes = planes;
        }

        /// <summary>
        /// Planes has a public setter; changing it after lines are stored in a hash set or
        /// dictionary changes their hashes.
        /// </summary>
        public IEnumerable<Plane> Planes { get; set; }

        public bool Equals(Autodesk.Revit.DB.Line line1, Autodesk.Revit.DB.Line line2)
        {
            Autodesk.Revit.DB.Line lineProjectFrom1 = GetProjectedLine(line1);
            Autodesk.Revit.DB.Line lineProjectFrom2 = GetProjectedLine(line2);

            return _ignoreDirectionLineEqualityComparer.Equals(lineProjectFrom1, lineProjectFrom2);
        }

        public int GetHashCode(Autodesk.Revit.DB.Line line)
        {
            return _ignoreDirectionLineEqualityComparer.GetHashCode(GetProjectedLine(line));
        }

        private Autodesk.Revit.DB.Line GetProjectedLine(Autodesk.Revit.DB.Line line)
        {
            XYZ pointFrom = line.GetEndPoint(0), pointTo = line.GetEndPoint(1);

            // Each plane projects the point the previous plane produced, and an empty sequence
            // simply rebuilds the original line.
            foreach (Plane plane in Planes)
            {
                pointFrom = ProjectionUtils.PointProjectionOnPlane(plane, pointFrom);
                pointTo = ProjectionUtils.PointProjectionOnPlane(plane, pointTo);
            }

            // If the projected endpoints end up closer than Revit's short-curve tolerance,
            // CreateBound throws.
            return Autodesk.Revit.DB.Line.CreateBound(pointFrom, pointTo);
        }
    }
}
