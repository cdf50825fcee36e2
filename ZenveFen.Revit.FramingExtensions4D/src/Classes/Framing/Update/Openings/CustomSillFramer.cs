using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Frames an opening's sill of a custom type: the members of the sill's block laid along its
    /// bottom segment, stacked downwards from it, reaching past the sides of the opening as far as
    /// the trimmers there ask.
    /// </summary>
    public class CustomSillFramer
    {
        private readonly WallFramingManager _frameManager;

        public CustomSillFramer(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void CreateUpdateOpeningSill(FrameOpening fOpening, OffsetInfo offsets)
        {
            var segment = fOpening?.OpeningSill?.BottomSegment;
            var line = segment?.ProfileCurve?.GetLine();
            if (line == null)
            {
                return;
            }

            var doc = _frameManager.FrameHost.Document;
            var fv = _frameManager.Frame.CommonWallFrameInfo.FrameV;
            var left = new HorOpeningElementConnectionData
            {
                Lengthen = HeaderStartEndDataSetter.GetSideOffsetForSillLeft(fOpening, doc, _frameManager.Frame).FinalOffset
            };
            var right = new HorOpeningElementConnectionData
            {
                Lengthen = HeaderStartEndDataSetter.GetSideOffsetForSillRight(fOpening, doc, _frameManager.Frame).FinalOffset
            };
            CreateUpdateCustomSill(fOpening.OpeningSettings.CustomSillType, line.GetEndPoint(0), fv.BottomToTop.Negate(), line.GetEndPoint(1),
                segment, fv.BottomToTop, left, right, fOpening.OpeningInfo.OpeningUID, false);
        }

        /// <summary>
        /// Lays the block's members from the line between start and end, the first on it and the
        /// next ones further along pushVector; the ends lengthened as the connection data say.
        /// </summary>
        public void CreateUpdateCustomSill(CustomConnectionBase block, XYZ start, XYZ pushVector, XYZ end, FrameOpeningSegment segment,
            XYZ vectorToTop, HorOpeningElementConnectionData left, HorOpeningElementConnectionData right, string openingUid,
            bool isJoinedOpening)
        {
            HorizontalOpeningMemberPlacer.Place(_frameManager, block, start, pushVector, end, segment, left, right, openingUid,
                StudType.SillStud, distance => distance);
        }
    }
}
