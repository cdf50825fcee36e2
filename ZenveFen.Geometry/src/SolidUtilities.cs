using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Solids made from profiles: a closed outline of curves swept along a direction.
    /// </summary>
    public static class SolidUtilities
    {
        /// <summary>The faces of the solid.</summary>
        public static List<Face> GetSolidFaces(this Solid solid) => solid.Faces.Cast<Face>().ToList();

        /// <summary>
        /// The closed outline (its curves joined into a loop first) swept from its plane by the depth
        /// along the direction; null when there is no outline.
        /// </summary>
        public static Solid GetInflatedSolid(this List<Curve> curves, XYZ extrusionDir, double depth)
        {
            if (curves == null || curves.Count == 0)
            {
                return null;
            }
            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(new DataClasses.ProfileCurveModel(curves, null, null, null).GetAllCurvesInContiniousManerLikeInCurveArray()) }, extrusionDir, depth);
        }

        /// <summary>
        /// A cylinder of the radius and height standing on the axis (Z when none is given), its base
        /// circle centred on the point moved offset along the axis and turned by the angle about it;
        /// with draw, its base circle is drawn too.
        /// </summary>
        public static Solid CreateCylinder(Document doc, XYZ center, double radius, double angle, double height, XYZ axis, bool draw, double offset)
        {
            XYZ up = (axis ?? XYZ.BasisZ).Normalize();
            Plane basePlane = Plane.CreateByNormalAndOrigin(up, center + up * offset);
            var circle = new List<Curve>
            {
                Arc.Create(basePlane.Origin, radius, angle, angle + System.Math.PI, basePlane.XVec, basePlane.YVec),
                Arc.Create(basePlane.Origin, radius, angle + System.Math.PI, angle + 2 * System.Math.PI, basePlane.XVec, basePlane.YVec)
            };
            if (draw)
            {
                circle.ForEach(x => DrawUtils.DrawCurve(doc, x));
            }
            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(circle) }, up, height);
        }

        /// <summary>The solids of the element's geometry that have a volume, placed in the project.</summary>
        public static List<Solid> GetSolids(this Element element)
        {
            var solids = new List<Solid>();
            var geometry = element?.get_Geometry(new Options());
            if (geometry == null)
            {
                return solids;
            }
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Solid solid)
                {
                    solids.Add(solid);
                }
                else if (geometryObject is GeometryInstance instance)
                {
                    solids.AddRange(instance.GetInstanceGeometry().OfType<Solid>());
                }
            }
            return solids.Where(s => s.Volume > 0).ToList();
        }

        /// <summary>The element's solids that have a volume (see GetSolids), moved by the transform.</summary>
        public static List<Solid> GetVisibleSolids(this Element element, Transform transform)
        {
            return element.GetSolids().Select(s => transform == null || transform.IsIdentity ? s : SolidUtils.CreateTransformed(s, transform)).ToList();
        }

        /// <summary>The pieces of each run of curves that lie inside the solid; the runs left with none drop out.</summary>
        public static List<List<Curve>> TrimCurvesBySolid(this Solid solid, List<List<Curve>> runs)
        {
            return runs.Select(solid.TrimCurvesBySolid).Where(r => r.Count > 0).ToList();
        }

        /// <summary>The pieces of the curves that lie inside the solid.</summary>
        public static List<Curve> TrimCurvesBySolid(this Solid solid, List<Curve> curves)
        {
            var options = new SolidCurveIntersectionOptions { ResultType = SolidCurveIntersectionMode.CurveSegmentsInside };
            var inside = new List<Curve>();
            foreach (var curve in curves.Where(c => c != null))
            {
                var intersection = solid.IntersectWithCurve(curve, options);
                for (int i = 0; i < intersection.SegmentCount; i++)
                {
                    inside.Add(intersection.GetCurveSegment(i));
                }
            }
            return inside;
        }

        /// <summary>
        /// The closed outline swept by the depth to both sides of its plane along the direction (a
        /// solid twice the depth thick, the outline in its middle); null when there is no outline.
        /// </summary>
        public static Solid GetInflatedSolidBothSidesOfExtrusionDir(this List<Curve> curves, XYZ extrusionDir, double depth = 1.0)
        {
            if (curves == null || curves.Count == 0)
            {
                return null;
            }
            var back = Transform.CreateTranslation(extrusionDir.Normalize().Negate() * depth);
            return curves.Select(c => c.CreateTransformed(back)).ToList().GetInflatedSolid(extrusionDir, 2 * depth);
        }
    }
}
