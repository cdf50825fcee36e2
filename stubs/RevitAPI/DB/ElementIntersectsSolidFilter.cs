// Stand-in for Autodesk.Revit.DB.ElementIntersectsSolidFilter (Revit API): passes elements whose solid
// geometry meets the solid: an edge of one crosses a face of the other, or one holds a corner of the other.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementIntersectsSolidFilter : ElementFilter
    {
        private readonly Solid _solid;

        public ElementIntersectsSolidFilter(Solid solid)
        {
            _solid = solid;
        }

        public ElementIntersectsSolidFilter(Solid solid, bool inverted) : this(solid)
        {
            Inverted = inverted;
        }

        internal override bool Passes(Element element) => SolidsOf(element).Any(s => Intersect(s, _solid));

        /// <summary>Stand-in: the solids of the element's geometry, in project coordinates.</summary>
        internal static IEnumerable<Solid> SolidsOf(Element element)
        {
            GeometryElement geometry = element.get_Geometry(new Options());
            if (geometry == null) yield break;
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Solid solid) yield return solid;
                else if (geometryObject is GeometryInstance instance)
                    foreach (Solid instanceSolid in instance.GetInstanceGeometry().OfType<Solid>()) yield return instanceSolid;
            }
        }

        /// <summary>Stand-in: whether the two closed solids share some volume or touch.</summary>
        internal static bool Intersect(Solid solid1, Solid solid2)
        {
            if (EdgesOf(solid1).Any(edge => FacesOf(solid2).Any(face => face.Intersect(edge) == SetComparisonResult.Overlap))) return true;
            if (EdgesOf(solid2).Any(edge => FacesOf(solid1).Any(face => face.Intersect(edge) == SetComparisonResult.Overlap))) return true;
            // No edge crosses a face: the solids are apart, or one lies wholly inside the other.
            return Contains(solid1, CornersOf(solid2).FirstOrDefault()) || Contains(solid2, CornersOf(solid1).FirstOrDefault());
        }

        private static IEnumerable<Face> FacesOf(Solid solid) => solid.Faces.Cast<Face>();

        private static IEnumerable<Line> EdgesOf(Solid solid) =>
            FacesOf(solid).SelectMany(f => f.EdgeLoops.Cast<EdgeArray>()).SelectMany(loop => loop.Cast<Edge>())
                .Select(e => e.AsCurve() as Line).Where(l => l != null);

        private static IEnumerable<XYZ> CornersOf(Solid solid) => EdgesOf(solid).Select(l => l.GetEndPoint(0));

        /// <summary>A point lies inside when a ray from it crosses the faces an odd number of times.</summary>
        internal static bool Contains(Solid solid, XYZ point)
        {
            if (point == null) return false;
            // A direction unlikely to run along an edge or face.
            Line ray = Line.CreateBound(point, point + new XYZ(0.5772, 0.6180, 0.5319).Normalize() * 1.0e6);
            int crossings = FacesOf(solid).Count(face => face.Intersect(ray) == SetComparisonResult.Overlap);
            return crossings % 2 == 1;
        }
    }
}
