/*
 * Create picks, by the kind of plate, the pair of tool settings that limits plates to sloped or to
 * horizontal segments, and IsSegmentAllowed tests a plate's curve against that pair by comparing
 * the curve's direction with the frame's left-to-right.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Definition
{
    /// <summary>
    /// Where the tool settings let plates of a kind (top or bottom plates, top covers, bottom pads)
    /// stand: only on sloped segments, only on horizontal ones, or on both.
    /// </summary>
    public class HorizontalVerticalPlateLimits
    {
        private readonly bool _onlyOnSloped;
        private readonly bool _onlyOnHorizontal;
        private readonly XYZ _leftToRight;

        private HorizontalVerticalPlateLimits(bool onlyOnSloped, bool onlyOnHorizontal, XYZ leftToRight)
        {
            _onlyOnSloped = onlyOnSloped;
            _onlyOnHorizontal = onlyOnHorizontal;
            _leftToRight = leftToRight;
        }

        /// <summary>
        /// The frame, its common wall info and its tool settings must all be present, because they
        /// are read without null checks.
        /// </summary>
        public static HorizontalVerticalPlateLimits Create(TotalFrame frame, StudType studType)
        {
            var settings = frame.CommonWallFrameInfo.ToolsSettings;
            var leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            switch (studType)
            {
                case StudType.TopStud:
                    return new HorizontalVerticalPlateLimits(settings.TopPlateAllowOnlyOnSloped, settings.TopPlateAllowOnlyOnHorizontal, leftToRight);
                case StudType.BottomStud:
                    return new HorizontalVerticalPlateLimits(settings.BottomPlateAllowOnlyOnSloped, settings.BottomPlateAllowOnlyOnHorizontal, leftToRight);
                case StudType.TopCover:
                    return new HorizontalVerticalPlateLimits(settings.TopCoverAllowOnlySloped, settings.TopCoverAllowOnlyOnHorizontal, leftToRight);
                case StudType.BottomPad:
                    return new HorizontalVerticalPlateLimits(settings.BottomPadAllowOnlyOnSloped, settings.BottomPadAllowOnlyOnHorizontal, leftToRight);
                // Other stud types get no limit, so every curve is allowed for them.
                default:
                    return new HorizontalVerticalPlateLimits(false, false, leftToRight);
            }
        }

        /// <summary>Whether a plate may be laid along the curve: horizontal curves run along the frame's left-to-right.</summary>
        public bool IsSegmentAllowed(FramingBeam beam, Curve insertCurve)
        {
            if (insertCurve == null)
            {
                return true;
            }

            // Any curve that is not horizontal counts as sloped, including one that runs straight
            // up the frame.
            var isHorizontal = insertCurve.GetVectorOfCurve().IsVectorsEqualAnySide(_leftToRight);
            // With both flags set, no curve passes: a horizontal curve fails the first test and
            // any other fails the second. With neither flag set, every curve passes.
            return !(_onlyOnSloped && isHorizontal) && !(_onlyOnHorizontal && !isHorizontal);
        }
    }
}
