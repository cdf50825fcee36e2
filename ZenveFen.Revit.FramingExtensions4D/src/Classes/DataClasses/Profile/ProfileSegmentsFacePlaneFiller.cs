/*
 * Gives each segment of a top or bottom profile model a face plane, built from a normal and the
 * start point of the segment's profile curve. The public Fill of a derived filler walks the left
 * and then the right segment group, the base class builds each plane, and the derived GetNormal
 * picks its normal. Any exception thrown on the way is swallowed, so segments after the failing
 * one stay unfilled.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.GeometryAnalyzer.Analyzers;

using SerializableXYZ = ZenveFen.Revit.Extentions.Serialization.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public class ProfileSegmentsFacePlaneFillerBase
    {
        protected TotalFrame _frame;

        protected ProfileSegmentsFacePlaneFillerBase(TotalFrame frame)
        {
            _frame = frame;
        }

        protected void Fill<T>(List<T> segments) where T : ProfileSegment
        {
            // A null list is skipped, and each element is passed to the non-generic Fill below.
            segments?.ForEach(Fill);
        }

        private void Fill(ProfileSegment segment)
        {
            // Segments with no profile curve keep their existing CurveFacePlane.
            if (segment?.ProfileCurve != null)
            {
                XYZ normal = GetNormal(segment);
                XYZ p = segment.ProfileCurve.GetStartPoint();
                segment.CurveFacePlane = new EndLengthen(normal, p, EndLengthenType.AutoCalculatedFromProfile);
                // Top segments flag the plane's end and bottom segments flag its start; other
                // segment types get neither flag.
                if (segment is TopProfileSegment)
                {
                    segment.CurveFacePlane.SetSetting<bool>(GLOBAL_PARAMETERS.FM_END, true);
                }
                else if (segment is BottomProfileSegment)
                {
                    segment.CurveFacePlane.SetSetting<bool>(GLOBAL_PARAMETERS.FM_START, true);
                }
            }
        }

        /// <summary>
        /// The base returns null, so a plane built through the base class alone has a null normal;
        /// the two fillers below override this.
        /// </summary>
        public virtual XYZ GetNormal(ProfileSegment segment)
        {
            return null;
        }
    }

    public class BottomProfileSegmentsFacePlaneFiller : ProfileSegmentsFacePlaneFillerBase
    {
        public BottomProfileSegmentsFacePlaneFiller(TotalFrame frame) : base(frame)
        {
        }

        public void Fill(BottomProfileModel model)
        {
            // The left group is filled before the right, so an exception in the left group also
            // stops the right one.
            try
            {
                Fill(model?.LeftSegmentGroup?.Segments);
                Fill(model?.RightSegmentGroup?.Segments);
            }
            catch
            {
            }
        }

        public override XYZ GetNormal(ProfileSegment segment)
        {
            // A stored sloped-face normal takes priority and is reversed; otherwise the result
            // depends on whether the frame rotates this segment by slope.
            if (segment.GetSetting<SerializableXYZ>("ThisProfileCurveJoinsToSlopedFaceWithNormal", out var normal))
            {
                return normal.GetXYZ().Negate();
            }
            var join = _frame.IsBottomRotateBySlope(segment);

            if (!join)
            {
                return Classes.Utils.BeamCreator.GetVectorPerpendicularWithGround(_frame.CommonWallFrameInfo.FrameV, segment.ProfileCurve.GetVector()).Negate();
            }
            else
            {
                // The cross product of the curve direction and the frame normal is perpendicular
                // to both; it is negated here, unlike in the top filler.
                var vr = segment.ProfileCurve.GetVector().CrossProduct(_frame.CommonWallFrameInfo.FrameV.Normal).Negate();

                return vr;
            }
        }
    }

    public class TopProfileSegmentsFacePlaneFiller : ProfileSegmentsFacePlaneFillerBase
    {
        public TopProfileSegmentsFacePlaneFiller(TotalFrame frame) : base(frame)
        {
        }

        public void Fill(TopProfileModel model)
        {
            try
            {
                Fill(model?.LeftSegmentGroup?.Segments);
                Fill(model?.RightSegmentGroup?.Segments);
            }
            catch
            {
            }
        }

        public override XYZ GetNormal(ProfileSegment segment)
        {
            // The order is the same as in the bottom filler, but only the stored normal is
            // reversed here; the other two results keep their sign.
            if (segment.GetSetting<SerializableXYZ>("ThisProfileCurveJoinsToSlopedFaceWithNormal", out var normal))
            {
                return normal.GetXYZ().Negate();
            }
            var join = _frame.IsTopRotateBySlope(segment);

            if (!join)
            {
                return Classes.Utils.BeamCreator.GetVectorPerpendicularWithGround(_frame.CommonWallFrameInfo.FrameV, segment.ProfileCurve.GetVector());
            }
            else
            {
                var vr = segment.ProfileCurve.GetVector().CrossProduct(_frame.CommonWallFrameInfo.FrameV.Normal);

                return vr;
            }
        }
    }
}
