/*
 * Turns beam segment lines into splitting curves through an intersector built for a single part,
 * and passes a curve list through a bounds check.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections;
using ZenveFen.WorkshopDrawings.Model;
using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound
{
    public class SplitLinesGenerator
    {
        private PartProfileIntersectorForNRounds _intersector;

        public SplitLinesGenerator(Part part, FrameVectorBase fv)
        {
            _intersector = new PartProfileIntersectorForNRounds(part, fv);
        }

        /// <summary>
        /// Builds one curve per beam from its segment line, with an empty tag, -1 and null as the
        /// other intersector arguments. The try wraps the whole loop, so an exception stops
        /// collection and the curves built before it are returned.
        /// </summary>
        public List<SplittingCurve> GenerateLengthenIfIntersectsOuterProfile(List<LineBeamAndSegmentUID> beamsWithSplitParameter)
        {
            var ret = new List<SplittingCurve>();
            try
            {
                foreach (var beam in beamsWithSplitParameter)
                {
                    ret.Add(_intersector.GetSplitingCurve(beam.SegmentLine, string.Empty, -1, null));
                }
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Returns every input curve in input order: both outcomes of the bounds test add the
        /// curve, so the result always has the same items as the input.
        /// </summary>
        public List<SplittingCurve> Generate(TwoBoundingPlanes bp, List<SplittingCurve> splittingCurvesWithLengthenedIfIntersectsOuterProfile)
        {
            var ret = new List<SplittingCurve>();
            foreach (var split in splittingCurvesWithLengthenedIfIntersectsOuterProfile)
            {
                if (bp.IsLineIntersectingBoundsOrIsEqualToBounds(split.SplitCurve as Line))
                {
                    ret.Add(split);
                }
                else
                {
                    ret.Add(split);
                }
            }

            return ret;
        }
    }
}
