/*
 * Places ridge studs from a ridge block by overriding the StudCustomUpdater hooks. GetItemsToPlace
 * analyzes the block's items for the current layer width at the origin along the frame's axes.
 * GetInsertLine takes the base line, casts down from its end point to find the element or opening
 * header edge beneath it, and restarts the line at that hit, storing the hit. UpdateParameters
 * then sets common, rotation, slope and row parameters on the placed beam and uses the stored
 * hit's element for start data and bottom slope. That shared field means the stud's GetInsertLine
 * must run before its UpdateParameters; otherwise the value given to the constructor is used.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class TopCrippleRidgeUpdaterCustom : StudCustomUpdater
    {
        private readonly WallFramingManager _frameManager;
        private PointAndElement _bottomIntersectCustom;
        private readonly RidgeBlock _ridgeBlock;

        public TopCrippleRidgeUpdaterCustom(StudsUpdaterCustom updater, WallFramingManager frameManager, PointAndElement bottomIntersectCustom, RidgeBlock ridgeBlock) : base(updater, frameManager, ridgeBlock.Block)
        {
            _frameManager = frameManager;
            _bottomIntersectCustom = bottomIntersectCustom;
            _ridgeBlock = ridgeBlock;
        }

        /// <summary>
        /// Every insert line is accepted; GetInsertLine alone decides whether a stud gets geometry.
        /// </summary>
        protected override bool IsAllowedToPlace(ref IInsertLineData insertLine, FamilySymbol fs) => true;

        protected override List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            var customJoinHelper = new CustomJoinAnalyzer(_ridgeBlock.Block, _frameManager.Frame.GetCurrentLayerWidth(), doc);
            var customJoinItemsToPlace = customJoinHelper.AnalyzeT(XYZ.Zero, _frameManager.FrameHost.Fv.LeftToRight, _frameManager.FrameHost.Fv.Normal, _frameManager.FrameHost.Fv.Normal, 0d);
            return customJoinItemsToPlace;
        }

        protected override IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment, IInsertLineData line, out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            var insertLine = base.GetInsertLine(verticalSegment, line, out joinsToTopSegment, out joinsToBottomSegment);

            try
            {
                if (insertLine?.InsertLine != null)
                {
                    // The cast starts at end point 1 and points along the reversed bottom-to-top
                    // direction, tagged as a ridge stud.
                    var bottomIntersect = OpeningUpdater.OverlayManagerSingelton?.Intersector?.IntersectWithElementOrOpeningEdgeHeader(insertLine.InsertLine.GetEndPoint(1),
                        _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate(), string.Empty, StudType.RidgeStud,
                        _frameManager.FrameHost.Fv.Normal);

                    if (bottomIntersect != null)
                    {
                        _bottomIntersectCustom = bottomIntersect;
                        // Only the start is replaced, so the stud runs from the hit point up to
                        // the original end point 1.
                        insertLine.InsertLine = LineUtils.NewLineBound(bottomIntersect.Point, insertLine.InsertLine.GetEndPoint(1));
                    }
                    else
                    {
                        // With nothing below, the line is nulled while the insert data object is
                        // still returned.
                        insertLine.InsertLine = null;
                    }
                }
                return insertLine;
            }
            catch
            {
                // On any exception the same nulling applies, so a failed lookup gives no line
                // rather than the unmodified base line.
                if (insertLine?.InsertLine != null) insertLine.InsertLine = null;
            }

            return insertLine;
        }

        protected override void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            try
            {
                if (beam != null)
                {
                    // Common parameters are set before rotation and roof slope, which then work
                    // from those values.
                    beam.SetCenterAndOtherCommonParameters(_frameManager.Frame.GetCreateBeamData(), false);
                    BeamRotator.RotateStud(_frameManager, beam, fb, item.Item.JoinItemDefinition);
                    beam.SetRoofSlope(segment, _frameManager.Frame, ExtendEndsData.GetDefault(), false, true, joinsToTopSegment, joinsToBottomSegment, false, false, true);
                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                    beam.SetRotatedParametersSpecialCase180(item);
                    new DeleteTopBottomCrippleIfIntersectsRidge().Delete(beam);

                    // The cast gives null when the element found below is not a FamilyInstance; a
                    // null stored hit throws here and is swallowed, leaving the beam without start
                    // data.
                    var bottomBeam = _bottomIntersectCustom.Element as FamilyInstance;
                    beam.SetStartData(bottomBeam, true, true, true, false, false);
                    beam.SetBottomSlopeFromElementOnBottom(bottomBeam, _frameManager.Frame, _frameManager.Frame.CommonWallFrameInfo.FrameV);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
