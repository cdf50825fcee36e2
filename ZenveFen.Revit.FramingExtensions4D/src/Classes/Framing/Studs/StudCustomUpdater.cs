using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Places the members of a custom block (a stud, or several side by side) along a vertical
    /// segment of the frame: one beam for each item of the block, on the segment's line moved by
    /// the item's place in the block, between the top and bottom segments the segment runs to.
    /// Subclasses choose the items, the line and the parameters.
    /// </summary>
    public class StudCustomUpdater
    {
        protected readonly StudsUpdaterCustom Updater;
        protected readonly WallFramingManager FrameManager;
        protected readonly CustomConnectionBase Block;

        public StudCustomUpdater(StudsUpdaterCustom updater, WallFramingManager frameManager, CustomConnectionBase block)
        {
            Updater = updater;
            FrameManager = frameManager;
            Block = block;
        }

        protected Document Doc => FrameManager.FrameHost.Document;

        protected TotalFrame Frame => FrameManager.Frame;

        /// <summary>Brings the segment's beams to the block: one per item, placed, parameterized; beams past the items are deleted.</summary>
        public void UpdateVertical(VerticalFrameSegment segment)
        {
            if (segment?.ProfileCurve?.GetLine() == null)
            {
                return;
            }
            try
            {
                List<CustomJoinItemAnalyzed> items = GetItemsToPlace(Doc) ?? new List<CustomJoinItemAnalyzed>();
                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, items.Count, Doc);
                bool disallowJoins = Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
                for (int index = 0; index < items.Count; index++)
                {
                    CustomJoinItemAnalyzed item = items[index];
                    FramingBeam framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];
                    IInsertLineData line = new StudInsertLineData(segment.ProfileCurve.GetLine())
                        .Transform(Transform.CreateTranslation(item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis));
                    line = GetInsertLine(segment, line, out ProfileSegment joinsToTop, out ProfileSegment joinsToBottom);
                    FamilySymbol symbol = item.Symbol?.Symbol;
                    if (line?.InsertLine == null || symbol == null || !IsAllowedToPlace(ref line, symbol))
                    {
                        framingBeam.RemoveAll(Doc);
                        continue;
                    }
                    var beam = framingBeam.GetBeam(Doc) as FamilyInstance;
                    if (beam != null && BeamCreator.IsBeamLocked(beam))
                    {
                        continue;
                    }
                    if (beam != null)
                    {
                        UtilsWallPlus.AssignLocationCurve(beam, line.InsertLine, symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                    }
                    else
                    {
                        beam = BeamCreator.CreateBeam(Frame.GetCreateBeamData(), FrameManager.FrameHost.UniqueId, Doc, symbol,
                            FrameManager.FrameHostLevel, line.InsertLine, disallowJoins, false, "");
                        framingBeam = new FramingBeam(beam, "");
                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = framingBeam;
                    }
                    UpdateParameters(beam, item, segment, joinsToTop, joinsToBottom, framingBeam);
                }
            }
            catch
            {
                // a segment that fails keeps the beams it had
            }
        }

        /// <summary>The block's items as a T join at the origin, along the frame's left-to-right direction.</summary>
        protected virtual List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            var analyzer = new CustomJoinAnalyzer(Block, Frame.GetCurrentLayerWidth(), doc);
            return analyzer.AnalyzeT(XYZ.Zero, FrameManager.FrameHost.Fv.LeftToRight, FrameManager.FrameHost.Fv.Normal, FrameManager.FrameHost.Fv.Normal, 0d);
        }

        /// <summary>A member may stand where it crosses none of the boxes that studs keep out of (or where it can be moved out of them).</summary>
        protected virtual bool IsAllowedToPlace(ref IInsertLineData insertLine, FamilySymbol fs)
        {
            FrameBoxes boxes = Updater?.FrameBoxes;
            if (boxes == null)
            {
                return true;
            }
            Line line = insertLine.InsertLine;
            if (OrientedXyzBoxUtils.IsLineIntersectingBoxes(line, boxes.TJoinBoxesFromGaps ?? new List<Revit.Extentions.Calculate.Intersections.OrientedXYZBox>(), true))
            {
                return false;
            }
            if (boxes.OpeningBoxesFromElements != null && boxes.OpeningBoxesFromElements.Any() &&
                OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(Frame.Get180(), ref line, boxes.OpeningBoxesFromElements, fs,
                    Frame.CommonWallFrameInfo.ToolsSettings.ElementIntersectsBboxResolveType, false))
            {
                return false;
            }
            insertLine.InsertLine = line;
            return true;
        }

        /// <summary>The member's line, and the top and bottom segments it runs to (by the segment's uids).</summary>
        protected virtual IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment, IInsertLineData line, out ProfileSegment joinsToTopSegment,
            out ProfileSegment joinsToBottomSegment)
        {
            joinsToTopSegment = Frame.SearchTopBottomSegment(verticalSegment.TopUID);
            joinsToBottomSegment = Frame.SearchTopBottomSegment(verticalSegment.BottomUID);
            return line;
        }

        /// <summary>The member's common parameters, its turn in the block, its row, the slope of its ends and its side of the frame.</summary>
        protected virtual void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment, ProfileSegment joinsToTopSegment,
            ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            if (beam == null)
            {
                return;
            }
            beam.SetCenterAndOtherCommonParameters(Frame.GetCreateBeamData(), false);
            BeamRotator.RotateStud(FrameManager, beam, fb, item.Item.JoinItemDefinition);
            beam.SetRoofSlope(segment, Frame, ExtendEndsData.GetDefault(), true, true, joinsToTopSegment, joinsToBottomSegment, false, false, true);
            CustomJoinUpdaterUtils.SetRowParameter(beam, item);
            beam.SetRotatedParametersSpecialCase180(item);
            VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
        }
    }
}
