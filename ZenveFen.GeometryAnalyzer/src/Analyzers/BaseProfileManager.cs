using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Reads profiles from faces: the outline is the face's outer loop, the loop that encloses the
    /// largest area; every other loop of the face is an inner loop (an opening).
    /// </summary>
    public class BaseProfileManager
    {
        /// <summary>
        /// Whether the tools may roll a sub-transaction back instead of regenerating the document
        /// when they read a profile; the framing start-up turns it on.
        /// </summary>
        public static bool OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK;

        public static CurveArray CalculateProfileFromFace(PlanarFace face)
        {
            var loops = face.GetEdgesAsCurveLoops();
            var profile = new CurveArray();
            foreach (var curve in GetOuterLoop(loops, face.FaceNormal))
            {
                profile.Append(curve);
            }
            return profile;
        }

        public static List<List<Curve>> CalculateInnerLoopsFromFace(PlanarFace face)
        {
            var loops = face.GetEdgesAsCurveLoops();
            var outerLoop = GetOuterLoop(loops, face.FaceNormal);
            return loops.Where(loop => loop != outerLoop).Select(loop => loop.ToList()).ToList();
        }

        private static CurveLoop GetOuterLoop(IList<CurveLoop> loops, XYZ normal)
        {
            return loops.OrderByDescending(loop => GetLoopArea(loop, normal)).First();
        }

        /// <summary>
        /// Area enclosed by the polygon of the curves' start points, in the plane of the normal.
        /// </summary>
        private static double GetLoopArea(CurveLoop loop, XYZ normal)
        {
            var points = loop.Select(curve => curve.GetEndPoint(0)).ToList();
            double doubleArea = 0;
            for (int i = 0; i < points.Count; i++)
            {
                doubleArea += points[i].CrossProduct(points[(i + 1) % points.Count]).DotProduct(normal);
            }
            return Math.Abs(doubleArea) / 2;
        }

        /// <summary>
        /// The outline of the host in the layer's plane (or its own face): the outer loop of the
        /// host's largest face turned that way. A host with inserts that change its outline has
        /// them removed first, in a sub-transaction that is rolled back. When reading fails, the
        /// face (when found) goes to failAction and the outline is empty.
        /// </summary>
        public static CurveArray CalculateProfile(HostObject host, Predicate<HostObject> hasInserts, Action<GeometryObject> failAction, Plane currentLayerPlane = null)
        {
            PlanarFace face = null;
            try
            {
                if (hasInserts != null && hasInserts(host) && host.Document.IsModifiable)
                {
                    var subTransaction = new SubTransaction(host.Document);
                    subTransaction.Start();
                    try
                    {
                        host.Document.Delete(GetHostObjectInserts(host, true).ToList());
                        host.Document.RegenerateDocument();
                        face = GetProfileFace(host, currentLayerPlane);
                        return OnPlane(CalculateProfileFromFace(face), currentLayerPlane);
                    }
                    finally
                    {
                        subTransaction.RollBack();
                        host.Document.RegenerateDocument();
                    }
                }

                face = GetProfileFace(host, currentLayerPlane);
                return OnPlane(CalculateProfileFromFace(face), currentLayerPlane);
            }
            catch (Exception)
            {
                failAction?.Invoke(face);
            }

            return new CurveArray();
        }

        /// <summary>The outline of the face (its outer loop); empty for a face that is not flat.</summary>
        public static CurveArray CalculateProfile(Face face)
        {
            return face is PlanarFace planarFace ? CalculateProfileFromFace(planarFace) : new CurveArray();
        }

        /// <summary>As CalculateProfile, with the inserts left in, so that those that cut the outline show in it.</summary>
        public static CurveArray CalculateProfileWithOpenings(HostObject host, Plane currentLayerPlane = null)
        {
            return CalculateProfile(host, null, null, currentLayerPlane);
        }

        /// <summary>The ids of the doors, windows and openings that the host holds (with those only shadowed in it).</summary>
        public static IEnumerable<ElementId> GetHostObjectInserts(HostObject host, bool includeShadows)
        {
            return host?.FindInserts(true, includeShadows, true, true) ?? new List<ElementId>();
        }

        /// <summary>The profile's end points that lie highest (each once).</summary>
        public static List<XYZ> GetMaxZProfilePoints(CurveArray profile)
        {
            return GetMaxZProfilePointsFloor(profile, Transform.Identity);
        }

        /// <summary>
        /// The profile's end points that lie highest in the position that the transform takes back
        /// to the model (a floor stood upright as a wall), as they are in that position, each once.
        /// </summary>
        public static List<XYZ> GetMaxZProfilePointsFloor(CurveArray profile, Transform transform)
        {
            var points = new List<XYZ>();
            var toWall = transform.Inverse;
            foreach (Curve curve in profile)
            {
                points.Add(toWall.OfPoint(curve.GetEndPoint(0)));
                points.Add(toWall.OfPoint(curve.GetEndPoint(1)));
            }

            if (points.Count == 0)
            {
                return points;
            }

            double top = points.Max(x => x.Z);
            var highest = new List<XYZ>();
            foreach (var point in points.Where(x => Math.Abs(x.Z - top) < Tolerance))
            {
                if (!highest.Any(x => x.IsAlmostEqualTo(point, Tolerance)))
                {
                    highest.Add(point);
                }
            }

            return highest;
        }

        /// <summary>The point halfway between the two points of the list that lie farthest apart.</summary>
        public static XYZ GetMiddlePoint(List<XYZ> points)
        {
            XYZ first = points[0];
            XYZ second = points[0];
            foreach (var a in points)
            {
                foreach (var b in points)
                {
                    if (a.DistanceTo(b) > first.DistanceTo(second))
                    {
                        first = a;
                        second = b;
                    }
                }
            }

            return (first + second) / 2;
        }

        /// <summary>The profile split into its bottom, sides and top (ZenveFen.Geometry.ProfileCurveModelAnalyzer).</summary>
        public static ProfileCurveModel GetProfileCurveModel(CurveArray profile, XYZ leftToRight, XYZ bottomToTop, bool orderCurvesIntoLoop = false)
        {
            return ProfileCurveModelAnalyzer.GetProfileCurveModel(profile, null, leftToRight, bottomToTop, orderCurvesIntoLoop);
        }

        /// <summary>True when the two curves are the same curve, running the same way.</summary>
        protected static bool IsCurvesEqual(Curve curve1, Curve curve2)
        {
            return curve1.IsCurvesEqual(curve2);
        }

        /// <summary>The height of the curve's middle, between its ends and its midpoint.</summary>
        protected static double AverageZOfCurve(Curve curve)
        {
            return (curve.GetEndPoint(0).Z + curve.GetEndPoint(1).Z + curve.Evaluate(0.5, true).Z) / 3;
        }

        private const double Tolerance = 1e-6;

        /// <summary>
        /// The host's largest flat face turned along the plane's normal (else the host's own, as
        /// FrameVectorBase takes it: a wall's facing, a floor's or roof's top face).
        /// </summary>
        private static PlanarFace GetProfileFace(HostObject host, Plane plane)
        {
            XYZ normal = plane?.Normal ?? new FrameVectorBase(host).Normal;
            return host.get_Geometry(new Options()).OfType<Solid>()
                .SelectMany(x => x.Faces.OfType<PlanarFace>())
                .Where(x => Math.Abs(Math.Abs(x.FaceNormal.DotProduct(normal.Normalize())) - 1) < Tolerance)
                .OrderByDescending(x => x.Area)
                .First();
        }

        /// <summary>The outline moved square onto the plane; as it is without one.</summary>
        private static CurveArray OnPlane(CurveArray outline, Plane plane)
        {
            if (plane == null || outline.Size == 0)
            {
                return outline;
            }

            XYZ normal = plane.Normal.Normalize();
            XYZ anyPoint = outline[0].GetEndPoint(0);
            var move = Transform.CreateTranslation(normal * (plane.Origin - anyPoint).DotProduct(normal));
            var result = new CurveArray();
            foreach (Curve curve in outline)
            {
                result.Append(curve.CreateTransformed(move));
            }

            return result;
        }
    }
}
