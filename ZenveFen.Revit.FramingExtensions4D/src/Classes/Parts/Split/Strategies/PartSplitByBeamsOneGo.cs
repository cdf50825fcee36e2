/*
 * Builds all the curves used to divide a sheathing part in a single pass. These are horizontal
 * bottom and top lines bounded by the part's joint start and end planes, horizontal opening lines,
 * and vertical start, end and opening-side lines. The supplied opening-profile curves are added
 * too, and, when split-by-parameter priority is enabled, one curve for each flagged frame beam
 * where it crosses the part. GenerateDivisionCurves calls the two overridden generators and joins
 * their output with the rest in a fixed order. Vertical lines go through the base class's
 * AddVerticalDivisionLine into its shared _verticalDivisionCurves list, which is what
 * SplitVertically hands back.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.SmartWalls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.WorkshopDrawings.Model;
using Line = Autodesk.Revit.DB.Line;
using Document = Autodesk.Revit.DB.Document;
using static ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model.SplitVerticallyNearOpeningTypeExtensions;
using Curve = Autodesk.Revit.DB.Curve;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// Strategy whose GenerateDivisionCurves returns every division curve for a part as one list;
    /// the base class supplies the layout, joint info, smart-walls integration and vertical line
    /// store used here.
    /// </summary>
    public class PartSplitByBeamsOneGo : PartDividingAttachToStuds
    {
        private readonly Document _doc;
        private readonly FramingHost _frameHost;
        /// <summary>
        /// Opening-profile curves from the caller, appended as they are after the vertical splits;
        /// the constructor replaces this initial empty list with its argument.
        /// </summary>
        private readonly List<SplittingCurve> _openingProfileSplitCurves = new List<SplittingCurve>();
        public PartSplitByBeamsOneGo(SplitLinesGenerator splitLinesGenerator, FramingHost frameHost, List<SplitByFrame> splitByFrames, PartOrSheathingConfiguration sheathingConfig, PartJoinInfo partJoinInfo, List<SplittingCurve> openingProfileSplitCurves, PartSplitter.SplitPriorityMode splitPriority) : base(splitLinesGenerator, frameHost, splitByFrames, sheathingConfig, partJoinInfo, openingProfileSplitCurves, splitPriority)
        {
            _frameHost = frameHost;
            _doc = frameHost.Document;
            _openingProfileSplitCurves = openingProfileSplitCurves;
        }

        /// <summary>
        /// Result order is horizontal splits, optional joined-opening lines, vertical splits,
        /// opening-profile curves, then beam-intersection curves. Nothing is de-duplicated here;
        /// TwoRoundsByPriority removes duplicates with SplittingCurveComparer before it uses a
        /// list.
        /// </summary>
        public override List<SplittingCurve> GenerateDivisionCurves(Part part)
        {
            // Planes normal to the left-to-right direction, through the PartStartPoint and
            // PartEndPoint of partJoinInfo, so horizontal lines run from one to the other.
            var twoBoundingPlanesXy = new TwoBoundingPlanes
            {
                Plane1 = PlaneUtils.NewPlane(GetLeftToRightDirection(), partJoinInfo.PartStartPoint),
                Plane2 = PlaneUtils.NewPlane(GetLeftToRightDirection(), partJoinInfo.PartEndPoint),
                Plane1IsBottomOfOriginal = true,
                Plane2IsTopOfOriginal = true
            };

            // The short-split output is always empty in this class's override and is not used
            // further.
            var horizontalSplits = GenerateHorizontalSplitLines(part, twoBoundingPlanesXy, out var shortHorizontalSplits);

            var frameDirectionBottomToTop = FrameV.BottomToTop;
            // Lowest and highest points of the part along the frame's bottom-to-top axis; the
            // bounding planes through them clip the vertical lines. FirstOrDefault gives null when
            // GetBoundingPlanes returns no planes.
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(part, frameDirectionBottomToTop, FrameV.Normal,
                frameDirectionBottomToTop, out var startPointOfFrame, out var EndPointOfFrame);
            var bpFrame = PartSplitCalculationUtils.GetBoundingPlanes(startPointOfFrame, EndPointOfFrame, frameDirectionBottomToTop,
                    new List<Curve>())
                .FirstOrDefault();

            var divisionCurves = new List<SplittingCurve>();

            divisionCurves.AddRange(horizontalSplits);

            if (AddJoinedOpeningTopBottomLines)
            {
                divisionCurves.AddRange(CreateJoinedOpeningsHorizontalSplitLines());
            }
            divisionCurves.AddRange(SplitVertically(part, bpFrame));
            divisionCurves.AddRange(_openingProfileSplitCurves);

            // A null smart-walls integration counts as disabled. Each frame contributes the beams
            // from GetAllFrameBeams whose SplitPart parameter is true; each beam is intersected
            // with the part profile, and beams that yield no curve are dropped.
            if (_smartWallsIntegration?.IsGenerateDivisionsBySplitParameterByPriorityEnabled() ?? false)
            {
                var intersector = new PartPofileIntersector(part, _frameHost.Fv);
                var framingParts = _splitByFrames
                    .SelectMany(frame => frame.Frame.GetAllFrameBeams(_doc, true)
                        .Where(b => b.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.SplitPart)));

                var SmartWallsSplits = framingParts.Select(x => intersector.GetSplitingCurve(x)).Where(x => x != null).ToList();
                divisionCurves.AddRange(SmartWallsSplits);

            }

            return divisionCurves;
        }

        /// <summary>
        /// Adds vertical lines bounded by bp through the part's extreme points along the
        /// GetDirection axis: a start line, opening-side lines and an end line, each gated by a
        /// layout flag, then smart-walls curves.
        /// </summary>
        protected override List<SplittingCurve> SplitVertically(Part part, TwoBoundingPlanes bp)
        {
            GetDirection(out var toRight, out var direction);

            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(part, direction, FrameV.Normal, FrameV.BottomToTop,
                out var startPoint, out var endPoint);

            var leftPoint = startPoint;
            var rightPoint = endPoint;

            if (sheathingLayout.SpecialStartEndSplitLines)
            {
                AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(leftPoint)));
            }

            if (sheathingLayout.SplitVerticalyNearOpeningType.IsSplitRequired())
            {
                AddSplitsOnOpeningSide(bp, leftPoint, rightPoint, direction);
            }

            if (sheathingLayout.SpecialStartEndSplitLinesEnd)
            {
                AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(rightPoint)));
            }

            // Smart-walls curves are added here only when the settings do not defer them;
            // TwoRoundsByPriority handles the deferred case after the frame splits. Tag "1" is the
            // tag TwoRoundsByPriority gathers into its vertical priority round.
            if (!_smartWallsIntegration.Settings.SplitBySmartWallsLogicAfterFrameFinishedSplitting)
            {
                var smartCurves = _smartWallsIntegration.SplitBySmartWallsSettingsByPriorityMode(part, startPoint, bp);
                smartCurves.ForEach(splitCurve => splitCurve.Tag = "1");
                smartCurves.ForEach(AddVerticalDivisionLine);

            }

            // Returns the base class's accumulated list itself, not a copy.
            return _verticalDivisionCurves;
        }

        /// <summary>
        /// Joins the bottom and top split-parameter lines with the opening lines from the base
        /// class.
        /// </summary>
        protected override List<SplittingCurve> GenerateHorizontalSplitLines(Part part, TwoBoundingPlanes bpWidth, out List<SplittingCurve> shortHorizontalSplits, bool addHorizontalOpeningSplitLines = true)
        {
            shortHorizontalSplits = new List<SplittingCurve>();
            var divisionCurves =
            GenereateHorizontalSplitLinesBySplitParameter(part, bpWidth, FrameV, sheathingLayout.SpecialStartEndSplitLines, sheathingLayout.SpecialStartEndSplitLinesEnd);
            divisionCurves.AddRange(GenerateHorizontalOpeningSplitLines());

            return divisionCurves;
        }

        /// <summary>
        /// Yields at most two curves, and only when split-by-parameter priority is enabled. One
        /// runs through the part's lowest point and one through its highest along BottomToTop, each
        /// bounded by bp and chosen by the two flags; for example, true and false give only the
        /// bottom line. Any exception stops the work and returns whatever curves were added before
        /// it, possibly none.
        /// </summary>
        private List<SplittingCurve> GenereateHorizontalSplitLinesBySplitParameter(Part part, TwoBoundingPlanes bp, FrameVectorBase frameVectors, bool addFirstSplitLine, bool addLastSplitLine)
        {
            var horizontalDivisionCurves = new List<SplittingCurve>();
            try
            {
                if (_smartWallsIntegration?.IsGenerateDivisionsBySplitParameterByPriorityEnabled() ?? false)
                {

                    var frameDirectionBottomToTop = frameVectors.BottomToTop;
                    var bottomNormal = frameVectors.Normal;
                    ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(part, frameDirectionBottomToTop, bottomNormal,
                        frameDirectionBottomToTop, out var startPointOfFrame, out var EndPointOfFrame);

                    var firstLine = bp.GetLineBetweenBounds(startPointOfFrame);

                    if (addFirstSplitLine)
                    {
                        horizontalDivisionCurves.Add(new SplittingCurve(firstLine, "HoriznotalSplit"));
                    }

                    if (addLastSplitLine)
                    {
                        var lastLine = bp.GetLineBetweenBounds(EndPointOfFrame);
                        horizontalDivisionCurves.Add(new SplittingCurve(lastLine, "HoriznotalSplit"));
                    }

                }
            }
            catch
            {
            }
            return horizontalDivisionCurves;
        }
    }
}
