using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Extensions
{
    /// <summary>
    /// Locations, faces and neighbours of elements.
    /// </summary>
    public static class ElementExtensions
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The curve of an element placed along a curve; null for any other element.
        /// </summary>
        public static Curve GetLocationCurve(this Element element)
        {
            return LocationUtils.GetLocationCurveCurve(element);
        }

        /// <summary>
        /// The middle of the element's location curve, or its location point; null when it has
        /// neither.
        /// </summary>
        public static XYZ GelLocationMiddlePoint(this Element element)
        {
            var curve = LocationUtils.GetLocationCurveCurve(element);
            return curve != null ? curve.GetMiddlePointOfCurve() : LocationUtils.GetLocationPointPoint(element);
        }

        /// <summary>
        /// The faces on the outside of the element as the view shows it, each with its transform and
        /// the element.
        /// </summary>
        public static IList<FaceAndTransfom> OutsideFaces(this Element element, View view)
        {
            return element.OutsideFaces(out _, view);
        }

        /// <summary>
        /// The faces on the outside of the element as the view shows it, each with its transform and
        /// the element; the faces inside it (of its openings) are given apart. A flat face is on the
        /// outside when nothing of the element lies beyond its plane; a curved face always is.
        /// </summary>
        public static IList<FaceAndTransfom> OutsideFaces(this Element element, out IList<FaceAndTransfom> openingFaces, View view)
        {
            var faces = element.GetFacesAll(new Options { ComputeReferences = true, View = view }, false);
            faces.ForEach(f => f.Element = element);
            var corners = faces.SelectMany(f => f.Face.GetPointsOfFaceEadges().Select(p => (f.T ?? Transform.Identity).OfPoint(p))).ToList();

            var outside = new List<FaceAndTransfom>();
            openingFaces = new List<FaceAndTransfom>();
            foreach (var face in faces)
            {
                if (IsOutside(face, corners))
                {
                    outside.Add(face);
                }
                else
                {
                    openingFaces.Add(face);
                }
            }

            return outside;
        }

        /// <summary>
        /// The elements of the element's document whose bounding boxes meet the element's; with
        /// excludeElement, the element itself is left out.
        /// </summary>
        public static List<Element> GetElementsByBoundingBoxXYZ(this Element element, bool excludeElement)
        {
            var box = element.get_BoundingBox(null);
            if (box == null)
            {
                return new List<Element>();
            }

            return new FilteredElementCollector(element.Document)
                .WhereElementIsNotElementType()
                .Where(e => !(excludeElement && e.Id == element.Id))
                .Where(e => Meet(box, e.get_BoundingBox(null)))
                .ToList();
        }

        private static bool IsOutside(FaceAndTransfom face, IEnumerable<XYZ> corners)
        {
            if (!(face.Face is PlanarFace planarFace))
            {
                return true;
            }

            var transform = face.T ?? Transform.Identity;
            var normal = transform.OfVector(planarFace.FaceNormal);
            var level = transform.OfPoint(planarFace.Origin).DotProduct(normal);
            return corners.All(c => c.DotProduct(normal) <= level + Tolerance);
        }

        private static bool Meet(BoundingBoxXYZ box, BoundingBoxXYZ other)
        {
            return other != null && new Outline(box.Min, box.Max).Intersects(new Outline(other.Min, other.Max), Tolerance);
        }
    }
}
