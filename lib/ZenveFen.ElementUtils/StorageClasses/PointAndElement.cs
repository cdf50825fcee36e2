using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.ElementUtils.StorageClasses
{
    /// <summary>
    /// A point found on an element (where a line meets it), with what else the search learnt
    /// there (a plane, a flag).
    /// </summary>
    public class PointAndElement
    {
        public PointAndElement()
        {
        }

        public PointAndElement(XYZ point, Element element, object additionalData = null)
        {
            Point = point;
            Element = element;
            AdditionalData = additionalData;
        }

        public XYZ Point { get; set; }

        public Element Element { get; set; }

        public object AdditionalData { get; set; }

        /// <summary>
        /// The normal of the face or plane kept in AdditionalData; null for other data.
        /// </summary>
        public XYZ AdditionalDataNormal =>
            (AdditionalData as Plane)?.Normal ?? (AdditionalData as Face)?.ComputeNormal(new UV(0.5, 0.5));

        /// <summary>
        /// Where the line meets the element's faces, each point with its face: of the placed geometry,
        /// or (placed false) of the family's own geometry.
        /// </summary>
        public static void FindIntersectionsMethod(Line line, Element element, ref List<PointAndElement> found, bool placed)
        {
            found = FaceUtils.GetFacesAll(element, new Options { ComputeReferences = true }, placed)
                .SelectMany(face => face.GetIntersections(line).Select(point => new PointAndElement(point, element, face.Face)))
                .ToList();
        }

        /// <summary>
        /// Of the points, the one nearest the given point; null when there are none.
        /// </summary>
        public static PointAndElement GetNearestPoint(XYZ point, List<PointAndElement> points)
        {
            return points.OrderBy(p => p.Point.DistanceTo(point)).FirstOrDefault();
        }
    }
}
