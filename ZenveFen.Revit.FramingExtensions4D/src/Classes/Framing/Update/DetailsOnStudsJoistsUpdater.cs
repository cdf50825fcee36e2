/*
 * Places detail instances on studs wherever horizontal framing (bottom and top plates, additional
 * horizontals, headers, sills and noggings) crosses them in a wall frame. CreateUpdateHoles runs
 * the same pass five times: once for the main settings tab and once for each of four additional
 * tabs. Before each pass it swaps the shared VertHoleSettings and Holes, then calls
 * CreateUpdateHolesInner and CopyParameters, and afterwards clears the created-element
 * dictionaries. Each Cut override collects one member kind's stud intersections from the
 * CalculatedOutterProfile and picks a support beam. Each intersection then goes through one chain:
 * stud lookup, face pick, spacing and opening checks, CalculateInsertPoint, projection, final
 * validation, InsertHole and AddToCreatedDictionary.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Supplies the per-member cut passes for details placed on studs. VertHoleSettings, Holes and
    /// the created dictionaries are shared state that this class reassigns between tabs, so every
    /// Cut method reads whatever tab is current when it runs.
    /// </summary>
    public class DetailsOnStudsJoistsUpdater : DetailsUpdaterBase
    {
        /// <summary>
        /// The base is always created with false in the fourth argument. Only the separate-command
        /// flag comes from the caller.
        /// </summary>
        public DetailsOnStudsJoistsUpdater(FrameDatumPlane datumPlane, TotalFrame totalWallFrame, FramingHost frameHost, bool isRunningFromSeparateAddDetailsCommand) : base(datumPlane, totalWallFrame, frameHost, false, isRunningFromSeparateAddDetailsCommand)
        {
        }

        /// <summary>
        /// Runs one full pass per settings tab: the main tab with Holes, then AdditionalTabs[0..3]
        /// paired with Holes1..Holes4. The tab and collection are assigned together, so a tab's
        /// elements end up in its own collection. The framing updater is the source of the datum
        /// plane's bottom-to-top direction for the whole run.
        /// </summary>
        public void CreateUpdateHoles(Document doc, HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater, List<Extentions.Calculate.Intersections.OrientedXYZBox> openingBoxes = null, List<Extentions.Calculate.Intersections.OrientedXYZBox> openingBoxesRealHeight = null)
        {
            // If any tab throws, the remaining tabs for this call are not processed.
            try
            {
                // This is set once, before any pass, so every tab walks intersections in the same
                // direction, taken from this updater's frame manager datum plane.
                frameBottomToTopDirection = framingUpdater._frameManager.DatumPlane.BottomToTop;
                // VertHoleSettings is the field that all Cut methods and validity helpers read.
                // Whatever object it holds while CreateUpdateHolesInner runs decides which member
                // kinds are cut, which offsets are used and which insert locations apply.
                VertHoleSettings = totalWallFrame.DetailsOnStudsJoistsManager.VertHoleSettings;
                // StudsType is set before FixOpenClosed because FixOpenClosed receives it and
                // adjusts the open/closed insert locations for that stud type.
                VertHoleSettings.StudsType = StudType.DetailsOnStud;
                InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);
                // Holes must point at the collection that matches the current settings tab (Holes,
                // Holes1..Holes4) before the inner pass runs.
                Holes = totalWallFrame.DetailsOnStudsJoistsManager.Holes;
                // First pass, driven by the main tab's settings and written into the Holes
                // collection.
                CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);
                // This runs after the first pass and before AdditionalTabs[0..3] is indexed. The
                // indexing assumes at least four additional tabs exist once it returns.
                totalWallFrame.DetailsOnStudsJoistsManager.VertHoleSettings.InitAdditionalTabs(true, true);
                // This has to follow CreateUpdateHolesInner, because it works on the elements
                // recorded in the created dictionaries during that pass.
                CopyParameters(BuiltInParameterGroup.PG_DATA);
                // These dictionaries are rebuilt after every tab so the next tab's CopyParameters
                // only sees the elements created by that tab.
                createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
                // Together with the line above, this gives CopyParameters a fresh, empty view of
                // created elements for the next tab. Without it, tab one's elements would be
                // copied again after each later tab.
                createdBeamsAndVertical = new Dictionary<Element, List<Element>>();

                // Each additional tab repeats the first pass with its own settings object and its
                // own Holes collection. AdditionalTabs is only read after InitAdditionalTabs has
                // run above, so that call must stay before this line.
                VertHoleSettings = totalWallFrame.DetailsOnStudsJoistsManager.VertHoleSettings.AdditionalTabs[0];
                // Every tab object gets its own StudsType and FixOpenClosed call, in the same
                // order as the main tab, so its insert locations are adjusted for DetailsOnStud
                // before its pass.
                VertHoleSettings.StudsType = StudType.DetailsOnStud;
                InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);
                // Tab index 0 pairs with Holes1. The offset between tab index and collection
                // suffix continues through the remaining tabs.
                Holes = totalWallFrame.DetailsOnStudsJoistsManager.Holes1;
                // Second pass. It uses the same document, profile and framing updater as the
                // first, and differs only in the settings and target collection.
                CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);
                // Parameters are copied per tab, right after that tab's pass, while the
                // dictionaries still hold only its elements.
                CopyParameters(BuiltInParameterGroup.PG_DATA);
                createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
                createdBeamsAndVertical = new Dictionary<Element, List<Element>>();

                // Third pass setup: AdditionalTabs[1] with Holes2.
                VertHoleSettings = totalWallFrame.DetailsOnStudsJoistsManager.VertHoleSettings.AdditionalTabs[1];
                VertHoleSettings.StudsType = StudType.DetailsOnStud;
                InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);
                // If this assignment were left out, the tab's results would be written into the
                // previous tab's collection.
                Holes = totalWallFrame.DetailsOnStudsJoistsManager.Holes2;
                // Third pass, with AdditionalTabs[1] in force.
                CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);
                CopyParameters(BuiltInParameterGroup.PG_DATA);
                createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
                createdBeamsAndVertical = new Dictionary<Element, List<Element>>();

                // Fourth pass setup: AdditionalTabs[2] with Holes3.
                VertHoleSettings = totalWallFrame.DetailsOnStudsJoistsManager.VertHoleSettings.AdditionalTabs[2];
                VertHoleSettings.StudsType = StudType.DetailsOnStud;
                InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);
                // The Holes3 collection receives only this tab's details.
                Holes = totalWallFrame.DetailsOnStudsJoistsManager.Holes3;
                CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);
                CopyParameters(BuiltInParameterGroup.PG_DATA);
                createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
                createdBeamsAndVertical = new Dictionary<Element, List<Element>>();

                // Last pass setup: AdditionalTabs[3] with Holes4. This is the highest index read,
                // so InitAdditionalTabs must produce at least four entries.
                VertHoleSettings = totalWallFrame.DetailsOnStudsJoistsManager.VertHoleSettings.AdditionalTabs[3];
                VertHoleSettings.StudsType = StudType.DetailsOnStud;
                InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);
                // The Holes4 collection belongs to the final tab.
                Holes = totalWallFrame.DetailsOnStudsJoistsManager.Holes4;
                CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);
                CopyParameters(BuiltInParameterGroup.PG_DATA);
                createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
                // After the last tab the dictionaries are left empty, so nothing from this run
                // stays in them for a later call.
                createdBeamsAndVertical = new Dictionary<Element, List<Element>>();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Handles bottom plates. For every bottom profile segment that meets at least one stud, it
        /// takes the topmost beams on that segment and lets InsertDetailsBottom walk the stud
        /// intersections, using each beam as the support beam.
        /// </summary>
        public override void CutBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
            // Nothing is placed for bottom plates unless the current tab enables CutBottom.
            if (VertHoleSettings.CutBottom)
            {
                // Each entry pairs a bottom profile segment with its stud intersections, each one
                // a point plus the vertical segment it hits, as InsertDetailsBottom's parameter
                // type shows.
                var allBottomIntersections = calculated.GetBottomIntersections();
                foreach (var bottomIntersect in allBottomIntersections)
                {
                    // Segments that meet no studs are skipped before any beam lookup.
                    if (bottomIntersect.Item2.Count > 0)
                    {
                        // Every topmost beam on the bottom segment is processed, so a doubled
                        // plate gets details from each beam that passes the filter.
                        var beams = TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, bottomIntersect.Item1.Seg, true);
                        // A null beam list skips the segment, so segments with no framing beams
                        // add nothing.
                        if (beams != null)
                        {
                            foreach (var bottomBeam in beams)
                            {
                                // IsValidForTopBottomCut is the same filter used for top plates
                                // and headers, so one setting governs all three.
                                if (IsValidForTopBottomCut(bottomBeam, VertHoleSettings))
                                {
                                    // The start-to-end direction passed here lands in
                                    // InsertDetailsBottom's vecOfLeft parameter, which that method
                                    // immediately replaces with the bottom-to-top direction. The
                                    // bottom insert location comes from the current tab.
                                    InsertDetailsBottom(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, bottomIntersect, new VirtualBeam(bottomBeam), VertHoleSettings.BottomInsertLocation);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles top plates in the same way as CutBottom, but with the top profile segments and
        /// InsertDetailsTop.
        /// </summary>
        public override void CutTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
            // Top plates are skipped entirely unless the current tab enables CutTop.
            if (VertHoleSettings.CutTop)
            {
                // Top intersections pair a top profile segment with the stud crossings beneath it.
                var allTopIntersections = calculated.GetTopIntersections();
                foreach (var topIntersect in allTopIntersections)
                {
                    if (topIntersect.Item2.Count > 0)
                    {
                        // For the top plate, the lowest beams on the segment are the ones that
                        // meet the studs.
                        var beams = TotalFrameUtils.GetTopSegmentMostBottomBeams(doc, topIntersect.Item1.Seg, true);
                        // A null beam list skips the segment, the same as for bottom plates.
                        if (beams != null)
                        {
                            foreach (var topBeam in beams)
                            {
                                if (IsValidForTopBottomCut(topBeam, VertHoleSettings))
                                {
                                    // Each valid top beam becomes the support beam for every stud
                                    // crossing on the segment. With two beams, the crossings are
                                    // walked twice, once per beam.
                                    InsertDetailsTop(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, topIntersect, new VirtualBeam(topBeam), VertHoleSettings.TopInsertLocation);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region CutHorAdditional
        /// <summary>
        /// Handles additional horizontal members. Unlike the other Cut methods, the walk is written
        /// inline, and an outer catch stops the whole pass if intersection gathering throws.
        /// </summary>
        public override void CutHorAdditional(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
            CalculatedOutterProfile calculated, XYZ vecOfLeft)
        {
            try
            {
                // The frame's start-to-end direction is what PickFaceForInsert uses together with
                // FrameV to pick the stud face.
                var _frameStartToEndDir = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                // The pass runs only when CutAdditionalHor is enabled in the current tab.
                if (VertHoleSettings.CutAdditionalHor)
                {
                    // Additional-horizontal intersections are gathered with the wall frame and
                    // document, because they come from frame elements rather than from the profile
                    // outline alone.
                    var allAdditionalElements = calculated.GetAddhorIntersections(totalWallFrame, doc);
                    foreach (var addElemIntersect in allAdditionalElements)
                    {
                        if (addElemIntersect.Item2.Count > 0)
                        {
                            // The support beam is the first item of the intersection's member
                            // tuple. Each stud crossing on that member reuses this VirtualBeam.
                            var allvirtBeam = new VirtualBeam(addElemIntersect.Item1.Item1);
                            if (allvirtBeam != null)
                            {
                                // Intersections along a member are walked and offset in the
                                // frame's bottom-to-top direction, whatever vector the caller
                                // passed in.
                                vecOfLeft = FrameBottomToTopDirection;
                                for (int i = 0; i < addElemIntersect.Item2.Count; i++)
                                {
                                    // A failure at one stud skips only that stud, and the loop
                                    // continues with the next intersection.
                                    try
                                    {
                                        var intersect = addElemIntersect.Item2[i];
                                        // The stud is found from the walk direction and the
                                        // intersection. Returning null makes IsHostStudValid
                                        // reject the crossing.
                                        FamilyInstance vertBeam = GetVerticalBeam(vecOfLeft, intersect, doc);
                                        // Stud filtering happens before face picking, so studs
                                        // without the required left/right flag cost no geometry
                                        // work.
                                        if (IsHostStudValid(vertBeam))
                                        {
                                            XYZ faceSearchDirection;
                                            // Besides the face, this returns faceSearchDirection,
                                            // which CalculateInsertPoint later uses if an edge
                                            // location needs the face to be chosen again.
                                            var faceForInsert = PickFaceForInsert(vertBeam, VertHoleSettings.AdditionalHorInsertLocation,
                                                totalWallFrame.CommonWallFrameInfo.FrameV, _frameStartToEndDir, addElemIntersect.Item2[i].Item1, out faceSearchDirection);
                                            ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType offsetTypeLeftRGight;
                                            int nextUnchekcedOpeningIntersectionIndex;
                                            // GetNextIndex also returns which side the offset is
                                            // measured from, and the next intersection not yet
                                            // checked against openings. Both indexes are used
                                            // directly into the intersection list below.
                                            var nextIndex = GetNextIndex(i, addElemIntersect.Item2.Count, allvirtBeam, vecOfLeft,
                                                out offsetTypeLeftRGight, out nextUnchekcedOpeningIntersectionIndex, StudType.DetailsOnStud);

                                            // Minimum spacing and opening crossing are checked
                                            // before the point is computed, so rejected studs cost
                                            // no geometry work.
                                            if (IsValidMinDistance(intersect.Item1, addElemIntersect.Item2, nextIndex, VertHoleSettings) &&
                                                IsValidCrossOpenings(intersect.Item2, addElemIntersect.Item2[nextIndex].Item2, addElemIntersect.Item2[nextUnchekcedOpeningIntersectionIndex].Item2, VertHoleSettings))
                                            {
                                                TwoBoundingPlanesOfElement boundary;
                                                // CalculateInsertPoint may replace faceForInsert
                                                // through the ref. From here on, every check uses
                                                // the face it leaves behind, not the one first
                                                // picked.
                                                var insertPoint = CalculateInsertPoint(vecOfLeft, addElemIntersect.Item2, intersect, allvirtBeam, doc,
                                                    VertHoleSettings.AdditionalHorInsertLocation, out boundary, offsetTypeLeftRGight, ref faceForInsert, faceSearchDirection);

                                                // The distance-length rule works on list positions
                                                // and the offset side, not on the computed point.
                                                if (IsValidDistanceLength(VertHoleSettings, addElemIntersect.Item2, i, offsetTypeLeftRGight, true))
                                                {
                                                    // The point is projected onto the chosen stud face
                                                    // before validation, so the validity and face-plane
                                                    // checks see the final position.
                                                    insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, 
                                                        allvirtBeam, VertHoleSettings.AdditionalHorInsertLocation);
                                                    // Both checks must pass. The second uses the
                                                    // boundary planes built from the support beam's
                                                    // faces inside CalculateInsertPoint.
                                                    if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRGight, allvirtBeam,
                                                        vertBeam, VertHoleSettings.AdditionalHorInsertLocation, vecOfLeft)
                                                        && IsBeamLcIntersectingFaceFlane(allvirtBeam, faceForInsert, vertBeam,
                                                        boundary, insertPoint, VertHoleSettings.AdditionalHorInsertLocation, StudType.INVALID))
                                                    {
                                                        // The created hole is recorded against its stud so
                                                        // CopyParameters can reach it after the tab
                                                        // finishes.
                                                        AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol,
                                                            intersect.Item2.Seg.UID, vertBeam, faceForInsert, intersect,
                                                            insertPoint, vecOfLeft, offsetTypeLeftRGight, allvirtBeam, true,
                                                            VertHoleSettings.AdditionalHorInsertLocation), vertBeam, true);
                                                    }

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
                    }
                }
            }
            catch
            {

            }
        }
        #endregion CutHorAdditional

        #region CutHeader
        /// <summary>
        /// Handles headers of one header stud type. Which header kind is cut, and where its details
        /// go, both come from headerStudType through the current tab's settings.
        /// </summary>
        public override void CutHeader(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
            CalculatedOutterProfile calculated, XYZ vecOfLeft, StudType headerStudType)
        {
            // The start-to-end direction is read from the frame rather than passed in, because
            // this override receives only vecOfLeft, and that is replaced below.
            var _frameStartToEndDir = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            // Header details also need IncludeOpenings, because headers only exist over openings.
            if (VertHoleSettings.IsSetToCut(headerStudType) && VertHoleSettings.IncludeOpenings)
            {
                // The open-face flag changes which header intersections GetHeaderIntersections
                // returns.
                bool isOnOpenFace = VertHoleSettings.OffsetFrom == ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType.FromOpenFace;
                // The insert location depends on the header kind, so different header types can
                // put details on different stud faces.
                var headerInsertLocation = VertHoleSettings.GetHeaderInsertLocation(headerStudType);
                // Header intersections are asked for with the open-face flag computed above, so
                // the offset side setting also decides which header crossings are returned.
                var headerSegIntersections = calculated.GetHeaderIntersections(totalWallFrame, doc, headerStudType, isOnOpenFace, false);
                foreach (var floorsIntersect in headerSegIntersections)
                {
                    if (floorsIntersect.Item2.Count > 0)
                    {
                        // Here the VirtualBeam wraps the segment tuple's first item directly,
                        // unlike additional horizontals, which use a nested item.
                        var beam = new VirtualBeam(floorsIntersect.Item1);
                        // The header beam must pass the same top/bottom cut filter as the top and
                        // bottom plates.
                        if (beam != null && IsValidForTopBottomCut(beam.Beam, VertHoleSettings))
                        {
                            // As in every pass, the crossings are walked in the frame's
                            // bottom-to-top direction.
                            vecOfLeft = FrameBottomToTopDirection;
                            // Each header crossing is tried on its own. A throw inside the try
                            // skips only that crossing.
                            for (int i = 0; i < floorsIntersect.Item2.Count; i++)
                            {
                                try
                                {
                                    var intersect = floorsIntersect.Item2[i];
                                    FamilyInstance vertBeam = GetVerticalBeam(vecOfLeft, intersect, doc);
                                    // The left/right requirement from the current tab applies to
                                    // header studs too.
                                    if (IsHostStudValid(vertBeam))
                                    {
                                        XYZ faceSearchDirection;
                                        // The face is picked with the header-specific insert
                                        // location, not a fixed one.
                                        var faceForInsert = PickFaceForInsert(vertBeam, headerInsertLocation,
                                            totalWallFrame.CommonWallFrameInfo.FrameV, _frameStartToEndDir,
                                            floorsIntersect.Item2[i].Item1, out faceSearchDirection);
                                        ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType offsetTypeLeftRGight;
                                        int nextUnchekcedOpeningIntersectionIndex;
                                        // The header beam, not the stud, is passed to
                                        // GetNextIndex, so neighbour lookup and offset side are
                                        // judged against the header.
                                        var nextIndex = GetNextIndex(i, floorsIntersect.Item2.Count,
                                            beam, vecOfLeft, out offsetTypeLeftRGight, out nextUnchekcedOpeningIntersectionIndex, StudType.DetailsOnStud);
                                        // Spacing to the neighbour and crossing of openings are
                                        // checked first. If either fails, no point is computed for
                                        // this stud.
                                        if (IsValidMinDistance(intersect.Item1, floorsIntersect.Item2, nextIndex, VertHoleSettings) &&
                                            IsValidCrossOpenings(intersect.Item2, floorsIntersect.Item2[nextIndex].Item2,
                                            floorsIntersect.Item2[nextUnchekcedOpeningIntersectionIndex].Item2, VertHoleSettings))
                                        {
                                            TwoBoundingPlanesOfElement boundary;
                                            // The header beam's faces form the boundary and anchor
                                            // for the point.
                                            var insertPoint = CalculateInsertPoint(vecOfLeft, floorsIntersect.Item2, intersect, beam, doc, headerInsertLocation,
                                                out boundary, offsetTypeLeftRGight, ref faceForInsert, faceSearchDirection);
                                            // The final true is passed in every pass in this
                                            // class.
                                            if (IsValidDistanceLength(VertHoleSettings, floorsIntersect.Item2, i, offsetTypeLeftRGight, true))
                                            {
                                                // Projection uses the header insert location, so
                                                // edge and face locations land on the intended side
                                                // of the stud.
                                                insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, beam, headerInsertLocation);
                                                if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRGight, beam,
                                                    vertBeam, headerInsertLocation, vecOfLeft)
                                                    && IsBeamLcIntersectingFaceFlane(beam, faceForInsert, vertBeam, boundary, insertPoint, headerInsertLocation, StudType.INVALID))
                                                {
                                                    // Each accepted header detail is recorded against
                                                    // its stud for the tab's CopyParameters call.
                                                    AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, intersect.Item2.Seg.UID,
                                                        vertBeam, faceForInsert, intersect, insertPoint, vecOfLeft,
                                                        offsetTypeLeftRGight, beam, true, headerInsertLocation), vertBeam, true);
                                                }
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
                }
            }
        }
        #endregion CutHeader

        /// <summary>
        /// Handles sills. For each sill segment with stud crossings, the lowest beam becomes the
        /// support beam, and InsertDetailsSill does the per-stud work.
        /// </summary>
        public override void CutSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
            CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
            // Sill details, like header details, are only placed when openings are included.
            if (VertHoleSettings.CutSill && VertHoleSettings.IncludeOpenings)
            {
                bool isOnClosedFace = (VertHoleSettings.OffsetFrom == ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType.FromClosedFace ? true : true);
                // Each returned entry pairs an opening segment with the studs crossing it,
                // matching InsertDetailsSill's parameter type.
                var segments = calculated.GetSillIntersections(totalWallFrame, doc, isOnClosedFace, false);
                foreach (var openingIntersect in segments)
                {
                    if (openingIntersect.Item2.Count > 0)
                    {
                        // Only the first of the lowest beams on the sill segment is used, unlike
                        // top and bottom cuts, which handle every beam returned.
                        var topBeam = TotalFrameUtils.GetSegmentMostBottomBeam(doc, openingIntersect.Item1.Seg).FirstOrDefault();
                        // Segments without a lowest beam, or whose beam fails the top/bottom cut
                        // filter, are skipped.
                        if (topBeam != null && IsValidForTopBottomCut(topBeam, VertHoleSettings))
                        {
                            // The sill insert location is taken from the current tab, and the
                            // support beam is wrapped in a new VirtualBeam per segment.
                            InsertDetailsSill(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, openingIntersect, new VirtualBeam(topBeam), VertHoleSettings.SillInsertLocation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks every stud crossing on one sill segment and places a detail where all checks pass.
        /// InsertDetailsTop and InsertDetailsBottom run the same chain, differing only in the
        /// segment type they accept.
        /// </summary>
        protected void InsertDetailsSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
            XYZ vecOfLeft, Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> topSeg, VirtualBeam
            supportBeam, InsertLocation insertLocation)
        {
            // As in the other passes, the caller's direction is replaced by the frame's
            // bottom-to-top direction.
            vecOfLeft = FrameBottomToTopDirection;
            // The start-to-end direction is read from the frame here because the parameter that
            // carried it has just been overwritten.
            var _frameStartToEndDir = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            for (int i = 0; i < topSeg.Item2.Count; i++)
            {
                try
                {
                    var intersect = topSeg.Item2[i];
                    FamilyInstance vertBeam = GetVerticalBeam(vecOfLeft, intersect, doc);
                    // A rejected stud leaves the loop to go on to the next crossing. Nothing is
                    // recorded for it.
                    if (IsHostStudValid(vertBeam))
                    {
                        XYZ faceSearchDirection;
                        // The stud face is chosen from the sill insert location and the frame's V
                        // and start-to-end directions, at this crossing's point.
                        var faceForInsert = PickFaceForInsert(vertBeam, insertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, _frameStartToEndDir, topSeg.Item2[i].Item1, out faceSearchDirection);
                        ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType offsetTypeLeftRGight;
                        int nextUnchekcedOpeningIntersectionIndex;
                        // StudType.DetailsOnStud tells GetNextIndex which kind of stud pass this
                        // is, the same as in every other pass here.
                        var nextIndex = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out offsetTypeLeftRGight, out nextUnchekcedOpeningIntersectionIndex, StudType.DetailsOnStud);

                        // With fewer than two crossings, the neighbour index may point back at
                        // this crossing. Either way, both indexes must be valid positions in the
                        // list.
                        if (IsValidMinDistance(intersect.Item1, topSeg.Item2, nextIndex, VertHoleSettings) && IsValidCrossOpenings(intersect.Item2, topSeg.Item2[nextIndex].Item2, topSeg.Item2[nextUnchekcedOpeningIntersectionIndex].Item2, VertHoleSettings))
                        {
                            TwoBoundingPlanesOfElement boundary;
                            // The support beam is the sill beam, so its faces supply the boundary
                            // and anchor point.
                            var insertPoint = CalculateInsertPoint(vecOfLeft, topSeg.Item2, intersect, supportBeam, doc, insertLocation,
                                out boundary, offsetTypeLeftRGight, ref faceForInsert, faceSearchDirection);

                            // The distance-length rule is checked after the point is computed, but
                            // it works on list positions, not on the point.
                            if (IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, offsetTypeLeftRGight, true))
                            {
                                // The point is moved onto the stud face before the final checks,
                                // so those checks see where the detail will actually be placed.
                                insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, insertLocation);
                                if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRGight, supportBeam,
                                    vertBeam, insertLocation, vecOfLeft)
                                    && IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, vertBeam, boundary, insertPoint, insertLocation, StudType.INVALID))
                                {
                                    // InsertHole creates the instance, and AddToCreatedDictionary
                                    // records it under its stud for CopyParameters.
                                    AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol,
                                        intersect.Item2.Seg.UID, vertBeam, faceForInsert, intersect,
                                        insertPoint, vecOfLeft, offsetTypeLeftRGight, supportBeam, true,
                                        insertLocation), vertBeam, true);
                                }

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
        /// Public counterpart of InsertDetailsSill for top-plate segments. The chain is the same,
        /// with the top plate's lowest beam as support beam.
        /// </summary>
        public void InsertDetailsTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
            XYZ vecOfLeft, Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> topSeg, VirtualBeam
            supportBeam, InsertLocation insertLocation)
        {
            // The caller's start-to-end vector is discarded here. Offsets, neighbour lookup and
            // edge decisions all use bottom-to-top.
            vecOfLeft = FrameBottomToTopDirection;
            var _frameStartToEndDir = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            for (int i = 0; i < topSeg.Item2.Count; i++)
            {
                try
                {
                    var intersect = topSeg.Item2[i];
                    // The stud is found from the top intersection. A null result fails
                    // IsHostStudValid and skips the crossing.
                    FamilyInstance vertBeam = GetVerticalBeam(vecOfLeft, intersect, doc);
                    if (IsHostStudValid(vertBeam))
                    {
                        XYZ faceSearchDirection;
                        var faceForInsert = PickFaceForInsert(vertBeam, insertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, _frameStartToEndDir, topSeg.Item2[i].Item1, out faceSearchDirection);
                        ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType offsetTypeLeftRGight;
                        int nextUnchekcedOpeningIntersectionIndex;
                        // offsetTypeLeftRGight decides later whether Offset is added along or
                        // against vecOfLeft in CalculateInsertPoint.
                        var nextIndex = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out offsetTypeLeftRGight, out nextUnchekcedOpeningIntersectionIndex, StudType.DetailsOnStud);

                        // Both conditions must hold, and the second looks at the neighbour and at
                        // the next crossing not yet checked against openings.
                        if (IsValidMinDistance(intersect.Item1, topSeg.Item2, nextIndex, VertHoleSettings) 
                            && IsValidCrossOpenings(intersect.Item2, topSeg.Item2[nextIndex].Item2, topSeg.Item2[nextUnchekcedOpeningIntersectionIndex].Item2, VertHoleSettings))
                        {
                            TwoBoundingPlanesOfElement boundary;
                            // For a top plate, the anchoring face is one of the plate's largest
                            // side faces. For FromLeft it is moved across the plate's width.
                            var insertPoint = CalculateInsertPoint(vecOfLeft, topSeg.Item2, intersect, supportBeam, doc, insertLocation,
                                out boundary, offsetTypeLeftRGight, ref faceForInsert, faceSearchDirection);

                            if (IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, offsetTypeLeftRGight, true))
                            {
                                // The projected point replaces the computed one for the final
                                // checks and for InsertHole.
                                insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, insertLocation);
                                if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRGight, supportBeam,
                                    vertBeam, insertLocation, vecOfLeft)
                                    && IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, vertBeam, boundary, insertPoint, insertLocation, StudType.INVALID))
                                {
                                    // Every top detail is recorded against its stud, so the tab's
                                    // CopyParameters reaches it.
                                    AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol,
                                        intersect.Item2.Seg.UID, vertBeam, faceForInsert, intersect,
                                        insertPoint, vecOfLeft, offsetTypeLeftRGight, supportBeam, true,
                                        insertLocation), vertBeam, true);
                                }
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
        /// Bottom-plate counterpart of InsertDetailsTop. The topmost beam of the bottom segment is
        /// the support beam.
        /// </summary>
        protected void InsertDetailsBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
            XYZ vecOfLeft, Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> topSeg, VirtualBeam
            supportBeam, InsertLocation insertLocation)
        {
            // The caller's vector is replaced with bottom-to-top, the same as in every other pass.
            vecOfLeft = FrameBottomToTopDirection;
            var _frameStartToEndDir = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            for (int i = 0; i < topSeg.Item2.Count; i++)
            {
                try
                {
                    var intersect = topSeg.Item2[i];
                    // The crossing's stud must exist and pass the left/right rule before anything
                    // else is computed.
                    FamilyInstance vertBeam = GetVerticalBeam(vecOfLeft, intersect, doc);
                    if (IsHostStudValid(vertBeam))
                    {
                        XYZ faceSearchDirection;
                        var faceForInsert = PickFaceForInsert(vertBeam, insertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, _frameStartToEndDir, topSeg.Item2[i].Item1, out faceSearchDirection);
                        ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType offsetTypeLeftRGight;
                        int nextUnchekcedOpeningIntersectionIndex;
                        // The neighbour index and the offset side both come from this one call and
                        // feed every later check.
                        var nextIndex = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out offsetTypeLeftRGight, out nextUnchekcedOpeningIntersectionIndex, StudType.DetailsOnStud);

                        if (IsValidMinDistance(intersect.Item1, topSeg.Item2, nextIndex, VertHoleSettings) 
                            && IsValidCrossOpenings(intersect.Item2, topSeg.Item2[nextIndex].Item2, topSeg.Item2[nextUnchekcedOpeningIntersectionIndex].Item2, VertHoleSettings))
                        {
                            TwoBoundingPlanesOfElement boundary;
                            // The bottom plate's faces give the boundary planes and the anchor
                            // point.
                            var insertPoint = CalculateInsertPoint(vecOfLeft, topSeg.Item2, intersect, supportBeam, doc, insertLocation,
                                out boundary, offsetTypeLeftRGight, ref faceForInsert, faceSearchDirection);

                            if (IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, offsetTypeLeftRGight, true))
                            {
                                // Projection happens only for crossings that passed the
                                // distance-length rule.
                                insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, insertLocation);
                                if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRGight, supportBeam,
                                    vertBeam, insertLocation, vecOfLeft)
                                    && IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, vertBeam, boundary, insertPoint, insertLocation, StudType.INVALID))
                                {
                                    // Recorded bottom details feed the tab's CopyParameters.
                                    AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol,
                                        intersect.Item2.Seg.UID, vertBeam, faceForInsert, intersect,
                                        insertPoint, vecOfLeft, offsetTypeLeftRGight, supportBeam, true,
                                        insertLocation), vertBeam, true);
                                }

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
        /// Handles noggings. Each nogging segment's first beam becomes the support beam, and its
        /// stud crossings are walked inline, as in CutHorAdditional.
        /// </summary>
        public override void CutNogging(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, 
            CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
        {
            // The pass runs only when CutNogging is enabled in the current tab.
            if (VertHoleSettings.CutNogging)
            {
                // The walk direction is set once for all nogging segments.
                var vecOfLeft = FrameBottomToTopDirection;
                // The start-to-end direction used for face picking is read from the wall frame
                // info.
                var frameStartToEndDir = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                // All nogging segments are gathered first, then intersected with the profile's
                // studs in one call.
                List<HorizontalFrameSegment> allNoggingSegments = totalWallFrame.GetAllNoggingSegments(null);
                var allTopIntersections = calculated.GetNoggingsIntersections(allNoggingSegments);
                foreach (var openingIntersect in allTopIntersections)
                {
                    if (openingIntersect.Item2.Count > 0)
                    {
                        // Only the first beam of each nogging segment is used as the support beam.
                        var noggingBeam = openingIntersect.Item1.GetAllBeams(doc).FirstOrDefault();
                        if (noggingBeam != null)
                        {
                            // One VirtualBeam is built per nogging segment and shared by all of
                            // its stud crossings.
                            var beam = new VirtualBeam(noggingBeam);
                            for (int i = 0; i < openingIntersect.Item2.Count; i++)
                            {
                                try
                                {
                                    var intersect = openingIntersect.Item2[i];
                                    FamilyInstance vertBeam = GetVerticalBeam(vecOfLeft, intersect, doc);
                                    var hostStud = vertBeam;
                                    // The left/right requirement from the current tab also applies
                                    // to nogging studs.
                                    if (IsHostStudValid(hostStud))
                                    {
                                        XYZ faceSearchDirection;
                                        // The face is picked with the nogging insert location at
                                        // this crossing's point.
                                        var faceForInsert = PickFaceForInsert(vertBeam, VertHoleSettings.NoggingInsertLocation,
                                            totalWallFrame.CommonWallFrameInfo.FrameV, frameStartToEndDir,
                                            openingIntersect.Item2[i].Item1, out faceSearchDirection);
                                        ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType offsetTypeLeftRGight;
                                        int nextUnchekcedOpeningIntersectionIndex;
                                        // The nogging beam is the reference for neighbour lookup
                                        // and offset side.
                                        var nextIndex = GetNextIndex(i, openingIntersect.Item2.Count, beam, vecOfLeft,
                                            out offsetTypeLeftRGight, out nextUnchekcedOpeningIntersectionIndex, StudType.DetailsOnStud);
                                        // Crossings too close to their neighbour, or that fail the
                                        // opening rule, are skipped before any geometry is
                                        // computed.
                                        if (IsValidMinDistance(intersect.Item1, openingIntersect.Item2, nextIndex, VertHoleSettings) &&
                                            IsValidCrossOpenings(intersect.Item2, openingIntersect.Item2[nextIndex].Item2,
                                            openingIntersect.Item2[nextUnchekcedOpeningIntersectionIndex].Item2, VertHoleSettings))
                                        {
                                            TwoBoundingPlanesOfElement boundary;
                                            // The point is anchored on the nogging beam's faces,
                                            // then offset and adjusted for edge locations.
                                            var insertPoint = CalculateInsertPoint(vecOfLeft, openingIntersect.Item2, intersect, beam, doc, VertHoleSettings.NoggingInsertLocation,
                                                out boundary, offsetTypeLeftRGight, ref faceForInsert, faceSearchDirection);
                                            if (IsValidDistanceLength(VertHoleSettings, openingIntersect.Item2, i, offsetTypeLeftRGight, true))
                                            {
                                                // The point is projected onto the stud face with the
                                                // nogging insert location before the final checks.
                                                insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, beam, VertHoleSettings.NoggingInsertLocation);
                                                if (IsValidInsertPoint(insertPoint, faceForInsert, offsetTypeLeftRGight, beam,
                                                    vertBeam, VertHoleSettings.NoggingInsertLocation, vecOfLeft)
                                                    && IsBeamLcIntersectingFaceFlane(beam, faceForInsert, vertBeam, boundary, insertPoint, VertHoleSettings.NoggingInsertLocation, StudType.INVALID))
                                                {
                                                    // The created nogging detail is recorded under its
                                                    // stud.
                                                    AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol,
                                                        intersect.Item2.Seg.UID, vertBeam, faceForInsert, intersect, insertPoint,
                                                        vecOfLeft, offsetTypeLeftRGight, beam, true, VertHoleSettings.NoggingInsertLocation)
                                                        , vertBeam, true);
                                                }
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
                }
            }
        }

        /// <summary>
        /// Builds the detail's insert point for one stud crossing. It anchors on the support beam's
        /// largest side face, or on the stud's location line, then adds the tab's Offset along or
        /// against vecOfLeft, pushes edge locations to the stud edge and applies top justification.
        /// It also returns the two boundary planes and may replace faceForInsert. If supportBeam is
        /// null, no boundary is built and the raw intersection point is the start for offset and
        /// edge shifts.
        /// </summary>
        public XYZ CalculateInsertPoint(XYZ vecOfLeft, List<Tuple<XYZ, CurveAndVerticalSegment>> topSeg, Tuple<XYZ, CurveAndVerticalSegment> intersect,
            VirtualBeam supportBeam, Document doc, InsertLocation insertLocation, out TwoBoundingPlanesOfElement boundary, 
            ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType offsetTypeLeftRightOrCenter, ref FaceAndTransfom faceForInsert, XYZ faceSearchDirection)
        {
            boundary = null;
            // verticalBeamTEMP is cleared first and only set to the support beam at the end, so it
            // stays null if the face work throws.
            verticalBeamTEMP = null;
            XYZ currIntersectPoint = intersect.Item1;
            // The stud is looked up again here from the same intersection the caller used.
            FamilyInstance vertBeam = GetVerticalBeam(vecOfLeft, intersect, doc);

            if (supportBeam != null)
            {
                Transform trans = null;
                // The transform returned with the faces is passed into every later face query, so
                // normals and origins are taken with that transform applied.
                var faces = ZenveFen.Geometry.FaceUtils.GetFacesAll(supportBeam.Beam, out trans, true, false);

                // Faces are gathered toward the support beam's facing orientation here, and toward
                // the opposite direction below, giving candidates for both sides.
                XYZ facingOrientation = supportBeam.GetFacingOrientation();
                var leftBorders = FindPlannarFacesByDirection(doc, ref facingOrientation, trans, faces, false);

                XYZ facingOrientation2 = supportBeam.GetFacingOrientation().Negate();
                var rightBorders = FindPlannarFacesByDirection(doc, ref facingOrientation2, trans, faces, false);

                // Both lists are sorted by ascending area, so Last() takes the largest face facing
                // each side. Last() throws on an empty list; the calling loop's catch then skips
                // this intersection.
                leftBorders = leftBorders.OrderBy(x => x.Area).ToList();
                rightBorders = rightBorders.OrderBy(x => x.Area).ToList();

                var leftBorder = leftBorders.Last();
                var rightBorder = rightBorders.Last();

                // The left face's normal and origin are extracted both for the boundary and for
                // the anchor calculations below.
                XYZ normalLeft, originLeft;
                GetFaceNormalAndOriginInModelCoordinates(trans, leftBorder, out normalLeft, out originLeft);
                XYZ normalRight, originRight;
                GetFaceNormalAndOriginInModelCoordinates(trans, rightBorder, out normalRight, out originRight);
                // The boundary is built from the largest left and right faces before any web-face
                // swap below, so it always describes the support beam's two main sides.
                boundary = new TwoBoundingPlanesOfElement(new PlannarFaceData(normalLeft, originLeft), 
                    new PlannarFaceData(normalRight, originRight));
                // With OffsetFromLocationLine set, the point comes from the stud's location line,
                // and the support beam's faces only feed the boundary.
                if (VertHoleSettings.OffsetFromLocationLine)
                {
                    var currPoint = currIntersectPoint;
                    // The intersection point is replaced by the one
                    // GetIntersectionPointOnFaceByLine finds from the stud, walk direction and
                    // original point.
                    currIntersectPoint = GetIntersectionPointOnFaceByLine(vertBeam, vecOfLeft, currPoint);
                }
                else
                {
                    if (leftBorder != null)
                    {
                        // With ConnectToWebFaces set, FromLeft anchors on the largest opposite
                        // face and every other offset type anchors on the left face. This happens
                        // whichever way normalLeft points relative to vecOfLeft.
                        if (VertHoleSettings.ConnectToWebFaces)
                        {
                            if (VectorUtils.IsVectorPointingToSide(normalLeft, vecOfLeft))
                            {
                                if (offsetTypeLeftRightOrCenter == ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType.FromLeft)
                                {
                                    // right face
                                    leftBorder = rightBorders.Last();
                                    // The normal and origin are re-read from the right face, so
                                    // the anchor point lies on that face, not the left one.
                                    GetFaceNormalAndOriginInModelCoordinates(trans, leftBorder, out normalLeft, out originLeft);
                                    currIntersectPoint = GetIntersectionPointOnFace(vertBeam, normalLeft, originLeft);
                                }
                                else
                                {
                                    // Offset types other than FromLeft anchor on the left face's
                                    // plane.
                                    currIntersectPoint = GetIntersectionPointOnFace(vertBeam, normalLeft, originLeft);
                                }
                            }
                            else
                            {
                                if (offsetTypeLeftRightOrCenter == ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType.FromLeft)
                                {
                                    leftBorder = rightBorders.Last();
                                    GetFaceNormalAndOriginInModelCoordinates(trans, leftBorder, out normalLeft, out originLeft);
                                    currIntersectPoint = GetIntersectionPointOnFace(vertBeam, normalLeft, originLeft);
                                }
                                else
                                {
                                    currIntersectPoint = GetIntersectionPointOnFace(vertBeam, normalLeft, originLeft);

                                }
                            }
                        }
                        else
                        {
                            // Without web faces, the point starts on the left face. For FromLeft
                            // it is then moved across the support beam's width B toward the other
                            // side.
                            var normalPoint = GetIntersectionPointOnFace(vertBeam, normalLeft, originLeft);
                            // The angle is taken between the support beam's location curve and the
                            // frame's start-to-end direction. It only matters when the beam is not
                            // perpendicular to the studs.
                            var angle = AngleUtils.GetMinAngle(supportBeam.GetVectorOfLocationCurve(),
                                FrameStartToEndDirection);
                            
                            // The branch depends on whether the left face looks along the walk
                            // direction. That decides the sign of the shift needed to reach the
                            // far side.
                            if (VectorUtils.IsVectorPointingToSide(normalLeft, vecOfLeft))
                            {
                                if (offsetTypeLeftRightOrCenter == ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType.FromLeft)
                                {
                                    if (AngleUtils.IsAnglePerpendicular(angle))
                                    {
                                        // This branch applies when normalLeft points along
                                        // vecOfLeft, so the shift goes against vecOfLeft to reach
                                        // the far face.
                                        currIntersectPoint = normalPoint + vecOfLeft.Negate() * supportBeam.GetB();
                                    }
                                    else
                                    {
                                        // For a slanted support beam, the width measured along the
                                        // stud grows by 1/cos(angle). For example, B = 0.15 at 30°
                                        // gives 0.15 / 0.866 ≈ 0.173.
                                        currIntersectPoint = normalPoint + vecOfLeft.Negate() * supportBeam.GetB() / Math.Cos(angle);
                                    }
                                }
                                else
                                {
                                    // For offset types other than FromLeft, the point stays on the
                                    // left face, and only Offset moves it later.
                                    currIntersectPoint = normalPoint;
                                }
                            }
                            else
                            {
                                if (offsetTypeLeftRightOrCenter == ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType.FromLeft)
                                {
                                    if (AngleUtils.IsAnglePerpendicular(angle))
                                    {
                                        // This branch applies when normalLeft points away from
                                        // vecOfLeft, so the shift goes along vecOfLeft.
                                        currIntersectPoint = normalPoint + vecOfLeft * supportBeam.GetB();
                                    }
                                    else
                                    {
                                        // The same 1/cos(angle) growth applies as in the mirrored
                                        // branch. At 60°, B = 0.15 becomes 0.30.
                                        currIntersectPoint = normalPoint + vecOfLeft * supportBeam.GetB() / Math.Cos(angle);
                                    }
                                }
                                else
                                {
                                    // Non-FromLeft types keep the left face crossing unchanged.
                                    currIntersectPoint = normalPoint;
                                }
                            }
                        }
                    }
                }
            }

            // Reached only when nothing above has thrown, so after a failed calculation
            // verticalBeamTEMP stays null.
            verticalBeamTEMP = supportBeam;
            // The configured Offset moves the point along vecOfLeft away from the anchoring face.
            // FromLeft reverses the direction so the offset still leads away from the face it was
            // measured from.
            var retPoint = currIntersectPoint + vecOfLeft * VertHoleSettings.Offset;
            if (offsetTypeLeftRightOrCenter == ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.OffsetFromType.FromLeft)
            {
                // Example: anchor (0,0,1), vecOfLeft (0,0,1), Offset 0.1 gives (0,0,1.1) normally
                // and (0,0,0.9) for FromLeft.
                retPoint = currIntersectPoint + vecOfLeft.Negate() * VertHoleSettings.Offset;
            }

            // Stays null for locations that are not on an edge, and is passed as null to
            // IfOnEdgeRecalculateFace in that case.
            XYZ faceStartToEndVec = null;                    
            // For edge locations the point is pushed from the stud's centre to its edge by half of
            // the stud size measured in that direction.
            if (InsertLocationUtils.IsLocationOnEdge(insertLocation))
            {
                // The front edge uses the FacingOfDetailsMustPointTo direction; other edges use
                // its opposite.
                faceStartToEndVec = FacingOfDetailsMustPointTo.Negate();
                // After the double negation, the front edge points along
                // FacingOfDetailsMustPointTo itself, while other edges point the opposite way.
                if (InsertLocationUtils.IsLocationOnFrontEdge(insertLocation))
                    faceStartToEndVec = faceStartToEndVec.Negate();
                // If the stud faces along that direction, its B dimension lies across it;
                // otherwise H does. For example, H = 0.3 moves the point 0.15.
                if (FaceUtils.GetFacingOrientation(vertBeam).IsVectorsEqualAnySide(faceStartToEndVec))
                {
                    // Example: B = 0.2 moves the point 0.1 toward the chosen edge.
                    retPoint = retPoint + faceStartToEndVec * vertBeam.GetB() / 2;
                }
                else
                {
                    retPoint = retPoint + faceStartToEndVec * vertBeam.GetH() / 2;
                }
            }
            // The top-justification adjustment is applied last, after the offset and edge shifts,
            // so it works on the final position.
            retPoint = MoveInsertPointIfTopJustigication(vertBeam, supportBeam, retPoint, true);
            // The insert face can only be chosen for edge locations once the final point is known,
            // which is why faceForInsert is passed by ref.
            IfOnEdgeRecalculateFace(doc,  insertLocation, ref faceForInsert, vertBeam, retPoint, faceSearchDirection, faceStartToEndVec);
            // The returned point still goes through projection and validation in the caller before
            // any instance is placed.
            return retPoint;
        }

        /// <summary>
        /// A stud qualifies when it exists and either the left/right requirement is off or the stud
        /// has LEFT_SIDE or RIGHT_SIDE set.
        /// </summary>
        private bool IsHostStudValid(FamilyInstance hostStud)
        {
            // This short-circuits: when the left/right requirement is off, neither stud parameter
            // is read, and any non-null stud qualifies.
            return hostStud != null && (!VertHoleSettings.AddDetailsOnlyIfVerticalElementHasLeftRight ||
                FramingParameterUtils.GetParameterValueAsBooleanNotNullable(hostStud, GLOBAL_PARAMETERS.LEFT_SIDE)
                || FramingParameterUtils.GetParameterValueAsBooleanNotNullable(hostStud, GLOBAL_PARAMETERS.RIGHT_SIDE));
        }
    }
}
