/*
 * Places custom-block ridge studs that run from their bottom point up to whatever sill or element
 * lies above. Each insert line from the base updater is cut at the first hit of an upward ray cast
 * from its bottom end. The line is cleared when nothing is hit or the search fails. The hit
 * element is kept in a field and read later when that stud's parameters are set. So for each stud
 * the insert-line step must run before the parameter step, and the field always holds the latest
 * hit.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// Places ridge studs as bottom cripples (the bottom counterpart of
    /// TopCrippleRidgeUpdaterCustom): each stud runs up from its bottom point to the first sill or
    /// element found above it.
    /// </summary>
    public class BottomCrippleRidgeUpdaterCustom : StudCustomUpdater
    {
        private readonly WallFramingManager _frameManager;
        /// <summary>
        /// This field is not readonly. It is replaced on every successful hit in GetInsertLine, and
        /// read in UpdateParameters for the end data and the top slope.
        /// </summary>
        private PointAndElement _topIntersectCustom;
        private readonly RidgeBlock _ridgeBlock;

        public BottomCrippleRidgeUpdaterCustom(StudsUpdaterCustom updater, WallFramingManager frameManager, PointAndElement topIntersectCustom, RidgeBlock ridgeBlock) : base(updater, frameManager, ridgeBlock.Block)
        {
            _frameManager = frameManager;
            _topIntersectCustom = topIntersectCustom;
            _ridgeBlock = ridgeBlock;
        }

        /// <summary>Every insert line is accepted, because GetInsertLine already discards lines with nothing above them.</summary>
        protected override bool IsAllowedToPlace(ref IInsertLineData insertLine, FamilySymbol fs) => true;

        protected override List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            // Items are analyzed at the origin, with the host's left-to-right and normal vectors
            // and the current layer width.
            var customJoinHelper = new CustomJoinAnalyzer(_ridgeBlock.Block, _frameManager.Frame.GetCurrentLayerWidth(), doc);
            return customJoinHelper.AnalyzeT(XYZ.Zero, _frameManager.FrameHost.Fv.LeftToRight, _frameManager.FrameHost.Fv.Normal, _frameManager.FrameHost.Fv.Normal, 0d);
        }

        protected override IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment, IInsertLineData line, out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            var insertLine = base.GetInsertLine(verticalSegment, line, out joinsToTopSegment, out joinsToBottomSegment);
            try
            {
                if (insertLine?.InsertLine != null)
                {
                    // The ray is cast upward from the line's bottom end, so the stud's upper end
                    // lands on the sill or element it meets.
                    var topIntersect = OpeningUpdater.OverlayManagerSingelton?.Intersector?.IntersectWithElementOrOpeningEdgeHeader(insertLine.InsertLine.GetEndPoint(0),
                        _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop, string.Empty, StudType.RidgeStud,
                        _frameManager.FrameHost.Fv.Normal);
                    // A hit keeps the line's bottom and moves its top to the hit point. For
                    // example, a bottom at z=2 and a sill hit at z=7 give a stud line from 2 to 7.
                    if (topIntersect != null)
                    {
                        _topIntersectCustom = topIntersect;
                        insertLine.InsertLine = LineUtils.NewLineBound(insertLine.InsertLine.GetEndPoint(0), topIntersect.Point);
                    }
                    else
                    {
                        // A missing overlay manager or intersector also lands here, so no stud is
                        // placed.
                        insertLine.InsertLine = null;
                    }
                }
            }
            catch
            {
                // Any failure while searching also clears the line, so a stud is placed only
                // against a found element.
                if (insertLine?.InsertLine != null) insertLine.InsertLine = null;
            }

            return insertLine;
        }

        protected override void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            // An exception stops the remaining steps, and parameters already written stay in
            // place.
            try
            {
                if (beam != null)
                {
                    beam.SetCenterAndOtherCommonParameters(_frameManager.Frame.GetCreateBeamData(), false);
                    BeamRotator.RotateStud(_frameManager, beam, fb, item.Item.JoinItemDefinition);
                    // The roof slope comes from the segment and from the segments it joins at top
                    // and bottom, using default end extension data.
                    beam.SetRoofSlope(segment, _frameManager.Frame, ExtendEndsData.GetDefault(), true, false, joinsToTopSegment, joinsToBottomSegment, false, false, true);
                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                    beam.SetRotatedParametersSpecialCase180(item);

                    // The top element comes from the last hit stored by GetInsertLine. It is null
                    // when the hit element is not a FamilyInstance.
                    var topBeam = _topIntersectCustom.Element as FamilyInstance;
                    beam.SetEndData(topBeam, true, true, true, false, false);
                    beam.SetTopSlopeFromElementOnTop(topBeam, _frameManager.Frame, _frameManager.Frame.CommonWallFrameInfo.FrameV);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
