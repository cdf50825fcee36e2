/*
 * Takes one horizontal frame segment and writes its values as parameters on one placed nogging
 * instance, and writes a row tag on that nogging's FramingBeam wrapper. The public method runs
 * once per nogging, after the element exists. It never moves or creates geometry. An optional
 * split piece decides, end by end, whether cut and slope values are written. Side flags come from
 * the caller, or else from testing the insert curve's two end points against the frame host side
 * boxes.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Writes on a nogging's element what its piece of the frame says: the cut of its ends (the
    /// angles of the top and bottom edges and the cut height), the slope of the members it runs
    /// between, whether it follows the frame's slope, its row, and the frame side it stands at.
    /// The ends of a split piece that the split made are cut square and left alone here.
    /// </summary>
    public class NoggingParametersUpdater
    {
        private readonly WallFramingManager _frameManager;
        /// <summary>
        /// Only RotateBySlope is read from it. A null NoggingInfo makes the rotated-by-slope flag
        /// default to true.
        /// </summary>
        private readonly NoggingInfo _noggingInfo;
        private readonly FamilySymbol _verticalSymbol;
        private readonly bool _isCutOpenings;
        private readonly List<OrientedBoundingBoxFromElements> _protectionBoxes;

        public NoggingParametersUpdater(WallFramingManager frameManager, NoggingInfo noggingInfo, FamilySymbol verticalSymbol, bool isCutOpenings,
            List<OrientedBoundingBoxFromElements> protectionBoxes)
        {
            _frameManager = frameManager;
            _noggingInfo = noggingInfo;
            _verticalSymbol = verticalSymbol;
            _isCutOpenings = isCutOpenings;
            _protectionBoxes = protectionBoxes;
        }

        public void UpdateSetParametersValues(CustomJoinItemAnalyzed item, ArrayNoggings currentArray, FamilyInstance instance,
            FramingBeam framingBeam, List<OrientedXYZBox> frameHostSideBoxes, HorizontalFrameSegment segment, bool copySlope,
            bool setLeftRightParameters, bool isLeft, bool isRight, Curve insertCurve, int currentArrayMaxPlacedRowNumber,
            FramingBeam splitPiece = null)
        {
            // Nothing is written when either is null, because the instance is the target and the
            // segment is the source of every value.
            if (instance == null || segment == null)
            {
                return;
            }
            // An end is written when there is no split piece, or when the split piece has no split
            // info at that end. For example, a piece split only at its end gives startIsCut true
            // and endIsCut false, so only the start angles, start height and start rim slope are
            // set.
            bool startIsCut = splitPiece == null || !splitPiece.HasStartSplitInfo();
            bool endIsCut = splitPiece == null || !splitPiece.HasEndSplitInfo();
            if (startIsCut)
            {
                FramingParameterUtils.SetParameterValue(instance, GLOBAL_PARAMETERS.NOGGING_CUT_START_TOP, segment.StartAngleTop);
                FramingParameterUtils.SetParameterValue(instance, GLOBAL_PARAMETERS.NOGGING_CUT_START_BOT, segment.StartAngleBottom);
                FramingParameterUtils.SetParameterValue(instance, GLOBAL_PARAMETERS.NOGGING_CUT_START_HEIGHT, segment.CutStartHeight);
            }
            if (endIsCut)
            {
                FramingParameterUtils.SetParameterValue(instance, GLOBAL_PARAMETERS.NOGGING_CUT_END_TOP, segment.EndAngleTop);
                FramingParameterUtils.SetParameterValue(instance, GLOBAL_PARAMETERS.NOGGING_CUT_END_BOT, segment.EndAngleBottom);
                FramingParameterUtils.SetParameterValue(instance, GLOBAL_PARAMETERS.NOGGING_CUT_END_HEIGHT, segment.cutEndHeight);
            }
            // Rim slopes follow the same per-end rule, and are written only when the caller asks
            // for copying.
            if (copySlope)
            {
                if (startIsCut)
                {
                    FramingParameterUtils.SetParameterValue(instance, GLOBAL_PARAMETERS.START_RIM_SLOPE, segment.StartRimAngleWithGround);
                }
                if (endIsCut)
                {
                    FramingParameterUtils.SetParameterValue(instance, GLOBAL_PARAMETERS.END_RIM_SLOPE, segment.EndRimAngleWithGround);
                }
            }
            FramingParameterUtils.SetParameterValue(instance, GLOBAL_PARAMETERS.ROTATED_BY_SLOPE, _noggingInfo?.RotateBySlope ?? true);
            if (framingBeam != null)
            {
                // RowNumber is zero-based here, so RowNumber 0 gives the tag Row1. The tag goes on
                // the wrapper, not on an element parameter.
                framingBeam.Tag = "Row" + (segment.RowNumber + 1);
            }
            if (setLeftRightParameters)
            {
                // A flag from the caller wins. Otherwise left needs the curve's start (end 0) to
                // lie in any side box, and right needs its end (end 1) to. Both can be true when
                // each end sits in a box.
                bool left = isLeft || IsInSideBox(insertCurve, frameHostSideBoxes, 0);
                bool right = isRight || IsInSideBox(insertCurve, frameHostSideBoxes, 1);
                FramingParameterUtils.SetParameterValue(instance, GLOBAL_PARAMETERS.LEFT_SIDE, left);
                FramingParameterUtils.SetParameterValue(instance, GLOBAL_PARAMETERS.RIGHT_SIDE, right);
            }
        }

        /// <summary>Whether the end of the nogging (0 start, 1 end) lies in one of the wall end boxes.</summary>
        private static bool IsInSideBox(Curve insertCurve, List<OrientedXYZBox> boxes, int end)
        {
            if (insertCurve == null || boxes == null)
            {
                return false;
            }
            XYZ point = insertCurve.GetEndPoint(end);
            // Each box becomes an Outline with P1 as its minimum corner and P4 as its maximum, and
            // the point is tested with a 0.01 tolerance. Null boxes are skipped, and an empty list
            // gives false.
            return boxes.Any(x => x != null && new Outline(x.P1, x.P4).Contains(point, 0.01));
        }
    }
}
