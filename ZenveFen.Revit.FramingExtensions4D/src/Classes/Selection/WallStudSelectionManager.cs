/*
 * Turns the user's current selection, or a fresh pick in the model, into framed hosts and their
 * frames. Walls, studs and openings are resolved either to WallAndFrames objects or to per-host
 * groups of studs by frame. Most entry points first read pre-selected elements through a selection
 * filter and prompt the user only when that yields nothing usable. A stud is mapped to its host
 * through StudInfo or GetFrameAndHostFromStud, and an opening through FamilyInstance.Host. Most
 * methods swallow exceptions and return null or a partly filled list instead of throwing, so
 * callers must check the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.SelectionFilter;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public static class WallStudSelectionManager
    {
        /// <summary>
        /// Returns the host of a family instance only when that host is a HostObject with frame
        /// info. A non-FamilyInstance, an instance without a host, an unframed host, a null
        /// argument or any exception gives null. doc is only checked for null and is not otherwise
        /// used.
        /// </summary>
        public static HostObject GetFramedHostObjectFromOpening(this Document doc, Element element)
        {
            HostObject framedHost = null;

            try
            {
                if (element != null && doc != null)
                {
                    FamilyInstance studInstance = element as FamilyInstance;

                    if (studInstance != null)
                    {
                        if (studInstance.Host != null && studInstance.Host is HostObject)
                        {
                            HostObject possibleWall = studInstance.Host as HostObject;

                            if (TotalFrameUtils.HasFrameInfo(possibleWall))
                            {
                                framedHost = possibleWall;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return framedHost;
        }

        /// <summary>
        /// Resolves a stud through its StudInfo to its frame host and returns the parent host only
        /// when it is a Wall. An element without stud info or a non-wall host gives null. So does
        /// an exception, for example from a null frame host, because the catch returns the initial
        /// null.
        /// </summary>
        public static Wall GetFramedWallFromStud(Document doc, Element stud)
        {
            Wall framedWall = null;

            try
            {
                if (stud != null && doc != null)
                {
                    StudInfo studInfo = StudInfo.GetStudInfoFromElement(stud);

                    if (studInfo != null)
                    {
                        var frameHost = studInfo.GetFrameHost(doc);

                        if (frameHost.ParentHost is Wall)
                        {
                            framedWall = frameHost.ParentHost as Wall;
                        }
                    }
                }
            }
            catch
            {
            }

            return framedWall;
        }

        /// <summary>
        /// Accepts either a stud or a framed part. The current selection is used only when exactly
        /// one element passes the combined filter; zero or several fall back to a prompt. With
        /// checkFrameForCurrentTool, FrameHostStudSelectionFilter replaces the stud filter, which
        /// changes both what can be picked and how the pick is classified below.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(this UIDocument uiDoc, bool checkFrameForCurrentTool = false)
        {
            try
            {
                var studFilter = (ISelectionFilter)new StudSelectionFilter();
                var frameFilter = (ISelectionFilter)new FramedPartSelectionFilter(false);

                if (checkFrameForCurrentTool)
                {
                    studFilter = new FrameHostStudSelectionFilter();
                }

                var selectionFilter = (ISelectionFilter)new LogicalOrSelectionFilter(new[] { studFilter, frameFilter });
                var elements = uiDoc.GetElementsFromSelection(selectionFilter);

                Autodesk.Revit.DB.Element picked;

                if (elements.Count == 1)
                {
                    picked = elements[0];
                }
                else
                {
                    XYZ p;
                    picked = uiDoc.PromptUserToSelectInModel(ObjectType.Element, selectionFilter, FramingLocalizationUtils.GetString("messagSelectFrameElement"), out p);
				}

                if (picked != null)
                {
                    // The pick is classified with the same stud filter that went into the OR
                    // filter. An element that passed only the framed-part filter goes to the
                    // FramingHost branch and is wrapped as the host itself.
                    if (studFilter.AllowElement(picked))
                    {
                        return picked.GetFrameAndHostFromStud();
                    }

                    return WallAndFrames.Get(new FramingHost(picked));
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Discards the picked point and forwards to the full overload. includePreSelectedElements
        /// defaults to false here but to true in that overload.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(this UIDocument uiDoc, out FamilyInstance stud, string promptCaption, ISelectionFilter studFilter, bool includePreSelectedElements = false, bool allowOnlyToolsCategories = false)
        {
            XYZ p;
            return GetSingleFrameFromStud(uiDoc, out stud, out p, includePreSelectedElements, promptCaption, studFilter, allowOnlyToolsCategories);
        }

        /// <summary>
        /// Resolves one stud and its frame. Pre-selected studs are considered only when
        /// includePreSelectedElements is true; otherwise the selection is cleared and the user must
        /// pick. pickedPoint is set only when the prompt runs. On success the result holds the
        /// stud's host with its frame. With allowOnlyToolsCategories, a host rejected by
        /// GLOBAL_STATE.IsValidFrameHostPredicate makes a pre-selected stud fall through to the
        /// prompt. A rejected prompted stud instead shows a message, clears stud and returns null.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(this UIDocument uiDoc, out FamilyInstance stud, out XYZ pickedPoint, bool includePreSelectedElements = true, string promptCaption = "", ISelectionFilter studFilter = null, bool allowOnlyToolsCategories = false)
        {
            stud = null;
            pickedPoint = null;
            WallAndFrames frame = null;

            try
            {
                if (studFilter == null)
                {
                    studFilter = new StudSelectionFilter();
                }

                List<FamilyInstance> familyInstancesFromSelection = new List<FamilyInstance>();

                if (!includePreSelectedElements)
                {
                    uiDoc.ClearSelection();
                }
                else
                {
                    familyInstancesFromSelection = uiDoc.GetFamilyInstancesFromSelection(studFilter);
                }

                // Several pre-selected studs only produce a warning. The count stays above one, so
                // the single-stud branch is skipped, frame stays null and the user is prompted
                // below.
                if (familyInstancesFromSelection.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage(Localization.GetString("messageSelectSingleElement"), System.Windows.Forms.MessageBoxIcon.Asterisk);
                }

                if (familyInstancesFromSelection.Count == 0)
                {
                    if (!includePreSelectedElements)
                    {
                        familyInstancesFromSelection.Clear();
                        uiDoc.ClearSelection();
                    }

                    if (familyInstancesFromSelection.Count > 1)
                    {
                        MessageBoxUtilities.ShowMessage(Localization.GetString("messageSelectSingleElement"), System.Windows.Forms.MessageBoxIcon.Asterisk);
                    }
                }

                if (familyInstancesFromSelection.Count == 1)
                {
                    stud = familyInstancesFromSelection[0];
                    frame = stud.GetFrameAndHostFromStud();

                    // Discarding the frame here sends control to the prompt below instead of
                    // returning, so the user gets a second chance to pick a stud on a valid host.
                    if ((frame != null) && allowOnlyToolsCategories && !GLOBAL_STATE.IsValidFrameHostPredicate()(frame.FrameHost.ParentHost))
                    {
                        frame = null;
                    }
                }

                if (frame == null)
                {
                    if (string.IsNullOrWhiteSpace(promptCaption))
                    {
                        promptCaption = FramingLocalizationUtils.GetString("messageSelectWallStudOpening");
                    }

                    var element = uiDoc.PromptUserToSelectInModel(ObjectType.Element, studFilter, promptCaption, out pickedPoint);

                    if (studFilter.AllowElement(element))
                    {
                        // The host comes from GetFramedHostObjectFromStud, and the frame comes
                        // from one of two sources chosen below. Both must be non-null for a
                        // result. Otherwise frame stays null and stud keeps whatever it held
                        // before.
                        var framedHost = element.GetFramedHostObjectFromStud();

                        if ((framedHost != null) && allowOnlyToolsCategories && !GLOBAL_STATE.IsValidFrameHostPredicate()(framedHost.ParentHost))
                        {
                            MessageBoxUtilities.ShowMessage(FramingLocalizationUtils.GetString("messageWrongFramingHost") + "." + Environment.NewLine + FramingLocalizationUtils.GetString("messageSelectWallStudOpening"), System.Windows.Forms.MessageBoxIcon.Exclamation);
                            stud = null;
                            return null;
                        }

                        TotalFrame framFromStud = null;

                        // A filter that implements ICachedFramesGet supplies the frame through its
                        // own GetFrame, so GetFrameFromStud is not called for it.
                        if (studFilter is ICachedFramesGet)
                        {
                            framFromStud = (studFilter as ICachedFramesGet).GetFrame(element);
                        }
                        else
                        {
                            framFromStud = element.GetFrameFromStud();
                        }

                        if ((framedHost != null) && (framFromStud != null))
                        {
                            frame = new WallAndFrames(framedHost);
                            frame.AddFrame(framFromStud);
                            stud = element as FamilyInstance;
                        }
                    }
                }
            }
            catch
            {
            }

            return frame;
        }

        /// <summary>
        /// Result record for GetSelectedStudsWithFramePairs: one frame host together with the
        /// selected studs, grouped per frame.
        /// </summary>
        public class FrameHostAndStudsWithFrame
        {
            public FramingHost FrameHost;

            /// <summary>
            /// Each tuple pairs the studs found in one frame with that frame. The creating code
            /// replaces this empty default with a one-entry list.
            /// </summary>
            public List<Tuple<List<FamilyInstance>, TotalFrame>> StudsInFrames = new List<Tuple<List<FamilyInstance>, TotalFrame>>();
        }

        /// <summary>
        /// Groups selected studs by frame and host. Pre-selected studs that match the filter are
        /// used, otherwise a single pick is prompted. A stud joins the first existing group whose
        /// frame satisfies belongsToFramePredicate; otherwise its own host and that host's first
        /// frame start a new group. If allowArcFrameHosts is false, an arc host anywhere empties
        /// the whole result.
        /// </summary>
        public static List<FrameHostAndStudsWithFrame> GetSelectedStudsWithFramePairs(UIDocument uiDoc, ISelectionFilter studFilter = null, string promptCaption = "", Func<TotalFrame, Element, bool> belongsToFramePredicate = null, bool allowArcFrameHosts = false, bool allowPreselectedElements = true, bool associatedElementsRemove = false)
        {
            List<FrameHostAndStudsWithFrame> frameHostAndStudsWithFrames = new List<FrameHostAndStudsWithFrame>();

            try
            {
                if (!allowPreselectedElements)
                {
                    uiDoc.ClearSelection();
                }

                if (studFilter == null)
                {
                    studFilter = new StudSelectionFilter();
                }

                var familyInstancesFromSelection = uiDoc.GetFamilyInstancesFromSelection(studFilter);

                if (!familyInstancesFromSelection.Any())
                {
                    var element = uiDoc.PromptUserToSelectInModel(ObjectType.Element, studFilter, promptCaption, true);

                    if (element != null)
                    {
                        familyInstancesFromSelection.Add(element as FamilyInstance);
                    }
                }

                if (familyInstancesFromSelection.Any())
                {
                    if (belongsToFramePredicate == null)
                    {
                        // Default membership test: a stud belongs to a frame when the frame has a
                        // segment whose beam uid equals the stud's UniqueId. The stud type
                        // returned through out is discarded.
                        belongsToFramePredicate = (f, el) => f.FindAnySegmentByBeamUid(el.UniqueId, out StudType _) != null;
                    }

                    foreach (FamilyInstance element in familyInstancesFromSelection)
                    {
                        // Example: studs A and B lie in frame F. A creates the group [F:{A}]; B
                        // then matches F through the predicate and is appended, giving [F:{A,B}]
                        // without resolving B's host again. A stud in another frame of the same
                        // host starts its own group, so each group as built holds one tuple.
                        int indexFrameAndHost = frameHostAndStudsWithFrames.FindIndex(x => x.StudsInFrames.Any(y => belongsToFramePredicate(y.Item2, element)));

                        if (indexFrameAndHost != -1)
                        {
                            var ind2 = frameHostAndStudsWithFrames[indexFrameAndHost].StudsInFrames.FindIndex(y => belongsToFramePredicate(y.Item2, element));
                            frameHostAndStudsWithFrames[indexFrameAndHost].StudsInFrames[ind2].Item1.Add(element);
                        }
                        else
                        {
                            var frameHostElemAndFrames = element.GetFrameAndHostFromStud(belongsToFramePredicate);

                            if (frameHostElemAndFrames != null)
                            {
                                // Returning here drops every group gathered so far. Because the
                                // return is inside the try, it also skips the selection update
                                // below.
                                if (!allowArcFrameHosts && frameHostElemAndFrames.IsArc(false))
                                {
                                    return new List<FrameHostAndStudsWithFrame>();
                                }

                                frameHostAndStudsWithFrames.Add(new FrameHostAndStudsWithFrame()
                                {
                                    FrameHost = frameHostElemAndFrames.FrameHost,
                                    StudsInFrames = new List<Tuple<List<FamilyInstance>, TotalFrame>>() {
                                        new Tuple<List<FamilyInstance>, TotalFrame>(new List<FamilyInstance>() { element }, frameHostElemAndFrames.Frames.FirstOrDefault()),
                                    }
                                });
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // With associatedElementsRemove the studs gathered into frames leave the selection.
            if (associatedElementsRemove)
            {
                // Only ids placed in groups are removed. Selected elements that were never
                // grouped, such as studs without a resolvable frame, stay selected.
                var associated = frameHostAndStudsWithFrames.SelectMany(x => x.StudsInFrames).SelectMany(x => x.Item1).Select(x => x.Id).ToList();
                uiDoc.Selection.SetElementIds(uiDoc.Selection.GetElementIds().Where(x => !associated.Contains(x)).ToList());
            }

            return frameHostAndStudsWithFrames;
        }

        /// <summary>
        /// Discards the invalid stud list. The two trailing flags are passed in the full overload's
        /// order, which reverses the order used in this signature.
        /// </summary>
        public static List<WallAndFrames> GetWallsAndFramesFromStudOrWall(Document doc, UIDocument uiDoc, string selectionMessage = "", bool takeAllFrames = false, bool skipFramedWallChecking = false, bool useFrameHostOnlyIfAvailable = false)
        {
            var invalidStuds = new List<StudInfo>();
            return GetWallsAndFramesFromStudOrWall(doc, uiDoc, out invalidStuds, selectionMessage, takeAllFrames, useFrameHostOnlyIfAvailable, skipFramedWallChecking);
        }

        /// <summary>
        /// Builds one WallAndFrames per framed host in up to three stages. First come the selected
        /// walls. Next come the selected studs and openings, unless useFrameHostOnlyIfAvailable
        /// found walls. Last, only if nothing was collected and no stud failed, a single prompt
        /// accepts a stud, an opening or a framed host. Studs whose wall or frame cannot be
        /// resolved go to invalidStuds instead of the result.
        /// </summary>
        public static List<WallAndFrames> GetWallsAndFramesFromStudOrWall(Document doc, UIDocument uiDoc, out List<StudInfo> invalidStuds, string selectionMessage = "", bool takeAllFrames = false, bool useFrameHostOnlyIfAvailable = false, bool skipFramedWallChecking = false)
        {
            invalidStuds = new List<StudInfo>();

            if (string.IsNullOrWhiteSpace(selectionMessage))
            {
                selectionMessage = FramingLocalizationUtils.GetString("messageSelectWallStudOpening");
            }

            List<WallAndFrames> frames = new List<WallAndFrames>();

            try
            {
                var studFilter = (ISelectionFilter)new FrameHostStudSelectionFilter();
                var openingFilter = (ISelectionFilter)new OpeningSelectionFilter();
                var framedHostObejctSelectionFilter = new FramedHostObejctSelectionFilter(skipFramedWallChecking);
                var walls = uiDoc.GetWallsFromSelection();
                var framedHosts = new List<HostObject>();
                HostObject framedHost = null;

                if ((walls != null) && (walls.Count > 0))
                {
                    foreach (Wall wall in walls)
                    {
                        if (wall != null)
                        {
                            // skipFramedWallChecking takes every selected wall as a host without
                            // reading frame info. Otherwise a wall counts only when HasFrameInfo
                            // reports its own UniqueId, so a wall whose frame info names another
                            // element is left out.
                            if (skipFramedWallChecking)
                            {
                                framedHosts.Add(wall);
                            }
                            else
                            {
                                var uid = "";

                                if (wall.HasFrameInfo(out uid))
                                {
                                    if (uid == wall.UniqueId)
                                    {
                                        if (!framedHosts.Any(x => x != null && x.Id == wall.Id))
                                        {
                                            framedHosts.Add(wall);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Stud and opening selection is read unless useFrameHostOnlyIfAvailable is set and
                // at least one framed wall was already found.
                var skipSelelection = true;

                if (useFrameHostOnlyIfAvailable && framedHosts.Count > 0)
                {
                    skipSelelection = false;
                }

                if (skipSelelection)
                {
                    List<FamilyInstance> studs = uiDoc.GetFamilyInstancesFromSelection(studFilter);
                    List<FamilyInstance> openings = uiDoc.GetFamilyInstancesFromSelection(openingFilter);

                    if ((studs != null) && (studs.Count > 0))
                    {
                        foreach (FamilyInstance stud in studs)
                        {
                            framedHost = GetFramedWallFromStud(doc, stud);
                            var frame = stud.GetFrameFromStud();

                            if ((framedHost != null) && (frame != null))
                            {
                                if (!frames.Any(x => x != null && x.FrameHost.ParentHost.Id == framedHost.Id))
                                {
                                    frames.Add(new WallAndFrames(framedHost));
                                }

                                // Without takeAllFrames, each stud adds only its own frame to its
                                // wall's entry. With it, the entry's frames are replaced by all
                                // frames of the wall, once per stud on that wall.
                                if (!takeAllFrames)
                                {
                                    frames.First(x => x.FrameHost.ParentHost.Id == framedHost.Id).AddFrame(frame);
                                }
                                else
                                {
                                    frames.First(x => x.FrameHost.ParentHost.Id == framedHost.Id).Frames = framedHost.GetTotalFramesFromElement();
                                }
                            }
                            else
                            {
                                invalidStuds.Add(StudInfo.GetStudInfoFromElement(stud));
                            }
                        }
                    }

                    if ((openings != null) && (openings.Count > 0))
                    {
                        foreach (FamilyInstance opening in openings)
                        {
                            if ((opening != null) && (opening.Host != null) && (opening.Host is Wall))
                            {
                                framedHost = opening.Host as Wall;

                                // Openings add no frames directly. Their framed walls join
                                // framedHosts and receive all their frames in the loop below.
                                if (framedHost.HasFrameInfo())
                                {
                                    if (!framedHosts.Any(x => x != null && x.Id == framedHost.Id))
                                    {
                                        framedHosts.Add(framedHost);
                                    }
                                }
                            }
                        }
                    }
                }

                // Hosts from walls and openings get all their frames. For a wall already collected
                // through a stud, this overwrites the stud frames gathered above.
                foreach (var item in framedHosts)
                {
                    var oldFrame = frames.FirstOrDefault(x => x.FrameHost.ParentHost.Id == item.Id);

                    if (oldFrame != null)
                    {
                        oldFrame.Frames = item.GetTotalFramesFromElement();
                    }
                    else
                    {
                        var wf = new WallAndFrames(item);
                        wf.Frames = item.GetTotalFramesFromElement();
                        frames.Add(wf);
                    }
                }

                // The prompt appears only when the selection produced no host and no failing stud.
                // A selection of unframed studs alone therefore returns an empty list with
                // invalidStuds filled.
                if (frames.Count == 0 && invalidStuds.Count == 0)
                {
                    var filter = new LogicalOrSelectionFilter(new[] { studFilter, openingFilter, framedHostObejctSelectionFilter });
                    var pickedEl = uiDoc.PromptUserToSelectInModel(ObjectType.Element, filter, selectionMessage);

                    // The framed-host filter is tested first, so an element accepted by several
                    // filters is treated as a host. The cast to Wall gives null for a host object
                    // that is not a wall, and then nothing is added.
                    if (framedHostObejctSelectionFilter.AllowElement(pickedEl))
                    {
                        framedHost = pickedEl as Wall;
                    }
                    else if (studFilter.AllowElement(pickedEl))
                    {
                        framedHost = GetFramedWallFromStud(doc, pickedEl);
                        var frame = pickedEl.GetFrameFromStud();

                        if ((framedHost != null) && (frame != null))
                        {
                            var wallAndFrames = new WallAndFrames(framedHost);

                            if (!takeAllFrames)
                            {
                                wallAndFrames.AddFrame(frame);
                            }
                            else
                            {
                                wallAndFrames.Frames = framedHost.GetTotalFramesFromElement();
                            }

                            frames.Add(wallAndFrames);
                        }
                        else
                        {
                            invalidStuds.Add(StudInfo.GetStudInfoFromElement(pickedEl));
                        }

                        // framedHost is reset so the shared block below does not add a second
                        // entry, with all of the wall's frames, for a stud pick.
                        framedHost = null;
                    }
                    else if (openingFilter.AllowElement(pickedEl))
                    {
                        framedHost = GetFramedHostObjectFromOpening(doc, pickedEl);
                    }

                    if (framedHost != null)
                    {
                        var wf = new WallAndFrames(framedHost);
                        wf.Frames = framedHost.GetTotalFramesFromElement();
                        frames.Add(wf);
                    }
                }
            }
            catch
            {
            }

            return frames;
        }

        /// <summary>
        /// Prompts for one stud with the default StudSelectionFilter. A pick that is not a
        /// FamilyInstance, or an exception, gives null.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, string message)
        {
            try
            {
                var studFilter = (ISelectionFilter)new StudSelectionFilter();
                return uiDoc.PromptUserToSelectInModel(ObjectType.Element, studFilter, message) as FamilyInstance;
            }
            catch
            {
            }

            return null;
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out XYZ pickedPoint, string message, ISelectionFilter aditionalFilter, bool clearBeforeSelection = true)
        {
            pickedPoint = null;

            try
            {
                var studFilter = (ISelectionFilter)new StudSelectionFilter();
                // An element must pass both the stud filter and the caller's filter.
                // clearBeforeSelection is passed on to the prompt helper.
                var filter = new LogicalAndSelectionFilter(new List<ISelectionFilter>() { studFilter, aditionalFilter });
                return uiDoc.PromptUserToSelectInModel(ObjectType.Element, filter, message, out pickedPoint, clearBeforeSelection) as
                               FamilyInstance;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Unlike GetSingleStud, this uses the caller's filter alone, so any element that filter
        /// allows can be picked. Only a FamilyInstance is returned; any other pick gives null.
        /// </summary>
        public static FamilyInstance GetSingleStudOrInstance(UIDocument uiDoc, out XYZ pickedPoint, string message, ISelectionFilter filter)
        {
            pickedPoint = null;

            try
            {
                return uiDoc.PromptUserToSelectInModel(ObjectType.Element, filter, message, out pickedPoint) as FamilyInstance;
            }
            catch
            {
            }

            return null;
        }
    }
}
