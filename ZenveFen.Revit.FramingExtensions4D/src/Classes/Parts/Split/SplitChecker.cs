/*
 * Filters and reshapes division curves against pairs of bounding planes. ProcessDivisionCurves
 * keeps the curves whose split lines meet bounds crossed by their original curve, resets them to
 * their original geometry, and adds the curves that have no original curve.
 * LengthenToFirstLastBound stretches curves between a pair of bounds. The first-round filter
 * narrows beams to one bound pair only under horizontal-first priority.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using ZenveFen.WorkshopDrawings.Model;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split
{
    public class SplitChecker
    {
        /// <summary>
        /// For each curve with an original, the bounds hit by that original are collected. Every
        /// curve whose original matches it in either direction is then kept if its split line hits
        /// any of those bounds. If the original hits no bounds, nothing is kept for it. After that,
        /// kept curves get SplitCurve reset to OriginalCurve, curves without an original are
        /// appended, and duplicates are dropped through SplittingCurveComparer.
        /// </summary>
        public List<SplittingCurve> ProcessDivisionCurves(List<SplittingCurve> divisionCurves, List<TwoBoundingPlanes> bounds)
        {
            var newCurves = new List<SplittingCurve>();
            
            foreach (SplittingCurve divisionCurve in divisionCurves)
            {
                var intersectedBounds = GetTotayIntersectedBoundsByOriginalCurve(bounds, divisionCurve);
                
                if (intersectedBounds != null)
                {
                    var sameDirectionCurves = divisionCurves.FindAll(x => 
                        CurveUtils.IsCurvesEqualAnyDirection(x.OriginalCurve, intersectedBounds.OriginalCurve));

                    var curves = sameDirectionCurves
                        .Where(x => intersectedBounds.IntersectedBounds
                            .Any(bound => bound.IsLineIntersectingBoundsOrIsEqualToBounds(x.SplitCurve as Line))).ToList();

                    newCurves.AddRange(curves);
                }
            }
            
            newCurves.ForEach(x => x.SplitCurve = x.OriginalCurve);
            
            newCurves.AddRange(divisionCurves.Where(x => x.OriginalCurve == null));

            newCurves = newCurves.Distinct(new SplittingCurveComparer()).ToList();
            
            
            return newCurves;
        }
        
        /// <summary>
        /// This returns null when the curve has no original or when bound testing throws. The
        /// caller then skips that curve.
        /// </summary>
        IntersectedBoundsWithCurve GetTotayIntersectedBoundsByOriginalCurve(List<TwoBoundingPlanes> bounds, SplittingCurve divisionCurve)
        {
            try
            {
                if (divisionCurve.OriginalCurve != null)
                {
                    var intersectedBounds = bounds.FindAll(x => 
                        x.IsLineIntersectingBoundsOrIsEqualToBounds(divisionCurve.OriginalCurve as Line));

                    return new IntersectedBoundsWithCurve(divisionCurve.OriginalCurve, intersectedBounds);
                }
            }
            catch
            {
            }

            return null;
        }
        
        /// <summary>
        /// Each split curve is replaced by the line between the bounds through its start point. An
        /// exception stops the pass, and curves already replaced keep their new line.
        /// </summary>
        public void LengthenToFirstLastBound(TwoBoundingPlanes bpWidth, List<SplittingCurve> horizontalDivisionCurves)
        {
            try
            {
                horizontalDivisionCurves.ForEach(x =>
                    x.SplitCurve =
                        bpWidth.GetLineBetweenBounds(x.SplitCurve.GetEndPoint(0), false));
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Beams are narrowed to those whose segment line meets the bounds only under
        /// HorizontalFirst priority. Any other priority, or an exception, returns the input list
        /// unchanged.
        /// </summary>
        public List<LineBeamAndSegmentUID> FirstRoundSplitFilterBeamsWithSplitParameter(List<LineBeamAndSegmentUID> beamsWithSplitParameter, TwoBoundingPlanes bp, PartSplitter.SplitPriorityMode splitPriority)
        {
            try
            {
                if (splitPriority == PartSplitter.SplitPriorityMode.HorizontalFirst)
                {
                    var beams = beamsWithSplitParameter.Where(x => bp.IsLineIntersectingBoundsOrIsEqualToBounds(x.SegmentLine));
                    return beams.ToList();
                }
            }
            catch
            {
            }
            
            return beamsWithSplitParameter;
        }
    }
}
