/*
 * Configures the shared header and sill base for the header above an opening. It takes the
 * opening's custom header connection and the header's slope setting, and supplies header-specific
 * side lengthens, perpendicular offset and beam parameters. Each beam filled by the base goes to
 * the header-added hook as a header stud, together with its join item's ExtendEnds flag.
 */
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class ComplexHeaderUpdater : ComplexHeaderSillBase
    {
        /// <summary>
        /// These assignments run after the base constructor, so they replace the base defaults
        /// before Update is first called.
        /// </summary>
        public ComplexHeaderUpdater(FrameOpening fOpening, WallFramingManager frameManager) : base(fOpening, frameManager, "")
        {
            _customConnection = fOpening.OpeningSettings.CustommHeaderType;
            _rotateBySlope = FOpening.OpeningHeader.RotateBySlope;
            _isHeader = true;
        }

        protected override void UpdateParametersSpecificToBottomPlateOnly(ProfileSegment segment, FamilyInstance beam, CustomJoinItemAnalyzed item, bool x)
        {
            HeaderUpdaterBase.OnHeaderAdded(beam, false, StudType.HeaderStud, null, null, item.Item.JoinItemDefinition.ExtendEnds);
        }

        protected override double GetRightSideLengthen()
        {
            // Both side lengthens use the standard header stud type from the global settings and
            // keep only the final offset of the computed result.
            return HeaderStartEndDataSetter.GetSideOffsetForHeaderRight(FOpening, _doc, Frame, GLOBAL_SETTINGS.StandartHeaderStudType).FinalOffset;
        }

        protected override double GetLeftSideLengthen()
        {
            return HeaderStartEndDataSetter.GetSideOffsetForHeaderLeft(FOpening, _doc, Frame, GLOBAL_SETTINGS.StandartHeaderStudType).FinalOffset;
        }

        protected override double GetOffsetPerpendicularToSegment(ProfileSegment segment)
        {
            // The top offset is computed from the angle between the segment and the ground, so
            // sloped header segments can get a different offset from level ones.
            return FOpening.GetTopOffset(BeamCreator.GetAnglePerpendicularyWithGround(DatumPlane.FrameHost.Fv, segment.ProfileCurve.GetVector()), true);
        }

        protected override XYZ GetXAxis(ProfileSegment segment)
        {
            // Same direction as the base: the negated cross product of the segment vector and the
            // framing normal.
            return segment.ProfileCurve.GetVector().CrossProduct(_fv.Normal).Negate();
        }
    }
}
