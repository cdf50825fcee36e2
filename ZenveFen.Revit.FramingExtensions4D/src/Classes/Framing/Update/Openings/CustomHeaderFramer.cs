using System;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Frames an opening's header (or top support header) of a custom type: the members of the
    /// header's block laid along its top segment, stacked upwards from it, reaching past the sides
    /// of the opening as far as the trimmers and kings there ask.
    /// </summary>
    public class CustomHeaderFramer
    {
        private readonly WallFramingManager _frameManager;
        private readonly StudType _studType;

        public CustomHeaderFramer(WallFramingManager frameManager, StudType studType)
        {
            _frameManager = frameManager;
            _studType = studType;
        }

        /// <summary>The block the header is framed with.</summary>
        public CustomConnectionBase GetCustomHeader(SharedSegmentAndHeaderSimple header)
        {
            return header?.HeaderSettings?.CustomConnection;
        }

        public void CreateUpdateOpeningHeader(FrameOpening fOpening, SharedSegmentAndHeaderSimple header, OffsetInfo offsets)
        {
            var segment = header?.Header?.TopSegment;
            var line = segment?.ProfileCurve?.GetLine();
            if (line == null)
            {
                return;
            }

            var fv = _frameManager.Frame.CommonWallFrameInfo.FrameV;
            var vectorToTop = line.Direction.CrossProduct(fv.Normal);
            if (!VectorUtils.IsVectorPointingToSide(vectorToTop, fv.BottomToTop))
            {
                vectorToTop = vectorToTop.Negate();
            }

            var doc = _frameManager.FrameHost.Document;
            var left = new HorOpeningElementConnectionData
            {
                Lengthen = HeaderStartEndDataSetter.GetSideOffsetForHeaderLeft(fOpening, doc, _frameManager.Frame, _studType).FinalOffset
            };
            var right = new HorOpeningElementConnectionData
            {
                Lengthen = HeaderStartEndDataSetter.GetSideOffsetForHeaderRight(fOpening, doc, _frameManager.Frame, _studType).FinalOffset
            };
            CreateUpdateCustomHeader(GetCustomHeader(header), line.GetEndPoint(0), vectorToTop, line.GetEndPoint(1), segment, fv.BottomToTop,
                left, right, fOpening.OpeningInfo.OpeningUID, false, distance => distance, () => null);
        }

        /// <summary>
        /// Lays the block's members from the line between start and end, the first on it and the
        /// next ones further along pushVector; the ends lengthened as the connection data say.
        /// </summary>
        public void CreateUpdateCustomHeader(CustomConnectionBase block, XYZ start, XYZ pushVector, XYZ end, FrameOpeningSegment segment,
            XYZ vectorToTop, HorOpeningElementConnectionData left, HorOpeningElementConnectionData right, string openingUid,
            bool isJoinedOpening, Func<double, double> distanceTransform, Func<TopCripleCreationData> topCrippleData)
        {
            HorizontalOpeningMemberPlacer.Place(_frameManager, block, start, pushVector, end, segment, left, right, openingUid, _studType,
                distanceTransform);
        }
    }
}
