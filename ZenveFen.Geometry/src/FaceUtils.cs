using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Faces of elements and their points.
    /// </summary>
    public static class FaceUtils
    {
        /// <summary>
        /// The corners of the face: the start of each edge of its loops.
        /// </summary>
        public static List<XYZ> GetPointsOfFaceEadges(this Face face)
        {
            var points = new List<XYZ>();
            foreach (EdgeArray loop in face.EdgeLoops)
            {
                foreach (Edge edge in loop) points.Add(edge.AsCurve().GetEndPoint(0));
            }
            return points;
        }

        /// <summary>
        /// The faces of all solids of the element's geometry. With placed set, the solids of a
        /// family's geometry instance are taken as placed in the project (identity transform);
        /// without it, in the family's coordinates with the instance's transform.
        /// </summary>
        public static List<FaceAndTransfom> GetFacesAll(this Element element, Options options, bool placed)
        {
            var faces = new List<FaceAndTransfom>();
            AddFaces(element.get_Geometry(options), Transform.Identity, placed, faces);
            return faces;
        }

        /// <summary>
        /// The faces of the solids of the element's geometry, read with the options given; the faces
        /// of a family's geometry instance in the family's coordinates, with the instance's transform
        /// (identity for an element without an instance).
        /// </summary>
        public static List<Face> GetFacesAll(this Element element, out Transform transform, bool computeReferences = true, bool includeNonVisibleObjects = false)
        {
            transform = Transform.Identity;
            var options = new Options { ComputeReferences = computeReferences, IncludeNonVisibleObjects = includeNonVisibleObjects };
            var faces = new List<Face>();
            GeometryElement geometry = element.get_Geometry(options);
            if (geometry == null)
            {
                return faces;
            }
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Solid solid)
                {
                    faces.AddRange(solid.Faces.Cast<Face>());
                }
                else if (geometryObject is GeometryInstance instance)
                {
                    transform = instance.Transform;
                    faces.AddRange(instance.GetSymbolGeometry().OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>()));
                }
            }
            return faces;
        }

        private static void AddFaces(GeometryElement geometry, Transform transform, bool placed, List<FaceAndTransfom> faces)
        {
            if (geometry == null)
            {
                return;
            }
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Solid solid)
                {
                    faces.AddRange(solid.Faces.Cast<Face>().Select(face => new FaceAndTransfom(face, transform)));
                }
                else if (geometryObject is GeometryInstance instance)
                {
                    if (placed)
                    {
                        AddFaces(instance.GetInstanceGeometry(), transform, true, faces);
                    }
                    else
                    {
                        AddFaces(instance.GetSymbolGeometry(), transform.Multiply(instance.Transform), false, faces);
                    }
                }
            }
        }

        /// <summary>
        /// The edges of all loops of the face.
        /// </summary>
        public static List<Edge> GetEdges(this Face face)
        {
            var edges = new List<Edge>();
            foreach (EdgeArray loop in face.EdgeLoops)
            {
                edges.AddRange(loop.Cast<Edge>());
            }
            return edges;
        }

        /// <summary>
        /// The faces of the element's solids as the view shows them, with references; a family's in
        /// its own coordinates with the instance's transform.
        /// </summary>
        public static List<FaceAndTransfom> GetFacesAll(this Element element, View view)
        {
            return GetFacesAll(element, new Options { ComputeReferences = true, View = view }, false);
        }

        /// <summary>The faces of the element's solids, with references, as GetFacesAll with its transform left out.</summary>
        public static List<Face> GetFacesAll(this Element element)
        {
            return GetFacesAll(element, out _);
        }

        /// <summary>The planar faces whose outward normal, carried by their transform, points along the direction.</summary>
        public static List<FaceAndTransfom> FindPlannarFacesByDirection(XYZ direction, List<FaceAndTransfom> faces)
        {
            return faces.Where(x => x.Face is PlanarFace planar &&
                                    (x.T ?? Transform.Identity).OfVector(planar.FaceNormal).IsAlmostEqualTo(direction.Normalize())).ToList();
        }

        /// <summary>The middle of the face (see GetMiddlePointOfFace), placed by the transform when one is given.</summary>
        public static XYZ GetFaceCenter(this Face face, Transform transform = null)
        {
            XYZ center = GetMiddlePointOfFace(face);
            return transform == null ? center : transform.OfPoint(center);
        }

        /// <summary>True when the curve lies on the face: its ends and its middle.</summary>
        public static bool IsOnFace(this Face face, Curve curve)
        {
            return new[] { curve.GetEndPoint(0), curve.Evaluate(0.5, true), curve.GetEndPoint(1) }
                .All(p => PointUtils.IsPointOnFace(face, p, 1e-6));
        }

        /// <summary>
        /// True when enough of the curve lies on the face: at least 9 of 11 points evenly along it.
        /// </summary>
        public static bool IsOnFaceByNumberOfPoints(this Face face, Curve curve)
        {
            return face != null && curve != null &&
                   Enumerable.Range(0, 11).Count(i => PointUtils.IsPointOnFace(face, curve.Evaluate(i / 10.0, true), 1e-6)) >= 9;
        }

        /// <summary>True when the point lies on the face within the tolerance.</summary>
        public static bool IsOnFace(this Face face, XYZ point, double tolerance)
        {
            return PointUtils.IsPointOnFace(face, point, tolerance);
        }

        /// <summary>
        /// The largest of the element's planar faces (as placed) whose outward normal points along
        /// the direction; null when none does.
        /// </summary>
        public static FaceAndTransfom GetBiggestFaceAndTransformByDirection(this Element element, XYZ direction)
        {
            return FindPlannarFacesByDirection(direction, element.GetFacesAll(new Options(), true))
                .OrderByDescending(x => x.Face.Area).FirstOrDefault();
        }

        /// <summary>
        /// The element's planar faces (as placed) that point along the direction and lie in the
        /// plane of the largest of them.
        /// </summary>
        public static List<FaceAndTransfom> GetFacesOnBiggestFacePlaneAndTransformByDirection(this Element element, XYZ direction)
        {
            var faces = FindPlannarFacesByDirection(direction, element.GetFacesAll(new Options(), true));
            var biggest = faces.OrderByDescending(x => x.Face.Area).FirstOrDefault();
            if (biggest == null)
            {
                return new List<FaceAndTransfom>();
            }
            var plane = biggest.GetPlane();
            return faces.Where(x => x.GetOrigin().IsPointOnPlane(plane, 1e-6)).ToList();
        }

        /// <summary>
        /// The planar faces whose normal, carried by the transform (none: as they are), points along
        /// the direction or against it.
        /// </summary>
        public static List<Face> FindFacesByDirectionAndNegate(XYZ direction, Transform transform, List<Face> faces)
        {
            XYZ normalized = direction.Normalize();
            return faces.Where(x => x is PlanarFace planar &&
                                    (transform ?? Transform.Identity).OfVector(planar.FaceNormal).Normalize() is XYZ n &&
                                    (n.IsAlmostEqualTo(normalized) || n.IsAlmostEqualTo(normalized.Negate()))).ToList();
        }

        /// <summary>The middle of the face: the mean of its corners.</summary>
        public static XYZ GetMiddlePointOfFace(Face face)
        {
            List<XYZ> corners = GetPointsOfFaceEadges(face);
            return corners.Aggregate(XYZ.Zero, (sum, p) => sum + p) / corners.Count;
        }

        /// <summary>
        /// The direction the family instance faces.
        /// </summary>
        public static XYZ GetFacingOrientation(this FamilyInstance instance)
        {
            return instance.FacingOrientation;
        }

        /// <summary>
        /// The face that the reference points at, with the transform of its element when the element
        /// is an instance (whose faces are given in its type's coordinates); null when it points at
        /// no face.
        /// </summary>
        public static FaceAndTransfom GetFaceFromReference(this Reference reference, Document document)
        {
            Element element = reference == null ? null : document?.GetElement(reference);
            if (!(element?.GetGeometryObjectFromReference(reference) is Face face))
            {
                return null;
            }
            return new FaceAndTransfom(face, (element as Instance)?.GetTransform()) { Element = element };
        }

        /// <summary>The face's normal: a planar face's own, else the normal at the middle of its parameters.</summary>
        public static XYZ GetNormal(this Face face)
        {
            return (face as PlanarFace)?.FaceNormal ?? face.ComputeNormal(new UV(0.5, 0.5));
        }

        /// <summary>The face's outward normal where the point projects onto it; at its middle when it does not.</summary>
        public static XYZ GetNormal(this Face face, XYZ point)
        {
            UV uv = point == null ? null : face.Project(point)?.UVPoint;
            return uv == null ? GetNormal(face) : face.ComputeNormal(uv);
        }

        /// <summary>The curves of the edges of the loop, in its order.</summary>
        public static List<Curve> GetEdgesAsCurves(this EdgeArray edges)
        {
            return edges.Cast<Edge>().Select(e => e.AsCurve()).ToList();
        }

        /// <summary>The loop whose edges are longest together: the outer loop of a face.</summary>
        public static EdgeArray GetLongestEdgeLoop(this EdgeArrayArray loops)
        {
            return loops.Cast<EdgeArray>().OrderByDescending(l => l.Cast<Edge>().Sum(e => e.ApproximateLength)).FirstOrDefault();
        }

        /// <summary>The loops but the outer one: the loops of the face's openings.</summary>
        public static List<EdgeArray> GetInnerEdgeLoops(this EdgeArrayArray loops)
        {
            var outer = loops.GetLongestEdgeLoop();
            return loops.Cast<EdgeArray>().Where(l => l != outer).ToList();
        }

        /// <summary>The curves of the edges of all the face's loops.</summary>
        public static List<Curve> GetEdgesAsCurves(this Face face)
        {
            return face.EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.GetEdgesAsCurves()).ToList();
        }

        /// <summary>The normal of the face as its transform places it.</summary>
        public static XYZ GetNormal(this FaceAndTransfom face)
        {
            XYZ normal = face.Face.GetNormal();
            return face.T == null ? normal : face.T.OfVector(normal);
        }

        /// <summary>The origin of a planar face, in the coordinates of the geometry it belongs to; null for other faces.</summary>
        public static XYZ GetNotTransformedOrigin(Face face)
        {
            return (face as PlanarFace)?.Origin;
        }

        /// <summary>
        /// The faces of the element with their transforms, as GetFacesAll gives them with references.
        /// </summary>
        public static List<FaceAndTransfom> GetFacesAndTransformAll(this Element element, bool placed)
        {
            return GetFacesAll(element, new Options { ComputeReferences = true }, placed);
        }

        public static List<FaceAndTransfom> GetFacesAndTransformAll(this IEnumerable<Element> elements)
        {
            return elements.SelectMany(e => GetFacesAndTransformAll(e, true)).ToList();
        }

        /// <summary>
        /// The faces that the point (in model space) lies on.
        /// </summary>
        public static List<FaceAndTransfom> GetFacesOnPoint(this List<FaceAndTransfom> faces, XYZ point)
        {
            return faces.Where(f => PointUtils.IsPointOnFace(f.Face, f.T == null ? point : f.T.Inverse.OfPoint(point), 1e-6)).ToList();
        }

        /// <summary>
        /// Where the line (in model space) meets the face, in model space.
        /// </summary>
        public static List<XYZ> GetIntersections(this FaceAndTransfom face, Line line)
        {
            Transform t = face.T ?? Transform.Identity;
            return IntersectionUtils.GetIntersections(LineInFaceSpace(face, line), face.Face).Select(t.OfPoint).ToList();
        }

        /// <summary>
        /// How the line (in model space) meets the face.
        /// </summary>
        public static SetComparisonResult Intersect(this FaceAndTransfom face, Line line)
        {
            return face.Face.Intersect(LineInFaceSpace(face, line));
        }

        private static Line LineInFaceSpace(FaceAndTransfom face, Line line)
        {
            if (face.T == null)
            {
                return line;
            }

            Transform inverse = face.T.Inverse;
            return line.IsBound
                ? Line.CreateBound(inverse.OfPoint(line.GetEndPoint(0)), inverse.OfPoint(line.GetEndPoint(1)))
                : Line.CreateUnbound(inverse.OfPoint(line.Origin), inverse.OfVector(line.Direction));
        }

        public static XYZ GetFaceCenter(this Face face)
        {
            return GetMiddlePointOfFace(face);
        }

        public static List<XYZ> GetPointsOfFaceEadges(this IEnumerable<Face> faces)
        {
            return faces.SelectMany(GetPointsOfFaceEadges).ToList();
        }
    }
}
