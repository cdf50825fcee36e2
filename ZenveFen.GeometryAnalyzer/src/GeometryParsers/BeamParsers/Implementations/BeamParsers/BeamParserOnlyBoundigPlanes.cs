using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers
{
    /// <summary>
    /// Parses a beam's solid into its faces and bounding planes: the end faces across its location
    /// curve become Left (start) and Right (end) (an end cut at an angle: the plane square to the axis
    /// through the outermost point at that end), the faces along it the side planes, Top and
    /// Bottom along the instance's up direction, Front and Back along its facing direction.
    /// </summary>
    public class BeamParserOnlyBoundigPlanes : IBeamParserBase
    {
        private const double Tolerance = 1e-6;

        public IParsedBeam Parse(Element e, Transform transform)
        {
            var instance = e as FamilyInstance;
            var locationCurve = e?.Location as LocationCurve;
            if (instance == null || locationCurve == null)
            {
                return null;
            }
            List<FaceInfo> faces = CollectFaces(e, transform);
            XYZ axis = transform.OfVector(locationCurve.Curve.GetEndPoint(1) - locationCurve.Curve.GetEndPoint(0)).Normalize();
            XYZ up = transform.OfVector(instance.GetTransform().BasisZ);
            XYZ facing = transform.OfVector(instance.GetTransform().BasisY);

            List<FaceInfo> sides = faces.Where(fi => System.Math.Abs(fi.N.DotProduct(axis)) < Tolerance).ToList();
            var bp = new BoundingPlanes
            {
                Left = PlaneOf(faces.FirstOrDefault(fi => fi.N.IsAlmostEqualTo(axis.Negate()))) ?? BoundingPlanesParser.SquareThroughOutermostPoint(faces, axis.Negate()),
                Right = PlaneOf(faces.FirstOrDefault(fi => fi.N.IsAlmostEqualTo(axis))) ?? BoundingPlanesParser.SquareThroughOutermostPoint(faces, axis),
                Top = PlaneOf(sides.OrderByDescending(fi => fi.N.DotProduct(up)).FirstOrDefault()),
                Bottom = PlaneOf(sides.OrderBy(fi => fi.N.DotProduct(up)).FirstOrDefault()),
            };
            List<FaceInfo> across = sides.Where(fi => System.Math.Abs(fi.N.DotProduct(up)) < Tolerance).ToList();
            bp.Front = PlaneOf(across.OrderByDescending(fi => fi.N.DotProduct(facing)).FirstOrDefault());
            bp.Back = PlaneOf(across.OrderBy(fi => fi.N.DotProduct(facing)).FirstOrDefault());
            if (bp.Left == null || bp.Right == null || across.Count < 2 || sides.Count - across.Count < 2)
            {
                return null;
            }
            return new ParsedBeam(e, bp, faces);
        }

        /// <summary>
        /// The planar faces of the element's solids, family geometry placed by the instance, all
        /// placed by the transform, with references.
        /// </summary>
        public static List<FaceInfo> CollectFaces(Element e, Transform transform)
        {
            var solids = new List<Solid>();
            foreach (GeometryObject geometryObject in e.get_Geometry(new Options { ComputeReferences = true }))
            {
                if (geometryObject is Solid solid)
                {
                    solids.Add(solid);
                }
                else if (geometryObject is GeometryInstance geometryInstance)
                {
                    solids.AddRange(geometryInstance.GetInstanceGeometry().OfType<Solid>());
                }
            }
            return solids.SelectMany(s => s.Faces.OfType<PlanarFace>()).Select(f => new FaceInfo(f, transform)).ToList();
        }

        private static Plane PlaneOf(FaceInfo face) =>
            face == null ? null : Plane.CreateByNormalAndOrigin(face.N, face.T.OfPoint(face.F.Origin));
    }
}
