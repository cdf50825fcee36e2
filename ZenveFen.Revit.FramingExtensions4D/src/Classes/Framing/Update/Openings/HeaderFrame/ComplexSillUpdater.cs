/*
 * Configures the shared header and sill base for the sill below an opening, using the custom sill
 * connection and the sill's slope setting. Setting _isHeader to false makes the base pass true for
 * both inverted flags of the profile calculator and sill mode to the miter fill. Each filled beam
 * goes to the sill-added hook with its ExtendEnds flag.
 */
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Geometry;
using ZenveFen.ElementExtentions;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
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

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class ComplexSillUpdater : ComplexHeaderSillBase
    {
        /// <summary>
        /// Passes isSill as true to the base updater; the other fields are set only after the base
        /// constructor has run.
        /// </summary>
        public ComplexSillUpdater(FrameOpening fOpening, WallFramingManager frameManager) : base(fOpening, frameManager, "", true)
        {
            _customConnection = fOpening.OpeningSettings.CustomSillType;
            _rotateBySlope = FOpening.OpeningSill.RotateBySlope;
            _isHeader = false;
        }

        protected override void UpdateParametersSpecificToBottomPlateOnly(ProfileSegment segment, FamilyInstance beam, CustomJoinItemAnalyzed item, bool x)
        {
            SillUpdaterBase.OnSillAdded(beam, false, null, null, item.Item.JoinItemDefinition.ExtendEnds);
        }

        protected override double GetRightSideLengthen()
        {
            // Both side lengthens come from the sill variants of the start/end data setter, and
            // only their final offset is kept.
            return HeaderStartEndDataSetter.GetSideOffsetForSillRight(FOpening, _doc, Frame).FinalOffset;
        }

        protected override double GetLeftSideLengthen()
        {
            return HeaderStartEndDataSetter.GetSideOffsetForSillLeft(FOpening, _doc, Frame).FinalOffset;
        }

        /// <summary>
        /// Unlike the header's offset, this one does not depend on the segment's slope.
        /// </summary>
        protected override double GetOffsetPerpendicularToSegment(ProfileSegment segment)
        {
            return FOpening.GetBottomOffset(true);
        }

        /// <summary>
        /// There is no Negate here, so the x axis is the opposite of the header's, and the bottom
        /// offset moves the insertion point to the other side of the segment.
        /// </summary>
        protected override XYZ GetXAxis(ProfileSegment segment)
        {
            return segment.ProfileCurve.GetVector().CrossProduct(_fv.Normal);
        }        
    }    
}
