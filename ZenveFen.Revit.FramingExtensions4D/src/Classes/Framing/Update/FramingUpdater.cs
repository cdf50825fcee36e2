using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ac.ProgressBar;
using Ac.Mui;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.BID.WallJoins.Enums;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.CurtainWall;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features.Numbering;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Allign;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Holds the state of one update run. Instances come from GetUpdaterForFrame or the public
    /// constructors. Init and the alignment entry points overwrite the frame and manager fields, so
    /// one instance can be reused across calls, but only for the host it was built with.
    /// </summary>
    public class FramingUpdater : IFrameUpdate
    {
        #region Public Fields

        /// <summary>
        /// Set through SetBeforeHorizontalAdditionalCallback and invoked once per
        /// UpdateAdditionalElements call, with the current framing manager as argument. It stays
        /// null unless a caller sets it.
        /// </summary>
        private Action<WallFramingManager> _onBeforeUpdateHorizontalAdditional;
        public static bool UpdatingLeft = true;

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// The document used for element lookups, regenerations and deletions. It is set by the
        /// private constructor and can be replaced through the Doc property.
        /// </summary>
        private Document _doc;

        /// <summary>
        /// The framed host being updated. It feeds every WallFramingManager built here, the T-join
        /// and split detection, and the PersistOn calls that save the frame.
        /// </summary>
        private FramingHost _frameHost;
        /// <summary>
        /// The frame currently being updated. Init replaces it, and so does each alignment entry
        /// point, with the first frame of the selection. Most methods read the frame from here
        /// rather than from their arguments.
        /// </summary>
        public TotalFrame _frame;
        /// <summary>
        /// The framing manager for _frame. Init rebuilds it with the frame's default info. The
        /// alignment entry points replace it with a manager built with null default info.
        /// </summary>
        public WallFramingManager _frameManager;
        /// <summary>
        /// The layer profile, fixed at construction. Its ProfilePlane is the plane onto which the
        /// alignment code projects stud and side lines, and its NeededLayer chooses the layer read
        /// from connecting walls.
        /// </summary>
        private readonly HostObjectProfileInLayer _wallsProfile;

        /// <summary>
        /// The layer passed to WallFramingManager in Init. It can be null when no layer was given
        /// and the host has no core layer.
        /// </summary>
        public CompoundStructureLayerInfo MainLayer;

        /// <summary>
        /// Splits required by T-connections. PrepareSplitInfo fills this list, the plate updater
        /// factories receive it, and UpdateTJoins picks its gap splits by the T-joiner wall
        /// UniqueId.
        /// </summary>
        public List<SegmentSplitInfo> _neededTJoinSplits;

        /// <summary>
        /// Plate splits from stored frame splits plus frame-end splits. PrepareSplitInfo computes
        /// the list, and UpdateFrame computes it again after the stud pass and hands the new list
        /// to the kept plate updaters.
        /// </summary>
        public List<SegmentSplitInfo> _neededTopBottomPlateSplits;

        public static bool UPDATE_RIDGE_BEAMS = true;


        /// <summary>
        /// The cache behind GetFramePolygon. It is built on the first call and never cleared
        /// afterwards.
        /// </summary>
        private FramePolygon _framePolygon;
        /// <summary>
        /// Replaced in UpdateFrame with the boxes built after DGR1 is recalculated. Its protection
        /// boxes and element boxes are then copied into _openingBoxes and
        /// _openingBoxesFromElements.
        /// </summary>
        public FrameBoxes FrameBoxes;

        #endregion

        /// <returns>is Updating stoped by user</returns>
        public bool UpdateDetails(bool isRunningFromSeparateAddDetailsCommand)
        {
            // The pending transaction is committed before the detail updaters start, so they work
            // on committed beams.
            GlobalTransaction.CommitTransactionWallPlus();
            // The vertical holes are updated only when their settings exist and either hole
            // positions are set to update or the separate add-details command is running. A
            // failure here is swallowed, so the later detail kinds still run.
            try
            {
                // vertical holes
                if (_frame.VerticalHoleManager?.VertHoleSettings != null &&
                    (_frame.VerticalHoleManager.VertHoleSettings.UpdateHolesPositions ||
                     isRunningFromSeparateAddDetailsCommand))
                {
                    Progress.SetComment(Localization.GetString("messageUpdatingVerticalHoles"));
                    // The document is regenerated before each detail updater, so the updaters read
                    // current beam geometry.
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    // The holes updater gets the manager's datum plane and host plus the command
                    // flag. CreateUpdateHoles also receives this updater, next to the document and
                    // host profile.
                    var newHoleHelper = new VerticalHolesUpdater(_frameManager.DatumPlane, _frame,
                        _frameManager.FrameHost, isRunningFromSeparateAddDetailsCommand);
                    newHoleHelper.CreateUpdateHoles(_frameManager.FrameHost.Document, _frameManager.FrameHostProfile,
                        this);
                }
            }
            catch
            {
            }

            // Each detail kind is wrapped in its own try block, so a failure in one kind does not
            // stop the others. Cancellation is checked between the kinds.
            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;
            // Details on horizontals use the same gate as the vertical holes, but read
            // DetailsOnHorizontalManager's own settings, so each detail kind can be switched on or
            // off separately.
            try
            {
                // details on hor
                if (_frame.DetailsOnHorizontalManager?.VertHoleSettings != null &&
                    (_frame.DetailsOnHorizontalManager.VertHoleSettings.UpdateHolesPositions ||
                     isRunningFromSeparateAddDetailsCommand))
                {
                    Progress.SetComment(Localization.GetString("messageUpdatingDetailsOnHor"));
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    var newHorHelper = new DetailsOnHorizontalUpdater(_frameManager.DatumPlane, _frame,
                        _frameManager.FrameHost, isRunningFromSeparateAddDetailsCommand);
                    newHorHelper.CreateUpdateHoles(_frameManager.FrameHost.Document, _frameManager.FrameHostProfile,
                        this);
                }
            }
            catch
            {
            }

            // A cancellation after the horizontal details returns true before the stud and joist
            // details start.
            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;

            // Details on studs and joists follow the same settings gate as the previous two kinds.
            try
            {
                // details on stud   
                if (_frame.DetailsOnStudsJoistsManager?.VertHoleSettings != null &&
                    (_frame.DetailsOnStudsJoistsManager.VertHoleSettings.UpdateHolesPositions ||
                     isRunningFromSeparateAddDetailsCommand))
                {
                    Progress.SetComment(FramingLocalizationUtils.GetString("messageUpdatingDetailsOnStuds"));
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    var newStudHelper = new DetailsOnStudsJoistsUpdater(_frameManager.DatumPlane, _frame,
                        _frameManager.FrameHost, isRunningFromSeparateAddDetailsCommand);
                    newStudHelper.CreateUpdateHoles(_frameManager.FrameHost.Document,
                        _frameManager.FrameHostProfile, this);
                }
            }
            catch
            {
            }


            // The additional details come right after the stud details, with no cancellation check
            // between them.
            try
            {
                // The separate-command flag alone is enough to enter this block. Any exception
                // raised inside it, including one from reading the settings, is swallowed by the
                // catch below.
                if (_frame.AdditionalDetailsManager?.Settings != null || isRunningFromSeparateAddDetailsCommand)
                {
                    Progress.SetComment(FramingLocalizationUtils.GetString("messageUpdatingDetailsOnStuds"));
                    // Only the first additional tab's settings are used to create the details.
                    var additDetailsCreator =
                        new AdditionalDetailsCreator(_frameManager,
                            _frame.AdditionalDetailsManager.Settings.AdditionalTabs[0]);
                    // Create receives the whole additional details manager. The creator itself was
                    // built from the first additional tab.
                    additDetailsCreator.Create(_frame.AdditionalDetailsManager);
                }
            }
            catch
            {
            }

            // One last cancellation check after all detail kinds. It reports true even though the
            // details created so far stay in the document.
            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;


            // False means "not stopped by the user". It is also returned when one or more detail
            // kinds threw and were skipped.
            return false;
        }


        /// <summary>
        /// Replaces any callback set earlier. Passing null removes it, because the call site uses a
        /// null-conditional invoke.
        /// </summary>
        public void SetBeforeHorizontalAdditionalCallback(Action<WallFramingManager> callback)
        {
            _onBeforeUpdateHorizontalAdditional = callback;
        }

        /// <summary>
        /// Updates the additional elements in a fixed order: vertical additional studs, horizontal
        /// groups, vertical support studs, and then blocks. Later kinds can therefore see the
        /// elements created by earlier ones.
        /// </summary>
        public void UpdateAdditionalElements(TotalFrame frame, WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            // The additional-element managers are created if missing, before any updater reads
            // them. The callback then runs before any additional element is updated.
            frame.InitAdditionalManagerIfEmpty();

            _onBeforeUpdateHorizontalAdditional?.Invoke(frameManager);

            // The vertical additional studs get both box lists: the oriented opening boxes and the
            // boxes built from elements.
            var additionalStudsManager = new AdditionalStudUpdater(frameManager.FrameHost.Document);
            additionalStudsManager.UpdateVerticalAdditionalElements(this, frame, frameManager,
                openingBoxes, openingBoxesFromElements);

            // Horizontal additional groups use only the oriented opening boxes.
            var horizontalAdditionalManager = new AdditionalHorizontalGroupUpdater(this);
            horizontalAdditionalManager.UpdateHorizontalAdditionalElements(frame, frameManager, openingBoxes);

            // Support studs take both box lists. UpdateFrame also calls this updater again on its
            // own for curtain walls.
            var additionalSupportStudUpdater = new AdditionalVerticalSupportStudGroupUpdater(this);
            additionalSupportStudUpdater.UpdateSupportStuds(openingBoxes, openingBoxesFromElements);

            // Blocks are placed against the frame polygon that this updater caches. If the polygon
            // was built earlier in the run, that same instance is reused.
            var blocksManager = new AdditionalBlockUpdater(frameManager, GetFramePolygon());
            blocksManager.Update();
        }

        /// <returns>is Updating stoped by user</returns>
        public bool UpdateStudAlignmentBySelectedStud(Document doc, WallAndFrames allignFrame,
            WallAndFrames allignWithFrame, string studUid)
        {
            // The returned flag comes from the alignment utilities. It is false both when the
            // frame lookup fails and when an exception is swallowed.
            var isUpdatingLeft = false;

            // The framing manager is built on the first frame's main layer, and only the first
            // frame of allignFrame is aligned.
            var wallFramingMngr = new WallFramingManager(_frameHost, allignFrame.Frames[0].LayerInfo.MainLayer, null);

            // The cancellation check comes before _frameManager and _frame are assigned, so a
            // cancelled call leaves the updater's state unchanged.
            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;

            // From here on, the updater's manager and frame point at the first frame being
            // aligned. Later calls such as UpdateFrame from the alignment utilities read this
            // state.
            _frameManager = wallFramingMngr;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    // The selected UID is first looked up as a stud. A null result is passed on,
                    // and the helper then retries the lookup as a beam UID.
                    var vfs = allignFrame.Frames[0].SearchVerticalStud(studUid);

                    // The helper's result becomes the return value. A null first frame skips the
                    // call and leaves false.
                    isUpdatingLeft = UpdateStudAllignementBySelectedStud(doc, allignFrame, allignWithFrame,
                        studUid, wallFramingMngr, vfs, _wallsProfile.ProfilePlane);
                }
            }
            catch
            {
            }

            // False is returned both after a completed alignment and after a swallowed exception,
            // so callers cannot tell the two apart from the result.
            return isUpdatingLeft;
        }

        /// <returns>is Updating stoped by user</returns>
        public bool AllignCripples(Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame,
            string studUID)
        {
            // Cripple alignment follows the same steps as alignment by a selected stud. The
            // cripple's UID goes through the same stud and beam lookups.
            var isUpdatingLeft = false;

            // The manager is built on the first frame's main layer with no default frame info,
            // just as in the other alignment entry points.
            var wallFramingMngr = new WallFramingManager(_frameHost, allignFrame.Frames[0].LayerInfo.MainLayer, null);

            // Cancellation is checked before the updater state changes, as in the other alignment
            // entry points.
            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;

            _frameManager = wallFramingMngr;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    var vfs = allignFrame.Frames[0].SearchVerticalStud(studUID);

                    isUpdatingLeft = UpdateStudAllignementBySelectedStud(doc, allignFrame, allignWithFrame,
                        studUID, wallFramingMngr, vfs, _wallsProfile.ProfilePlane);
                }
            }
            catch
            {
            }

            // The result is false when the frame is null, when nothing matched the UID, or when
            // the alignment threw.
            return isUpdatingLeft;
        }

        /// <returns>is Updating stoped by user</returns>
        public bool UpdateStudAllignementByExternalStud(Document doc, WallAndFrames allignFrame,
            WallAndFrames allignWithFrame, Element stud)
        {
            // Aligns to an element outside the frame. That element can be a column, which has no
            // location curve of the usual kind.
            var isUpdatingLeft = false;

            var wallFramingMngr = new WallFramingManager(_frameHost, allignFrame.Frames[0].LayerInfo.MainLayer, null);

            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;

            _frameManager = wallFramingMngr;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    // Columns give a vertical line derived from their location point and bounding
                    // box. Other elements give their location curve.
                    var studCurve = GetLocationCurveCurve(stud);

                    // The element's UniqueId is passed as the stud UID, together with the
                    // reference curve and this updater's profile plane.
                    isUpdatingLeft = FrameAllignUtils.UpdateStudAllignement(this, doc, allignFrame, allignWithFrame,
                        stud.UniqueId, wallFramingMngr,
                        _wallsProfile.ProfilePlane, studCurve);
                }
            }
            catch
            {
            }

            return isUpdatingLeft;
        }


        /// <summary>
        /// Returns the reference curve of a stud-like element. Architectural and structural columns
        /// get a vertical line, and everything else gets its location curve.
        /// </summary>
        private static Curve GetLocationCurveCurve(Element stud)
        {
            // Columns are tested by category before anything else, because a column can have a
            // location point instead of a location curve.
            if (stud.IsElementOfCategory(BuiltInCategory.OST_Columns, BuiltInCategory.OST_StructuralColumns))
            {
                return GetColumnLine(stud);
            }
            else
            {
                return stud.GetLocationCurveCurve();
            }
        }

        /// <summary>
        /// Builds a vertical line through a column's location point. Without a location point it
        /// falls back to the location curve, if that curve is a line.
        /// </summary>
        private static Line GetColumnLine(Element column)
        {
            Line res = null;

            // With a null view, get_BoundingBox returns the element's model-space box, which is
            // where the Z extents come from.
            var boundingBox = column.get_BoundingBox(null);
            // This is null for columns placed by curve rather than by point, and that sends them
            // to the location-curve fallback below.
            var p = column.GetLocationPointPoint();

            if (p != null)
            {
                // The top point keeps the location X and Y and takes the box's top Z. For example,
                // a point at (2, 3, 0) with a box top at Z 10 gives a line from (2, 3, 0) to (2,
                // 3, 10).
                var columnTopPoint = new XYZ(p.X, p.Y, boundingBox.Max.Z);
                // When the location point already sits at the bounding-box top, the line is run to
                // the bottom instead, so the column line never has zero length.
                if (columnTopPoint.IsAlmostEqualTo(p))
                {
                    columnTopPoint = new XYZ(p.X, p.Y, boundingBox.Min.Z);
                }

                // The bound line starts at the location point and ends at the chosen top or bottom
                // point.
                res = p.NewLineBound(columnTopPoint);
            }
            else
            {
                // Columns without a location point fall back to their location curve. A non-line
                // curve gives null here.
                res = column.GetLocationCurveCurve() as Line;
            }

            // The result can be null when the column's location curve is not a line.
            return res;
        }

        /// <summary>
        /// Aligns studs to a line that the caller supplies instead of to a stud element. The line
        /// is shifted toward the given side before alignment.
        /// </summary>
        public bool AlignStudsBySelectedStudFaceAndExternalFace(Document doc, WallAndFrames allignFrame,
            WallAndFrames allignWithFrame, Line lineToAllignTo, XYZ applyHalfBOffsetToSide)
        {
            var isUpdatingLeft = false;

            // The shift uses this manager's vertical stud symbol width, so the offset follows the
            // first frame's main layer.
            var wallFramingMngr = new WallFramingManager(_frameHost, allignFrame.Frames[0].LayerInfo.MainLayer, null);

            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;

            _frameManager = wallFramingMngr;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    // The target line is shifted by half the stud width B along the given side
                    // vector, so the stud's face rather than its centre meets the line. For
                    // example, B = 0.15 shifts the line by 0.075.
                    lineToAllignTo = lineToAllignTo.CreateTransformed(
                        Transform.CreateTranslation(applyHalfBOffsetToSide *
                                                    wallFramingMngr
                                                        .FramingSymbols.VerticalStudSymbol.B /
                                                    2)) as Line;
                    // An empty UID is passed because no stud element is involved, and the shifted
                    // line is the only reference curve.
                    isUpdatingLeft = FrameAllignUtils.UpdateStudAllignement(this, doc, allignFrame, allignWithFrame, "",
                        wallFramingMngr,
                        _wallsProfile.ProfilePlane, lineToAllignTo);
                }
            }
            catch
            {
            }

            // Returns false after a completed alignment, on any swallowed exception, and when the
            // first frame is null.
            return isUpdatingLeft;
        }

        /// <returns>is Updating stoped by user</returns>
        public bool UpdateStudAllignementByTwoExternalStud(Document doc, WallAndFrames allignFrame,
            WallAndFrames allignWithFrame, Element stud1,
            Element stud2)
        {
            // Aligns to two external studs. The first stud's UID goes to the alignment utilities,
            // and both curves serve as references.
            var isUpdatingLeft = false;

            var wallFramingMngr = new WallFramingManager(_frameHost, allignFrame.Frames[0].LayerInfo.MainLayer, null);

            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;

            _frameManager = wallFramingMngr;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    // Both reference curves are resolved before the host check, so columns also
                    // work as either reference.
                    var stud1Curve = GetLocationCurveCurve(stud1);
                    var stud2Curve = GetLocationCurveCurve(stud2);

                    // Stays false when either stud has no framed host, when the two hosts differ,
                    // or when reading the hosts throws.
                    var externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe = false;
                    try
                    {
                        var fh = stud1.GetFramedHostObjectFromStud();
                        if (fh != null)
                        {
                            var fh2 = stud2.GetFramedHostObjectFromStud();
                            // The flag is set only when both picked studs belong to the same
                            // framed host and that host is the one being framed.
                            if (fh2 != null && fh.DirectFrameHost.Id == fh2.DirectFrameHost.Id)
                            {
                                externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe =
                                    fh2.DirectFrameHost.Id == _frameHost.DirectFrameHost.Id;
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Both curves and the host flag are passed on. The selected frame's state was
                    // already set above.
                    isUpdatingLeft = UpdateStudAlignmentByTwoExternalStuds(doc, allignFrame, allignWithFrame,
                        wallFramingMngr, stud1Curve, stud2Curve,
                        externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe, stud1.UniqueId);
                }
            }
            catch
            {
            }

            return isUpdatingLeft;
        }

        /// <returns>is Updating stoped by user</returns>
        public bool UpdateStudAlignmentByTwoExternalStuds(Document doc, WallAndFrames allignFrame,
            WallAndFrames allignWithFrame,
            WallFramingManager wallFramingMngr, Curve studCurve, Curve studCurve2,
            bool externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe, string stud1UniqueId)
        {
            // Uses spacing on both sides with two reference curves. This public method does not
            // set _frameManager or _frame itself, so callers must have done that first.
            var isUpdatingLeft = FrameAllignUtils.UpdateStudAllignement(this, doc, allignFrame, allignWithFrame,
                stud1UniqueId, wallFramingMngr,
                _wallsProfile.ProfilePlane, studCurve, studCurve2,
                SpacingType.Both, externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe);
            return isUpdatingLeft;
        }


        /// <summary>
        /// Aligns to a stud inside the selected frame. The segment lookup only gates the call, and
        /// the reference curve is read from the document element.
        /// </summary>
        private bool UpdateStudAllignementBySelectedStud(Document doc, WallAndFrames allignFrame,
            WallAndFrames allignWithFrame,
            string studUID, WallFramingManager wallFramingMngr,
            VerticalFrameSegment vfs,
            FrameDatumPlane commonPlane)
        {
            var isUpdatingLeft = false;

            // If no segment matches the UID as a stud, the beam UID lookup is tried instead. With
            // neither match, nothing is aligned and false is returned.
            if (vfs == null)
            {
                vfs = allignFrame.Frames[0].FindVerticalSegmentByBeamUid(studUID);
            }

            if (vfs != null)
            {
                // The curve comes from the element with this UID in the document, not from the
                // frame segment found above.
                var studCurve = doc.GetElement(studUID).GetLocationCurveCurve();

                // There is no second reference curve, and spacing on both sides is requested.
                isUpdatingLeft = FrameAllignUtils.UpdateStudAllignement(this, doc, allignFrame, allignWithFrame,
                    studUID,
                    wallFramingMngr,
                    commonPlane, studCurve, null, SpacingType.Both);
            }

            return isUpdatingLeft;
        }

        /// <summary>
        /// Aligns one frame to a main frame and always launches the frame update afterwards. The
        /// locked centre point and its position are discarded.
        /// </summary>
        public bool UpdateStudAllignement(Document doc, TotalFrame frameToAllign, TotalFrame mainFrame,
            FramingHost frameHost)
        {
            // The true value lands in the launchUpdateOperation parameter, so UpdateFrame always
            // runs after the spacing has been set.
            var alignLeft = true;
            return AlignByMainFrame(doc, frameToAllign, mainFrame, frameHost, alignLeft, out var isProfileCenterPointLocked, out var topProfileCenterPoint);
        }


        /// <summary>
        /// Align By Main frame.  In case of centering by openings \ frame center the main frame is the framing frame itself.
        /// </summary>
        public bool AlignByMainFrame(Document doc, TotalFrame frameToAlign, TotalFrame mainFrame, FramingHost frameHost,
            bool launchUpdateOperation, out bool isProfileCenterPointLocked, out XYZ topProfileCenterPoint)
        {
            // These out values keep their defaults on every early or failing path. Only a
            // completed calculation sets them.
            isProfileCenterPointLocked = false;
            topProfileCenterPoint = null;
            // Holds UpdateFrame's return value, which is true when that update was stopped or
            // threw. Without a launched update, false is returned.
            var isWallLongSuccess = false;
            try
            {
                // When either frame is null, execution falls through to the side lookup. A null
                // frame then throws there, and the outer catch returns false.
                if (frameToAlign != null && mainFrame != null)
                {
                    // The main frame's spacing type is copied first, so the spacing switch further
                    // down works with the main frame's type.
                    frameToAlign.CommonWallFrameInfo.StudSpacingType = mainFrame.CommonWallFrameInfo.StudSpacingType;
                    var config = ToolSettings.GetConfig();

                    // When aligning by openings, only the spacing is copied from the main frame,
                    // and the stud-position calculation below is skipped entirely.
                    if (StudsBetweenOpeningOptions.IsAlignByOpenings(frameToAlign))
                    {
                        frameToAlign.CommonWallFrameInfo.Spacing = mainFrame.CommonWallFrameInfo.Spacing;

                        if (launchUpdateOperation)
                        {
                            // Alignment by openings launches the update without a locked centre
                            // point, using the centre point of the current manager.
                            isWallLongSuccess = UpdateFrame(frameToAlign, true, null, false,
                                _frameManager.ProfileTopCenterPoint);
                        }

                        return isWallLongSuccess;
                    }
                }

                // The left side is treated as the start and the right side as the end throughout
                // this calculation.
                var startSide = FrameSide.Left;
                var endSide = FrameSide.Right;

                // If either side segment is missing, no spacing is set, no update runs, and false
                // is returned.
                var startS = frameToAlign.SideSegments.Find(x => x.Side == startSide);
                var endS = frameToAlign.SideSegments.Find(x => x.Side == endSide);


                if (endS != null && startS != null)
                {
                    var startL = startS.ProfileCurve.GetLine();
                    var endL = endS.ProfileCurve.GetLine();

                    // B is the vertical stud width of the current manager. It feeds the default
                    // side distances and the fallback frame width.
                    var b = _frameManager.FramingSymbols.VerticalStudSymbol.B;

                    // These default to half a stud width on each side. They are kept only when the
                    // frame width calculation fails or returns 0.
                    var leftFirstDgL = b / 2;
                    var rightFirstDgR = b / 2;

                    var frameWidthCalculated = 0.0;
                    try
                    {
                        // The side distances are passed by out. If GetFrameWidth throws, the width
                        // stays 0 and the branch below resets them to B / 2.
                        frameWidthCalculated = TotalFrameUtils.GetFrameWidth(doc, frameToAlign.SideSegments, null,
                            frameToAlign, out leftFirstDgL, out rightFirstDgR);
                    }
                    catch
                    {
                    }

                    if (frameWidthCalculated == 0)
                    {
                        // The fallback width is the distance between the two side lines plus one
                        // stud width B. For example, lines 10.0 apart with B = 0.15 give a width
                        // of 10.15.
                        frameWidthCalculated = doc.GetDistanceBetweenParallelLines(startL, endL) + b;
                        leftFirstDgL = b / 2;
                        rightFirstDgR = b / 2;
                    }


                    // All reference points are projected onto this updater's layer profile plane,
                    // so distances are measured within one plane.
                    var framePlane = _wallsProfile.ProfilePlane;
                    Curve commonStudCenterLine1 = null;
                    Curve commonStudCenterLine2 = null;

                    // The side lines are projected onto the plane before the stud search, so studs
                    // and sides are compared on the same plane.
                    var startLProjected = framePlane.LineProjectationOnPlane(startL);
                    var endLProjected = framePlane.LineProjectationOnPlane(endL);

                    // Signed distances in the stud search run along the main frame's start-to-end
                    // direction.
                    var vec1 = mainFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                    // The first and second studs of the main frame that lie between this frame's
                    // side lines become the reference lines. With no real studs, virtual segments
                    // are used instead.
                    GetStuds(doc, mainFrame, startLProjected, endLProjected, vec1, out var firstStudUid,
                        out var secondStudUid, ref commonStudCenterLine1, ref commonStudCenterLine2);

                    // Set when both reference studs lie in the main frame's right group. It later
                    // makes the start distance come from the main frame's DGL1.
                    var configTypeIsDoubleJoistStartStopCenter = false;

                    // Set when both reference studs lie in the main frame's left group. It later
                    // makes the start distance come from the main frame's DGR1.
                    var configTypeIsDoubleJoistStartStopCenter2 = false;

                    try
                    {
                        if (commonStudCenterLine1 != null && commonStudCenterLine2 != null)
                        {
                            // The comparer orders the curves along the aligned frame's own
                            // start-to-end direction, not the main frame's direction.
                            var studcomp = new CurveByDirectionComparer(
                                frameToAlign.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), false);
                            var _studs = new List<Curve> { commonStudCenterLine1, commonStudCenterLine2 };
                            // The two reference studs are sorted along the start-to-end direction,
                            // so line 1 is always the one nearer the start.
                            _studs.Sort(studcomp);

                            commonStudCenterLine1 = _studs[0];
                            commonStudCenterLine2 = _studs[1];

                            // The UIDs come from GetStuds and are "-1" when virtual segments were
                            // used.
                            var alignOnStudsOfSameGroup = IsFirstAndSecondStudFromSameSide(firstStudUid, secondStudUid,
                                mainFrame, out var studGroupFrameSide);

                            // When both reference studs belong to one side group of the main
                            // frame, the start DGL is taken from that side's value further down,
                            // not from the measured one.
                            if (alignOnStudsOfSameGroup)
                            {
                                if (studGroupFrameSide == FrameSide.Left) configTypeIsDoubleJoistStartStopCenter2 = true;
                                else if (studGroupFrameSide == FrameSide.Right)
                                    configTypeIsDoubleJoistStartStopCenter = true;
                            }
                        }
                    }
                    catch
                    {
                    }


                    // This dereferences commonStudCenterLine1. If no stud was found, it throws,
                    // the outer catch ends the alignment, and false is returned.
                    var commonStudCenterLine1Projected =
                        framePlane.PointProjectionOnPlane(commonStudCenterLine1.GetEndPoint(0))
                            .GetXYZWithZ();
                    // The start points of the two side lines, projected onto the plane, are the
                    // frame limits that GetDLRs measures against.
                    var startPointOfFrameStudProjected = framePlane
                        .PointProjectionOnPlane(startL.GetEndPoint(0)).GetXYZWithZ();
                    var endPointOfFrameStudProjected =
                        framePlane.PointProjectionOnPlane(endL.GetEndPoint(0)).GetXYZWithZ();

                    // These offsets belong to the frame being aligned, and the side distances take
                    // them into account.
                    var mainFrameStartOffset = frameToAlign.GetSideOffset(startSide);
                    var mainFrameEndOffset = frameToAlign.GetSideOffset(endSide);


                    // A temporary wrapper around the host and only the frame being aligned, as
                    // GetDLRs requires.
                    var frameToAlignAndHost = new WallAndFrames(frameHost);
                    frameToAlignAndHost.Frames.Add(frameToAlign);

                    // Measured from the first reference stud: dgkl is the distance on the left,
                    // dgkr the distance on the right. The locked-point output is not used.
                    FrameAllignUtils.GetDLRs(frameToAlignAndHost, leftFirstDgL, rightFirstDgR, frameWidthCalculated,
                        commonStudCenterLine1Projected, startPointOfFrameStudProjected,
                        endPointOfFrameStudProjected,
                        mainFrameStartOffset, mainFrameEndOffset,
                        out var isProfileCenterPointLocked2,
                        out var dgkl, out var dgkr);

                    // Stays 0 without a second reference stud. It is read only when a second stud
                    // exists.
                    var dgkr1 = 0.0;
                    if (commonStudCenterLine2 != null)
                    {
                        var commonStudCenterLine2Projected = framePlane
                            .PointProjectionOnPlane(commonStudCenterLine2
                                .GetEndPoint(0)).GetXYZWithZ();
                        // Only the right distance from the second stud is kept. The other outputs
                        // of this call are discarded.
                        FrameAllignUtils.GetDLRs(frameToAlignAndHost, leftFirstDgL, rightFirstDgR, frameWidthCalculated,
                            commonStudCenterLine2Projected, startPointOfFrameStudProjected,
                            endPointOfFrameStudProjected, mainFrameStartOffset,
                            mainFrameEndOffset, out var xisProfileCenterPointLocked2, out var xdgkl,
                            out dgkr1);
                    }

                    // For example, with dgkl 1.2 and dgkr 1.5, Start spacing sets 1.2 and End
                    // spacing sets 1.5. Any other spacing type leaves the spacing unchanged.
                    if (frameToAlign.CommonWallFrameInfo.StudSpacingType == SpacingType.Start)
                    {
                        frameToAlign.CommonWallFrameInfo.Spacing = dgkl;
                    }
                    else if (frameToAlign.CommonWallFrameInfo.StudSpacingType == SpacingType.End)
                    {
                        frameToAlign.CommonWallFrameInfo.Spacing = dgkr;
                    }
                    else if (frameToAlign.CommonWallFrameInfo.StudSpacingType == SpacingType.Both ||
                             frameToAlign.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth)
                    {
                        // For spacing on both sides, the larger of the left and right distances is
                        // used as the spacing.
                        frameToAlign.CommonWallFrameInfo.Spacing = new List<double> { dgkl, dgkr }.Max();
                    }

                    // With a second reference stud, the frame switches to free spacing on both
                    // sides and the right distance comes from that second stud.
                    if (commonStudCenterLine2 != null)
                    {
                        frameToAlign.CommonWallFrameInfo.StudSpacingType = SpacingType.FreeBoth;
                        frameToAlign.CommonWallFrameInfo.SetDGLR(FrameSide.Right, dgkr1);
                    }

                    // The start distance is set first, and then RecalculateDGR1 runs with the
                    // computed frame width.
                    frameToAlign.CommonWallFrameInfo.SetDGLR(startSide, dgkl);
                    frameToAlign.RecalculateDGR1(frameWidthCalculated, null);


                    if (commonStudCenterLine2 != null)
                    {
                        // These overrides run after RecalculateDGR1, so they replace the start
                        // distance without a new DGR1 calculation.
                        if (configTypeIsDoubleJoistStartStopCenter)
                        {
                            frameToAlign.CommonWallFrameInfo.SetDGLR(startSide, mainFrame.CommonWallFrameInfo.DGL1);
                        }

                        if (configTypeIsDoubleJoistStartStopCenter2)
                        {
                            frameToAlign.CommonWallFrameInfo.SetDGLR(startSide, mainFrame.CommonWallFrameInfo.DGR1);
                        }

                        // The centre-stud check and the centre-point distance are skipped for the
                        // perimeters-and-openings configuration.
                        if (frameToAlign.GetConfigurationType() != ConfigurationType.PerimetersAndOpenings)
                        {
                            // A second manager built on the main frame's layer provides the main
                            // frame's profile top centre point, which is then projected into this
                            // frame's plane.
                            var wallsFramingMngr2 =
                                new WallFramingManager(_frameHost, mainFrame.LayerInfo.MainLayer, null);

                            _frameManager.ProfileTopCenterPoint =
                                framePlane.PointProjectionOnPlane(wallsFramingMngr2.ProfileTopCenterPoint);

                            var vec = mainFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                            XYZ p12 = null;
                            XYZ p22 = null;
                            // The main frame's stud placement range is computed, then moved inward
                            // by its side offsets.
                            wallsFramingMngr2.GetStartEndPointsForVerticalStudPlacement(mainFrame, vec, ref p12, ref p22);
                            // For example, with the start point at 0 and the end at 20 along the
                            // direction, offsets of 0.5 and 0.25 move the points to 0.5 and 19.75.
                            p12 += mainFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ() *
                                   mainFrame.GetSideOffset(FrameSide.Left);
                            p22 += mainFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate() *
                                   mainFrame.GetSideOffset(FrameSide.Right);


                            // If the main frame needs a stud at its centre for this span and its
                            // SPLM, the frame being aligned is flagged to require one too.
                            if (_frameManager.IsStudInCenterNeeded(mainFrame.CommonWallFrameInfo.SPLM, mainFrame,
                                    _frameManager.DatumPlane.GetDistanceOnSurface(p12, p22,
                                        mainFrame.CommonWallFrameInfo.FrameV.LeftToRight)))
                            {
                                frameToAlign.CommonWallFrameInfo.StudOnCenterIsRequiredByAllign = true;
                            }

                            // The centre-point distance is measured from the frame's start stud
                            // along left-to-right, minus the left first distance.
                            frameToAlign.CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart =
                                startPointOfFrameStudProjected
                                    .GetDistance(_frameManager.ProfileTopCenterPoint,
                                        _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight) -
                                leftFirstDgL;
                        }
                    }

                    // The centre point is locked whenever a second reference stud exists, so the
                    // following update keeps studs on that point.
                    isProfileCenterPointLocked = commonStudCenterLine2 != null;
                    // The centre point is returned even when it is not locked, and it is null when
                    // the manager has none.
                    topProfileCenterPoint = _frameManager.ProfileTopCenterPoint;

                    if (launchUpdateOperation)
                    {
                        // The update uses the lock flag and centre point computed here, so the
                        // aligned frame keeps the main frame's centre when a second stud was
                        // found.
                        isWallLongSuccess = UpdateFrame(frameToAlign, true, null,
                            isProfileCenterPointLocked, topProfileCenterPoint);
                    }
                }
            }
            catch
            {
            }

            return isWallLongSuccess;
        }

        /// <summary>
        /// Finds reference stud curves in the main frame that lie between the two side lines.
        /// Virtual segments are used instead when the main frame has no stud beams.
        /// </summary>
        private static void GetStuds(Document doc, TotalFrame mainFrame, Line startL, Line endL, XYZ vec,
            out string firstStudUid, out string secondStudUid,
            ref Curve studProfileCurve, ref Curve studProfileCurve2)
        {

            // The list that GetStudBeams returns is reordered in place further down, so its order
            // after this method is not the original order.
            var studBeams = mainFrame.GetStudBeams(doc);

            // "-1" marks that no stud was found. The virtual path never sets these values, so they
            // stay "-1" there.
            firstStudUid = "-1";
            secondStudUid = "-1";
            if (!studBeams.Any())
            {
                GetVirtualStuds(doc, mainFrame, startL, endL, vec, ref studProfileCurve, out studProfileCurve2);
                return;
            }

            // Spacing on both sides looks for a first and a last inside stud. Other spacing types
            // fill only the first curve and leave the second as passed in.
            if (mainFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.Both ||
                mainFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth)
            {
                foreach (var stud in studBeams)
                {
                    var studL = stud.GetLocationCurveLineAsCopy();
                    // A stud counts as inside the frame when it lies on different signed sides of
                    // the start and end lines along vec. Scanning from the front picks the first
                    // such stud, and scanning the reversed list picks the last one.
                    var dgrLine1 = startL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                    // A stud outside both lines gets the same sign against each line, so the two
                    // flags match and the stud is skipped.
                    var dgrLine2 = endL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                    if (dgrLine1 != dgrLine2)
                    {
                        studProfileCurve = studL;
                        firstStudUid = stud.UniqueId;
                        break;
                    }
                }

                // Reverse works in place, so studBeams is reordered here and the second loop walks
                // it from the end.
                studBeams.Reverse();

                foreach (var stud in studBeams)
                {
                    var studL = stud.GetLocationCurveLineAsCopy();
                    var dgrLine1 = startL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                    var dgrLine2 = endL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                    if (dgrLine1 != dgrLine2)
                    {
                        studProfileCurve2 = studL;
                        secondStudUid = stud.UniqueId;
                        break;
                    }
                }
            }
            else
            {
                // On this path no UID is recorded, so firstStudUid and secondStudUid stay "-1".
                FamilyInstance startlOnStud = null;
                foreach (var stud in studBeams)
                {
                    var studL = stud.GetLocationCurveLineAsCopy();
                    var dgrLine1 = startL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                    var dgrLine2 = endL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                    if (dgrLine1 != dgrLine2)
                    {
                        // In single-sided spacing, the first inside stud is skipped and the second
                        // inside stud is used. If no second stud is found, the first one is kept.
                        if (startlOnStud == null)
                        {
                            startlOnStud = stud;
                            continue;
                        }

                        studProfileCurve = studL;
                        break;
                    }

                    // This fallback runs on each later stud outside the lines and stores the first
                    // inside stud's curve. A later inside stud still overwrites it. If the first
                    // inside stud is the last in the list, the curve stays null.
                    if (studProfileCurve == null && startlOnStud != null)
                    {
                        studProfileCurve = startlOnStud.GetLocationCurveLineAsCopy();
                    }
                }
            }
        }

        /// <summary>
        /// The same search as GetStuds, run over virtual vertical segments derived from the main
        /// frame. No stud UIDs are produced.
        /// </summary>
        private static void GetVirtualStuds(Document doc, TotalFrame mainFrame, Line startL, Line endL, XYZ vec,
            ref Curve studProfileCurve, out Curve studProfileCurve2)
        {
            // The second curve is null by default, so single-sided spacing and any failure leave
            // it null.
            studProfileCurve2 = null;
            try
            {
                // Virtual segments are computed with a fresh manager for the main frame, not with
                // this updater's manager.
                var vircStuds = OpeningUpdater.GetVerticalSegments(doc, mainFrame,
                    WallFramingManager.GetFrameManager(mainFrame, doc));

                // Both-sided spacing picks the first and the last inside segment, just as in the
                // real-stud search.
                if (mainFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.Both ||
                    mainFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth)
                {
                    foreach (var stud in vircStuds)
                    {
                        var studL = stud.ProfileCurve.GetLine();
                        var dgrLine1 = startL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                        var dgrLine2 = endL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                        if (dgrLine1 != dgrLine2)
                        {
                            studProfileCurve = studL;
                            break;
                        }
                    }

                    // Reversing the list in place lets the second loop find the last inside
                    // segment.
                    vircStuds.Reverse();

                    foreach (var stud in vircStuds)
                    {
                        var studL = stud.ProfileCurve.GetLine();
                        var dgrLine1 = startL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                        var dgrLine2 = endL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                        if (dgrLine1 != dgrLine2)
                        {
                            studProfileCurve2 = studL;
                            break;
                        }
                    }
                }
                else
                {
                    VerticalFrameSegment startlOnStud = null;
                    foreach (var stud in vircStuds)
                    {
                        var studL = stud.ProfileCurve.GetLine();
                        var dgrLine1 = startL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                        var dgrLine2 = endL.GetEndPoint(0).GetDistanceWithSign(studL.GetEndPoint(0), vec) < 0;
                        if (dgrLine1 != dgrLine2)
                        {
                            if (startlOnStud == null)
                            {
                                startlOnStud = stud;
                                continue;
                            }

                            studProfileCurve = studL;
                            break;
                        }

                        // The same fallback as in the real-stud path: the first inside segment is
                        // kept when no second one follows.
                        if (studProfileCurve == null && startlOnStud != null)
                        {
                            studProfileCurve = startlOnStud.ProfileCurve.GetLine();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reports whether both UIDs are beams of one side group of the main frame, and which group
        /// that is.
        /// </summary>
        private bool IsFirstAndSecondStudFromSameSide(string firstStudUid, string secondStudUid,
            TotalFrame mainFrame, out FrameSide side)
        {
            // The side stays Undefined whenever false is returned, including after a swallowed
            // exception.
            side = FrameSide.Undefined;

            try
            {
                // Blank UIDs or missing groups return false at once.
                if (!firstStudUid.IsNullOrWhiteSpace() && !secondStudUid.IsNullOrWhiteSpace() &&
                    mainFrame.VerticalSegmentGroups != null)
                {
                    var mainFrameLeftGroup =
                        mainFrame.VerticalSegmentGroups.Find(x => x.Side == FrameSide.Left);
                    var mainFrameRightGroup =
                        mainFrame.VerticalSegmentGroups.Find(x => x.Side == FrameSide.Right);

                    if (mainFrameLeftGroup != null)
                    {
                        // True only when both UIDs are beams of the same side group. The left
                        // group is checked before the right group.
                        var frontHasStud = mainFrameLeftGroup.Segments.Any(x =>
                            x.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent
                                (firstStudUid));
                        var backHasStud = mainFrameLeftGroup.Segments.Any(x =>
                            x.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent
                                (secondStudUid));

                        if (frontHasStud && backHasStud)
                        {
                            side = FrameSide.Left;
                            return true;
                        }
                    }

                    // The right group is checked only when the left group is missing or does not
                    // hold both studs.
                    if (mainFrameRightGroup != null)
                    {
                        var frontHasStud = mainFrameRightGroup.Segments.Any(x =>
                            x.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent
                                (firstStudUid));
                        var backHasStud = mainFrameRightGroup.Segments.Any(x =>
                            x.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent
                                (secondStudUid));

                        if (frontHasStud && backHasStud)
                        {
                            side = FrameSide.Right;
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }


        /// <summary>
        /// The plate updater factories read these boxes. UpdateFrame replaces them with the
        /// protection boxes after the stud pass.
        /// </summary>
        public List<OrientedXYZBox> OpeningBoxes
        {
            get { return _openingBoxes; }
            set { _openingBoxes = value; }
        }

        /// <summary>
        /// Replacing the document here changes where all later lookups and deletions happen.
        /// </summary>
        public Document Doc
        {
            get { return _doc; }
            set { _doc = value; }
        }
        /// <summary>
        /// Starts empty, so plate updaters created before the stud pass receive no opening boxes.
        /// </summary>
        private List<OrientedXYZBox> _openingBoxes = new List<OrientedXYZBox>();
        /// <summary>
        /// Starts empty, which allows the lazy fill in GetOpeningBoxesFromElements the first time
        /// it is called with getForReal set.
        /// </summary>
        private List<OrientedBoundingBoxFromElements> _openingBoxesFromElements = new List<OrientedBoundingBoxFromElements>();

         /// <summary>
         /// Builds an updater and runs Init at once, so members that do not call Init themselves,
         /// such as GetFrameMarker and the insert-line methods, can be used right away.
         /// </summary>
         public static FramingUpdater GetUpdaterForFrame(FramingHost frameHost, TotalFrame frame)
         {
             var res = new FramingUpdater(frameHost, frame);
             res.Init(frame);
             
             return res;
         }

        /// <summary>
        /// Takes the layer, the configuration type and the current-layer-profile setting from the
        /// frame, and hands the frame on for its offset info.
        /// </summary>
        public FramingUpdater(FramingHost frameHost, TotalFrame frame) : this(frameHost.Document, frameHost,
            frame.LayerInfo.MainLayer, frame.GetConfigurationType(), frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile,
            frame)
        {
       
        }

        /// <summary>
        /// Resolves the layer, stores it as MainLayer, and computes the layer profile that supplies
        /// ProfilePlane and NeededLayer for the rest of the updater.
        /// </summary>
        public FramingUpdater(Document doc, FramingHost frameHost,
            CompoundStructureLayerInfo layer,
            ConfigurationType ct, bool useCurrentLayerAsProfileface = false, TotalFrame frame = null) : this(
            doc, frameHost, ct)
        {
            if (layer == null)
            {
                // When no layer is given, the host's core layer is used. If the host has no core
                // layer either, the layer stays null.
                var coreLayer = frameHost.ParentHost.GetCoreLayer(false, false);
                if (coreLayer != null)
                    layer = coreLayer;
            }

            MainLayer = layer;

            // The frame's offset info is passed only when a frame was given. Otherwise null is
            // passed.
            _wallsProfile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer
            (_frameHost, layer, useCurrentLayerAsProfileface, frame?.GetOffsetInfo());
        }


        /// <summary>
        /// Uses a profile that was already computed, and takes MainLayer from that profile's needed
        /// layer instead of resolving a layer.
        /// </summary>
        public FramingUpdater(Document doc, FramingHost frameHost, ConfigurationType ct,
            HostObjectProfileInLayer wallsProfile) :
            this(doc, frameHost, ct)
        {
            _wallsProfile = wallsProfile;
            MainLayer = _wallsProfile.NeededLayer;
        }

        /// <summary>
        /// Shared by the public constructors. It stores the document and host. The profile and
        /// layer are set by the calling constructor.
        /// </summary>
        private FramingUpdater(Document doc, FramingHost frameHost, ConfigurationType ct)
        {
            // The document is stored separately from the host, so it can differ from
            // frameHost.Document when a caller passes another one.
            _doc = doc;
            _frameHost = frameHost;
            // Sets a static current host that the symbol utilities read, so creating an updater
            // changes a global value for the later symbol lookups.
            FramingSymbolUtils.CurrentFrameHost = frameHost.DirectFrameHost;
        }

        /// <summary>
        /// Runs the full update with its own progress window and default options. The result is
        /// true when the update was stopped or threw.
        /// </summary>
        public bool Update(TotalFrame frame)
        {
            return UpdateFrame(frame, true);
        }


        /// <returns>was Updating stoped by user. Or was error. Result false means that update is successful</returns>
        public bool UpdateFrame(TotalFrame totalWallFrame, bool startProgress = true,
            SegmentSplitInfo splitInfo = null, bool isProfileCenterPointLocked = false,
            XYZ topProfileCenterPoint = null, bool allignWithGridWasCleared = false, bool persist = true)
        {
            // The update steps below are ordered: side segments, then plate splits, then bottom,
            // pad, top and cover plates, then openings, T-joins, ridges and studs. After that come
            // a second pass over sides and plates, then additional elements, noggings, bracing,
            // coping, miters, details, marks, and finally persistence. Later steps read the beams
            // and models produced by earlier ones.
            StartProgress(startProgress);

            // The beam material cache is static and shared between updates, so it is built once
            // per session on first use.
            if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
            {
                GLOBAL_SETTINGS.GlobalBeamsCache =
                    DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
            }

            try
            {
                // With a null frame or a null CommonWallFrameInfo, no step runs and false
                // (success) is returned after the finally block.
                if (totalWallFrame != null && totalWallFrame.CommonWallFrameInfo != null)
                {
                    // For this configuration, the host's openings are auto-joined before Init, so
                    // the frame model is built from the joined openings.
                    if (totalWallFrame.GetConfigurationType() == ConfigurationType.PerimetersAndOpenings)
                    {
                        JoinedOpeningManager.AutoJoinFrameHostOpenings(_frameHost, new UIDocument(_doc));
                    }

                    Init(totalWallFrame);
                    // Sides affected by side cut-out openings are cleared right after Init, before
                    // the centre point lock and the first side update.
                    SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(_frameManager);

                    // A locked centre point replaces the one computed during Init, so that studs
                    // stay aligned to the point supplied by the main frame.
                    if (isProfileCenterPointLocked)
                    {
                        _frameManager.ProfileTopCenterPoint = topProfileCenterPoint;
                        _frameManager.ProfileTopCenterPointIsLocked = true;
                    }

                    var curtainWallModelCalculator = _frameManager.CurtainWallModel;

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    // Alignment with the main frame runs before the side segments are updated, so
                    // sides and plates are built from the aligned spacing.
                    FrameAllignUtils.AllignWithMainFrame(_frameManager, this);

                    // The grid-alignment flag is cleared after the main-frame alignment and before
                    // the base-point alignment and stud passes run.
                    if (allignWithGridWasCleared)
                    {
                        _frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid = false;
                    }

                    // Base-point alignment runs after the grid flag is handled and before any
                    // members are rebuilt.
                    _frameManager.AllignFramingByBasePointIfNeeded();

                    // Also recomputes the profile top centre point from the updated sides and
                    // refreshes the V-join parameters.
                    UpdateSideSegments(totalWallFrame);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;


                    // The caller's split, if any, is merged into the T-join splits here, before
                    // the plate updaters are created.
                    PrepareSplitInfo(splitInfo);

                    // This is the first, non-final bottom plate pass. Its updater and old profile
                    // are kept so that the final pass can run after studs and sides exist.
                    UpdateBottomPlates(out var oldBottomProfile,
                        out var bottomProfileUpdater, false);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;
                    var isFinalRoundOfUpdate = true;
                    var currentBottomPadProfileModel = _frame.GetCurrentBottomPadProfileModel();
                    // The pad updater is created with the extra true flag. It is kept so the same
                    // instance can run the final pad pass after the studs.
                    var bottomPadProfileUpdater = BottomProfileUpdaterFactory.Create(
                        _frame, _frameManager, _frameManager.FramingSymbols, OpeningBoxes,
                        _neededTJoinSplits, _neededTopBottomPlateSplits,
                        SetFlangeForTop, true);

                    // This first pad pass already passes the final-round flag, and it reads the
                    // needed bottom model variant requested with true.
                    bottomPadProfileUpdater.UpdateBottomSegments
                        (currentBottomPadProfileModel,
                            _frameManager.GetNeededBottomProfileModel(true), isFinalRoundOfUpdate,
                            true, false, false, false);
                    
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    // The first top plate pass. Its old model and updater are kept for the final
                    // top pass.
                    UpdateTopPlates(out var oldTopProfile,
                        out var topProfileUpdater);


                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    var currentTopCoverProfileModel = _frame.GetCurrentTopCoverProfileModel();
                    // The top cover updater is kept too. Its side width feeds the needed top model
                    // in both cover passes.
                    var topCoverTopProfileUpdater = TopProfileUpdaterFactory.Create(
                        _frameManager, OpeningBoxes,
                        _neededTJoinSplits, _neededTopBottomPlateSplits,
                        SetFlangeForTop, true);
                    // The first cover pass, run before openings and studs exist.
                    topCoverTopProfileUpdater.Update
              (currentTopCoverProfileModel,
                            _frameManager.GetNeededTopProfileModel(true, topCoverTopProfileUpdater.GetTopCoverSideWidth()),
                            true, false, false, false, true);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    Progress.SetComment(Localization.GetString("messageUpdatingFrameOpenings"));
                    // Openings are updated with this updater, so they see the manager and split
                    // lists prepared above.
                    OpeningUpdater.UpdateOpenings(this);




                    // The needed bottom profile is recalculated after the openings update, because
                    // openings change the bottom profile that the final bottom pass uses.
                    _frameManager.NeededBottomProfileModel =
                        new BottomProfileModelCalculator(_frameManager.DatumPlane, null, _frame, _frameManager.FrameHost,
                                _frameManager.FrameHostProfile.GetCurrentLayerWidth(),
                                _frameManager.ProfileCurvesWithJoinedSlopedFaceInfo)
                            .GetBottomProfileModel(_frameManager.FrameHostProfileCurveModel, _frameManager.TmpFrame.Center,
                                false);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    Progress.SetComment(Localization.GetString("messageUpdatingTJoins"));

                    // This call also sets protection bounds on the frame manager as a side effect,
                    // so it must run before UpdateT and the ridge stud creation that use these
                    // boxes.
                    var openingBoxes = FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(_frameManager);

                    // Boxes on the side plane, derived from the real opening boxes. T-joins and
                    // ridge studs use them.
                    var openingBoxesSidePlain = FrameBoxes.GetOpeningBoxes(_frameManager, openingBoxes);

                    UpdateT(openingBoxesSidePlain);


                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    // Ridge studs are created from the host's profile after the T-joins, and then
                    // the profile nodes are refreshed.
                    new RidgeStudUpdater(_frameManager, openingBoxesSidePlain).AutoCreateRidgeStuds(_frameManager
                        .FrameHostProfile.Profile);

                    // The profile node ridge studs use their own box set, built inside
                    // UpateProfileNodes.
                    UpateProfileNodes(_frame);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    Progress.SetComment(Localization.GetString("messageUpdatingFrameVertical"));

                    // DGR1 is recalculated after T-joins and ridges, which can change the side
                    // segments, and before the stud boxes are built.
                    _frame.RecalculateDGR1(_doc, _frame.SideSegments, _wallsProfile, _frame);

                    FrameBoxes = FrameBoxes.GetBoxes(_frameManager);

                    // Middle studs are created before their boxes are added, and both happen
                    // before the general stud update, so the regular studs avoid the middle ones.
                    new MiddleStudUpdater(_frameManager, FrameBoxes).CreateUpdate();

                    FrameBoxes.AddMiddleStudBoxes(_frameManager);

                    // The stud updater is built from the manager and the boxes that now include
                    // the middle studs.
                    IStudsUpdater studsUpdater = StudUpdaterFactory.Create(
                        _frameManager,
                        FrameBoxes);
                    studsUpdater.UpdateStuds();
                
                    // For the steel tool, studs are updated a second time after a regeneration, so
                    // the second pass sees the geometry produced by the first.
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        DocumentRefreshUtils.RegenerateDocument(_doc);
                        studsUpdater.UpdateStuds();
                    }


                    // Opening boxes are taken from the stud pass's boxes, so later callers of
                    // OpeningBoxes and GetOpeningBoxesFromElements see the updated set.
                    _openingBoxesFromElements = FrameBoxes.OpeningBoxesFromElements;
                    _openingBoxes = FrameBoxes.ProtectionBoxes;

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    Progress.SetComment(Localization.GetString("messageUpdatingFrameSides"));
                    // The sides are refreshed again after the studs, and their joins are found
                    // against the regenerated geometry.
                    ReUpdateSides(_frame, _frameManager);
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    Progress.SetComment(Localization.GetString("messageUpdatingFrameBottom"));


                    // Plate splits are recalculated after the studs exist, because stud-driven
                    // splits rebuild their planes from the current stud locations. The new list is
                    // then pushed into both kept updaters before their final pass.
                    _neededTopBottomPlateSplits = RecalculateNeedTopBottomPlateSplits();

                    bottomProfileUpdater._neededTopBottomPlateSplits = _neededTopBottomPlateSplits;
                    topProfileUpdater._neededTopBottomPlateSplits = _neededTopBottomPlateSplits;
                    // The final bottom pass uses the old profile kept from the first pass and the
                    // bottom model recomputed after the openings.
                    bottomProfileUpdater.UpdateBottomSegments(oldBottomProfile,
                        _frameManager.NeededBottomProfileModel, true, false, false, true, true);




                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    // The final pad pass reuses the first pass's updater and current model.
                    bottomPadProfileUpdater.UpdateBottomSegments(currentBottomPadProfileModel,
                        _frameManager.GetNeededBottomProfileModel(true), true, false, false, false, true);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    Progress.SetComment(Localization.GetString("messageUpdatingFrameTop"));

                    isFinalRoundOfUpdate = true;

                    // The final top pass reuses the kept updater, which now holds the recalculated
                    // plate splits.
                    topProfileUpdater.Update(oldTopProfile,
                        _frameManager.NeededTopProfileModel, true, isFinalRoundOfUpdate, false, true, true);
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    // The final cover pass again requests the needed top model with the cover side
                    // width.
                    topCoverTopProfileUpdater.Update(currentTopCoverProfileModel,
                        _frameManager.GetNeededTopProfileModel(true, topCoverTopProfileUpdater.GetTopCoverSideWidth()),
                        true, isFinalRoundOfUpdate, false, false, true);

                        // Ridge studs and profile nodes are refreshed again after the final top
                        // pass, because the ridge geometry depends on the final top plates.
                        if (_frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
                    {
                        new RidgeStudUpdater(_frameManager, openingBoxesSidePlain).AutoCreateRidgeStuds(_frameManager
                            .FrameHostProfile.Profile);

                        UpateProfileNodes(_frame);
                    }


                    try

                    {
                        // Only joins of this one type are updated a second time, after the final
                        // plate passes.
                        if (_frame.TJoinsManger != null &&
                            _frame.TJoinsManger.TJoins.Any(x => x.JoinType == TJoinType.T2YP0X1ZB))
                        {
                            UpdateTJoins(_frame, _frameManager.FramingSymbols.VerticalStudSymbol.B,
                                openingBoxesSidePlain);
                        }
                    }
                    catch
                    {
                    }

                    // Returns the boxes with height and width for additional elements and bracing,
                    // and gives out the boxes without height and width for the real-height boxes
                    // further down.
                    var openingBoxesHeightWidth =
                        FrameBoxes.GetOpeningBoxesNoHeightWidth(_frameManager, out var openingBoxesNoHeightWidth);

                    try
                    {
                        if (_frame.AdditionalElementsManager != null)
                        {
                            Progress.SetComment(Localization.GetString(
                                "messageUpdatingAdditionalElements"));

                            UpdateAdditionalElements(_frame, _frameManager, openingBoxesHeightWidth,
                                _openingBoxesFromElements);
                        }
                    }
                    catch
                    {
                    }


                    // Openings are updated a second time so that cripples can align to the nearest
                    // left stud, which now exists after the stud pass.
                    if (_frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud)
                    {
                        Progress.SetComment(Localization.GetString("messageUpdatingFrameOpenings"));
                        OpeningUpdater.UpdateOpenings(this);
                    }


                    // Real-height opening boxes are built after the second openings pass, from the
                    // boxes without height and width.
                    var openingBoxes2 =
                        FrameBoxes.GetOpeningBoxesRealHeight(_frameManager, openingBoxesNoHeightWidth, out var isAnyPables);

                    // Sills and headers are extended after the openings and studs are final and
                    // before the noggings are placed.
                    ExtendSillHeaderIfNeeded(totalWallFrame);
                    // The same list goes to the nogging passes below and to the curtain-wall
                    // nogging pass.
                    var freeVertElements = new List<OrientedBoundingBoxFromElements>();

                    var noggingManager = new UpdateNoggingsProcessMixupManager(this);
                    // A true result from the nogging pass means the user cancelled, so the whole
                    // update stops there and reports it.
                    if (noggingManager
                        .UpdateAllNoggings(openingBoxes, openingBoxes2, freeVertElements))
                        return true;


                    // Curtain walls get their support studs updated a second time, after the
                    // noggings, using the boxes with height and width.
                    if (CurtainWallAnalyzer.IsCurtainWall(_frameHost))
                    {
                        new AdditionalVerticalSupportStudGroupUpdater(this).UpdateSupportStuds(
                            openingBoxesHeightWidth, _openingBoxesFromElements);
                    }

                    try
                    {
                        // The V-join parameters are refreshed after the noggings. A failure there
                        // does not stop the rest of the update.
                        UpdateVJoinParameters(_frame);
                    }
                    catch
                    {
                    }


                    try
                    {
                        if (_frame.BracingManager != null)
                        {
                            Progress.SetComment(Localization.GetString("messageUpdatingBracing"));
                            new BraceUpdater(_frameManager).UpdateBracing(_frame, openingBoxesHeightWidth);
                        }
                    }
                    catch
                    {
                    }



                    if (_frame.BracingGroupManager != null)
                    {
                        // Brace groups are updated outside any try block, so an exception here
                        // reaches the outer catch and the method returns true.
                        var braceGroupUpdater = new BraceGroupUpdater(_frame, _frameHost,
                            _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, true);
                        braceGroupUpdater.UpdateBraceGroups();
                    }

                    // Vertical free noggings are placed after bracing, with the list that the
                    // earlier nogging pass received.
                    noggingManager.UpdateVerticalFreeNoggings(openingBoxes, freeVertElements);
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    // When the curtain wall model has a vertical that is not a stud, the first
                    // nogging manager runs again with empty box lists.
                    if (_frameManager.CurtainWallModel.IsAtLeastOneVerticalNotStud)
                    {
                        noggingManager.UpdateNoggings(_frame.NoggingManagers.Managers.FirstOrDefault(), _frame,
                            _frameManager,
                            new List<OrientedXYZBox>(), new List<OrientedXYZBox>(), false,
                            _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, freeVertElements);
                    }

                    // Top cripples are updated where support noggings sit above the openings.
                    var opUpdaterSupportNoggingsOnTopManager = new OpeningUpdaterSupportNoggingsOnTop(_frameManager.Frame,
                        _frameManager.FrameHost,
                        _frameManager);
                    opUpdaterSupportNoggingsOnTopManager.UpdateTopCripplesIfHasSupportNoggingsAbove(
                        _frameManager.Frame.FrameOpenings);

                    // Vertical elements are sorted for numbering once all vertical members exist.
                    new VerticalElementNumbering().SortVerticalElements(_frame, _doc);

                    // The section rotation of sloped horizontals is fixed before the triangle
                    // plate positions and slope angles are set.
                    BeamCreator.FixSlopedFloorHorizontalsSectionRotationParameter(_frame, _doc, false);

                    // Top and bottom plate positions are corrected for triangular frames before
                    // the ground slope is set.
                    new TopBottomTriangleManager(_frameManager).FixTopBottomPlatesPositionsForTriangle();

                    SlopeAngleCalculator.SetSlopeWithGround(_frameManager, _doc);
                    MakePanelExtensions();

                    // Build-in-place is switched off and the document regenerated, so the formula
                    // fill reads current geometry.
                    new NulifyBuildInPlaceParameters(_frame, _doc).SetBuildInPlaceToFalse();
                    DocumentRefreshUtils.RegenerateDocument(_doc);

                    // Formula parameters are calculated after the regeneration and before the
                    // transaction commit for coping.
                    BeamAutoParameterFiller.AutoCalculateFormulas(_frame, _doc);

                    // The pending transaction is committed before coping, so that the coping step
                    // works against committed geometry.
                    GlobalTransaction.CommitTransactionWallPlus();

                    new FrameCutter(_frame, _frameHost).UpdateCoping();
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    // Bracing is updated a second time after coping. The first pass runs before
                    // the brace groups and coping.
                    try
                    {
                        if (_frame.BracingManager != null)
                        {
                            new BraceUpdater(_frameManager).UpdateBracing(_frame, openingBoxesHeightWidth);
                        }
                    }
                    catch
                    {
                    }

                    Progress.SetComment(Localization.GetString("messageUpdatingTopBottomMitter"));
                    // Top and bottom plates are mitered after coping and the second bracing pass.
                    MiterUtils.MiterTopBottomBeams(_frame, _doc);
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    // Details are removed and recreated from scratch when the frame is set to
                    // update them along with the frame. The return value of UpdateDetails is
                    // ignored here.
                    if (_frame.FrameDetailsId.UpdateDetailsWithFrameUpdate)
                    {
                        DeleteAllDetails(_frame, _doc, false,
                            false);

                        var isUpdateOk = UpdateDetails(false);
                    }

                    // The current layer width is written to the vertical beams after the details
                    // step.
                    _frameManager.SetCurrentlayerWidthToVerticalBeams();

                    new SetElementPlacementDirection(_frame, _frameManager.FrameHost.Document)
                        .SetPlacementDirection();

                    Progress.SetComment(Localization.GetString("messageUpdatingMark"));

                    // Marks are set on the whole frame, after all members have been created.
                    GetFrameMarker().SetFramingMark(_frame);


                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    // The manager is notified before the frame is persisted, and this happens even
                    // when persist is false.
                    _frameManager.OnLayerFrameFinishedOrUpdated();
                    // The frame state is saved only after a full run, and not when the caller saved
                    // it itself (persist false). Cancelling at any earlier check returns true, and the
                    // document keeps the partly updated beams without persisting the frame.
                    if (persist) PersistChanges();

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;
                }
            }
            catch
            {
                // Any exception in the pipeline returns true. The finally block still hides the
                // progress window when this call opened it.
                return true;
            }
            finally
            {
                // The progress window is hidden only when this call opened it. A caller that
                // passes startProgress false keeps ownership of its own progress window.
                try
                {
                    if (startProgress)
                    {
                        Progress.Hide(true);
                    }
                }
                catch
                {
                }
            }

            // False is returned only when no step above threw. An exception makes the method
            // return true.
            return false;
        }

        /// <summary>
        /// Uses _frame and the host, so Init or an alignment entry point must have run first.
        /// </summary>
        public FrameMarker GetFrameMarker()
        {
            return FrameMarker.GetFrameMarker(_frame, _frameHost);
        }

         /// <summary>
         /// A static shortcut to the instance marker of the given updater.
         /// </summary>
         public static FrameMarker GetFrameMarker(FramingUpdater updater)
             {
                 return updater.GetFrameMarker();
             }

        /// <summary>
        /// Updates the T-joins with the current frame's stud width and the given boxes.
        /// </summary>
        public void UpdateT(List<OrientedXYZBox> openingBoxes)
        {
            UpdateTJoins(_frame, _frameManager.FramingSymbols.VerticalStudSymbol.B, openingBoxes);

            // For the steel tool, T-joins are updated twice, so the second pass sees beams created
            // by the first pass.
            if (GLOBAL_STATE.IsSteelTool())
            {
                UpdateTJoins(_frame, _frameManager.FramingSymbols.VerticalStudSymbol.B, openingBoxes);
            }
        }

 

        /// <summary>
        /// Saves the frame on the host under the manager frame's main layer.
        /// </summary>
        public void PersistChanges()
        {
            Progress.SetComment(Localization.GetString("messageSavingFrame"));
            _frame.PersistOn(_frameHost, _frameManager.Frame.LayerInfo.MainLayer);
        }

        /// <summary>
        /// Works on _frame and _frameManager. The frame argument is used only for the V-join
        /// refresh at the end.
        /// </summary>
        public void UpdateSideSegments(TotalFrame totalWallFrame, bool isFinalUpdateRound = true,
            bool isShortUpdate = false)
        {
            Progress.SetComment(Localization.GetString("messageUpdatingFrameSides"));

            // The argument frame is not passed here: the side update always uses _frame and the
            // manager.
            UpdateSideSegments(_frame, _frameManager, isFinalUpdateRound, isShortUpdate);

            // The profile top centre point is recomputed from the updated sides, which replaces
            // any point that was locked before.
            _frameManager.ProfileTopCenterPoint = _frameManager.GetProfileTopCenterPoint();

            // The V-join parameters use the argument frame, which UpdateFrame passes as the same
            // frame.
            UpdateVJoinParameters(totalWallFrame);
        }

        /// <returns>was Updating stoped by user. Or was error. Result false means that update is successful</returns>
        public bool ShortBottomPlatesUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            // Unlike UpdateFrame, an exception here is swallowed and false is returned, the same
            // result as a success.
            try
            {
                StartProgress(startProgress);

                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache =
                        DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
                }

                // Only Init and split preparation run before the plates. Sides, studs and openings
                // are not updated.
                Init(totalWallFrame);
                PrepareSplitInfo(null);

                // A single bottom pass flagged as final.
                UpdateBottomPlates(out var oldBottomProfile,
                    out var bottomProfileUpdater, true);


                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return true;

                // Coping between top and bottom runs only when coping or cutting is switched on,
                // after a regeneration.
                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }

                MiterUtils.MiterTopBottomBeams(_frame, _doc);
                // Only the bottom plate beams are marked, with the bottom stud type.
                GetFrameMarker().SetFramingMark(totalWallFrame.GetAllBottomPlateBeams(_doc), StudType.BottomStud);

                Progress.SetComment(Localization.GetString("messageSavingFrame"));
                // The frame is always persisted here, since this method has no persist option.
                _frame.PersistOn(_frameHost, _frameManager.Frame.LayerInfo.MainLayer);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return true;
            }
            catch
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Progress.Hide(true);
                    }
                }
                catch
                {
                }
            }

            // False is returned on success and after a swallowed exception alike.
            return false;
        }

        /// <returns>was Updating stoped by user. Or was error. Result false means that update is successful</returns>
        public bool ShortBottomPadUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                StartProgress(startProgress);

                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache =
                        DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
                }

                Init(totalWallFrame);
                PrepareSplitInfo(null);
                var isFinalRoundOfUpdate = true;
                // The pad updater is built with the same extra flag as in UpdateFrame.
                var bottomPadProfileUpdater = BottomProfileUpdaterFactory.Create(
                    _frame, _frameManager, _frameManager.FramingSymbols, OpeningBoxes,
                    _neededTJoinSplits, _neededTopBottomPlateSplits,
                    SetFlangeForTop, true);
                var currentBottomPadProfileModel = _frame.GetCurrentBottomPadProfileModel();
                // A single pad pass. The final-round flag is true and the fourth flag is false.
                bottomPadProfileUpdater.UpdateBottomSegments
                    (currentBottomPadProfileModel,
                        _frameManager.GetNeededBottomProfileModel(true), isFinalRoundOfUpdate,
                        false, false, false, true);
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return true;

                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }

                // The marked beams come from GetAllBottomPlateBeams and are given the bottom pad
                // type. No miter step runs in this method.
                GetFrameMarker()
                    .SetFramingMark(totalWallFrame.GetAllBottomPlateBeams(_doc), StudType.BottomPad);

                Progress.SetComment(Localization.GetString("messageSavingFrame"));


                // The frame is persisted after marking, with no persist option.
                _frame.PersistOn(_frameHost, _frameManager.Frame.LayerInfo.MainLayer);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return true;
            }
            catch
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Progress.Hide(true);
                    }
                }
                catch
                {
                }
            }

            return false;
        }

        /// <returns>was Updating stoped by user. Or was error. Result false means that update is successful</returns>
        public bool ShortTopPlatesUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                StartProgress(startProgress);

                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache =
                        DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
                }

                Init(totalWallFrame);
                PrepareSplitInfo(null);
                // A top plate pass that runs once, with the same arguments as the first pass in
                // UpdateFrame.
                UpdateTopPlates(out var oldTopProfile,
                    out var topProfileUpdater);
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return true;

                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }

                MiterUtils.MiterTopBottomBeams(_frame, _doc);

                // Only the top plate beams are marked, with the top stud type.
                GetFrameMarker().SetFramingMark(totalWallFrame.GetAllTopPlateBeams(_doc), StudType.TopStud);

                Progress.SetComment(Localization.GetString("messageSavingFrame"));

                _frame.PersistOn(_frameHost, _frameManager.Frame.LayerInfo.MainLayer);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return true;
            }
            catch
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Progress.Hide(true);
                    }
                }
                catch
                {
                }
            }

            return false;
        }


        /// <returns>was Updating stoped by user. Or was error. Result false means that update is successful</returns>
        public bool ShortTopCoverPlatesUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                StartProgress(startProgress);

                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache =
                        DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
                }

                Init(totalWallFrame);
                PrepareSplitInfo(null);

                var currentTopCoverProfileModel = _frame.GetCurrentTopCoverProfileModel();
                var topCoverTopProfileUpdater = TopProfileUpdaterFactory.Create(
                    _frameManager, OpeningBoxes,
                    _neededTJoinSplits, _neededTopBottomPlateSplits,
                    SetFlangeForTop, true);
                // A single cover pass, flagged as the final round.
                topCoverTopProfileUpdater.Update
                    (currentTopCoverProfileModel,
                        _frameManager.GetNeededTopProfileModel(true, topCoverTopProfileUpdater.GetTopCoverSideWidth()),
                        true, true, false, false, true);


                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return true;

                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }

                MiterUtils.MiterTopBottomBeams(_frame, _doc);

                // The marked beams come from GetAllTopPlateBeams and are given the top stud type.
                GetFrameMarker().SetFramingMark(totalWallFrame.GetAllTopPlateBeams(_doc), StudType.TopStud);

                Progress.SetComment(Localization.GetString("messageSavingFrame"));

                _frame.PersistOn(_frameHost, _frameManager.Frame.LayerInfo.MainLayer);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return true;
            }
            catch
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Progress.Hide(true);
                    }
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Runs a top plate pass and hands back the current model and the updater, so a final pass
        /// can reuse them.
        /// </summary>
        private void UpdateTopPlates(out TopProfileModel currentTopPlateProfileModel,
            out TopProfileUpdater topProfileUpdater)
        {
            Progress.SetComment(Localization.GetString("messageUpdatingFrameTop"));
            currentTopPlateProfileModel = _frame.GetCurrentTopPlatesProfileModel();
            // Unlike the cover updater, this factory call has no trailing true flag.
            topProfileUpdater = TopProfileUpdaterFactory.Create(
                _frameManager, OpeningBoxes,
                _neededTJoinSplits, _neededTopBottomPlateSplits,
                SetFlangeForTop);
            // The pass always uses the needed top model the manager already holds.
            topProfileUpdater.Update(currentTopPlateProfileModel,
                _frameManager.NeededTopProfileModel, true, false, false, true, true);
        }

        /// <summary>
        /// Runs a bottom plate pass and hands back its current model and updater. UpdateFrame
        /// passes false for the final flag, and the short bottom update passes true.
        /// </summary>
        private void UpdateBottomPlates(out BottomProfileModel currentBottomPlateProfileModel,
            out BottomProfileUpdater bottomProfileUpdater, bool isFinalRoundOfUpdate = true)
        {
            Progress.SetComment(Localization.GetString("messageUpdatingFrameBottom"));
            currentBottomPlateProfileModel = _frame.GetCurrentBottomPlatesBottomProfileModel();
            // The factory gets the current split lists and the flange callback, so the plates are
            // split and shortened at the frame ends.
            bottomProfileUpdater = BottomProfileUpdaterFactory.Create(
                _frame, _frameManager, _frameManager.FramingSymbols, OpeningBoxes,
                _neededTJoinSplits, _neededTopBottomPlateSplits,
                SetFlangeForTop);

            var deleteOldSlopedsides = true;

            // The final-round flag is passed as the last argument, and old sloped sides are always
            // deleted.
            bottomProfileUpdater.UpdateBottomSegments(currentBottomPlateProfileModel,
                _frameManager.NeededBottomProfileModel,
                deleteOldSlopedsides, true, false, true, isFinalRoundOfUpdate);
        }


        public void PrepareSplitInfo(SegmentSplitInfo splitInfo)
        {
            // The T-join splits are computed before the plate splits. Both lists are later handed
            // to the plate updater factories, so this method must run after Init and before any
            // plate update.
            _neededTJoinSplits = RecalculateNeedSplits(_frameManager.WallConnectionInfo);

            _neededTopBottomPlateSplits = RecalculateNeedTopBottomPlateSplits();

            try
            {
                if (splitInfo != null &&
                    !_frameManager.WallConnectionInfo.CoreStartInfo._wallJoinType
                        .IsVJoin() &&
                    !_frameManager.WallConnectionInfo.CoreEndInfo._wallJoinType
                        .IsVJoin())
                {
                    // The caller's split is added only when neither core end is a V-join and no
                    // recalculated split already carries the same T-joiner UID. Note that a null
                    // Settings on splitInfo is caught by the surrounding catch.
                    if (!_neededTJoinSplits.Any(x =>
                            x.Settings != null && x.Settings[SettingsConstants.TJoinnerUID].ToString() ==
                            splitInfo.Settings[SettingsConstants.TJoinnerUID].ToString()))
                        _neededTJoinSplits
                            .Add(splitInfo);
                }
            }
            catch
            {
            }
        }

        public void Init(TotalFrame totalWallFrame)
        {
            _frame = totalWallFrame;

            // Init rebuilds the framing manager and the needed bottom profile from the current
            // frame. Every update entry point calls it first, because the other steps read
            // _frameManager and _frame.
            _frame.SetDefault(_frame.GetDefaultFrameInfo());

            // Unlike the managers built by the alignment entry points, this one gets the frame's
            // default info and the frame itself.
            _frameManager = new WallFramingManager(_frameHost, MainLayer, _frame.DefaultFrameInfo, _frame);

            // The needed bottom profile is computed from the manager's datum plane, layer width
            // and host profile curves, using the temporary frame's center.
            _frameManager.NeededBottomProfileModel =
                new BottomProfileModelCalculator(_frameManager.DatumPlane, null, _frame, _frameManager.FrameHost,
                        _frameManager.FrameHostProfile.GetCurrentLayerWidth(),
                        _frameManager.ProfileCurvesWithJoinedSlopedFaceInfo)
                    .GetBottomProfileModel(_frameManager.FrameHostProfileCurveModel, _frameManager.TmpFrame.Center,
                        false);
        }

        /// <summary>
        /// Returns the element-based opening boxes. They are computed lazily the first time they
        /// are requested with getForReal set.
        /// </summary>
        public List<OrientedBoundingBoxFromElements> GetOpeningBoxesFromElements(bool getForReal = false)
        {
            // Without getForReal, callers always receive a new empty list and no boxes are
            // computed.
            if (!getForReal)
                return new List<OrientedBoundingBoxFromElements>();

            // The lazy fill happens only for a list that is non-null but empty. A null list is
            // returned as it is.
            if (_openingBoxesFromElements != null && !_openingBoxesFromElements.Any())
                _openingBoxesFromElements = FrameBoxes.GetOpeningBoxesFromElements(_frameManager);


            return _openingBoxesFromElements;
        }


        /// <summary>
        /// Deletes the details of the four detail kinds. The two flags go to the first three kinds
        /// only. Everything runs in one try block, so a failure stops the remaining deletions.
        /// </summary>
        public static void DeleteAllDetails(TotalFrame totalWallFrame, Document doc,
            bool deleteOnlyDetailsAddedWithSeparateAddCommand, bool deleteOnlyDetailsAddedStandartWay)
        {
            try
            {
                FrameDeleter.Delete(totalWallFrame.DetailsOnHorizontalManager, doc,
                    deleteOnlyDetailsAddedWithSeparateAddCommand, deleteOnlyDetailsAddedStandartWay);

                FrameDeleter.Delete(totalWallFrame.VerticalHoleManager, doc,
                    deleteOnlyDetailsAddedWithSeparateAddCommand, deleteOnlyDetailsAddedStandartWay);

                FrameDeleter.Delete(totalWallFrame.DetailsOnStudsJoistsManager, doc,
                    deleteOnlyDetailsAddedWithSeparateAddCommand, deleteOnlyDetailsAddedStandartWay);

                // Additional details are deleted without the filter flags.
                FrameDeleter.Delete(totalWallFrame.AdditionalDetailsManager, doc);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Extends opening sills and headers, then recalculates intersection start and end data
        /// when needed. The argument is used only for its ridge settings.
        /// </summary>
        private void ExtendSillHeaderIfNeeded(TotalFrame totalWallFrame)
        {

            // The extender works on _frame and its openings, in the host profile's plane.
            var extender = new ExtendOpeningUtils(_frame, _frameManager.FrameHostProfile.ProfilePlane,
                _frame.FrameOpenings, _frameManager.FrameHost, this);
            var needRedraw = extender.ExtendHeaderSillIfNeeded(true);

            var fi = new FrameIntersector(_frame, _frameManager.FrameHost.Document);

            // Recalculation runs when the extension changed something, or when the frame has
            // openings or ridges. needRedraw is passed through.
            if (needRedraw || _frame.HasFrameOpenings() || totalWallFrame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
                fi.RecalculateStartEndData(needRedraw);
        }

        /// <summary>
        /// Runs two extension steps, each in its own try block: the T-join panel split, then the
        /// top and bottom extension.
        /// </summary>
        private void MakePanelExtensions()
        {
            try
            {
                var TJoinExtender =
                    new TJoinPanelSplitter(_frame, _frameManager.WallConnectionInfo, _frameManager.FrameHostProfile);
                TJoinExtender.ExtendToAndSplit();
            }
            catch
            {
            }

            try
            {
                // The top and bottom extension runs even when the T-join step failed.
                var TopBottomExtender =
                    new TopBottomExtender(_frame, _frameManager.WallConnectionInfo, _frameManager.FrameHostProfile);
                TopBottomExtender.Extend();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Rebuilds the planes of the stored splits, removes splits whose stud is gone, and appends
        /// the frame-end splits. The result feeds the plate updaters.
        /// </summary>
        private List<SegmentSplitInfo> RecalculateNeedTopBottomPlateSplits()
        {
            try
            {
                // Iterates backwards because splits whose splitting stud no longer exists in the
                // document are removed from the stored frame while the loop runs.
                for (var i = _frame.SplitsOfFrame.Splits.Count - 1; i >= 0; i--)
                {
                    var splitInfo = _frame.SplitsOfFrame.Splits[i];

                    if (splitInfo.Settings != null &&
                        splitInfo.Settings.ContainsKey(SettingsConstants.SplitingStudUID))
                    {
                        // The splitting stud is looked up by its UniqueId. A missing element drops
                        // the split.
                        var e = CollectorUtils.GetElement(_doc,
                            splitInfo.Settings[SettingsConstants.SplitingStudUID].ToString());
                        if (e != null)
                        {
                            // A stud-driven split plane is rebuilt on every update from the stud's
                            // current location. The plane normal is the frame's start-to-end
                            // direction, so the split follows the stud if it has moved.
                            splitInfo.SplitPlane =
                                new FrameDatumPlane(_frameHost,
                                    PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                                        e.GetLocationCurveCurve().GetEndPoint(0)));
                        }
                        else
                        {
                            // The removal changes the stored frame, so the split is also gone
                            // after the next persist.
                            _frame.SplitsOfFrame.Splits.RemoveAt(i);
                        }
                    }
                    else if (splitInfo.Settings?.ContainsKey(SettingsConstants.SplitReasonIsAutoPlateSplitWithFreeDistance) == true)                   
                    {
                        if (splitInfo.Settings.ContainsKey(SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint))
                        {
                            try
                            {
                                // Auto free-distance splits rebuild their plane from the stored
                                // point. If that point cannot be read, the split keeps its
                                // previous plane.
                                splitInfo.SplitPlane =
                                    new FrameDatumPlane(_frameHost,
                                        PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                                        splitInfo.GetSerializedSetting<ZenveFen.Revit.Extentions.Serialization.XYZ>(SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint).GetXYZ()));
                            }
                            catch { }
                        }
                    }
                }

                // The stored splits are copied first, so that adding the frame-end splits does not
                // write them into the persisted split list.
                var res = _frame.SplitsOfFrame.Splits.ToList();

                // Frame-end splits are recomputed on every call and are never stored in the
                // frame's split list.
                res.AddRange(new PlateSplitFromFrameEnds(_frameManager).ApplyFrameEndsSplitSettings());

                // Returns the stored splits first and the frame-end splits after them.
                return res;
            }
            catch
            {
            }

            // If anything fails, an empty list is returned rather than null, so callers can
            // enumerate the result without checking.
            return new List<SegmentSplitInfo>();
        }


        /// <summary>
        /// Opens the shared progress window when asked to. Any failure while showing it is
        /// swallowed.
        /// </summary>
        public static void StartProgress(bool startProgress, string title = "", bool showCancelButton = true)
        {
            try
            {
                // With startProgress false, this method does nothing, and any window the caller
                // opened stays as it is.
                if (startProgress)
                {
                    if (Progress.IsShown)
                    {
                        // An already open progress window is closed first, so only one window is
                        // shown for the new title.
                        Progress.Hide(true);
                    }

                    if (string.IsNullOrWhiteSpace(title))
                        title = Localization.GetString("messageUpdatingFrame");

                    // The window is shown with the given or default title, and a cancel button is
                    // added unless turned off.
                    Progress.Show(title, true);

                    if (showCancelButton)
                        Progress.ShowCancelButton();
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Recalculate Need Splits for t connection
        /// </summary>
        /// <param name="coreInfo"></param>
        /// <returns></returns>
        public List<SegmentSplitInfo> RecalculateNeedSplits(
            CoreConnectionInfo coreInfo)
        {
            // Only wall hosts produce T-join splits. Any other host returns an empty list.
            var res = new List<SegmentSplitInfo>();

            try
            {
                // The parent host decides whether splits are sought, but the connections are read
                // from DirectFrameHost cast to a wall.
                if (_frameHost.ParentHost is Wall)
                {
                    // Each connection carries the connected wall and its connection type.
                    var connections =
                        WallConnectionUtilities.GetTTypeConnectionsFromWall(_doc,
                            _frameHost.DirectFrameHost as Wall);

                    foreach (var connectedWallAndInteger in connections)
                    {
                        try
                        {
                            // The connecting wall's profile is computed in this updater's needed
                            // layer, so the splits follow the same layer.
                            var connectingWallFrameHostProfile =
                                HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(
                                    connectedWallAndInteger.Wall, _wallsProfile.NeededLayer, null);

                            // The connecting wall's current layer. It decides whether a same-layer
                            // frame can be extended.
                            var intersectingLayer = connectingWallFrameHostProfile.GetCurrentLayer();


                            // Configurations that need splits get a split at the layer gap, with
                            // SplitOffset set to the gap width. Other configurations split only
                            // when the connected wall's frame on the same layer can be extended
                            // into this one.
                            if (!_frame.GetConfigurationType().IsTJoinAllowedWithoutSplits())
                            {
                                if (connectedWallAndInteger._connectionType !=
                                    WallConnectionType.CenterLineOverlapBothStudsConnected)
                                {
                                    var layerGaps = LayerJoinUtilities.GetGapFromTConnectingWall(_frameHost.ParentHost,
                                        connectedWallAndInteger.Wall, _frameManager.FrameHostProfile.GetCurrentLayer(),
                                        connectedWallAndInteger, _frameManager.DatumPlane.BottomToTop);


                                    // The layer gaps are merged into one gap along the host's
                                    // left-to-right direction.
                                    var gap = LayerGapUtils.CombineGaps(layerGaps, _frameHost.Fv.LeftToRight);

                                    // The split plane passes through the gap midpoint, with the
                                    // connecting wall's profile normal. For example, a gap 0.1
                                    // wide gives a SplitOffset of 0.1.
                                    var splitInfo = new SegmentSplitInfo
                                    {
                                        SplitPlateType = SplitPlateTypes.OneWithNumber,
                                        SplitPlane =
                                            new FrameDatumPlane(connectingWallFrameHostProfile.Host,
                                                PlaneUtils.NewPlane(connectingWallFrameHostProfile.ProfilePlane
                                                    .Normal, gap.MidPoint)),
                                        SplitOffset = gap.Width
                                    };

                                    // -99 is the plate number stored for gap splits. It is a fixed
                                    // value that is compared elsewhere, so it must not be changed
                                    // independently.
                                    splitInfo.Settings.Add(SettingsConstants.PlateNumber, -99);
                                    // The T-joiner UID is what UpdateTJoins and PrepareSplitInfo
                                    // use to match splits to their connecting wall.
                                    splitInfo.Settings.Add(SettingsConstants.TJoinnerUID,
                                        connectedWallAndInteger.Wall.UniqueId);
                                    splitInfo.Settings.Add(SettingsConstants.SplitTop, true);
                                    splitInfo.Settings.Add(SettingsConstants.SplitBottom, true);
                                    // This condition is always false inside this branch, because
                                    // the enclosing test has already excluded the
                                    // centre-line-overlap connection type.
                                    splitInfo.Settings.Add(SettingsConstants.SplitReasonIsTJoinWithGap,
                                        connectedWallAndInteger._connectionType ==
                                        WallConnectionType.CenterLineOverlapBothStudsConnected
                                    );


                                    splitInfo.SplitReason = SplitReasons.GapInLayer;
                                    // A split is skipped when an earlier split already lies on the
                                    // same plane (zero distance between the planes). This prevents
                                    // two T-joins at one location from producing duplicate splits.
                                    var s = res.Any(x =>
                                        x.SplitPlane.FramePlane.GetDistanceBetweenPlanes(
                                            splitInfo.SplitPlane.FramePlane).IsZero());
                                    if (!s)
                                        res.Add(splitInfo);
                                }
                            }
                            else if (intersectingLayer != null)
                            {
                                // A V-join at either core end prevents these extension splits.
                                if (!coreInfo.CoreStartInfo._wallJoinType
                                        .IsVJoin() &&
                                    !coreInfo.CoreEndInfo._wallJoinType
                                        .IsVJoin())
                                {
                                    var connectedWalframesAndFrameHostLayers
                                        = connectedWallAndInteger.Wall.GetTotalFramesFromElement();

                                    // Finds the connected wall's frame on the layer that equals
                                    // the intersecting layer.
                                    var wallFrameLayer = connectedWalframesAndFrameHostLayers
                                        ?.Find(x => LayerComparer.IsEqual(_doc, x.LayerInfo, intersectingLayer));

                                    // A split is added only when the connected frame passes both
                                    // top-extension checks.
                                    if (wallFrameLayer != null &&
                                        TopBottomExtender.ValidateForExtendingTop(wallFrameLayer, 1) &&
                                        TopBottomExtender.ValidateForExtendingTop(_frame, wallFrameLayer))
                                    {
                                        // Splits on the connecting wall's own profile plane,
                                        // offset by that frame's top plate height. For example, a
                                        // plate height of 0.125 gives an offset of 0.125.
                                        var splitInfo = new SegmentSplitInfo
                                        {
                                            SplitPlateType = SplitPlateTypes.OneWithNumber,
                                            SplitPlane = connectingWallFrameHostProfile.ProfilePlane,
                                            SplitOffset = wallFrameLayer.GetTop_Plate_h()
                                        };

                                        splitInfo.Settings.Add(SettingsConstants.PlateRowNumber, 0);
                                        splitInfo.Settings.Add(SettingsConstants.TJoinnerUID,
                                            connectedWallAndInteger.Wall.UniqueId);

                                        splitInfo.Settings.Add(SettingsConstants.SplitTop, true);
                                        // The bottom plate is split only when bottom extension
                                        // also validates.
                                        splitInfo.Settings.Add(SettingsConstants.SplitBottom,
                                            TopBottomExtender.ValidateForExtendingBottom(_frame, wallFrameLayer));

                                        var s = res.Any(x =>
                                            x.SplitPlane.FramePlane.GetDistanceBetweenPlanes(
                                                splitInfo.SplitPlane.FramePlane).IsZero());
                                        if (!s)
                                            res.Add(splitInfo);
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }

            // Connections that failed are skipped one at a time, so the list holds the splits of
            // the connections that succeeded.
            return res;
        }


        /// <summary>
        /// Returns the frame polygon, which is built from this updater on first use.
        /// </summary>
        public FramePolygon GetFramePolygon()
        {
            // The polygon is built once per updater and cached. Later frame changes do not refresh
            // it.
            if (_framePolygon == null) _framePolygon = FramePolygon.GetFramePolygon(this);

            return _framePolygon;
        }

        /// <summary>
        /// Refreshes the ridge studs of the frame's top and bottom profile nodes, avoiding
        /// openings, wall ends and T-joins.
        /// </summary>
        public void UpateProfileNodes(TotalFrame frame)
        {
            try
            {
                if (frame != null)
                {
                    // Frames without profile nodes are left untouched.
                    if ((frame.TopProfileNodes != null && frame.TopProfileNodes.Count > 0) ||
                        (frame.BottomProfileNodes != null && frame.BottomProfileNodes.Count > 0))
                    {
                        // The opening boxes come from the frame itself, with the flag set to
                        // false.
                        var openingBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(frame,
                            _frameHost.Document, false);

                        // Wall-end and T-join boxes are added only for wall hosts, and each is
                        // built in its own try block.
                        if (_frameHost.ParentHost is Wall)
                        {
                            try
                            {
                                var wallEndBoxes = OrientedXyzBoxUtils.GetWallEndBoxes(_frameHost.Document,
                                    _frameHost.ParentHost as Wall, frame.SideSegments, frame, _frameManager.FrameHostProfile);
                                openingBoxes.AddRange(wallEndBoxes);
                            }
                            catch
                            {
                            }

                            try
                            {
                                var tjoinBoxes = OrientedXyzBoxUtils.GetTJoinBoxes(_frameHost.Document,
                                    _frameHost.ParentHost as Wall, frame.TJoinsManger, frame, _frameManager.CurrentLayerWidth);
                                openingBoxes.AddRange(tjoinBoxes);
                            }
                            catch
                            {
                            }
                        }

                        // Top ridge studs avoid openings, wall ends and T-join boxes. Bottom ridge
                        // studs additionally avoid the ridge boxes of the top nodes.
                        try
                        {
                            foreach (var node in frame.TopProfileNodes)
                            {
                                // Each top node gets a fresh ridge stud updater that shares the
                                // same box list.
                                new RidgeStudUpdater(_frameManager, openingBoxes).CreateUpdateTopRidgeStuds(node.Ridge, node);
                            }
                        }
                        catch
                        {
                        }

                        try
                        {
                            // A copy is used, so adding the ridge boxes does not change the list
                            // the top nodes used.
                            var oldBoxes = new List<OrientedXYZBox>();
                            oldBoxes.AddRange(openingBoxes);

                            // The ridge boxes of the top nodes use the frame's direction and the
                            // host normal.
                            var ridgeBoxes = OrientedXyzBoxUtils.GetRidgeBoxes(_frameHost.Document, frame.TopProfileNodes,
                                frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _frameHost.Fv.Normal, _frameHost);
                            oldBoxes.AddRange(ridgeBoxes);

                            foreach (var node in frame.BottomProfileNodes)
                            {
                                new RidgeStudUpdater(_frameManager, oldBoxes).CreateUpdateBottomRidgeStuds(node.Ridge, node);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the frame's T-joins from the walls that connect now. Joins that are gone or not
        /// allowed are deleted, and the rest are created or updated.
        /// </summary>
        public void UpdateTJoins(TotalFrame totalWallFrame, double verticalStudB, List<OrientedXYZBox> openingBoxes)
        {
            try
            {
                if (_frameHost.ParentHost is Wall)
                {
                    // A frame without a T-join manager gets an empty one, so the passes below can
                    // add joins.
                    if (totalWallFrame.TJoinsManger == null)
                    {
                        totalWallFrame.TJoinsManger = new TJoinManager
                        {
                            TJoins = new List<TJoinInfo>()
                        };
                    }

                    // The needed joins are computed from the current document, the stud width and
                    // the host profile.
                    var needed = TJoinManager.GetNeededTTypeJoins(_doc, _frameHost,
                        verticalStudB, _frameManager.FrameHostProfile,
                        totalWallFrame);


                    // Every cross-type join is deleted and rebuilt on each update. Iterating from
                    // the end keeps the indices valid while entries are removed.
                    for (var i = totalWallFrame.TJoinsManger.TJoins.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            var currentTJoinInfo = totalWallFrame.TJoinsManger.TJoins[i];

                            if (currentTJoinInfo.TConnectionType == TJoinConnectionType.Cross)
                            {
                                FrameDeleter.Delete(currentTJoinInfo, Doc);
                                totalWallFrame.TJoinsManger.TJoins.RemoveAt(i);
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Adds a join for each needed wall that has none yet, including each wall
                    // inside a cross join.
                    foreach (var neededtJoinInfo in needed)
                    {
                        if (neededtJoinInfo.IsCrossJoin)
                        {
                            foreach (var crossJoin in neededtJoinInfo.CrossJoins)
                            {
                                // A join is added only when no existing entry refers to the same
                                // connecting wall. This keeps at most one T-join per connector
                                // wall UniqueId.
                                if (totalWallFrame.TJoinsManger.TJoins.All(x =>
                                        x.ConnectorWallUID != crossJoin.Info.Wall.UniqueId))
                                {
                                    // New joins take their type and connection config from the
                                    // frame's default wall frame settings.
                                    var tJoinInfo = crossJoin.Info.CreateTJoinInfo(_doc, _frameHost,
                                        crossJoin.Info.Wall,
                                        totalWallFrame.GetDefaultFrameInfo().DefaultWallFrame.TJoinType,
                                        _wallsProfile);

                                    tJoinInfo.ConnectionConfig =
                                        totalWallFrame.GetDefaultFrameInfo().DefaultWallFrame.TConnectionConfig;

                                    totalWallFrame.TJoinsManger.TJoins.Add(tJoinInfo);
                                }
                            }
                        }
                        else
                        {
                            if (totalWallFrame.TJoinsManger.TJoins.All(x =>
                                    x.ConnectorWallUID != neededtJoinInfo.Wall.UniqueId))
                            {
                                var tJoinInfo = neededtJoinInfo.CreateTJoinInfo(_doc, _frameHost,
                                    neededtJoinInfo.Wall,
                                    totalWallFrame.GetDefaultFrameInfo().DefaultWallFrame.TJoinType,
                                    _wallsProfile);

                                tJoinInfo.ConnectionConfig =
                                    totalWallFrame.GetDefaultFrameInfo().DefaultWallFrame.TConnectionConfig;

                                totalWallFrame.TJoinsManger.TJoins.Add(tJoinInfo);
                            }
                        }
                    }

                    // Existing joins whose connecting wall is no longer in the needed list are
                    // deleted. This covers both plain T-joins and the walls inside cross joins.
                    // Surviving non-cross joins get their centre curve refreshed from the
                    // connecting wall.
                    for (var i = totalWallFrame.TJoinsManger.TJoins.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            var currentTJoinInfo = totalWallFrame.TJoinsManger.TJoins[i];
                            WallAndInteger wallAndIntegerOfCurrentTJoinInfo = null;

                            try
                            {
                                // Looks up the join's wall among the plain needed joins first, and
                                // then among the walls inside cross joins.
                                wallAndIntegerOfCurrentTJoinInfo = needed.Find(x =>
                                    x.Wall.UniqueId == currentTJoinInfo.ConnectorWallUID);

                                if (wallAndIntegerOfCurrentTJoinInfo == null)
                                {
                                    // Cross joins are searched only when no plain needed join
                                    // matched the UID.
                                    var cw = needed.Where(x => x.IsCrossJoin).SelectMany(x => x.CrossJoins).FirstOrDefault(x => x.Info.Wall.UniqueId == currentTJoinInfo.ConnectorWallUID);
                                    if (cw != null)
                                    {
                                        wallAndIntegerOfCurrentTJoinInfo = cw.Info;
                                    }
                                }
                            }
                            catch { }


                            if (wallAndIntegerOfCurrentTJoinInfo == null)
                            {
                                FrameDeleter.Delete(currentTJoinInfo, Doc);
                                totalWallFrame.TJoinsManger.TJoins.RemoveAt(i);
                            }
                            else
                            {
                                // Cross joins were rebuilt in the pass above, so only non-cross
                                // joins need their centre line reset here.
                                if (currentTJoinInfo.TConnectionType != TJoinConnectionType.Cross)
                                {
                                    totalWallFrame.TJoinsManger.TJoins[i].CenterSegment.ProfileCurve.SetCurve
                                    (wallAndIntegerOfCurrentTJoinInfo.GetCenterLine(_doc, _frameHost,
                                        wallAndIntegerOfCurrentTJoinInfo.Wall, _wallsProfile));
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Pairs are collected per needed entry, so a cross join sends all its walls to
                    // CreateUpdateTJoin in one call.
                    foreach (var needed2 in needed)
                    {
                        var existingAndSplitInfoPairs =
                            new List<Tuple<TJoinInfo, SegmentSplitInfo>>();

                        if (needed2.IsCrossJoin)
                        {
                            foreach (var crossJoin in needed2.CrossJoins)
                            {
                                {
                                    var existing = totalWallFrame.TJoinsManger.TJoins.FirstOrDefault(x =>
                                        x.ConnectorWallUID ==
                                        crossJoin.Info.Wall.UniqueId);

                                    // Gap splits are matched to this join by the T-joiner wall
                                    // UniqueId stored in the split settings. Only the first match
                                    // is passed on as the split for this join.
                                    var tJoinGapSplits = _neededTJoinSplits.FindAll(x =>
                                        x.SplitReason == SplitReasons.GapInLayer &&
                                        x.GetSetting(SettingsConstants.TJoinnerUID) == existing.ConnectorWallUID);

                                    // Each cross wall is tested separately, with its own gap
                                    // splits.
                                    var allowTJoin = AllowTJoin(totalWallFrame, tJoinGapSplits, crossJoin.Info,
                                        _frameManager);

                                    SegmentSplitInfo foundSplit = null;

                                    // When several gap splits match, only the first is paired with
                                    // the join.
                                    if (tJoinGapSplits.Count > 0) foundSplit = tJoinGapSplits[0];

                                    if (allowTJoin) existingAndSplitInfoPairs.Add(
                                        new Tuple<TJoinInfo, SegmentSplitInfo>(existing, foundSplit));
                                    else
                                        existing.ConnectorWallUID = "DELETE";
                                }
                            }
                        }
                        else
                        {
                            // The join created or kept above for this wall is looked up by the
                            // wall's UniqueId.
                            var existing = totalWallFrame.TJoinsManger.TJoins.FirstOrDefault(x =>
                                x.ConnectorWallUID ==
                                needed2.Wall.UniqueId);

                            var tJoinGapSplits = _neededTJoinSplits.FindAll(x =>
                                x.SplitReason == SplitReasons.GapInLayer &&
                                x.GetSetting(SettingsConstants.TJoinnerUID) == existing.ConnectorWallUID);

                            // Plain joins use the needed entry itself as the connection for the
                            // allow test.
                            var allowTJoin = AllowTJoin(totalWallFrame, tJoinGapSplits, needed2, _frameManager);

                            SegmentSplitInfo foundSplit = null;

                            if (tJoinGapSplits.Count > 0) foundSplit = tJoinGapSplits[0];

                            if (allowTJoin)
                                existingAndSplitInfoPairs.Add(
                                    new Tuple<TJoinInfo, SegmentSplitInfo>(existing, foundSplit));
                            else
                                existing.ConnectorWallUID = "DELETE";
                        }

                        // "DELETE" is a marker written just above for joins that are no longer
                        // allowed. Their beams are removed first, and then the entries themselves,
                        // so no beams are left behind without a T-join entry to own them.
                        totalWallFrame.TJoinsManger.TJoins.Where(x => x.ConnectorWallUID == "DELETE").ForEachExt
                        (x => x.CenterSegment.RemoveAllBeams(Doc));
                        totalWallFrame.TJoinsManger.TJoins.RemoveAll(x => x.ConnectorWallUID == "DELETE");

                        // CreateUpdateTJoin runs only when at least one join of this needed entry
                        // was allowed.
                        if (existingAndSplitInfoPairs.Any())
                        {
                            // Receives the host level, the opening boxes and the layer profile,
                            // together with the join and split pairs.
                            TJoinUpdater.CreateUpdateTJoin(
                                _frameHost,
                                _doc,
                                totalWallFrame,
                                existingAndSplitInfoPairs,
                                _frameManager.FrameHostLevel,
                                openingBoxes,
                                _wallsProfile);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decides whether a T-join is built for one connection. For example, with a configuration
        /// that needs splits, no gap split and a centre-line-overlap connection, the layer-gap test
        /// decides. With one gap split, true is returned without that test.
        /// </summary>
        public static bool AllowTJoin(TotalFrame totalWallFrame, List<SegmentSplitInfo> gapByTJoiner,
            WallAndInteger wai, WallFramingManager framingManager)
        {
            // Read from the frame's configuration type. It can turn the join on even without gap
            // splits.
            var isTJoinAllowedWithoutSplits = totalWallFrame.GetConfigurationType().IsTJoinAllowedWithoutSplits();
            // Uses non-short-circuit OR, so both operands are always evaluated. A T-join is
            // allowed when at least one gap split exists for this T-joiner, or when the
            // configuration allows T-joins without splits.
            var allowTJoin = gapByTJoiner.Count > 0 | isTJoinAllowedWithoutSplits;

            // For a centre-line-overlap connection with both studs connected, the layer gap test
            // decides the result instead. This applies when no gap split allowed the join, and
            // also whenever the configuration allows T-joins without splits, overriding the value
            // computed above.
            if ((!allowTJoin | isTJoinAllowedWithoutSplits) &&
                wai._connectionType == WallConnectionType.CenterLineOverlapBothStudsConnected)
            {
                // The layer-gap test uses the connection's first wall and the host's current
                // layer, measured bottom to top.
                allowTJoin = LayerJoinUtilities
                    .IsTjoinNeededForTwithGap(framingManager.FrameHost.ParentHost, wai._wall0,
                        framingManager.FrameHostProfile.GetCurrentLayer(), wai,
                        framingManager.DatumPlane.BottomToTop);
            }

            return allowTJoin;
        }

        /// <summary>
        /// Regenerates, finds the side joins, and then updates the sides and V-join parameters.
        /// Failures are swallowed.
        /// </summary>
        public void ReUpdateSides(TotalFrame totalWallFrame, WallFramingManager wallFramingMngr)
        {
            try
            {
                // The document is regenerated before join detection, so joins are found against
                // the current side beam geometry.
                DocumentRefreshUtils.RegenerateDocument(_frameHost.Document);

                // Side joins are found in the manager's host document.
                totalWallFrame.FindSideSegmentsJoinsTo(wallFramingMngr.FrameHost.Document);
                // Also refreshes the V-join parameters, even when the side update throws.
                UpdateSideSegmentsTopBottomJoin(totalWallFrame);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Computes the needed frame ends, copies them into the frame's side segments, recalculates
        /// extensions against the main frame, and then rebuilds each side's beams.
        /// </summary>
        public void UpdateSideSegments(TotalFrame totalWallFrame,
            WallFramingManager wallFramingMngr, bool isFinalUpdateRound = true, bool isShortUpdate = false)
        {
            try
            {
                if (totalWallFrame.SideSegments != null)
                {
                    // The ends calculator uses the given manager, so its datum plane and host
                    // decide the side positions.
                    var frameEndsCalculator = new FrameEndsCalculator(wallFramingMngr);

                    // A short update passes isShortUpdate through to the end calculation.
                    var wallEnds = frameEndsCalculator.GetFrameHostSideSegments(isShortUpdate);

                    // A frame without side segments is seeded with computed ends. The ends are
                    // then computed again after the side-cut-out openings have cleared sides, so
                    // the stored ends reflect those openings.
                    if (totalWallFrame.SideSegments.Count == 0)
                    {
                        totalWallFrame.SideSegments = wallEnds;
                        SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(_frameManager);
                        wallEnds = frameEndsCalculator.GetFrameHostSideSegments(false);
                        SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(_frameManager);
                        totalWallFrame.SideSegments = wallEnds;
                    }

                    // Curtain walls without curtain lines get their sides set to zero before the
                    // update.
                    wallFramingMngr.CurtainWallModel.SetWallSideToZeroIfNoCurtainLines(totalWallFrame.SideSegments);

                    if (wallEnds != null && wallEnds.Count > 0)
                    {
                        // Copies the needed ends into the current side segments in the document.
                        EndSegmentUpdaterUtils.UpdateCurrentFromNeeded(wallEnds,
                            totalWallFrame.SideSegments, _doc);

                        // The extensions are recalculated against the main frame before any beams
                        // are rebuilt.
                        new RecalculateFrameEndsExtensionByMainFrame(wallFramingMngr).RecalculateFrameExtensionByMainFrame(totalWallFrame.SideSegments);

                        SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(wallFramingMngr);

                        // Each side's profile beams are rebuilt only after the ends have been
                        // recalculated against the main frame.
                        totalWallFrame.SideSegments.ForEach(x => { UpdateSide(x, isFinalUpdateRound); });
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds each side's beams with the final-round default, then refreshes the V-join
        /// parameters.
        /// </summary>
        public void UpdateSideSegmentsTopBottomJoin(TotalFrame totalWallFrame)
        {
            try
            {
                if (totalWallFrame.SideSegments != null && totalWallFrame.SideSegments.Count > 0)
                {
                    foreach (var wall in totalWallFrame.SideSegments)
                    {
                        UpdateSide(wall);
                    }
                }
            }
            catch
            {
            }

            // Runs outside the try block, so V-join parameters are refreshed even after a failed
            // side update.
            UpdateVJoinParameters(totalWallFrame);
        }

        /// <summary>
        /// For each side segment, sets the V-join or F-join plate parameters, then the plate
        /// shortening or lengthening from the wall end.
        /// </summary>
        public void UpdateVJoinParameters(TotalFrame totalWallFrame)
        {
            try
            {
                if (totalWallFrame.SideSegments != null && totalWallFrame.SideSegments.Count > 0)
                {
                    // One shortening helper serves all sides and uses the current manager.
                    var plateShortenFromFrameEnds = new PlateShortenFromFrameEnds(_frameManager);

                    foreach (var wall in totalWallFrame.SideSegments)
                    {
                        UpdateVJoinParameters(wall);
                        // Shortening runs after the join parameters on the same side.
                        plateShortenFromFrameEnds.UpdatePlateShortenParameterOrLengthenFromWallEnd(wall);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passed to the plate updater factories as a callback. It returns the flange length for a
        /// plate end and can record which side beam the plate joins.
        /// </summary>
        public double SetFlangeForTop(bool startFlange, ProfileSegment topBottomSegment)
        {
            try
            {
                // Index 0 of SideSegments is taken as the start (left) side and index 1 as the end
                // (right) side. With fewer than two side segments the lookup throws, the catch
                // swallows it, and the method returns 0.
                var frameEndSegment = _frame.SideSegments[0];
                // A false startFlange selects the right side, which is index 1.
                if (!startFlange)
                    frameEndSegment = _frame.SideSegments[1];

                // A side with no framing beam gives no flange, and 0 is returned.
                var framingBeamInTopBottomSegment = frameEndSegment.GetFirstFramingBeam(_doc);
                if (framingBeamInTopBottomSegment != null)
                {
                    var elementHasCategory = false;
                    try
                    {
                        // Reading the category can throw for an element that is no longer valid.
                        // That case is treated as no category.
                        elementHasCategory = framingBeamInTopBottomSegment.Category != null;
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (elementHasCategory)
                        {
                            try
                            {
                                // The joining beam is recorded on the plate when the segments
                                // touch, or always when the newer lengthen-parameter detection is
                                // switched on globally.
                                if (IsSegmentsJoining(topBottomSegment, frameEndSegment) ||
                                    FullTopBottomProfileUpdaterBase.IsNewWayOfDetectingLengthenParametersForSplitted
                                )
                                {
                                    if (startFlange)
                                    {
                                        topBottomSegment.JoinsToOnStart = framingBeamInTopBottomSegment;
                                    }
                                    else
                                    {
                                        topBottomSegment.JoinsToOnEnd = framingBeamInTopBottomSegment;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }

                    // The flange side follows the same start-left and end-right mapping as the
                    // segment choice above.
                    FrameSide side;

                    side = FrameSide.Left;
                    if (!startFlange) side = FrameSide.Right;

                    // A side whose beams were removed by another element, and which now has no
                    // beams at all, contributes no flange. Without this early return the plate
                    // would still be shortened by the side symbol offset next to an empty end.
                    if (!frameEndSegment.ThisElementUidDeletedThisFrameEndBeams.IsNullOrWhiteSpace() &&
                        !frameEndSegment.GetAllBeams(_doc).Any())
                    {
                        // no flange for a side whose beams were deleted by FrameEndsManager
                        return 0;
                    }

                    // The flange is the side family symbol offset doubled. For example, an offset
                    // of 0.125 gives a flange of 0.25 on that end of the plate.
                    return new FrameEndsCalculator(_frameManager)
                               .GetSideFamilySymbolOffset(side) *
                           2;
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Checks whether the side segment and the plate segment meet at their ends. A distance of
        /// exactly 1 does not count, because the test is strict.
        /// </summary>
        private static bool IsSegmentsJoining(ProfileSegment topBottomSegment, EndFrameSegment frameEndSegment)
        {
            // Two segments count as joined when any endpoint of the side segment lies within 1
            // internal unit of either endpoint of the plate segment. All four start/end pairings
            // are tested, so the direction in which either curve was drawn does not matter.
            return (frameEndSegment.ProfileCurve.GetStartPoint().DistanceTo(topBottomSegment.ProfileCurve.GetStartPoint()) < 1) ||
                (frameEndSegment.ProfileCurve.GetEndPoint().DistanceTo(topBottomSegment.ProfileCurve.GetStartPoint()) < 1) ||
                (frameEndSegment.ProfileCurve.GetStartPoint().DistanceTo(topBottomSegment.ProfileCurve.GetEndPoint()) < 1) ||
                (frameEndSegment.ProfileCurve.GetEndPoint().DistanceTo(topBottomSegment.ProfileCurve.GetEndPoint()) < 1);
        }

        /// <summary>
        /// Rebuilds one side's profile beams. A null side is skipped, and any failure is swallowed.
        /// </summary>
        private void UpdateSide(EndFrameSegment frameEnd, bool isFinalUpdateRound = true)
        {
            try
            {
                if (frameEnd != null)
                {
                    // The custom join framer receives the host level and the frame, so the side
                    // beams follow the current plates.
                    new CustomJoinFramer(_frameManager).UpdateSideProfileBeams(_frameHost,
                        _doc, frameEnd, _frameManager.FrameHostLevel, _frame);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the join parameters on every beam of one side. V-joins get miter and rotation
        /// values, F-joins get a join angle with the miter flag cleared, and other joins are left
        /// alone.
        /// </summary>
        private void UpdateVJoinParameters(EndFrameSegment sideSegment)
        {
            if (sideSegment.JoinType.IsVJoin())
            {
                try
                {
                    var angleBetweenBothElementAttachingCenterLines = 0.0;

                    // The half angle between the connecting walls is passed on as the miter angle
                    // for each plate.
                    angleBetweenBothElementAttachingCenterLines = sideSegment.AngleBetweenConnectingWalls / 2;

                    // The rotation angle for top and bottom beams is derived from the side
                    // segment.
                    var rotAngle = VJoinUpdaterUtils.GetAngleForTopBottomBeams(sideSegment);

                    // All beams of the side are treated as plates to miter.
                    var platesToMiter = sideSegment.GetAllBeams(_doc);

                    foreach (var plate in platesToMiter)
                    {
                        VJoinUpdaterUtils.SetVConnectionParameters(
                            sideSegment, _frame, plate, rotAngle,
                            angleBetweenBothElementAttachingCenterLines, _doc);

                        // The miter parameter follows whether the V-join is set to be mitered.
                        FramingParameterUtils.SetParameterValue(plate, "Mitered Top&Bottom Plates",
                            sideSegment.VJoinData.IsVJoinAndMittered());
                    }
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    // Sides that are neither V-joins nor F-joins pass through both branches
                    // without changes.
                    if (sideSegment.JoinType.IsFJoin())
                    {
                        var platesToMiter = sideSegment.GetAllBeams(_doc);

                        foreach (var plate in platesToMiter)
                        {
                            FramingParameterUtils.SetParameterValue(plate, "Mitered Top&Bottom Plates", false);

                            // F-joins clear the miter flag. They set the join angle parameter
                            // along the start-to-end direction for the left side, and along the
                            // reversed direction for the right side.
                            if (sideSegment.Side == FrameSide.Left)
                            {
                                VJoinUpdaterUtils.SetVJoinAngleForTopBotomBeamsJoiningSide(_frame,
                                    plate, sideSegment.AngleBetweenConnectingWalls, _doc,
                                    _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                                    GLOBAL_PARAMETERS.V_JOIN_ANGLE_START);
                            }
                            else
                            {
                                VJoinUpdaterUtils.SetVJoinAngleForTopBotomBeamsJoiningSide(_frame,
                                    plate, sideSegment.AngleBetweenConnectingWalls, _doc,
                                    _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate(),
                                    GLOBAL_PARAMETERS.V_JOIN_ANGLE_END);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Deletes the whole frame. A progress window is opened only on request, and an existing
        /// window is not closed first.
        /// </summary>
        public void DeleteFrame(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                if (startProgress)
                {
                    Progress.Show(Localization.GetString("messageDeletingFrame"), true);
                    Progress.ShowCancelButton();
                }
            }
            catch
            {
            }

            try
            {
                // Deletion failures are swallowed. The finally block still hides the window this
                // call opened.
                FrameDeleter.Delete(totalWallFrame, _doc);
            }
            catch
            {
            }
            finally
            {
                // The progress window is hidden whenever it was opened here, even if deletion
                // threw.
                if (startProgress)
                {
                    Progress.Hide(true);
                }
            }
        }

        #region InsertLine

        /// <summary>
        /// Computes the offset insert curves of the needed top and bottom plates. It reads the
        /// manager, the split lists and the boxes, so Init must have run.
        /// </summary>
        public void CalculateTopBottomLinesWithOffset(out List<Curve> topCurvesWithOffsets, out List<Curve> bottomCurvesWithOffsets)
        {
           
            topCurvesWithOffsets = new List<Curve>();
            bottomCurvesWithOffsets = new List<Curve>();

            try
            {
                var topProfileUpdater = TopProfileUpdaterFactory.Create(
                    _frameManager, OpeningBoxes,
                    _neededTJoinSplits, _neededTopBottomPlateSplits,
                    SetFlangeForTop);

                // Offsets are applied to the manager's needed top model before the insert curves
                // are read from it.
                topProfileUpdater.ApplyOffsets(_frameManager.NeededTopProfileModel, true,
                    _frameManager.Frame.IsTopRotateBySlope());

                // The calculator is created with 0 as its second argument, and the top curves are
                // read from the first beam bottom.
                var topCurveWithOffsetCalculator =
                    new TopProfileInsertLineCalculator(_frameManager, 0);


                foreach (var top in _frameManager.NeededTopProfileModel.LeftSegmentGroup.Segments)
                    topCurvesWithOffsets.Add(topCurveWithOffsetCalculator.GetTopInsertCurve(top,
                        PlateInsertLineType.FirstBeamBottom));
                // Right-group segments are reversed, so the curves follow the left group and then
                // run back along the right group as one continuous chain.
                var revers = _frameManager.NeededTopProfileModel.RightSegmentGroup.Segments.ToList();
                revers.Reverse();
                foreach (var top in revers)
                    topCurvesWithOffsets.Add(topCurveWithOffsetCalculator.GetTopInsertCurve(top,
                        PlateInsertLineType.FirstBeamBottom));
            }
            catch
            {
            }

            try
            {
                var bottomProfileUpdater = BottomProfileUpdaterFactory.Create(
                    _frame, _frameManager, _frameManager.FramingSymbols, OpeningBoxes,
                    _neededTJoinSplits, _neededTopBottomPlateSplits,
                    SetFlangeForTop);

                // The bottom offsets use the frame's bottom slope rotation flag.
                bottomProfileUpdater.ApplyOffsets(_frameManager.NeededBottomProfileModel, true,
                    _frame.IsBottomRotateBySlope());


                var bottomCurveWithOffsetCalculator =
                    new BottomProfileInsertLineCalculator(_frameManager, 0);
                // The left group comes first, followed by the right group in reverse, just as for
                // the top curves.
                foreach (var bottom in _frameManager.NeededBottomProfileModel.LeftSegmentGroup.Segments)
                {
                    bottomCurvesWithOffsets.Add(bottomCurveWithOffsetCalculator.GetBottomSegmentInsertCurve2(
                        bottom, PlateInsertLineType.FirstBeamBottom));
                }

                var reverse = _frameManager.NeededBottomProfileModel.RightSegmentGroup.Segments.ToList();
                reverse.Reverse();
                foreach (var bottom in reverse)
                {
                    bottomCurvesWithOffsets.Add(bottomCurveWithOffsetCalculator.GetBottomSegmentInsertCurve2(
                        bottom, PlateInsertLineType.FirstBeamBottom));
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Works like CalculateTopBottomLinesWithOffset, except that bottom segments flagged to
        /// place their uncut form use that form for the insert curve.
        /// </summary>
        public void CalculateTopBottomLinesWithOffsetV2(out List<Curve> topCurvesWithOffsets,
            out List<Curve> bottomCurvesWithOffsets)
        {
          

            topCurvesWithOffsets = new List<Curve>();
            bottomCurvesWithOffsets = new List<Curve>();

            try
            {
                var topProfileUpdater = TopProfileUpdaterFactory.Create(
                    _frameManager, OpeningBoxes,
                    _neededTJoinSplits, _neededTopBottomPlateSplits,
                    SetFlangeForTop);
                topProfileUpdater.ApplyOffsets(_frameManager.NeededTopProfileModel, true,
                    _frameManager.Frame.IsTopRotateBySlope());

                var topCurveWithOffsetCalculator =
                    new TopProfileInsertLineCalculator(_frameManager, 0);
                foreach (var top in _frameManager.NeededTopProfileModel.LeftSegmentGroup.Segments)
                    topCurvesWithOffsets.Add(topCurveWithOffsetCalculator.GetTopInsertCurve(top,
                        PlateInsertLineType.FirstBeamBottom));

                var revers = _frameManager.NeededTopProfileModel.RightSegmentGroup.Segments.ToList();
                revers.Reverse();
                foreach (var top in revers)
                    topCurvesWithOffsets.Add(topCurveWithOffsetCalculator.GetTopInsertCurve(top,
                        PlateInsertLineType.FirstBeamBottom));
            }
            catch
            {
            }

            try
            {
                var bottomProfileUpdater = BottomProfileUpdaterFactory.Create(
                    _frame, _frameManager, _frameManager.FramingSymbols, OpeningBoxes,
                    _neededTJoinSplits, _neededTopBottomPlateSplits,
                    SetFlangeForTop);
                bottomProfileUpdater.ApplyOffsets(_frameManager.NeededBottomProfileModel, true,
                    _frame.IsBottomRotateBySlope());

                var bottomCurveWithOffsetCalculator =
                    new BottomProfileInsertLineCalculator(_frameManager, 0);
                foreach (var bottom in _frameManager.NeededBottomProfileModel.LeftSegmentGroup.Segments)
                {
                    // When a bottom segment asks for its uncut form to be placed, the insert curve
                    // is computed from the uncut segment instead of the cut one.
                    if (bottom.UnCutSegment != null && bottom.PlaceUncutSegment)
                        bottomCurvesWithOffsets.Add(bottomCurveWithOffsetCalculator.GetBottomSegmentInsertCurve2(
                            bottom.UnCutSegment, PlateInsertLineType.FirstBeamBottom));
                    else
                        bottomCurvesWithOffsets.Add(bottomCurveWithOffsetCalculator.GetBottomSegmentInsertCurve2(
                            bottom, PlateInsertLineType.FirstBeamBottom));
                }

                // The right group is reversed here too, so the bottom curves run on from the left
                // group in one chain.
                var reverse = _frameManager.NeededBottomProfileModel.RightSegmentGroup.Segments.ToList();
                reverse.Reverse();
                foreach (var bottom in reverse)
                {
                    if (bottom.UnCutSegment != null && bottom.PlaceUncutSegment)
                        bottomCurvesWithOffsets.Add(bottomCurveWithOffsetCalculator.GetBottomSegmentInsertCurve2(
                            bottom.UnCutSegment, PlateInsertLineType.FirstBeamBottom));
                    else
                        bottomCurvesWithOffsets.Add(bottomCurveWithOffsetCalculator.GetBottomSegmentInsertCurve2(
                            bottom, PlateInsertLineType.FirstBeamBottom));
                }
            }
            catch
            {
            }
        }

        #endregion InsertLine
    }
}
