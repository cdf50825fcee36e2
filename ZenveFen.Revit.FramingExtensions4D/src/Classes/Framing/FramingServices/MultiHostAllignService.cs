/*
 * Runs the interactive align commands for framing members in hosts that carry stored frames. These
 * cover studs aligned to a stud, to external elements, to faces or between two faces, vertical
 * siding between two frames, cripple alignment modes, nogging arrays aligned to an element or a
 * face, and a max spacing entry. Most commands follow the same path: prompt for picks, resolve the
 * picked member to a WallAndFrames whose first frame is the one changed, stop on a frame without a
 * main layer or on non-parallel geometry, then change settings or pass geometry to a
 * FramingUpdater and rebuild. The nogging commands share private helpers that turn a measured
 * distance into a shift of an array Offset, wrapped by Spacing, before rebuilding. The class holds
 * no state of its own; changes travel only through the frame objects passed along.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning;
using Autodesk.Revit.UI.Selection;
using ZenveFen.CommonControls;
using System.Windows.Forms;
using Ac.ProgressBar;
using Ac.Mui;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.ElementUtils.SelectionFilter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Utilities.GenericUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Allign;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Static entry points for the framing align commands. Each one prompts for picks, checks that
    /// the picked elements lie in a frame with a main layer and run parallel, changes alignment or
    /// array settings, and then rebuilds the affected frame. Any exception is swallowed, so a
    /// failure mid-way leaves the method returning its initial result.
    /// </summary>
    public static class MultiHostAllignService
    {


        /// <summary>
        /// Aligns a frame's studs to one stud picked inside that frame. GetSingleStud returns the
        /// stud and, through the out parameter, its host and frames, and only Frames[0] is worked
        /// on. If the pick yields nothing, none of the guarded branches run and the method returns
        /// Succeeded.
        /// </summary>
        public static Result AllignStudsBySelectedStud(UIDocument uiDoc)
        {
            // result is never reassigned in this method. Each early exit returns Cancelled
            // directly, so the final return always gives Succeeded.
            Result result = Result.Succeeded;
            try
            {
                WallAndFrames wallWithFramesOutput;
                // The out value is read only after the null checks below, so a cancelled pick
                // falls through to the final return.
                FamilyInstance selectedStud = StudSelectionManager.GetSingleStud(uiDoc, out wallWithFramesOutput);
                // Clearing here removes the picked stud from the active selection before the frame
                // is changed.
                SelectionUtils.ClearSelection(uiDoc);
                // All four checks must pass before Frames[0] is read. A null out value, a null
                // list or an empty list would otherwise throw, and the catch would swallow the
                // exception.
                if (selectedStud != null && wallWithFramesOutput != null && wallWithFramesOutput.Frames != null && wallWithFramesOutput.Frames.Count > 0)
                {
                    // A frame without a main layer means the host's structure no longer matches
                    // the stored frame. The host is reported as changed and the command stops
                    // before any update runs.
                    if (wallWithFramesOutput.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(wallWithFramesOutput.FrameHost);
                        return Result.Cancelled;
                    }
                    else
                    {


                        // The updater receives the stud's UniqueId string, not the element itself.
                        string selectedStudId = selectedStud.UniqueId;
                        FramingUpdater wallUpdater = new FramingUpdater(wallWithFramesOutput.FrameHost, wallWithFramesOutput.Frames[0]);
                        // A true return from the updater is treated as cancellation, and no full
                        // rebuild follows. The same convention applies to UpdateFrame below.
                        if(wallUpdater.UpdateStudAlignmentBySelectedStud(uiDoc.Document, wallWithFramesOutput, null, selectedStudId))
                        {
                            return Result.Cancelled;
                        }
                        // A full frame rebuild runs only when the short-update setting is off.
                        // With it on, the updater call above is relied on to leave the frame
                        // consistent.
                        if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                        {
                            if (FramingUpdater.GetUpdaterForFrame(wallWithFramesOutput.FrameHost, wallWithFramesOutput.Frames[0]).UpdateFrame(wallWithFramesOutput.Frames[0], true, null, false, null, false))
                            {
                                return Result.Cancelled;
                            }
                        }
                    }

                }

            }
            catch
            {

            }
            // Reached after a full run, after an empty pick, or after a swallowed exception, and
            // all three return Succeeded.
            return result;
        }

        /// <summary>
        /// Aligns a frame's studs to an element outside the frame. The external element is picked
        /// first, and then a stud in the target frame under its own prompt message. The frame data
        /// used afterwards comes from that second prompt's out parameter, so the stud pick decides
        /// which frame changes.
        /// </summary>
        public static Result AllignStudsByExternalStud(UIDocument uiDoc)
        {
            Result result = Result.Succeeded;
            try
            {
                // Clearing before the first prompt starts it with an empty selection.
                SelectionUtils.ClearSelection(uiDoc);
                // Accepts structural or architectural columns, or any element with a location
                // line. A null return ends the command with Succeeded.
                Element externalStud = PromptToSelectStudForAlign(uiDoc);
                if (externalStud != null)
                {
                    WallAndFrames wallWithFramesOutput;
                    // The second prompt picks the stud whose frame is aligned to the external
                    // element.
                    FamilyInstance selectedStud = StudSelectionManager.GetSingleStud(uiDoc, out wallWithFramesOutput, Localization.GetString("messageSelectStudAllign"));
                    SelectionUtils.ClearSelection(uiDoc);
                    // Same guard as in the single-stud command. The out value, the Frames list and
                    // a non-empty count must all hold before Frames[0] is read.
                    if (selectedStud != null && wallWithFramesOutput != null && wallWithFramesOutput.Frames != null && wallWithFramesOutput.Frames.Count > 0)
                    {
                        if (wallWithFramesOutput.Frames[0].LayerInfo.MainLayer == null)
                        {
                            FrameActionUtils.FrameHostStructureChanged(wallWithFramesOutput.FrameHost);
                            return Result.Cancelled;
                        }
                        else
                        {
                            FramingUpdater wallUpdater = new FramingUpdater(wallWithFramesOutput.FrameHost, wallWithFramesOutput.Frames[0]);
                            // The external element is passed as a plain Element, and the updater
                            // decides how to measure it. A true return cancels and skips the full
                            // rebuild.
                            if (wallUpdater.UpdateStudAllignementByExternalStud(uiDoc.Document, wallWithFramesOutput, null, externalStud))
                            {
                                return Result.Cancelled;
                            }
                            // As in the single-stud command, the full rebuild is skipped when
                            // short updates are enabled.
                            if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                            {
                                if (FramingUpdater.GetUpdaterForFrame(wallWithFramesOutput.FrameHost, wallWithFramesOutput.Frames[0]).UpdateFrame(wallWithFramesOutput.Frames[0], true, null, false, null, false))
                                {
                                    return Result.Cancelled;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            // Every path that does not return Cancelled early ends here with Succeeded.
            return result;
        }

        /// <summary>
        /// Shared picker for the external reference element in the stud commands.
        /// LogicalOrSelectionFilter accepts an element that passes either inner filter: the column
        /// category filter, or the location line filter with OnlyFamilyInstance off so that
        /// non-family elements qualify. Callers treat a null return as no pick.
        /// </summary>
        private static Element PromptToSelectStudForAlign(UIDocument uiDoc)
        {
            return SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element,
                            new LogicalOrSelectionFilter(
                             new ZenveFen.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_Columns }), new LocationLineSelectionFilter { OnlyFamilyInstance = false }), FramingLocalizationUtils.GetString("messageSelectAnyToAllign", ""), true);
        }

        /// <summary>
        /// Aligns studs so that a picked stud face lines up with a picked external planar face. The
        /// external face is picked first, and then a face on a frame member. The two normals must
        /// be parallel, otherwise a warning is shown and the command cancels. The frame comes from
        /// the picked stud itself, not from a prompt out parameter.
        /// </summary>
        public static Result AllignStudsByExternalFaceAndStudFace(UIDocument uiDoc)
        {
            Result result = Result.Succeeded;

            try
            {
                // Initial value only. It is replaced by the frame's LeftToRight before it is used.
                XYZ fv = XYZ.BasisY;
                FaceAndTransfom externalFace = GetFaceToAlignTo(uiDoc);
                if (externalFace != null)
                {
                    WallAndFrames wallWithFramesOutput;
                    // The planar face filter is wrapped so that only faces of frame studs can be
                    // picked.
                    StudByFaceSelectionFilter selFilter = new StudByFaceSelectionFilter(new PlanarFaceSelectionFilter(uiDoc.Document));
                    // Picking a face returns a Reference, from which both the owning element and
                    // the face itself are read below.
                    Reference selectedReference = SelectionUtils.PromptUserToSelectInModelReference(uiDoc, ObjectType.Face, selFilter, FramingLocalizationUtils.GetString("messageSelectFrameElementFace", ""));
                    if (selectedReference != null)
                    {
                        // The reference resolves to the element that owns the face. The as cast
                        // gives null if that element is not a FamilyInstance.
                        FamilyInstance selectedStud = uiDoc.Document.GetElement(selectedReference) as FamilyInstance;
                        // Face data read from the same reference that gave the stud, so the normal
                        // compared below is the one the user clicked.
                        FaceAndTransfom studFaceToAllignBy = FaceUtils.GetFaceFromReference(selectedReference, uiDoc.Document);
                        // IsVectorsEqualAnySide accepts equal or opposite normals, so faces facing
                        // each other pass just like faces pointing the same way.
                        if (!VectorUtils.IsVectorsEqualAnySide(studFaceToAllignBy.GetNormal(), externalFace.GetNormal()))
                        {
                            MessageBoxUtilities.ShowMessage(FramingLocalizationUtils.GetString("globalMessageSelectedElementsAreNotParallel", ""), System.Windows.Forms.MessageBoxIcon.Warning, true);
                            return Result.Cancelled;
                        }

                        // No second prompt is needed, because the frame data is derived from the
                        // picked stud.
                        wallWithFramesOutput = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(selectedStud);
                        SelectionUtils.ClearSelection(uiDoc);
                        if (selectedStud != null)
                        {
                            if (wallWithFramesOutput != null && wallWithFramesOutput.Frames != null && wallWithFramesOutput.Frames.Count > 0)
                            {
                                if (wallWithFramesOutput.Frames[0].LayerInfo.MainLayer == null)
                                {
                                    FrameActionUtils.FrameHostStructureChanged(wallWithFramesOutput.FrameHost);
                                    return Result.Cancelled;
                                }
                                else
                                {
                                    // fv is the frame's LeftToRight direction. Its sign is then
                                    // chosen so that it points from the picked stud face toward
                                    // the stud's location line start. This tells the updater on
                                    // which side of the face the stud body lies.
                                    fv = wallWithFramesOutput.Frames[0].CommonWallFrameInfo.FrameV.LeftToRight;
                                    // The picked external face is reduced to a bound line of
                                    // length 10 along the face's X vector, starting at the face
                                    // origin.
                                    Line externalFaceLine = LineUtils.NewLineBound(externalFace.GetOrigin(), externalFace.GetOrigin() + externalFace.GetXVector() * 10);

                                    XYZ fvToAlign = fv;
                                    XYZ fvFace = fv;
                                    // With tolerance 0, the vector from the face origin to the
                                    // stud's location start decides the sign. For example, if
                                    // LeftToRight is +X and the start point lies at a smaller X
                                    // than the face origin, the vector points along -X, so fvFace
                                    // becomes -X.
                                    if(!VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(studFaceToAllignBy.GetOrigin(), LocationUtils.GetLocationCurvesStartPoint(selectedStud)), fvFace, 0))
                                    {
                                        fvFace = fvToAlign.Negate();
                                    }
                                    fvToAlign = fvFace;

                                    FramingUpdater wallUpdater = new FramingUpdater(wallWithFramesOutput.FrameHost, wallWithFramesOutput.Frames[0]);
                                    // Unlike the stud-to-stud commands, this command runs no full
                                    // rebuild afterwards. The updater's return value alone decides
                                    // between Cancelled and Succeeded.
                                    if (wallUpdater.AlignStudsBySelectedStudFaceAndExternalFace(uiDoc.Document, wallWithFramesOutput, null, externalFaceLine, fvToAlign))
                                    {
                                        return Result.Cancelled;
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

            // Reached with Succeeded after a full run, an empty pick or a swallowed exception.
            return result;
        }

        /// <summary>
        /// Prompts for a planar face anywhere in the model. Callers stop when it returns null.
        /// </summary>
        private static FaceAndTransfom GetFaceToAlignTo(UIDocument uiDoc)
        {
            return SelectionUtils.PromptToSelectPlanarFace(uiDoc, FramingLocalizationUtils.GetString("globalMessageSelectFaceToAllignTo", ""));
        }
        /// <summary>
        /// Places studs between two picked faces. The first face may be any planar face. The second
        /// is limited by a filter built from the first face's normal. A stud pick then identifies
        /// the frame. Both faces become vertical lines, which are ordered left to right and moved
        /// inward by half a stud width, and the updater uses them as the two bounds.
        /// </summary>
        public static Result AllignStudsByTwoFaces(UIDocument uiDoc)
        {
            Result result = Result.Succeeded;

            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                PlanarFaceSelectionFilter pf = new PlanarFaceSelectionFilter(uiDoc.Document);
                // The first pick uses the plain planar face filter, so a face on any element
                // qualifies.
                Reference refToAlign = SelectionUtils.PromptUserToSelectInModelReference(uiDoc,
                      Autodesk.Revit.UI.Selection.ObjectType.Face, pf, FramingLocalizationUtils.GetString("globalMessageSelectFace", ""));

                // A null face here ends the command with Succeeded.
                FaceAndTransfom faceInfoFirst = pf.GetFaceFromReference(refToAlign);
                if (faceInfoFirst != null)
                {
                    // The filter receives the first face's normal, so the second pick is limited
                    // to location-line element faces matched against that direction.
                    Reference refPlanarFace = SelectionUtils.PromptUserToSelectInModelReference(uiDoc,
                       Autodesk.Revit.UI.Selection.ObjectType.Face, new LocationLineBasedElementFaceByDirection(uiDoc.Document, faceInfoFirst.GetNormal()), FramingLocalizationUtils.GetString("globalMessageSelectFace", ""));

                    if (refPlanarFace != null)
                    {
                        // Read through the same planar filter as the first face.
                        FaceAndTransfom faceInfoSecond = pf.GetFaceFromReference(refPlanarFace);
                        WallAndFrames wallWithFramesOutput;
                        // The frame comes from a separate stud pick, so the two faces may belong
                        // to elements outside the frame.
                        FamilyInstance selectedStud = StudSelectionManager.GetSingleStud(uiDoc, out wallWithFramesOutput);
                        if(selectedStud != null && wallWithFramesOutput != null)
                        {
                            // The first face must be square to the frame width, meaning its normal
                            // runs along LeftToRight. Only then can it bound the studs
                            // horizontally.
                            if(!VectorUtils.IsVectorsEqualAnySide(faceInfoFirst.GetNormal(), wallWithFramesOutput.Frames[0].CommonWallFrameInfo.FrameV.LeftToRight))
                            {
                                MessageBoxUtilities.ShowMessage(FramingLocalizationUtils.GetString("globalMessageSelectedElementsAreNotParallel", ""), System.Windows.Forms.MessageBoxIcon.Warning, true);
                                return Result.Cancelled;
                            }
                            FramingUpdater wallUpdater = new FramingUpdater(wallWithFramesOutput.FrameHost, wallWithFramesOutput.Frames[0]);
                            // The frame manager supplies the vertical stud symbol, whose width B
                            // sets the inward shift below.
                            WallFramingManager studManager = WallFramingManager.GetFrameManager(wallWithFramesOutput.FrameHost, wallWithFramesOutput.Frames[0]);


                            // Each face becomes a bound line of length 10 that starts at the face
                            // origin and runs along BottomToTop, so both lines run up the frame.
                            Line externalFaceLineOne = LineUtils.NewLineBound(faceInfoFirst.GetOrigin(), faceInfoFirst.GetOrigin() + wallWithFramesOutput.Frames[0].CommonWallFrameInfo.FrameV.BottomToTop * 10);
                            Line externalFaceLineTwo = LineUtils.NewLineBound(faceInfoSecond.GetOrigin(), faceInfoSecond.GetOrigin() + wallWithFramesOutput.Frames[0].CommonWallFrameInfo.FrameV.BottomToTop * 10);
                            // The lines are ordered so that line one lies to the left of line two
                            // along LeftToRight.
                            if(!VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(externalFaceLineOne.GetMiddlePointOfCurve(), externalFaceLineTwo.GetMiddlePointOfCurve()), wallWithFramesOutput.Frames[0].CommonWallFrameInfo.FrameV.LeftToRight))
                            {
                                // After the swap, later code can rely on line one being the left
                                // bound and line two the right bound.
                                SwapUtills.Swap<Line>(ref externalFaceLineOne, ref externalFaceLineTwo);
                            }
                            // Each line is moved inward by half the stud width B. This places the
                            // stud centre lines just inside the two faces. For example, with B =
                            // 0.15 both lines move 0.075 toward each other.
                            externalFaceLineOne = externalFaceLineOne.CreateTransformed(Transform.CreateTranslation(wallWithFramesOutput.Frames[0].CommonWallFrameInfo.FrameV.LeftToRight * studManager.FramingSymbols.VerticalStudSymbol.B / 2)) as Line;
                            externalFaceLineTwo = externalFaceLineTwo.CreateTransformed(Transform.CreateTranslation(wallWithFramesOutput.Frames[0].CommonWallFrameInfo.FrameV.LeftToRight.Negate() * studManager.FramingSymbols.VerticalStudSymbol.B / 2)) as Line;



                            // false and null are passed through unchanged. A true return cancels,
                            // and no full rebuild follows in this command.
                            if (wallUpdater.UpdateStudAlignmentByTwoExternalStuds(uiDoc.Document, wallWithFramesOutput, null, studManager, externalFaceLineOne, externalFaceLineTwo, false, null))
                            {
                                return Result.Cancelled;
                            }
                        }
                       
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Aligns studs between two external elements. Both are picked with the shared column or
        /// location-line picker, and the second prompt runs only when the first returned an
        /// element. A stud pick then identifies the frame to change. After that, the flow matches
        /// the single external stud command.
        /// </summary>
        public static Result AllignStudsByTwoExternalStuds(UIDocument uiDoc)
        {
            Result result = Result.Succeeded;
            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                // Stays null when the first pick is cancelled, which makes the combined check
                // below fail.
                Element externalStudTwo = null;
                Element firstStudToAlign = PromptToSelectStudForAlign(uiDoc);
                if (firstStudToAlign != null)
                {
                    externalStudTwo = PromptToSelectStudForAlign(uiDoc);
                }
                SelectionUtils.ClearSelection(uiDoc);
                // Both external picks must exist before the stud prompt is shown.
                if (firstStudToAlign != null && externalStudTwo != null)
                {
                    SelectionUtils.ClearSelection(uiDoc);
                    WallAndFrames wallWithFramesOutput;
                    FamilyInstance selectedStud = StudSelectionManager.GetSingleStud(uiDoc, out wallWithFramesOutput, Localization.GetString("messageSelectStudAllign"));

                    if (selectedStud != null && wallWithFramesOutput != null && wallWithFramesOutput.Frames != null && wallWithFramesOutput.Frames.Count > 0)
                    {
                        if (wallWithFramesOutput.Frames[0].LayerInfo.MainLayer == null)
                        {
                            FrameActionUtils.FrameHostStructureChanged(wallWithFramesOutput.FrameHost);
                            return Result.Cancelled;
                        }
                        else
                        {
                            FramingUpdater wallUpdater = new FramingUpdater(wallWithFramesOutput.FrameHost, wallWithFramesOutput.Frames[0]);
                            // The two external elements are passed in the order they were picked.
                            if (wallUpdater.UpdateStudAllignementByTwoExternalStud(uiDoc.Document, wallWithFramesOutput, null,
                                firstStudToAlign, externalStudTwo))
                            {
                                return Result.Cancelled;
                            }
                            if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                            {
                                if (FramingUpdater.GetUpdaterForFrame(wallWithFramesOutput.FrameHost, wallWithFramesOutput.Frames[0]).UpdateFrame(wallWithFramesOutput.Frames[0], true, null, false, null, false))
                                {
                                    return Result.Cancelled;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// Aligns vertical siding in one frame to vertical siding in another frame. The first
        /// selection gives the siding to align with. The second, filtered to exclude the first
        /// frame, gives the siding to move. From each selection only the first host, its first pair
        /// and the first stud of that pair are used. Unlike the other commands, every path except a
        /// successful align returns Cancelled.
        /// </summary>
        public static Result AllignVerticalSiding(UIDocument uiDoc)
        {
            try
            {
                SelectionUtils.ClearSelection(uiDoc);

                // Each entry pairs a frame host with StudsInFrames tuples. Item1 is indexed for a
                // stud and Item2 is used as the frame.
                var frameHostsAndStudsWithFrameAllignTo = FramingExtensions4D.Classes.Selection.WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc,
                    new FramingExtensions4D.Classes.Selection.Filters.OnlyVerticalSidingSelectionFilter(), "Select Vertical Siding to Align with");
                if(frameHostsAndStudsWithFrameAllignTo != null)
                {
                    // The lambda replaces the filter's default check. It accepts an element only
                    // when it lies in the frame passed to the filter and not in the first picked
                    // frame.
                    var frameHostsAndStudsWithFrameToAlign = FramingExtensions4D.Classes.Selection.WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc,
                    new FramingExtensions4D.Classes.Selection.Filters.OnlyVerticalSidingSelectionFilter((frame, elm) =>
                    {
                        // The second pick excludes siding already in the frame that was picked
                        // first, so the source and the target cannot be the same frame.
                        return FramingExtensions4D.Classes.Selection.Filters.OnlyVerticalSidingSelectionFilter.ExistInFrame(frame, elm) && !FramingExtensions4D.Classes.Selection.Filters.OnlyVerticalSidingSelectionFilter.ExistInFrame(frameHostsAndStudsWithFrameAllignTo[0].StudsInFrames[0].Item2, elm);
                    }), "Select Vertical Siding to Align");
                    if (frameHostsAndStudsWithFrameToAlign != null)
                    {
                        // Siding can only be aligned between frames whose LeftToRight directions
                        // are parallel within 0.0001. Each selection uses only its first frame
                        // host and first stud pair.
                        if(frameHostsAndStudsWithFrameAllignTo[0].FrameHost.Fv.LeftToRight.IsParallel(frameHostsAndStudsWithFrameToAlign[0].FrameHost.Fv.LeftToRight, 0.0001))
                        {
                            // Arguments are the stud and frame to align with, followed by the stud
                            // and frame being aligned.
                            VerticalSidingAllignerBetweenTwoFrames allignerBetweenSidePanels = new VerticalSidingAllignerBetweenTwoFrames(
                                frameHostsAndStudsWithFrameAllignTo[0].StudsInFrames[0].Item1[0], frameHostsAndStudsWithFrameAllignTo[0].StudsInFrames[0].Item2, frameHostsAndStudsWithFrameToAlign[0].StudsInFrames[0].Item1[0],
                                frameHostsAndStudsWithFrameToAlign[0].StudsInFrames[0].Item2);
                            // A false return from Allign skips the rebuild and ends in Cancelled.
                            if (allignerBetweenSidePanels.Allign())
                            {
                                // Only the frame being aligned is rebuilt. The frame it was
                                // aligned to is not changed.
                                FramingUpdater.GetUpdaterForFrame(frameHostsAndStudsWithFrameToAlign[0].FrameHost, frameHostsAndStudsWithFrameToAlign[0].StudsInFrames[0].Item2).UpdateFrame(frameHostsAndStudsWithFrameToAlign[0].StudsInFrames[0].Item2, true, null, false, null, false);
                                return Result.Succeeded;
                            }
                        }
                        else
                        {
                            // This warning is a literal string. The other warnings in this class
                            // are read through localization.
                            MessageBoxUtilities.ShowMessage("Frames are not parallel!", MessageBoxIcon.Hand, true);
                        }
                    }


                }
            }
            catch
            {

            }
            // Also reached when either selection returns null or an exception is swallowed.
            return Result.Cancelled;
        }

        /// <summary>
        /// Switches cripple alignment for the picked stud's frame between aligning with studs and
        /// aligning with the nearest left stud, then rebuilds. A true allign selects the first
        /// mode. FrameAllignUtils decides whether the requested mode is allowed for this frame. If
        /// it is not, nothing is changed and Succeeded is returned.
        /// </summary>
        public static Result AllignCripples(UIDocument uiDoc, bool allign)
        {
            Result result = Result.Succeeded;
            try
            {
                WallAndFrames wallWithFramesOutput;
                FamilyInstance selectedStud = StudSelectionManager.GetSingleStud(uiDoc, out wallWithFramesOutput);
                SelectionUtils.ClearSelection(uiDoc);
                if (selectedStud != null && wallWithFramesOutput != null && wallWithFramesOutput.Frames != null && wallWithFramesOutput.Frames.Count > 0)
                {
                    if (wallWithFramesOutput.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(wallWithFramesOutput.FrameHost);
                        return Result.Cancelled;
                    }
                    else
                    {
                        if(FrameAllignUtils.IsAllignByCripplesAllowed(allign, wallWithFramesOutput.Frames[0]))
                        {
                            // The two auto-align flags are set as opposites, so exactly one
                            // cripple alignment mode is active before the rebuild.
                            wallWithFramesOutput.Frames[0].CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds = allign;
                            wallWithFramesOutput.Frames[0].CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud = !allign;
                            FramingUpdater wallUpdater = new FramingUpdater(wallWithFramesOutput.FrameHost, wallWithFramesOutput.Frames[0]);
                            // The rebuild's return value is not checked here. Cancellation is read
                            // from the progress state that follows.
                            wallUpdater.UpdateFrame(wallWithFramesOutput.Frames[0], true, null, false, null, false);

                            // A rebuild cancelled through the progress bar reports Cancelled, not
                            // Succeeded.
                            if (Progress.IsShown && Progress.WasTerminatedByUser)
                            {
                                return Result.Cancelled;
                            }
                        }
                        

                    }

                }


            }
            catch
            {

            }
            // Succeeded also covers the case where the mode was not allowed and nothing changed.
            return result;
        }
        /// <summary>
        /// Aligns a nogging array so that one of its members lines up with a picked location-line
        /// element. The reference element is picked first, and then the nogging to move together
        /// with its frame. Noggings held by a NoggingsManager and horizontal additional groups go
        /// to separate helpers, and both shift an array Offset and rebuild.
        /// </summary>
        public static Result AllignNoggings(UIDocument uiDoc)
        {
            Result result = Result.Succeeded;
            try
            {
                SelectionUtils.ClearSelection(uiDoc);

                // Any element with a location line passes the filter. The as cast gives null for a
                // pick that is not a FamilyInstance, which ends the command.
                FamilyInstance selectedStud = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element,
                    new LocationLineSelectionFilter(), FramingLocalizationUtils.GetString("messageSelectAnyToAllign"), true) as FamilyInstance;
                if (selectedStud != null)
                {

                    FamilyInstance noggingToAllign;
                    // Builds the same filter as GetNoggingToAlignSelectionFilter: a stud inside a
                    // horizontal additional element, or a nogging.
                    StudInAdditionalSelectionFilter sf = new StudInAdditionalSelectionFilter(new StudSelectionFilter(), true, AdditionalElementType.Horizontal);
                    OnlyNoggingsSelectionFilter onlyNoggingSelFilter = new OnlyNoggingsSelectionFilter();
                    var logicOrSelFilter = new LogicalOrSelectionFilter(sf, onlyNoggingSelFilter);

                    // Returns the frame data of the picked nogging and passes the nogging itself
                    // back through the out parameter.
                    WallAndFrames wallWithFramesOutput = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out noggingToAllign, FramingLocalizationUtils.GetString("messageSelectNoggingForAllign"),
                        logicOrSelFilter);
                    if (noggingToAllign != null)
                    {
                        if (wallWithFramesOutput != null && wallWithFramesOutput.Frames != null && wallWithFramesOutput.Frames.Count > 0)
                        {
                            // frameDest is the frame in which the nogging array will be shifted.
                            TotalFrame frameDest = wallWithFramesOutput.Frames[0];
                            if (frameDest.LayerInfo.MainLayer == null)
                            {
                                FrameActionUtils.FrameHostStructureChanged(wallWithFramesOutput.FrameHost);
                                return Result.Cancelled;
                            }
                            else
                            {
                                // Direction of the reference element's location curve, compared
                                // with the frame axes below.
                                XYZ nogginToAllignToVector = selectedStud.GetVectorOfElementLocationCurve();
                                // The picked member has to run along the frame normal or along
                                // LeftToRight. Otherwise there is no single height along the frame
                                // at which to align the array.
                                bool isParallel = nogginToAllignToVector.IsVectorsEqualAnySide(frameDest.CommonWallFrameInfo.FrameV.Normal) || nogginToAllignToVector.IsVectorsEqualAnySide(frameDest.CommonWallFrameInfo.FrameV.LeftToRight);
                                if(!isParallel)
                                {
                                    MessageBoxUtilities.ShowMessage(FramingLocalizationUtils.GetString("globalMessageFramesAreNotParallel", ""), System.Windows.Forms.MessageBoxIcon.Warning, true);
                                    return Result.Cancelled;
                                }

                                // A nogging that belongs to a NoggingsManager array is aligned by
                                // shifting that array's offset. If it has no manager, it is looked
                                // up as a horizontal additional element, and the main element of
                                // its group holds the array settings that get shifted.
                                NoggingsManager nmDest = NoggingsManagerUtils.GetNoggingManagerByBeam(frameDest, noggingToAllign);
                                if (nmDest != null)
                                {
                                    // The reference element's own location curve is passed, and
                                    // its middle point becomes the target.
                                    AllignNoggings(uiDoc, nmDest, noggingToAllign, frameDest, wallWithFramesOutput.FrameHost, selectedStud.GetLocationCurveCurve());
                                }
                                else
                                {
                                    AdditionalElementType type;
                                    // The lookup uses the nogging's UniqueId and returns an
                                    // object. Only an AdditionalElementCreateData result is
                                    // aligned, and any other result ends the command here without
                                    // a change.
                                    object additionalElementObj = frameDest.FindAdditionalElementByStud(noggingToAllign.UniqueId, out type);
                                    if (additionalElementObj is AdditionalElementCreateData)
                                    {
                                        AdditionalElementCreateData mainHorGroneData = (additionalElementObj as AdditionalElementCreateData);
                                        // The offset lives on the group's main element. Shifting
                                        // the offset of a secondary element would leave the group
                                        // unchanged.
                                        mainHorGroneData = AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(mainHorGroneData, frameDest);
                                        if (mainHorGroneData != null)
                                        {
                                            AlignHorAdditional(mainHorGroneData, frameDest, wallWithFramesOutput.FrameHost, noggingToAllign.GetLocationCurveCurve(), selectedStud.GetLocationCurveCurve());
                                        }

                                    }
                                }

                                // Checked after either branch, because both helpers run a rebuild
                                // that can use the progress bar.
                                if (Progress.IsShown && Progress.WasTerminatedByUser)
                                {
                                    return Result.Cancelled;
                                }

                            }

                        }
                    }
                }

            }
            catch
            {

            }

            // Succeeded is returned whether or not an array or group was found and shifted.
            return result;
        }

        /// <summary>
        /// Aligns a nogging array to a picked planar face. The face is cut with the framing plane
        /// to give a target line. That line's middle point then plays the part of the reference
        /// curve in the same helpers the element-based command uses.
        /// </summary>
        public static Result AlignNoggingsWithFace(UIDocument uiDoc)
        {
            Result result = Result.Succeeded;
            try
            {
                FaceAndTransfom externalFace = GetFaceToAlignTo(uiDoc);
                if (externalFace != null)
                {

                    FamilyInstance noggingToAllign;
                    // Assigned only once the frame list is known to be non-empty.
                    TotalFrame frameDest;
                    // Prompts for the nogging with the shared filter and passes the picked nogging
                    // back through the out parameter.
                    WallAndFrames wallWithFrames = GetNoggingToAligntAndItsFrame(uiDoc, out noggingToAllign);
                    if (noggingToAllign != null)
                    {
                        if (wallWithFrames != null && wallWithFrames.Frames != null && wallWithFrames.Frames.Count > 0)
                        {
                            frameDest = wallWithFrames.Frames[0];
                            if (frameDest.LayerInfo.MainLayer == null)
                            {
                                FrameActionUtils.FrameHostStructureChanged(wallWithFrames.FrameHost);
                                return Result.Cancelled;
                            }
                            else
                            {
                                // Uses the host's layer profile plane when available, so that the
                                // intersection line lies in the plane of the framing. If the
                                // lookup throws, the plane through the origin with the frame
                                // normal is kept.
                                Plane fpToAlignLocationCurvePlane = Plane.CreateByNormalAndOrigin(frameDest.CommonWallFrameInfo.FrameV.Normal, XYZ.Zero);
                                try
                                {
                                    HostObjectProfileInLayer hostProfile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(frameDest.CommonWallFrameInfo.GetFrameHost(uiDoc.Document), frameDest.LayerInfo.MainLayer);
                                    if (hostProfile != null)
                                    {
                                        fpToAlignLocationCurvePlane = hostProfile.ProfilePlane.FramePlane;
                                    }
                                }
                                catch
                                {

                                }
                                // The intersection of the framing plane and the picked face gives
                                // the line the noggings should align to. It is bounded to a length
                                // of 10 so it has a usable middle point and direction.
                                var intersLineToFace = IntersectionUtils.PlanePlaneIntersection(fpToAlignLocationCurvePlane,
                                       externalFace.GetPlane()).MakeBoundLineFromUnbound(10);

                                // The bounded line's direction is the direction of the plane-plane
                                // intersection, so the parallel check tests the face against the
                                // framing plane.
                                XYZ nogginToAllignToVector = intersLineToFace.Direction;
                                // Only a target line along the frame normal or along the frame
                                // width is accepted. Any other direction cannot be compared with a
                                // horizontal nogging array.
                                bool isParallel = nogginToAllignToVector.IsVectorsEqualAnySide(frameDest.CommonWallFrameInfo.FrameV.Normal) || nogginToAllignToVector.IsVectorsEqualAnySide(frameDest.CommonWallFrameInfo.FrameV.LeftToRight);
                                if (!isParallel)
                                {
                                    MessageBoxUtilities.ShowMessage(FramingLocalizationUtils.GetString("globalMessageFramesAreNotParallel", ""), System.Windows.Forms.MessageBoxIcon.Warning, true);
                                    return Result.Cancelled;
                                }

                                NoggingsManager nmDest = NoggingsManagerUtils.GetNoggingManagerByBeam(frameDest, noggingToAllign);
                                if(nmDest != null)
                                {
                                    // The bounded intersection line stands in for a reference
                                    // location curve, and its middle point becomes the target.
                                    AllignNoggings(uiDoc, nmDest, noggingToAllign, frameDest, wallWithFrames.FrameHost, intersLineToFace);
                                }
                                else
                                {
                                    AdditionalElementType type;
                                    object additionalElementObj = frameDest.FindAdditionalElementByStud(noggingToAllign.UniqueId, out type);
                                    if(additionalElementObj is AdditionalElementCreateData)
                                    {
                                        AdditionalElementCreateData mainHorGroneData = (additionalElementObj as AdditionalElementCreateData);
                                        mainHorGroneData = AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(mainHorGroneData, frameDest);
                                        if (mainHorGroneData != null)
                                        {
                                            // The nogging's own location curve is measured against
                                            // the middle point of the intersection line.
                                            AlignHorAdditional(mainHorGroneData, frameDest, wallWithFrames.FrameHost, noggingToAllign.GetLocationCurveCurve(), intersLineToFace);
                                        }

                                    }
                                }

                                // The rebuild inside either helper may have been stopped through
                                // the progress bar.
                                if (Progress.IsShown && Progress.WasTerminatedByUser)
                                {
                                    return Result.Cancelled;
                                }

                            }

                        }
                    }
                }


            }
            catch
            {

            }



            // Succeeded unless an early exit or a user stop returned Cancelled.
            return result;
        }


        /// <summary>
        /// Aligns a picked nogging face to a picked external face, and the two normals must be
        /// parallel. Unlike AlignNoggingsWithFace, a NoggingsManager array is shifted by the slope
        /// distance between the two faces within the framing plane, not by a middle-point distance,
        /// and the shift goes through the delta overload of AllignNoggings. Horizontal additional
        /// groups still use the middle-point helper.
        /// </summary>
        public static Result AlignNoggingsFaceWithFace(UIDocument uiDoc)
        {
            Result result = Result.Succeeded;
            try
            {
                FaceAndTransfom externalFace = GetFaceToAlignTo(uiDoc);
                if (externalFace != null)
                {
                    WallAndFrames wallWithFramesOutput;
                    // Only planar faces that belong to noggings can be picked.
                    NoggingByFaceSelectionFilter selFilter = new NoggingByFaceSelectionFilter(new PlanarFaceSelectionFilter(uiDoc.Document));
                    Reference selectedReference = SelectionUtils.PromptUserToSelectInModelReference(uiDoc, ObjectType.Face, selFilter, FramingLocalizationUtils.GetString("messageSelectFrameElementFace", ""));
                    if (selectedReference != null)
                    {
                        // The element that owns the picked face is the nogging to align. The as
                        // cast gives null for any other element type.
                        FamilyInstance selectedNogging = uiDoc.Document.GetElement(selectedReference) as FamilyInstance;
                        // Face data from the same reference, used both for the parallel check and
                        // for the face-to-face distance.
                        FaceAndTransfom noggingFaceToAllign = FaceUtils.GetFaceFromReference(selectedReference, uiDoc.Document);
                        if (!VectorUtils.IsVectorsEqualAnySide(noggingFaceToAllign.GetNormal(), externalFace.GetNormal()))
                        {
                            MessageBoxUtilities.ShowMessage(FramingLocalizationUtils.GetString("globalMessageSelectedElementsAreNotParallel", ""), System.Windows.Forms.MessageBoxIcon.Warning, true);
                            return Result.Cancelled;
                        }

                        // As in the stud face command, the frame is derived from the picked
                        // element, not from a prompt.
                        wallWithFramesOutput = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(selectedNogging);
                        SelectionUtils.ClearSelection(uiDoc);
                        if (selectedNogging != null)
                        {
                            if (wallWithFramesOutput != null && wallWithFramesOutput.Frames != null && wallWithFramesOutput.Frames.Count > 0)
                            {
                                TotalFrame frameDest = wallWithFramesOutput.Frames[0];
                                if (frameDest.LayerInfo.MainLayer == null)
                                {
                                    FrameActionUtils.FrameHostStructureChanged(wallWithFramesOutput.FrameHost);
                                    return Result.Cancelled;
                                }
                                else
                                {
                                    // The default is a plane through the origin with the frame
                                    // normal. The host profile plane replaces it when one can be
                                    // read, and a failure here quietly keeps the default.
                                    Plane fpToAlignLocationCurvePlane = Plane.CreateByNormalAndOrigin(frameDest.CommonWallFrameInfo.FrameV.Normal, XYZ.Zero);
                                    try
                                    {
                                        HostObjectProfileInLayer hostProfile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(frameDest.CommonWallFrameInfo.GetFrameHost(uiDoc.Document), frameDest.LayerInfo.MainLayer);
                                        if (hostProfile != null)
                                        {
                                            fpToAlignLocationCurvePlane = hostProfile.ProfilePlane.FramePlane;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    // In this command the line feeds the parallel check and the
                                    // additional group branch. The array branch uses the face
                                    // distance instead.
                                    var intersLineToFace = IntersectionUtils.PlanePlaneIntersection(fpToAlignLocationCurvePlane,
                                           externalFace.GetPlane()).MakeBoundLineFromUnbound(10);

                                    // Direction of the intersection line, tested against the frame
                                    // normal and LeftToRight as in the other face command.
                                    XYZ nogginToAllignToVector = intersLineToFace.Direction;
                                    bool isParallel = nogginToAllignToVector.IsVectorsEqualAnySide(frameDest.CommonWallFrameInfo.FrameV.Normal) || nogginToAllignToVector.IsVectorsEqualAnySide(frameDest.CommonWallFrameInfo.FrameV.LeftToRight);
                                    if (!isParallel)
                                    {
                                        MessageBoxUtilities.ShowMessage(FramingLocalizationUtils.GetString("globalMessageFramesAreNotParallel", ""), System.Windows.Forms.MessageBoxIcon.Warning, true);
                                        return Result.Cancelled;
                                    }

                                    // The frame plane and each picked face plane intersect in a
                                    // line. The origins of those lines give one point on each face
                                    // that lies in the frame plane, so the distance between them
                                    // can be measured within the frame.
                                    double deltaBetweenSelectedBySlope = noggingFaceToAllign.GetPlane().GetDistanceBetweenPlanes(externalFace.GetPlane());
                                    XYZ nogginFacePoint = IntersectionUtils.PlanePlaneIntersection(fpToAlignLocationCurvePlane, noggingFaceToAllign.GetPlane()).Origin;
                                    XYZ externalFacePoint = IntersectionUtils.PlanePlaneIntersection(fpToAlignLocationCurvePlane, externalFace.GetPlane()).Origin;
                                    // Vector from the nogging face point to the external face
                                    // point. Only its direction is used, through PickVector below.
                                    var vectorDelta = nogginFacePoint.GetVector(externalFacePoint);
                                    // The distance is measured along BottomToTop, which makes it a
                                    // distance along the frame's slope. It replaces the
                                    // plane-to-plane distance computed just above, and only this
                                    // value is used from here on.
                                    double distanceBySlope2 = nogginFacePoint.GetDistance(externalFacePoint, frameDest.CommonWallFrameInfo.FrameV.BottomToTop);
                                    deltaBetweenSelectedBySlope = distanceBySlope2;

                                    // This picks the delta vector oriented along BottomToTop. The
                                    // orientation tells the code on which side of the nogging the
                                    // target face lies.
                                    var pickedBeam = VectorUtils.PickVector(frameDest.CommonWallFrameInfo.FrameV.BottomToTop, vectorDelta);


                                     

                                    // The manager is looked up from the nogging whose face was
                                    // picked.
                                    NoggingsManager nmDest = NoggingsManagerUtils.GetNoggingManagerByBeam(frameDest, selectedNogging);
                                    if (nmDest != null)
                                    {
                                        // Array settings are read here only to choose the sign of
                                        // the delta. The helper reads them again from the manager.
                                        ArrayNoggings arrayNoggings = NoggingsManagerUtils.GetArraySettingsByBeam(nmDest, selectedNogging);
                                        if (arrayNoggings != null)
                                        {
                                            // These two branches flip the sign of the delta when
                                            // the picked direction and the array start disagree.
                                            // The delta points along BottomToTop and the array
                                            // starts at the top, or the delta points downward and
                                            // the array starts at the bottom. In either case the
                                            // offset has to move the opposite way, so the delta is
                                            // negated.
                                            bool isLocationPointingToBeamBottomToTopV = VectorUtils.IsVectorPointingToSide(pickedBeam, frameDest.CommonWallFrameInfo.FrameV.BottomToTop, 0);
                                            if (isLocationPointingToBeamBottomToTopV)
                                            {
                                                if (!ArrayFromTopBottomUtils.IsFromBottom(arrayNoggings.ArrayDirection))
                                                {
                                                    deltaBetweenSelectedBySlope = -deltaBetweenSelectedBySlope;
                                                }
                                            }
                                            else
                                            {
                                                if (ArrayFromTopBottomUtils.IsFromBottom(arrayNoggings.ArrayDirection))
                                                {
                                                    deltaBetweenSelectedBySlope = -deltaBetweenSelectedBySlope;
                                                }
                                            }
                                        }

                                        // The delta is passed already signed. The helper converts
                                        // it for slope and wraps it by Spacing.
                                        AllignNoggings(nmDest, selectedNogging, frameDest, wallWithFramesOutput.FrameHost, deltaBetweenSelectedBySlope);
                                    }
                                    else
                                    {
                                        AdditionalElementType type;
                                        object additionalElementObj = frameDest.FindAdditionalElementByStud(selectedNogging.UniqueId, out type);
                                        if (additionalElementObj is AdditionalElementCreateData)
                                        {
                                            AdditionalElementCreateData mainHorGroneData = (additionalElementObj as AdditionalElementCreateData);
                                            mainHorGroneData = AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(mainHorGroneData, frameDest);
                                            if (mainHorGroneData != null)
                                            {
                                                // The additional group path ignores the face
                                                // distance and measures from the nogging's location
                                                // curve to the intersection line.
                                                AlignHorAdditional(mainHorGroneData, frameDest, wallWithFramesOutput.FrameHost, selectedNogging.GetLocationCurveCurve(), intersLineToFace);
                                            }
                                        }
                                    }

                                    // Either helper may have shown the progress bar during its
                                    // rebuild.
                                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                                    {
                                        return Result.Cancelled;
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

            return result;
        }

        /// <summary>
        /// Prompts for a nogging with the shared filter and returns its frame data. The picked
        /// nogging comes back through the out parameter.
        /// </summary>
        private static WallAndFrames GetNoggingToAligntAndItsFrame(UIDocument uiDoc, out FamilyInstance noggingToAllign)
        {
            var logicOrSelFilter = GetNoggingToAlignSelectionFilter();
            var wallWithFramesOutput = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out noggingToAllign, FramingLocalizationUtils.GetString("messageSelectNoggingForAllign"),
                logicOrSelFilter);
            return wallWithFramesOutput;
        }

        /// <summary>
        /// Public so that other commands can reuse the same nogging pick rule: a stud inside a
        /// horizontal additional element, or a nogging. A new filter instance is built on each
        /// call.
        /// </summary>
        public static LogicalOrSelectionFilter GetNoggingToAlignSelectionFilter()
        {
            
            StudInAdditionalSelectionFilter sf = new StudInAdditionalSelectionFilter(new StudSelectionFilter(), true, AdditionalElementType.Horizontal);
            OnlyNoggingsSelectionFilter onlyNoggingSelFilter = new OnlyNoggingsSelectionFilter();
            var logicOrSelFilter = new LogicalOrSelectionFilter(sf, onlyNoggingSelFilter);
            return logicOrSelFilter;
        }

        /// <summary>
        /// Shifts the Offset of the nogging's array so that an array member lands on the middle
        /// point of the given curve. The signed distance between middle points is measured along
        /// BottomToTop, or along its negation for a top-based array, and then wrapped by Spacing.
        /// Nothing is changed or rebuilt if the manager or the array settings are missing.
        /// </summary>
        private static void AllignNoggings(UIDocument uiDoc, NoggingsManager nmDest,  FamilyInstance noggingToAlign, TotalFrame destFrame, FramingHost frameHost, Curve noggingToAlignToLc)
        {
            if (nmDest != null)
            {
                ArrayNoggings arrayNoggingsToAllign = NoggingsManagerUtils.GetArraySettingsByBeam(nmDest, noggingToAlign);
                if(arrayNoggingsToAllign != null)
                {
                    // BottomToTop serves as the measuring direction for a bottom-based array. For
                    // a top-based array it is flipped on the next lines.
                    XYZ arrayFromDest = destFrame.CommonWallFrameInfo.FrameV.BottomToTop;
                    if (ArrayFromTopBottomUtils.IsFromTop(arrayNoggingsToAllign.ArrayDirection))
                    {
                        arrayFromDest = arrayFromDest.Negate();
                    }
                    // Signed distance from the nogging being aligned to the target, measured along
                    // the array direction. Because arrayFromDest is flipped for top-based arrays,
                    // the sign always agrees with the direction in which the array offset grows.
                    var distance = noggingToAlign.GetLocationCurveCurve().GetMiddlePointOfCurve().GetDistanceInVerctorWithSign(noggingToAlignToLc.GetMiddlePointOfCurve(), arrayFromDest);
                    // The C# % operator keeps the sign of the dividend, so the result lies
                    // strictly between -Spacing and +Spacing. For example, 1.30 % 0.40 = 0.10 and
                    // -1.30 % 0.40 = -0.10. The offset only ever shifts by less than one spacing,
                    // which still lands some array member on the target. If Spacing is zero, the
                    // double modulo gives NaN, and NaN then enters Offset.
                    distance %= arrayNoggingsToAllign.Spacing;
                    // Offset is changed in place on the array settings owned by the frame. The
                    // rebuild below reads the new value, so this assignment must happen before
                    // UpdateFrame.
                    arrayNoggingsToAllign.Offset += distance;

                    // A new updater is built for this frame, not taken from GetUpdaterForFrame.
                    // The full rebuild runs here regardless of the short update setting.
                    FramingUpdater updater = new FramingUpdater(frameHost, destFrame);
                    updater.UpdateFrame(destFrame, true, null, false, null, false);
                }
            }
        }

        /// <summary>
        /// Delta-based variant, where the caller has already measured and signed the distance. It
        /// converts the slope distance to the array's offset calculation type using the frame host
        /// slope, wraps it by Spacing, adds it to Offset and rebuilds the full frame. Nothing
        /// happens if the manager or the array settings are missing.
        /// </summary>
        private static void AllignNoggings(NoggingsManager nmDest, FamilyInstance noggingToAlign, TotalFrame destFrame, FramingHost frameHost, double deltaBetweenSelectedBySlope)
        {
            if (nmDest != null)
            {
                ArrayNoggings arrayNoggingsToAllign = NoggingsManagerUtils.GetArraySettingsByBeam(nmDest, noggingToAlign);
                if (arrayNoggingsToAllign != null)
                {
                    // arrayFromDest is computed here but not used after this point. The sign of
                    // the delta was already set by the caller from the array direction.
                    XYZ arrayFromDest = destFrame.CommonWallFrameInfo.FrameV.BottomToTop;
                    if (ArrayFromTopBottomUtils.IsFromTop(arrayNoggingsToAllign.ArrayDirection))
                    {
                        arrayFromDest = arrayFromDest.Negate();
                    }
                    // The picked delta is measured along the sloped frame. It is converted into
                    // the array's own offset calculation type before the modulo, so that the
                    // modulo and the addition work in the same units as Spacing and Offset.
                    deltaBetweenSelectedBySlope = arrayNoggingsToAllign.ConvertOffsetBySlopeToOffsetCalculationType(deltaBetweenSelectedBySlope, destFrame.CommonWallFrameInfo.FrameHostSlope);
                    // For example, a converted delta of 0.95 with Spacing 0.40 becomes 0.15, and
                    // -0.95 becomes -0.15.
                    deltaBetweenSelectedBySlope %= arrayNoggingsToAllign.Spacing;
                    // Changed in place on the frame's array settings, before the rebuild reads
                    // them.
                    arrayNoggingsToAllign.Offset += deltaBetweenSelectedBySlope;

                    // As in the curve-based helper, the full rebuild runs regardless of the short
                    // update setting.
                    FramingUpdater updater = new FramingUpdater(frameHost, destFrame);
                    updater.UpdateFrame(destFrame, true, null, false, null, false);
                }
            }
        }

        /// <summary>
        /// Applies the same shift as the curve-based AllignNoggings to Array1 of a horizontal
        /// additional group's main element. The measuring direction is BottomToTop, flipped when
        /// Array1 starts from the top. The signed middle-point distance is wrapped by
        /// Array1.Spacing and added to Array1.Offset, and then either the group or the whole frame
        /// is rebuilt.
        /// </summary>
        private static void AlignHorAdditional(AdditionalElementCreateData mainGroupElement, TotalFrame destFrame, FramingHost frameHost, Curve noggingToAlignLc, Curve noggingAlignToLc )
        {
            XYZ arrayFromDest = destFrame.CommonWallFrameInfo.FrameV.BottomToTop;
            if (ArrayFromTopBottomUtils.IsFromTop(mainGroupElement.NoggingSettings.Settings.Array1.ArrayDirection))
            {
                arrayFromDest = arrayFromDest.Negate();
            }
            var distance = noggingToAlignLc.GetMiddlePointOfCurve().GetDistanceInVerctorWithSign(noggingAlignToLc.GetMiddlePointOfCurve(), arrayFromDest);
            // For example, Spacing 0.60 and a signed distance of -1.50 give -0.30, so Offset
            // decreases by 0.30.
            distance %= mainGroupElement.NoggingSettings.Settings.Array1.Spacing;
            // The settings are changed in place on the main element, so both update paths below
            // see the new Offset.
            mainGroupElement.NoggingSettings.Settings.Array1.Offset += distance;
            // The short update rebuilds only this additional group. Otherwise the whole frame is
            // rebuilt from the changed settings.
            bool useShortUpdate = GLOBAL_SETTINGS.UseShortUpdateWerePossible;
            // This helper takes its updater from GetUpdaterForFrame, unlike the nogging array
            // helpers, and uses it for both update paths.
            FramingUpdater updater = FramingUpdater.GetUpdaterForFrame(frameHost, destFrame);
            if(useShortUpdate)
            {
                AdditionalHorizontalElementModify.UpdateSingleHorAdditionalGroup(updater, mainGroupElement, destFrame, frameHost);
            }
            else
            {
                updater.UpdateFrame(destFrame, true, null, false, null, false);
            }
        }
        /// <summary>
        /// Sets the maximum stud spacing for one frame, found through a stud pick. The false
        /// argument is passed through to the frame lookup. The calculation belongs to
        /// MultiHostMaxSpacingService, and its result is returned unchanged.
        /// </summary>
        public static Result SetFrameMaxSpacing(UIDocument uiDoc)
        {
            WallAndFrames wallWithFramesOutput = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, false);

            // The spacing is recalculated only when exactly one frame is found. Zero frames or
            // several frames give Cancelled.
            if (wallWithFramesOutput != null && wallWithFramesOutput.Frames != null && wallWithFramesOutput.Frames.Count == 1)
            {
                TotalFrame wallFrameTotal = wallWithFramesOutput.Frames[0];
                return SetFrameMaxSpacing(wallFrameTotal, wallWithFramesOutput.FrameHost, uiDoc);
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// The service is built from the document, the frame and its host, and CalulateMaxSpacing
        /// supplies the command result.
        /// </summary>
        private static Result SetFrameMaxSpacing(TotalFrame totalWallFrame, FramingHost frameHost, UIDocument uiDoc)
        {
            MultiHostMaxSpacingService maxSpacingService = new MultiHostMaxSpacingService(uiDoc.Document, totalWallFrame, frameHost);
            return maxSpacingService.CalulateMaxSpacing();
        }

    }
}
