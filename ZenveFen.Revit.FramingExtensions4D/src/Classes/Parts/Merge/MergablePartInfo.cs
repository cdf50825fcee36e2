/*
 * Decides whether two parts, each paired with its profile curves, can be merged, by comparing
 * their boundary curves with a 0.0001 tolerance. CanMergePartOnTop checks whether this part's top
 * edge meets the next part's bottom edge. It also covers a next profile of exactly three curves.
 * CanMergePartOnSide checks whether this part's right edge matches the next part's left edge. Both
 * methods return false instead of throwing when any curve lookup fails.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using Autodesk.Revit.DB;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public class MergablePartInfo
    {
        public MergablePartInfo(Part part, ProfileCurveModel partProfile)
        {
            Part = part;
            PartProfile = partProfile;
        }

        public Part Part { get; set; }

        public ProfileCurveModel PartProfile { get; set; }

        /// <summary>
        ///     Returns true if top curve of this instance belongs to profile of next instance
        /// </summary>
        /// <param name="next"></param>
        /// <returns></returns>
        internal bool CanMergePartOnTop(MergablePartInfo next)
        {
            // The catch swallows any exception, for example an index into an empty curve list, so
            // the caller only ever sees false.
            try
            {
                // simple top with bottom
                if (PartProfile.TopCurves.Count == 1 && next.PartProfile.BottomCurves.Count == 1)
                {
                    // Curves match regardless of direction, so a top edge drawn opposite to the
                    // next part's bottom edge still counts. If both counts are one but the curves
                    // differ, the method returns false without trying the other branch.
                    if (CurveUtils.IsCurvesEqualAnyDirection(PartProfile.TopCurves[0], next.PartProfile.BottomCurves[0], 0.0001))
                    {
                        return true;
                    }
                }
                else
                {
                    // next can be slanted
                    // case for slanted part
                    if (next.PartProfile.BottomCurves.Count == 1
                        && next.PartProfile.GetTotalCurveCount() == 3
                        && PartProfile.TopCurves.Any(x => CurveUtils.IsCurvesEqualAnyDirection(x,
                            next.PartProfile.BottomCurves[0], 0.0001)))
                    {
                        // top curves can be slanted as well
                        foreach (var topCurve in next.PartProfile.TopCurves)
                        {
                            // Each top curve of the next profile is extended to an unbounded line
                            // and tested against this part's left and right side curves. A top
                            // edge that stops short of a side curve can still match if its
                            // extension reaches that curve.
                            var isCurvesIntersecting = PartProfile.LeftSideCurves.Any(
                                x => IntersectionUtils.IsCurvesIntersectingInAnyWay(x,
                                    LineUtils.MakeLineUnbound(topCurve as Line)))
                                                       || PartProfile.RightSideCurves.Any(
                                                           x => IntersectionUtils.IsCurvesIntersectingInAnyWay(x,
                                                               LineUtils.MakeLineUnbound(topCurve as Line)));

                            // One intersecting top curve is enough to allow the merge.
                            if (isCurvesIntersecting)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        internal bool CanMergePartOnSide(MergablePartInfo next)
        {
            try
            {
                // Exactly one curve is required on each facing side, so a profile whose right or
                // left side is split into several curves never merges sideways.
                if (PartProfile.RightSideCurves.Count == 1
                    && next.PartProfile.LeftSideCurves.Count == 1
                    && CurveUtils.IsCurvesEqualAnyDirection(PartProfile.RightSideCurves[0], next.PartProfile.LeftSideCurves[0], 0.0001))
                {
                    return true;
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }
    }
}
