using System;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// What the top and bottom plate updaters share: which profile segments carry plates, the
    /// wall side lengthening of a plate's line, and the data of the pieces that a split plate is
    /// made of.
    /// </summary>
    public static class FullTopBottomProfileUpdaterBase
    {
        /// <summary>A plate of a split segment records the joining beam whether or not the pieces touch it.</summary>
        public static bool IsNewWayOfDetectingLengthenParametersForSplitted = true;

        private const double Tolerance = 1e-6;

        /// <summary>The shortest curve the host makes (1/256 ft).</summary>
        private const double ShortCurveTolerance = 1.0 / 256.0;

        /// <summary>
        /// A segment carries plates when it has a line of some length; a step of the profile that
        /// runs straight up the frame carries none where corner ridges frame it.
        /// </summary>
        public static bool TopProfileIsValid(ProfileSegment segment, XYZ bottomToTop, bool isCornerRidges)
        {
            Curve curve = segment?.ProfileCurve?.GetCurve();
            if (curve == null || curve.Length < ShortCurveTolerance)
            {
                return false;
            }
            if (isCornerRidges && bottomToTop != null && segment.IsParallel(bottomToTop))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stretches (or trims) the curve in place to the planes that other elements set at the
        /// segment's ends (the wall sides, an opening's cut); skipStart and skipEnd leave that end
        /// as it is. The curve is returned for convenience.
        /// </summary>
        public static Curve AddWallSideOffsetsIfNeeded(ProfileSegment segment, Curve curve, XYZ leftToRight, bool skipStart, bool skipEnd)
        {
            Line line = curve as Line;
            if (segment == null || line == null || !line.IsBound || leftToRight == null)
            {
                return curve;
            }
            bool startIsLeft = line.Direction.DotProduct(leftToRight) >= 0;
            EndLengthen atStart = startIsLeft ? segment.LeftLengthen : segment.RightLengthen;
            EndLengthen atEnd = startIsLeft ? segment.RightLengthen : segment.LeftLengthen;
            double start = line.GetEndParameter(0);
            double end = line.GetEndParameter(1);
            if (!skipStart && TryParameterOnPlane(line, atStart, out double p0))
            {
                start = p0;
            }
            if (!skipEnd && TryParameterOnPlane(line, atEnd, out double p1))
            {
                end = p1;
            }
            if (end - start > Tolerance)
            {
                line.MakeBound(start, end);
            }
            return curve;
        }

        private static bool TryParameterOnPlane(Line line, EndLengthen lengthen, out double parameter)
        {
            parameter = 0;
            if (lengthen?.Plane == null || lengthen.LengthenType != EndLengthenType.ExternallyLengthenedByOtherElements)
            {
                return false;
            }
            double denominator = line.Direction.DotProduct(lengthen.Plane.Normal);
            if (Math.Abs(denominator) < Tolerance)
            {
                return false;
            }
            double t = (lengthen.Plane.Origin - line.Origin).DotProduct(lengthen.Plane.Normal) / denominator;
            parameter = t;
            return true;
        }

        /// <summary>
        /// Whether the piece's element is locked (its position is then left alone). With
        /// storePosition the piece keeps the line of splitSegment as its own location, so that a
        /// later update places it by that line; locatedByCenterLine says whether the piece stands by a
        /// line that this call did not give it (its callers then leave its build in place as it is): one
        /// placed here takes its item's, as a whole plate does.
        /// </summary>
        public static bool InitSplitBeamGetIsLockedPosition(FramingBeam splitBeam, FamilyInstance beam, ProfileSegment splitSegment,
            bool storePosition, out bool locatedByCenterLine)
        {
            if (storePosition && splitBeam != null && splitSegment?.ProfileCurve?.GetCurve() != null)
            {
                splitBeam.LocationCurve = new SerializableCurve();
                splitBeam.LocationCurve.SetCurve(splitSegment.ProfileCurve.GetCurve());
            }
            locatedByCenterLine = !storePosition && splitBeam?.LocationCurve?.GetCurve() != null;
            return beam != null && BeamCreator.IsBeamLocked(beam);
        }

        /// <summary>
        /// A segment for one piece of a split plate: the whole segment's data on the piece's line.
        /// Ends made by a split are cut square (no slope, no flange, no join), the ends that the
        /// piece shares with the whole plate keep theirs.
        /// </summary>
        public static ProfileSegment GetSplitSegmentParameters(Curve unSplitInsertCurve, Curve splitInsertCurve, FramingBeam splitBeam,
            ProfileSegment unSplitSegment, double slope, Func<ProfileSegment, ProfileSegment> adjust)
        {
            var piece = (ProfileSegment)Activator.CreateInstance(unSplitSegment.GetType());
            piece.UpdateInfo(unSplitSegment, true);
            piece.ProfileCurve = new ProfileCurve(splitInsertCurve);
            piece.Length = splitInsertCurve.Length;
            piece.Pitch = slope;
            bool startIsSplit = splitBeam?.HasStartSplitInfo() == true ||
                                !splitInsertCurve.GetEndPoint(0).IsAlmostEqualTo(unSplitInsertCurve.GetEndPoint(0));
            bool endIsSplit = splitBeam?.HasEndSplitInfo() == true ||
                              !splitInsertCurve.GetEndPoint(1).IsAlmostEqualTo(unSplitInsertCurve.GetEndPoint(1));
            if (startIsSplit)
            {
                piece.SlopeP0 = 0;
                piece.SlopeP0onZPlane = 0;
                piece.StartFlange = ProfileSegment.NO_FLANGE;
                piece.IsTConnectionStart = false;
                piece.JoinsToOnStart = null;
                piece.LeftLengthen = null;
            }
            if (endIsSplit)
            {
                piece.SlopeP1 = 0;
                piece.SlopeP1onZPlane = 0;
                piece.EndFlange = ProfileSegment.NO_FLANGE;
                piece.IsTConnectionEnd = false;
                piece.JoinsToOnEnd = null;
                piece.RightLengthen = null;
            }
            return adjust == null ? piece : adjust(piece);
        }

        /// <summary>A piece that ends at a gap in the layer is shortened at that end by the gap that the split recorded.</summary>
        public static void ApplyGapInLayerSettings(FamilyInstance beam, FramingBeam splitBeam)
        {
            if (beam == null || splitBeam == null)
            {
                return;
            }
            double start = ReadDouble(splitBeam.GetSetting(SettingsConstants.StartGapInLayerSplitInfo));
            double end = ReadDouble(splitBeam.GetSetting(SettingsConstants.EndGapInLayerSplitInfo));
            if (start > 0)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, -start);
            }
            if (end > 0)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, -end);
            }
        }

        /// <summary>The ends of a piece made by a split are cut square: their slope angle is cleared.</summary>
        public static void SetSplitParameters(FamilyInstance beam, double slope, bool hadStart, bool hadEnd)
        {
            if (beam == null)
            {
                return;
            }
            if (hadStart)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_START, 0d);
            }
            if (hadEnd)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_END, 0d);
            }
        }

        private static double ReadDouble(string value)
        {
            return double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double result)
                ? result
                : 0;
        }
    }
}
