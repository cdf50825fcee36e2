using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Geometry.DataClasses
{
    /// <summary>
    /// A profile's outline split into its bottom, left side, right side and top curves.
    /// </summary>
    public class ProfileCurveModel
    {
        public List<Curve> BottomCurves { get; set; }

        public List<Curve> LeftSideCurves { get; set; }

        public List<Curve> RightSideCurves { get; set; }

        public List<Curve> TopCurves { get; set; }

        /// <summary>The bottom and top curves as they were before anything cut them.</summary>
        public List<Curve> BottomCurvesUnCut { get; set; }

        public List<Curve> TopCurvesUnCut { get; set; }

        /// <summary>A mark of where the profile came from (the loop it was found in).</summary>
        public string Tag { get; set; }

        /// <summary>A profile with no curves yet.</summary>
        public ProfileCurveModel() : this(new List<Curve>(), new List<Curve>(), new List<Curve>(), new List<Curve>())
        {
        }

        /// <summary>A copy holding lists of its own (the curves are shared), the tag included.</summary>
        public ProfileCurveModel(ProfileCurveModel other)
            : this(other.BottomCurves?.ToList(), other.LeftSideCurves?.ToList(), other.RightSideCurves?.ToList(), other.TopCurves?.ToList())
        {
            BottomCurvesUnCut = other.BottomCurvesUnCut?.ToList();
            TopCurvesUnCut = other.TopCurvesUnCut?.ToList();
            Tag = other.Tag;
        }

        public ProfileCurveModel(List<Curve> bottomCurves, List<Curve> leftSideCurves, List<Curve> rightSideCurves, List<Curve> topCurves)
        {
            BottomCurves = bottomCurves;
            LeftSideCurves = leftSideCurves;
            RightSideCurves = rightSideCurves;
            TopCurves = topCurves;
        }

        /// <summary>The curves of the four sides: bottom, right, top, left.</summary>
        public List<Curve> AllCurves
        {
            get
            {
                var result = new List<Curve>();
                foreach (List<Curve> side in new[] { BottomCurves, RightSideCurves, TopCurves, LeftSideCurves })
                {
                    if (side != null)
                    {
                        result.AddRange(side.Where(x => x != null));
                    }
                }
                return result;
            }
        }

        public int GetTotalCurveCount()
        {
            return AllCurves.Count;
        }

        /// <summary>Moves every curve of the profile (the uncut ones too) by transform.</summary>
        public void ApplyTransform(Transform transform)
        {
            BottomCurves = Transformed(BottomCurves, transform);
            LeftSideCurves = Transformed(LeftSideCurves, transform);
            RightSideCurves = Transformed(RightSideCurves, transform);
            TopCurves = Transformed(TopCurves, transform);
            BottomCurvesUnCut = Transformed(BottomCurvesUnCut, transform);
            TopCurvesUnCut = Transformed(TopCurvesUnCut, transform);
        }

        private static List<Curve> Transformed(List<Curve> curves, Transform transform)
        {
            return curves?.Select(x => x?.CreateTransformed(transform)).ToList();
        }

        /// <summary>
        /// The curves one after another around the outline, as a curve array holds a loop: each
        /// curve starts where the one before it ends (turned round where it ran the other way).
        /// </summary>
        public List<Curve> GetAllCurvesInContiniousManerLikeInCurveArray()
        {
            var left = AllCurves;
            var result = new List<Curve>();
            if (left.Count == 0)
            {
                return result;
            }
            result.Add(left[0]);
            left.RemoveAt(0);
            while (left.Count > 0)
            {
                XYZ end = result[result.Count - 1].GetEndPoint(1);
                int index = -1;
                bool reverse = false;
                double best = double.MaxValue;
                for (int i = 0; i < left.Count; i++)
                {
                    double toStart = left[i].GetEndPoint(0).DistanceTo(end);
                    double toEnd = left[i].GetEndPoint(1).DistanceTo(end);
                    if (toStart < best)
                    {
                        best = toStart;
                        index = i;
                        reverse = false;
                    }
                    if (toEnd < best)
                    {
                        best = toEnd;
                        index = i;
                        reverse = true;
                    }
                }
                Curve next = left[index];
                left.RemoveAt(index);
                result.Add(reverse ? next.CreateReversed() : next);
            }
            return result;
        }

        /// <summary>
        /// The outline as a curve array: its curves one after another around the loop.
        /// </summary>
        public CurveArray ToCurveArray()
        {
            var array = new CurveArray();
            foreach (var curve in GetAllCurvesInContiniousManerLikeInCurveArray())
            {
                array.Append(curve);
            }
            return array;
        }

        /// <summary>
        /// The point where the line through point along bottomToTop meets the top of the profile;
        /// point itself when no top curve lies across it.
        /// </summary>
        public XYZ IntersectWithTop(XYZ point, XYZ bottomToTop)
        {
            if (point == null || bottomToTop == null || TopCurves == null)
            {
                return point;
            }
            Line vertical = Line.CreateUnbound(point, bottomToTop);
            foreach (Curve top in TopCurves.Where(x => x != null))
            {
                IntersectionResultArray results;
                if (top.Intersect(vertical, out results) == SetComparisonResult.Overlap && results != null && results.Size > 0)
                {
                    return results[0].XYZPoint;
                }
            }
            return point;
        }
    }
}
