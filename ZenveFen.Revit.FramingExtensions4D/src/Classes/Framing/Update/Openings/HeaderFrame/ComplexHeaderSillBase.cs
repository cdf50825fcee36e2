/*
 * Rebuilds the framing members of an opening's header or sill from a bottom-plate style profile
 * model. Update first computes the needed profile model for the opening, applies the optional side
 * lengthens and the miter settings, then syncs the existing header frame segments to that model.
 * It then walks each segment. Non-vertical segments are filled slot by slot from the custom join
 * analysis. Each candidate curve is checked against the overlay manager before it is created; if
 * the check fails, its slot is cleared, and vertical segments lose their beams. Derived classes
 * choose the custom connection, slope rotation, header or sill role, side lengthens, perpendicular
 * offset and side of the x axis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Geometry;
using ZenveFen.ElementExtentions;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class ComplexHeaderSillBase : BottomPlateUpdater
    {
        /// <summary>
        /// Opening being framed; its top line anchors the side lengthen planes, and derived classes
        /// read their offsets and settings from it.
        /// </summary>
        protected readonly FrameOpening FOpening;
        protected readonly Document _doc;
        protected readonly FrameDatumPlane DatumPlane;
        protected readonly TotalFrame Frame;

        /// <summary>
        /// These defaults hold until a derived constructor overwrites them, which happens after the
        /// base constructor has run; the flag feeds the profile calculation, the miter fill and the
        /// beam length function.
        /// </summary>
        protected bool _rotateBySlope = true;
        /// <summary>
        /// Chooses header or sill behaviour; when false, GetHeaderProfileModel passes true for both
        /// inverted flags of the profile calculator and sill mode to the miter fill.
        /// </summary>
        protected bool _isHeader = true;

        /// <summary>
        /// The base updater is set up as a bottom stud keyed by the UID taken from fOpening's
        /// opening info.
        /// </summary>
        protected ComplexHeaderSillBase(FrameOpening fOpening, WallFramingManager frameManager, string openingUid = "", bool isSill = false) : base(frameManager, StudType.BottomStud, fOpening.OpeningInfo.OpeningUID, isSill)
        {
            this.FOpening = fOpening;
            Frame = frameManager.Frame;
            _doc = frameManager.FrameHost.Document;
            DatumPlane = frameManager.DatumPlane;

            // Every segment is allowed here, so whether a segment is filled depends on the
            // validity check in Update and on the per-item overlay check.
            _isSegmentAllowedToCreate = (x, y) => 
            {                
                return true;
            };

            // Uncut-plate settings use the sill stud type for both the header and the sill
            // updaters.
            _uncutPlatesThroughOpeningSettings = new UncutPlatesThroughOpeningSettings(Frame, StudType.SillStud);
        }

        /// <summary>
        /// Order matters: the needed model is built before Sync, and beams are updated only
        /// afterwards, so the loop runs over the already synced segments. Any exception ends the
        /// whole pass without reporting and leaves the later segments untouched.
        /// </summary>
        public void Update
        (
            OpeningHeaderFrame openingHeaderFrame, 
            ProfileCurveModel openingInfoProfileOfOpening,
            Action<BottomProfileModel> addSideOffset,
            RidgeBlock crippleRidgeBlock            
        )
        {
            try
            {
                var neededModel = GetHeaderProfileModel(openingInfoProfileOfOpening, addSideOffset, crippleRidgeBlock);
                
                Sync(neededModel, openingHeaderFrame);

                foreach (var segment in openingHeaderFrame?.Segments?.Segments)
                {                    
                    UpdateSegment(segment);
                }
            }
            catch
            { 
            }
        }

        private void UpdateSegment(BottomProfileSegment segment)
        {            
            try
            {
                if(segment == null)
                    return;

                // IsVerticalCreateRidges is true for segments parallel to BottomToTop, so those
                // get their beams removed; in the lengthen-cripple special case it returns false,
                // and even vertical segments are filled.
                var createRidges = !IsVerticalCreateRidges(segment);
                if(createRidges)
                {
                    Update(segment);
                }
                else
                {
                    segment.ProfileCurve.RemoveAllBeams(_doc);                    
                }
            } 
            catch
            {
            }
        }

        private void Update(ProfileSegment segment)
        {
            try
            {
                if (segment == null)
                    return;

                // Prepares the segment for the number of beams in the custom connection
                // definition, with the callback adding an empty framing beam, so that the loop
                // below can index beam slots by item position.
                ProfileSegmentUtils.InitializeSegment(segment, _customConnection.Definition.GetTotalBeamCount(), _doc, (seg, index) =>
                {
                    seg.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
                });

                if (_isSegmentValidToCreate(segment))
                {
                    // The insertion point is the segment start moved along the x axis by the
                    // derived offset. For example, an x axis of (0,0,1) with an offset of 0.5
                    // moves a start of (2,0,3) to (2,0,3.5); the default zero offset leaves it at
                    // the start.
                    var insertPoint = segment.ProfileCurve.GetStartPoint();
                    var xAxis = GetXAxis(segment);
                    var offsetPerpendicularToSegment = GetOffsetPerpendicularToSegment(segment);
                    var offset = xAxis * offsetPerpendicularToSegment;
                    insertPoint = insertPoint + offset;
                    Func<double, double> beamLenNotRotateBySlope = (distance) => BeamCreator.RecalculateBIfNotRotateBySlope(_rotateBySlope, _fv, segment.ProfileCurve.GetVector(), distance);
                    var customJoinAnalyzer = new CustomJoinAnalyzer(_customConnection, _frameManager, beamLenNotRotateBySlope);
                    var itemsAnalyzed = customJoinAnalyzer.AnalyzeEnd(insertPoint, xAxis, _fv.Normal);
                    int index = 0;
                    var unoffsetedProfile = segment.ProfileCurve.GetCurve();
                    // index tracks item position, and both branches increment it, so slot n always
                    // belongs to the nth analyzed item.
                    foreach (var item in itemsAnalyzed)
                    {
                        var insertCurve = GetInsertCurveFromUnOffsetProfile(segment, unoffsetedProfile, offset, item);

                        var placeForCreate = OpeningUpdater.OverlayManagerSingelton.CanAddSillHeader(insertCurve as Line, item.Symbol.Symbol, GetDesiredFacingOrientation(item), false);

                        if (placeForCreate)
                        {
                            // index++ passes the current slot and then the incremented value, so
                            // the first item gets 0 and 1, and the second gets 1 and 2.
                            UpdateCustomInner(segment, insertCurve, index++, index, item, offset);
                        }
                        else
                        {
                            try
                            {
                                // The increment happens while the indexer argument is evaluated,
                                // so even when the removal throws, the next item still moves on to
                                // the next slot.
                                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index++].RemoveAll(_doc);
                            }
                            catch
                            {
                            }
                        }                        
                    }
                }
                else
                {
                    segment.ProfileCurve.RemoveAllBeams(_doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The cross product with the framing normal is perpendicular to both the segment and the
        /// normal, and Negate picks one side of it; the sill override drops the Negate, so its
        /// offset points the other way.
        /// </summary>
        protected virtual XYZ GetXAxis(ProfileSegment segment)
        {
            return segment.ProfileCurve.GetVector().CrossProduct(_fv.Normal).Negate();
        }

        /// <summary>
        /// Distance moved along GetXAxis before the join analysis; zero keeps the insertion point
        /// at the segment start.
        /// </summary>
        protected virtual double GetOffsetPerpendicularToSegment(ProfileSegment segment)
        {
            return 0;
        }

        /// <summary>
        /// Items marked Rotate90 face along the datum normal and the others along BottomToTop; any
        /// failure while reading the definition falls back to BottomToTop.
        /// </summary>
        private XYZ GetDesiredFacingOrientation(CustomJoinItemAnalyzed item)
        {
            try
            {
                if (item.Item.JoinItemDefinition.Rotate90)
                    return DatumPlane.Normal;
            }
            catch 
            {                   
            }            
            return DatumPlane.BottomToTop;
        }

        /// <summary>
        /// Center splitting is turned off, and the rest of this class reads the model only through
        /// LeftSegmentGroup. addSideOffset runs before the miter fill, so the miters are filled on
        /// the already lengthened end segments.
        /// </summary>
        private BottomProfileModel GetHeaderProfileModel
        (
            ProfileCurveModel openingInfoProfileOfOpening,
            Action<BottomProfileModel> addSideOffset,
            RidgeBlock crippleRidgeBlock            
        )
        {
            var bottomPlateGen = new BottomProfileModelCalculator(DatumPlane, null, Frame, DatumPlane.FrameHost, 0, null);
            bottomPlateGen.UseCenterAnSplitToLeftRightSegmnetGroups = false;
            var neededModel = bottomPlateGen.GetBottomProfileModel(
                 openingInfoProfileOfOpening,
                 null,
                 !_isHeader,                 
                 _rotateBySlope,
                 crippleRidgeBlock,
                 true, !_isHeader);

            addSideOffset?.Invoke(neededModel);

            #region FILL MITTER BY PARAMETERS                        
            var applyMitterOffToWallToolMitterTopBottomPlates = true;
            var mitter = Frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value;

            // A roof always miters, whatever the wall tool setting says.
            if (GLOBAL_STATE.IsRoof())
                mitter = true;

            // Only the left group's segments are mitered; an empty list is passed as the second
            // segment list.
            MitterByParameters.FillMiterByParameterValues(DatumPlane.BottomToTop, applyMitterOffToWallToolMitterTopBottomPlates, 0, (isStart, segment) => 0, Frame, _rotateBySlope, neededModel.LeftSegmentGroup?.Segments, new List<BottomProfileSegment>(), _isHeader, mitter, Frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);
            #endregion
            return neededModel;
        }

        /// <summary>
        /// Repeats the miter fill with the same settings, then lets PlateSegmentSyncWithNeeded
        /// match the existing header frame segments to the needed ones. When the model or its left
        /// group is null, nothing is synced and the existing segments stay as they are.
        /// </summary>
        private void Sync(BottomProfileModel neededModel, OpeningHeaderFrame openingHeaderFrame)
        {
            if (neededModel?.LeftSegmentGroup != null)
            {                
                #region FILL MITTER BY PARAMETERS                        
                var applyMitterOffToWallToolMitterTopBottomPlates = true;                
                var miter = Frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value || GLOBAL_STATE.IsRoof();
                MitterByParameters.FillMiterByParameterValues(DatumPlane.BottomToTop, applyMitterOffToWallToolMitterTopBottomPlates, 0, (isStart, segment) => 0, Frame, _rotateBySlope, neededModel.LeftSegmentGroup?.Segments, new List<BottomProfileSegment>(), _isHeader, miter, Frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);
                #endregion

                var plateSegmentSyncWithNeeded = new PlateSegmentSyncWithNeeded(_doc);
                plateSegmentSyncWithNeeded.Sync(openingHeaderFrame?.Segments?.Segments, neededModel?.LeftSegmentGroup?.Segments);
            }
        }

        /// <summary>
        /// Has the Action&lt;BottomProfileModel&gt; shape that Update takes, so it can be passed as
        /// addSideOffset to lengthen both ends.
        /// </summary>
        public void AddOpeningLeftAndRightSideOffsets(BottomProfileModel neededModel)
        {            
            AddOpeningLeftSideOffsets(neededModel);
            AddOpeningRightSideOffsets(neededModel);
        }

        /// <summary>
        /// Cuts or extends the last segment to a plane facing against LeftToRight. That plane
        /// passes through the end of the opening's top line, moved further along the segment by the
        /// right lengthen, which is converted from a LeftToRight distance into one along the
        /// segment. Last() throws on an empty group, while a null last entry is skipped.
        /// </summary>
        public void AddOpeningRightSideOffsets(BottomProfileModel neededModel)
        {            
            var rightSideLengthen = GetRightSideLengthen();            
            var segment = neededModel.LeftSegmentGroup.Segments.Last();
            if (segment != null)
            {
                var segmentVector = segment.ProfileCurve.GetVector();                
                var point = CurveUtils.GetEndPoint(FOpening.OpeningInfo.GetTopLine(DatumPlane), 1) + segmentVector * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(rightSideLengthen, DatumPlane.LeftToRight, segmentVector);
                var plane = PlaneUtils.NewPlane(DatumPlane.LeftToRight.Negate(), point);
                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, segment);
            }            
        }

        /// <summary>
        /// Mirrors the right side: the first segment is cut or extended at the top line's start
        /// point, which is moved backwards along the segment by the left lengthen.
        /// </summary>
        public void AddOpeningLeftSideOffsets(BottomProfileModel neededModel)
        {
            var leftSideLengthen = GetLeftSideLengthen();
            var segment = neededModel.LeftSegmentGroup.Segments.First();
            if (segment != null)
            {
                var segmentVector = segment.ProfileCurve.GetVector();
                var point = CurveUtils.GetEndPoint(FOpening.OpeningInfo.GetTopLine(DatumPlane), 0) + segmentVector.Negate() * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(leftSideLengthen, DatumPlane.LeftToRight, segmentVector);
                var plane = PlaneUtils.NewPlane(DatumPlane.LeftToRight.Negate(), point);
                ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, segment);
            }
        }


        /// <summary>
        /// Zero trims the end segments exactly to the ends of the opening's top line; the header
        /// and sill classes supply their own values.
        /// </summary>
        protected virtual double GetRightSideLengthen()
        {
            return 0;
        }

        protected virtual double GetLeftSideLengthen()
        {
            return 0;
        }

        /// <summary>
        /// The special-case check comes first, so in that case even a segment parallel to
        /// BottomToTop is treated as non-vertical and gets filled.
        /// </summary>
        public bool IsVerticalCreateRidges(BottomProfileSegment bottomSegment)
        {
            if (LengthenCrippleZoneSpecialCase.IsSpecialCase(this.FOpening, this.Frame))
                return false;
            return DatumPlane.BottomToTop.IsCollinearVectors(bottomSegment.ProfileCurve.GetVector());
        }

        /// <summary>
        /// Unlike Update, no perpendicular offset and no slope length function are used here: the
        /// insertion point is the raw start point and the offset is zero. The method returns the
        /// first analyzed item's insert curve, or the segment's own profile curve when there are no
        /// items or any step throws.
        /// </summary>
        public Curve GetFirsItemInsertCurve(ProfileSegment segment)
        {
            try
            {
                var customJoinAnalyzer = new CustomJoinAnalyzer(_customConnection, _frameManager);
                var insertPoint = segment.ProfileCurve.GetStartPoint();
                var xAxis = GetXAxis(segment);
                var itemsAnalyzed = customJoinAnalyzer.AnalyzeEnd(insertPoint, xAxis, _fv.Normal);
                var unoffsetedProfile = segment.ProfileCurve.GetCurve();

                var item = itemsAnalyzed?.FirstOrDefault();

                if (item != null)
                {
                    var insertCurve = GetInsertCurveFromUnOffsetProfile(segment, unoffsetedProfile, XYZ.Zero, item);
                    return insertCurve;
                }
            }
            catch
            {
            }

            return segment?.ProfileCurve?.GetCurve();
        }        
    }    
}
