using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// The contour of a panel in the plane P, read along the vectors PV from the front faces of its
    /// parts: its outline split by the sides of its bounding box (the curves on each side, and the
    /// notches that leave the sides, each given to the side it lies nearest), the loops inside it
    /// (the round ones, drillings made of arcs, apart) and its corner points.
    /// </summary>
    public class ContourAnalyzerByVectors
    {
        private const double Tolerance = 1e-4;

        private List<FaceInfo> _faces = new List<FaceInfo>();
        private List<Curve> _curves = new List<Curve>();

        public Document Doc { get; set; }

        public Plane P { get; set; }

        public PositionVectors PV { get; set; }

        public ProfileByVectors ProfileByV { get; set; }

        /// <summary>The part that the analysed parts were divided from.</summary>
        public Part ParentPart { get; set; }

        public BoundingPlanes BP => ProfileByV?.BP;

        public BoundaryPoints CornerPoints { get; private set; }

        public List<Curve> BottomSide { get; set; } = new List<Curve>();

        public List<Curve> TopSide { get; set; } = new List<Curve>();

        public List<Curve> LeftSide { get; set; } = new List<Curve>();

        public List<Curve> RightSide { get; set; } = new List<Curve>();

        /// <summary>The curves of each side that lie on the side's bounding plane (its notches left out).</summary>
        public List<Curve> BottomSideWithoutInnerCotourLoops => OnPlane(BottomSide, BP?.Bottom);

        public List<Curve> TopSideWithoutInnerCotourLoops => OnPlane(TopSide, BP?.Top);

        public List<Curve> LeftSideWithoutInnerCotourLoops => OnPlane(LeftSide, BP?.Left);

        public List<Curve> RightSideWithoutInnerCotourLoops => OnPlane(RightSide, BP?.Right);

        /// <summary>The notches of the outline: its runs of curves that lie on no side of its box.</summary>
        public List<List<Curve>> InnerContourCurves { get; set; } = new List<List<Curve>>();

        /// <summary>The closed loops inside the outline, but the round ones.</summary>
        public List<List<Curve>> InnerLoops { get; set; } = new List<List<Curve>>();

        /// <summary>The closed loops inside the outline made of arcs only (drillings).</summary>
        public List<List<Curve>> RoundLoops { get; set; } = new List<List<Curve>>();

        /// <summary>Curves cut as well, that the outline and the loops don't hold.</summary>
        public List<Curve> AdditionalCurves { get; set; } = new List<Curve>();

        /// <summary>The curves of the outline: those of its four sides, each once.</summary>
        public List<Curve> AllProfileContourCurves => BottomSide.Concat(TopSide).Concat(LeftSide).Concat(RightSide).Distinct().ToList();

        /// <summary>The outline's curves and those of the loops inside it.</summary>
        public List<Curve> AllProfileCurves => AllProfileContourCurves.Concat(InnerLoops.SelectMany(l => l)).Concat(RoundLoops.SelectMany(l => l)).ToList();

        /// <summary>One analyzer for the front face (towards the plane's normal) of each part that has one.</summary>
        public static List<ContourAnalyzerByVectors> CreateContourAnalyzer(Document doc, Plane plane, XYZ leftToRight, XYZ bottomToTop, List<Part> parts)
        {
            return FrontFaces(plane, parts).Select(f => Create(doc, plane, new List<FaceInfo> { f }, leftToRight, bottomToTop)).ToList();
        }

        /// <summary>The analyzer of one face.</summary>
        public static ContourAnalyzerByVectors CreateContourAnalyzer(Document doc, Plane plane, FaceInfo face, XYZ leftToRight, XYZ bottomToTop)
        {
            return Create(doc, plane, new List<FaceInfo> { face }, leftToRight, bottomToTop);
        }

        /// <summary>
        /// One analyzer for each group of the parts' front faces that meet edge to edge; with
        /// allInOne, one for all the faces.
        /// </summary>
        public static List<ContourAnalyzerByVectors> CreateContourAnalyzerByConnectedFaces(Document doc, Plane plane, XYZ leftToRight, XYZ bottomToTop,
            List<Part> parts, bool allInOne)
        {
            var left = FrontFaces(plane, parts);
            var groups = new List<List<FaceInfo>>();
            if (allInOne)
            {
                groups.Add(left);
                left = new List<FaceInfo>();
            }
            while (left.Count > 0)
            {
                var group = new List<FaceInfo> { left[0] };
                left.RemoveAt(0);
                for (int i = 0; i < group.Count; i++)
                {
                    var joined = left.Where(f => ShareAnEdge(group[i], f)).ToList();
                    group.AddRange(joined);
                    left.RemoveAll(joined.Contains);
                }
                groups.Add(group);
            }
            return groups.Where(g => g.Count > 0).Select(g => Create(doc, plane, g, leftToRight, bottomToTop)).ToList();
        }

        /// <summary>Reads the outline from the faces and splits it along the vectors.</summary>
        public void CalculateProfileFromParts()
        {
            CalculateProfileFromPartsByCurves();
            CalculateProfileByVectors();
        }

        /// <summary>Gathers the edges of the faces, which CalculateProfileByVectors chains into loops.</summary>
        public void CalculateProfileFromPartsByCurves()
        {
            _curves = _faces.SelectMany(f => f.EdgesAllAsCurves).ToList();
        }

        /// <summary>
        /// Chains the gathered curves (those shorter than the tolerance left out; with
        /// projectOnPlane moved square onto P first) into the profile, bounds it (by bp when given)
        /// and splits its outline and loops.
        /// </summary>
        public void CalculateProfileByVectors(BoundingPlanes bp = null, bool projectOnPlane = false, double tolerance = Tolerance)
        {
            ProfileByV = ProfileByVectorsAnalyzer.GetProfileByVectors(_curves.Where(c => c.Length > tolerance).ToList(), P, PV, projectOnPlane);
            if (ProfileByV == null)
            {
                return;
            }
            if (bp != null)
            {
                ProfileByV.BP = bp;
            }
            foreach (var list in new[] { BottomSide, TopSide, LeftSide, RightSide })
            {
                list.Clear();
            }
            InnerContourCurves = new List<List<Curve>>();
            InnerLoops = new List<List<Curve>>();
            RoundLoops = new List<List<Curve>>();
            SplitOutline(ProfileByV.ContourLoop);
            ProfileByV.InnerContourCurves = InnerContourCurves;
            foreach (var loop in ProfileByV.InnerClosedLoops)
            {
                (loop.All(c => c is Arc) ? RoundLoops : InnerLoops).Add(loop);
            }
            CornerPoints = new BoundaryPoints { BLP = BP.BLP, TLP = BP.TLP, TRP = BP.TRP, BRP = BP.BRP };
        }

        private void SplitOutline(List<Curve> loop)
        {
            var sides = new[] { (BP.Bottom, BottomSide), (BP.Top, TopSide), (BP.Left, LeftSide), (BP.Right, RightSide) };
            // The runs start after a curve on a side, so a notch is never split where the loop closes.
            int start = loop.FindIndex(c => sides.Any(s => IsOn(c, s.Item1)));
            var run = new List<Curve>();
            for (int i = 0; i < loop.Count; i++)
            {
                Curve curve = loop[(start < 0 ? 0 : start + i) % loop.Count];
                var side = sides.FirstOrDefault(s => IsOn(curve, s.Item1));
                if (side.Item2 != null)
                {
                    AddRun(run, sides);
                    run = new List<Curve>();
                    side.Item2.Add(curve);
                }
                else
                {
                    run.Add(curve);
                }
            }
            AddRun(run, sides);
        }

        private void AddRun(List<Curve> run, (Plane, List<Curve>)[] sides)
        {
            if (run.Count == 0)
            {
                return;
            }
            InnerContourCurves.Add(run);
            XYZ middle = run[run.Count / 2].Evaluate(0.5, true);
            sides.OrderBy(s => System.Math.Abs(PointUtils.GetDistanceToPlaneWithSign(s.Item1, middle))).First().Item2.AddRange(run);
        }

        private static List<Curve> OnPlane(List<Curve> curves, Plane plane) =>
            plane == null ? curves : curves.Where(c => IsOn(c, plane)).ToList();

        private static bool IsOn(Curve curve, Plane plane) =>
            plane != null && new[] { curve.GetEndPoint(0), curve.GetEndPoint(1), curve.Evaluate(0.5, true) }
                .All(p => p.IsPointOnPlane(plane, Tolerance));

        private static ContourAnalyzerByVectors Create(Document doc, Plane plane, List<FaceInfo> faces, XYZ leftToRight, XYZ bottomToTop)
        {
            return new ContourAnalyzerByVectors
            {
                Doc = doc,
                P = plane,
                PV = new PositionVectors
                {
                    Left = leftToRight.Negate(), Right = leftToRight,
                    Bottom = bottomToTop.Negate(), Top = bottomToTop,
                    Back = plane.Normal.Negate(), Front = plane.Normal
                },
                ParentPart = (faces.FirstOrDefault()?.E as Part)?.GetPartsMostParentPart(),
                _faces = faces
            };
        }

        private static List<FaceInfo> FrontFaces(Plane plane, List<Part> parts)
        {
            return (parts ?? new List<Part>()).Select(part => new { part, face = part.GetPartFrontFace(plane.Normal) })
                .Where(x => x.face != null)
                .Select(x => new FaceInfo(x.face, Transform.Identity) { E = x.part, N = plane.Normal })
                .ToList();
        }

        private static bool ShareAnEdge(FaceInfo a, FaceInfo b)
        {
            var edgesOfB = b.EdgesAllAsCurves;
            return a.EdgesAllAsCurves.Any(ea => edgesOfB.Any(eb => ea.IsCurvesEqualAnyDirection(eb, 1e-9)));
        }
    }
}
