using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Frames a T-join by its custom connection: the connection's members laid across the join's
    /// centre line, along the frame, their external side towards the joining wall.
    /// </summary>
    public class CustomTJoinFramer
    {
        /// <summary>
        /// One member for each item of the connection, on the centre line moved by the item's place
        /// (members past the items are deleted); false when the join has no connection or no centre
        /// line to frame.
        /// </summary>
        public bool CreateUpdate(FramingHost frameHost, Document doc, TotalFrame frame, TJoinInfo tJoinInfo, Level l,
            List<OrientedXYZBox> openingBoxes, HostObjectProfileInLayer currentWallProfile, SegmentSplitInfo layerGapAsTJoin)
        {
            var connection = tJoinInfo?.ConnectionConfig?.CustomConnection;
            var segment = tJoinInfo?.CenterSegment;
            Line centre = segment?.ProfileCurve?.GetLine();
            if (connection == null || centre == null || !(frameHost.ParentHost is Wall wall))
            {
                return false;
            }

            XYZ leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            XYZ normal = frame.CommonWallFrameInfo.FrameV.Normal;
            XYZ toJoiner = normal;
            Curve joinerCurve = ((doc.GetElement(tJoinInfo.ConnectorWallUID) as Wall)?.Location as LocationCurve)?.Curve;
            if (joinerCurve != null && (joinerCurve.Evaluate(0.5, true) - centre.GetEndPoint(0)).DotProduct(normal) < 0)
            {
                toJoiner = normal.Negate();
            }

            double layerWidth = frame.GetCurrentLayerWidth();
            var items = new CustomJoinAnalyzer(connection, layerWidth, doc).AnalyzeT(XYZ.Zero, leftToRight, normal, toJoiner, 0d);
            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, items.Count, doc);
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                FamilySymbol symbol = item.Symbol?.Symbol;
                if (symbol == null)
                {
                    continue;
                }
                XYZ move = item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis;
                XYZ start = centre.GetEndPoint(0) + move;
                XYZ end = centre.GetEndPoint(1) + move;
                TJoinUpdater.AddBeamMaybe(frameHost, openingBoxes, wall, doc, frame, symbol, l, segment, i, ref start, ref end, tJoinInfo,
                    layerWidth, layerWidth, null, centre.GetEndPoint(0), centre.GetEndPoint(1), leftToRight, toJoiner, item, normal);
            }
            return true;
        }
    }
}
