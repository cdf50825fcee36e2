/*
 * Turns the current Revit selection, or a single pick when nothing fitting is selected, into
 * framing data: hosts paired with their frames (WallAndFrames), openings, and assemblies. Most
 * methods read the pre-selection through one or more selection filters and prompt only if that
 * yields nothing. Most also wrap their work in a catch that discards exceptions and returns
 * whatever was gathered, often an empty list or null. The main routine,
 * GetHostsAndFramesFromStudOrHost, combines stud, opening, host and part filters and merges
 * results per direct frame host. Its wrapper overload then sorts the result and clears the
 * selection.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.Extentions.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using System.Windows.Forms;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.SelectionFilter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.GenericModelStackAssembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public static class FramedHostObjectSelectionManager
    {
        /// <summary>
        /// Metodo che restituisce una lista di WallAndFrames partendo da una selezione di Stud o di Wall
        /// </summary>
        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(Document doc, UIDocument uiDoc, string selectionMessage = "", bool takeAllFrames = false, bool skipFramedWallChecking = false, bool useFrameHostOnlyIfAvailable = false, bool allowToSelectNotFramedHostObjectParts = false, bool returnOnlyFromSelected = false)
        {
            // Placeholder only; the out overload assigns its own list, and this overload then
            // discards the invalid studs.
            List<StudInfo> invalidStuds = new List<StudInfo>();
            // The two overloads order useFrameHostOnlyIfAvailable and skipFramedWallChecking
            // differently; this call passes them in the callee's order, so any new caller must
            // match positions carefully or use named arguments.
            var hosts = GetHostsAndFramesFromStudOrHost(doc, uiDoc, out invalidStuds, selectionMessage, takeAllFrames, useFrameHostOnlyIfAvailable, skipFramedWallChecking, allowToSelectNotFramedHostObjectParts, returnOnlyFromSelected);
            hosts = hosts.SortByLevelAndId();
            // The pre-selection is cleared once it has been read, so a following command starts
            // from an empty selection.
            SelectionUtils.ClearSelection(uiDoc);
            return hosts;
        }

        /// <summary>
        /// Metodo che restituisce una lista di WallAndFrames ed una di StudInfo di stud invalidi, partendo da una selezione di Stud o di Wall
        /// </summary>
        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(Document doc, UIDocument uiDoc, out List<StudInfo> invalidStuds, string selectionMessage = "", bool takeAllFrames = false, bool useFrameHostOnlyIfAvailable = false, bool skipFramedWallChecking = false, bool allowToSelectNotFramedHostObjectParts = false, bool returnOnlyFromSelected = false)
        {
            // The out list is assigned before the try, so callers get an empty list rather than an
            // unassigned value even if gathering throws.
            invalidStuds = new List<StudInfo>();
            if (string.IsNullOrWhiteSpace(selectionMessage))
                selectionMessage = FramingLocalizationUtils.GetString("messageSelectWallStudOpening");

            // One entry per direct frame host is the intended shape; the steps below look up
            // existing entries by DirectFrameHost.Id before adding.
            var retval = new List<WallAndFrames>();
            // Any exception aborts the rest of the gathering; retval keeps whatever was added
            // before the failure, and the takeAllFrames post-step below still runs.
            try
            {
                // These filter instances serve twice: to read matching elements from the
                // pre-selection and, if a prompt is needed, to classify the picked element.
                var frameHostStudSelectionFilter = new FrameHostStudSelectionFilter();
                var openingSelectionFilter = new OpeningSelectionFilter();
                var framedParts = new FramedPartSelectionFilter();
                var nonFramedParts = new PartInHostObjectFilter();

                var framedHostSelectionFilter = new FramedHostObjectSelectionFilter(skipFramedWallChecking);

                // Shared scratch variable reused by the stud, part and prompt branches; each
                // branch reassigns it before use.
                FramingHost tmpWall = null;

                // Host objects in the pre-selection whose category belongs to the tool's
                // categories; no framing check is done here.
                var hostObjects = GetHostObjectsFromSelection(uiDoc);
                var existingWalls = new List<HostObject>();

                if (hostObjects != null && hostObjects.Count > 0)
                {
                    foreach (var wall in hostObjects)
                    {
                        if (wall == null)
                            continue;

                        // When framing checks are skipped, every non-null selected host is taken
                        // as is, with no duplicate check.
                        if (skipFramedWallChecking)
                        {
                            existingWalls.Add(wall);
                        }
                        else
                        {
                            string guid = "";
                            // A host counts as framed only when its frame info exists and the
                            // stored guid equals its own UniqueId, so a host whose frame info
                            // names another element is ignored; duplicates by Id are skipped.
                            if (TotalFrameUtils.HasFrameInfo(wall, out guid) && wall.UniqueId == guid && !existingWalls.Any(x => x != null && x.Id == wall.Id))
                            {
                                existingWalls.Add(wall);
                            }
                        }
                    }
                }

                bool conditionlyAddNotFramedHost = true;
                // When this flag is set and framed hosts were found in the selection, selected
                // studs, openings and parts are ignored entirely.
                if (useFrameHostOnlyIfAvailable && existingWalls.Count > 0)
                {
                    conditionlyAddNotFramedHost = false;
                }

                if (conditionlyAddNotFramedHost)
                {
                    var hostStuds = SelectionUtils.GetFamilyInstancesFromSelection(uiDoc, frameHostStudSelectionFilter);
                    var hostOpenings = SelectionUtils.GetFamilyInstancesFromSelection(uiDoc, openingSelectionFilter);
                    List<Part> hostParts = new List<Part>();
                    List<Part> nonFramedHostParts = new List<Part>();

                    // Framed parts are always read; parts of non-framed host objects are appended
                    // to the same list only when allowed, so both are handled by the same loop
                    // below.
                    hostParts = SelectionUtils.GetElementsFromSelection(uiDoc, framedParts).Cast<Part>().ToList();
                    if (allowToSelectNotFramedHostObjectParts)
                    {
                        nonFramedHostParts = SelectionUtils.GetElementsFromSelection(uiDoc, nonFramedParts).Cast<Part>().ToList();
                        hostParts.AddRange(nonFramedHostParts);
                    }

                    if (hostStuds != null && hostStuds.Count > 0)
                    {
                        foreach (var stud in hostStuds)
                        {
                            // A stud is skipped when an already built entry reports containing it,
                            // so several selected studs of one frame do not each redo the lookup.
                            if (retval.All(x => !x.ContainsElement(stud?.UniqueId)))
                            {
                                // Starts true and is cleared only when frames were actually
                                // attached; a stud whose host or frame cannot be resolved ends up
                                // in invalidStuds.
                                var tmpValidData = true;
                                tmpWall = stud.GetFramedHostObjectFromStud();

                                if (tmpWall != null)
                                {
                                    // One-shot mode: only the frame that owns this stud is added
                                    // to the host's entry, creating that entry on the first stud
                                    // of the host.
                                    if (!takeAllFrames)  //if the selection was one shot only
                                    {
                                        var tmpFrame = stud.GetFrameFromStud();
                                        if (tmpFrame != null)
                                        {
                                            // Example: studs from two different frames of the same
                                            // wall produce a single entry holding both frames,
                                            // because the entry is found by the host's direct Id.
                                            if (!retval.Any(x => x != null && x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id))
                                                retval.Add(new WallAndFrames(tmpWall));
                                            retval.First(x => x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id).AddFrame(tmpFrame);
                                            tmpValidData = false;
                                        }
                                    }
                                    else //if we selected all Frames
                                    {
                                        // All-frames mode replaces the entry's frame list with
                                        // every frame of the host; a host with no frames leaves
                                        // the stud marked invalid.
                                        var tmpFrames = tmpWall.GetTotalFramesFromElement();
                                        if (tmpFrames.Any())
                                        {
                                            var tmpWallAndFrames = retval.FirstOrDefault(x => x != null && x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id);
                                            if (tmpWallAndFrames == null)
                                            {
                                                tmpWallAndFrames = new WallAndFrames(tmpWall);
                                                retval.Add(tmpWallAndFrames);
                                            }

                                            tmpWallAndFrames.Frames = tmpFrames;
                                            tmpValidData = false;
                                        }
                                    }
                                }

                                if (tmpValidData)
                                {
                                    invalidStuds.Add(StudInfo.GetStudInfoFromElement(stud));
                                }
                            }
                        }
                    }

                    if (hostOpenings != null && hostOpenings.Count > 0)
                    {
                        foreach (var opening in hostOpenings)
                        {
                            // Only openings hosted in a Wall are used; their host joins
                            // existingWalls when it has frame info, so it receives all its frames
                            // in the loop further down.
                            if (opening?.Host is Wall)
                            {
                                var tmpWallObj = opening.Host as Wall;
                                // Unlike the selected-host check above, this only tests for frame
                                // info and does not compare the stored guid with the wall's
                                // UniqueId.
                                if (TotalFrameUtils.HasFrameInfo(tmpWallObj) && !existingWalls.Any(x => x != null && x.Id == tmpWallObj.Id))
                                {
                                    existingWalls.Add(tmpWallObj);
                                }
                            }
                        }
                    }

                    if (hostParts != null && hostParts.Count > 0)
                    {
                        foreach(var part in hostParts)
                        {
                            // In all-frames mode the part's parent becomes the host, and the entry
                            // for that host has its frames overwritten by every frame of the host
                            // each time one of its parts is seen.
                            if (takeAllFrames)
                            {
                                var tmpParent = PartUtilities.GetPartParent(part);
                                tmpWall = new FramingHost(tmpParent);
                                if (tmpWall != null)
                                {
                                    if (!retval.Any(x => x != null && x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id))
                                        retval.Add(new WallAndFrames(tmpWall));
                                    retval.First(x => x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id).Frames = tmpWall.GetTotalFramesFromElement();
                                }
                            }
                            else
                            {
                                // Otherwise the host is built from the part itself with all its
                                // frames; if an entry for the same direct host already exists,
                                // this one is dropped, not merged.
                                tmpWall = new FramingHost(part);
                                if (tmpWall != null)
                                {
                                    var newWallAndFrames = new WallAndFrames(tmpWall);
                                    newWallAndFrames.Frames = tmpWall.GetTotalFramesFromElement();
                                    newWallAndFrames.IsAllFramesFromHost = true;

                                    if (!retval.Any(x => x != null && x.FrameHost.DirectFrameHost.Id == tmpWall.DirectFrameHost.Id))
                                        retval.Add(newWallAndFrames);

                                }
                            }
                        }
                    }
                }


                // Selected framed hosts and hosts of selected openings always end with all their
                // frames: an entry made from a stud for the same host has its one-shot frames
                // replaced and is flagged as all-frames.
                foreach (var wall in existingWalls)
                {
                    // The match compares each entry's DirectFrameHost.Id with the host's own Id.
                    var existingWallAndFrames = retval.FirstOrDefault(x => x.FrameHost.DirectFrameHost.Id == wall.Id);
                    if (existingWallAndFrames != null)
                    {
                        existingWallAndFrames.Frames = wall.GetTotalFramesFromElement();
                        existingWallAndFrames.IsAllFramesFromHost = true;
                    }
                    else
                    {
                        var newWallAndFrames = new WallAndFrames(wall) { Frames = wall.GetTotalFramesFromElement() };
                        newWallAndFrames.IsAllFramesFromHost = true;
                        retval.Add(newWallAndFrames);
                    }


                }




                // The user is prompted for one element only when nothing usable came from the
                // selection, no stud was rejected, and the caller did not restrict the result to
                // the selection.
                if (!returnOnlyFromSelected && retval.Count == 0 && invalidStuds.Count == 0) //if we have no selection data
                {
                    var message = selectionMessage;

                    var filter = new LogicalOrSelectionFilter(frameHostStudSelectionFilter,
                    openingSelectionFilter,
                     framedHostSelectionFilter,
                     framedParts);

                    // Same filter set plus parts of non-framed host objects, when such parts are
                    // allowed.
                    if (allowToSelectNotFramedHostObjectParts)
                    {
                        filter = new LogicalOrSelectionFilter(frameHostStudSelectionFilter,
                     openingSelectionFilter,
                      framedHostSelectionFilter,
                     framedParts,
                     nonFramedParts);
                    }



                    // The picked element is classified by testing the filters in a fixed order;
                    // the first filter that accepts it decides the branch.
                    var retElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, message, true);

                    // A framed host goes straight to the shared block at the end, which adds it
                    // with all its frames.
                    if (framedHostSelectionFilter.AllowElement(retElement))
                    {
                        tmpWall = new FramingHost(retElement);
                    } //se è un Wall Host
                    else if (frameHostStudSelectionFilter.AllowElement(retElement)) //se è uno Stud
                    {
                        // The stud branch builds its own entry and then clears tmpWall, so the
                        // shared block below does not add a second all-frames entry for the same
                        // host.
                        tmpWall = retElement.GetFramedHostObjectFromStud();
                        if (tmpWall != null)
                        {
                            var tmpWallAndFrames = new WallAndFrames(tmpWall);

                            if (!takeAllFrames) //if the selection was one shot only
                            {
                                var tmpFrame = retElement.GetFrameFromStud();
                                if (tmpFrame != null)
                                {
                                    tmpWallAndFrames.AddFrame(tmpFrame);
                                    retval.Add(tmpWallAndFrames);
                                }
                                else
                                {
                                    // In one-shot mode a stud without a resolvable frame is
                                    // reported as invalid and nothing is added.
                                    invalidStuds.Add(StudInfo.GetStudInfoFromElement(retElement));
                                }
                            }
                            else //if we selected all Frames
                            {
                                var tmpFrames = tmpWall.GetTotalFramesFromElement();
                                // In all-frames mode a host with no frames adds nothing, and the
                                // stud is not reported as invalid.
                                if (tmpFrames.Any())
                                {
                                    tmpWallAndFrames.Frames = tmpWall.GetTotalFramesFromElement();
                                    retval.Add(tmpWallAndFrames);
                                }
                            }
                        }
                        else
                        {
                            invalidStuds.Add(StudInfo.GetStudInfoFromElement(retElement));
                        }

                        tmpWall = null;

                    }
                    else if (openingSelectionFilter.AllowElement(retElement)) //if is an opening
                    {
                        // For an opening, its framed host is looked up from the document; if none
                        // is found, nothing is added.
                        var tmpWallObj = doc.GetFramedHostObjectFromOpening(retElement); //from opening we get the host
                        if (tmpWallObj != null)
                        {
                            tmpWall = new FramingHost(tmpWallObj); //then we add the frames
                        }
                    }
                    else if (framedParts.AllowElement(retElement))
                    { //if is a framed part get the parent and the frames
                        // A framed part is wrapped directly, while a non-framed part is replaced
                        // by its parent host below.
                        tmpWall = new FramingHost(retElement);
                    }
                    else if (nonFramedParts.AllowElement(retElement))
                    {
                        tmpWall = new FramingHost(PartUtilities.GetPartParent(retElement as Part));
                    }

                    // Shared ending for host, opening and part picks: one entry with every frame
                    // of the host, flagged as all-frames.
                    if (tmpWall != null)
                    {
                        var tmpWallAndFrames = new WallAndFrames(tmpWall);
                        tmpWallAndFrames.Frames = tmpWall.GetTotalFramesFromElement();
                        tmpWallAndFrames.IsAllFramesFromHost = true;

                        retval.Add(tmpWallAndFrames);
                    }
                }

            }
            catch
            {

            }

            // Runs after the try block, so it also applies to entries gathered before an
            // exception; every entry is then flagged as all-frames.
            if (takeAllFrames) //in this case the parts cannot use the Frames present in the stud, so we have a special workaround to send back the correct Header to part distance.
            {
                retval = retval.TakeAllFramesPartWorkaround();

                retval.ForEach(x => x.IsAllFramesFromHost = true);
            }

            return retval;
        }


        /// <summary>
        /// Returns the opening element for a single selected or picked opening or opening stud,
        /// with its opening UniqueId and host frames through out parameters; returns null when
        /// nothing or more than one element is selected.
        /// </summary>
        public static Element GetSingleOpeningAndFrame(UIDocument uiDoc, out string openingUid, out WallAndFrames frame, bool allowOpeningSelection = false, bool allowOpeningStudSelection = true, bool allowJoinedOpeningSelection = false)
        {
            openingUid = null;
            frame = null;
            Element retVal = null;

            try
            {
                var soleOpeningFilter = new OpeningSelectionFilter();
                // Openings that are part of a joined opening are rejected unless joined selection
                // is allowed.
                soleOpeningFilter.DontAllowJoinedOpeninings = !allowJoinedOpeningSelection;
                var openingStudFilter = new StudInOpeningSelectionFilter();
                ISelectionFilter selFilter = null;

                // The stud filter is used by default; allowing opening selection replaces it with
                // an OR of opening and stud filters, so studs stay selectable in that case even
                // when stud selection is off.
                if (allowOpeningStudSelection)
                {
                    selFilter = openingStudFilter;
                }

                if (allowOpeningSelection)
                {
                    var tmpFilter = new LogicalOrSelectionFilter(new List<ISelectionFilter>() { soleOpeningFilter, openingStudFilter });
                    selFilter = tmpFilter;
                }

                var data = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, selFilter, Localization.GetString("messageSelectOpening"));

                // Exactly one element is required; with several, a message is shown and null is
                // returned, and with none, null is returned silently.
                if (data.Count == 1) //we act
                {
                    var element = data[0];
                    if (openingStudFilter.AllowElement(element)) //if it's an opening stud
                    {
                        // For a stud, the opening and the frame with its host are both resolved
                        // from the stud.
                        retVal = ExtractFrameRelatedDataFromElement.GetFramedOpeningFromStud(uiDoc.Document, element);
                        frame = element.GetFrameAndHostFromStud();

                        // If the opening element cannot be found, the UID recorded in the stud
                        // info is still handed back, so the caller gets an identifier even though
                        // the return value is null.
                        if (retVal == null)
                            openingUid = StudInfo.GetStudInfoFromElement(element).OpeningUID;
                    }

                    else if (soleOpeningFilter.AllowElement(element)) //if it's an opening
                    {
                        // For an opening, retVal is set before the host lookup, so a failure there
                        // still returns the opening with frame left null.
                        try
                        {
                            retVal = element;
                            var host = retVal.GetHost() as HostObject;
                            if (host != null)
                            {
                                var tmpFrames = host.GetTotalFramesFromElement();

                                // The frame result is created only when the host actually has
                                // frames; otherwise frame stays null.
                                if (tmpFrames != null && tmpFrames.Count > 0)
                                {
                                    frame = new WallAndFrames(host);
                                    frame.Frames = tmpFrames;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // When the opening element is known, its own UniqueId overrides anything taken
                    // from stud info.
                    if (retVal != null)
                        openingUid = retVal.UniqueId;

                    return retVal;
                }
                else if (data.Count > 1) { MessageBoxUtilities.ShowMessage(Localization.GetString("messageSelectSingleOpening"), MessageBoxIcon.Asterisk, true, false); }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the single selected or picked trimmer of a joined opening; the joined opening
        /// and frame come through out parameters and are null when nothing usable was picked.
        /// </summary>
        public static Element GetSingleJoinedOpeningFromTrimmerAndFrame(UIDocument uiDoc, out FrameOpening joinedOpening, out WallAndFrames frame)
        {
            joinedOpening = null;
            frame = null;

            try
            {
                var trimmerOpeningFilter = new TrimmerInJoinedOpeningSelectionFilter();

                var data = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, trimmerOpeningFilter, Localization.GetString("messageSelectOpening"));

                if (data.Count == 1) //we act
                {
                    var element = data[0];
                    // Frame and joined opening are read back with GetFromCache on the same filter
                    // instance that was used for the selection, not recomputed from the element.
                    frame = trimmerOpeningFilter.GetFromCache(element, out joinedOpening);

                    return element;
                }
                else if (data.Count > 1) { MessageBoxUtilities.ShowMessage(Localization.GetString("messageSelectSingleOpening"), MessageBoxIcon.Asterisk, true, false); }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Collects (opening, frame) pairs from selected or picked opening studs; a stud whose
        /// opening or frame cannot be resolved is skipped silently.
        /// </summary>
        public static List<Tuple<Element, WallAndFrames>> GetMultipleOpeningsAndFrames(UIDocument uiDoc)
        {
            var retVal = new List<Tuple<Element, WallAndFrames>>();

            try
            {
                var openingStudFilter = new StudInOpeningSelectionFilter();
                ISelectionFilter selFilter = openingStudFilter;

                var data = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, selFilter, Localization.GetString("messageSelectOpening"));

                if (data.Any())
                {
                    // No duplicate check: two studs that lead to the same opening produce two
                    // pairs.
                    foreach (var element in data)
                    {
                        var openingToFrame = ExtractFrameRelatedDataFromElement.GetFramedOpeningFromStud(uiDoc.Document, element);
                        var frameHost = element.GetFrameAndHostFromStud();

                        if (openingToFrame != null && frameHost != null)
                        {
                            retVal.Add(new Tuple<Element, WallAndFrames>(openingToFrame, frameHost));
                        }
                    }
                }
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Groups selected or picked openings by their framed host and pairs each group with that
        /// host's main frame.
        /// </summary>
        public static List<Tuple<List<Element>,WallAndFrames>> GetMultipleOpeningsMultiPickAndMainFrames(UIDocument uiDoc)
        {
            var retVal = new List<Tuple<List<Element>,WallAndFrames>>();

            try
            {
                var openingStudFilter = new OpeningSelectionFilter();

                var data = SelectionUtils.GetElementsFromSelection(uiDoc, openingStudFilter);

                // With no openings in the selection, the user is prompted again and again; the
                // loop ends as soon as a prompt returns null.
                if(!data.Any())
                {
                    Element tmpElement = null;
                    do
                    {
                        tmpElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, openingStudFilter, Localization.GetString("messageSelectMultiOpening"), true);
                        if (tmpElement != null)
                        {
                            data.Add(tmpElement);
                        }
                    }
                    while (tmpElement != null);
                }

                if(data.Any())
                {
                    // Grouping uses the Id of the framed host of each opening, so openings in the
                    // same host share one entry; an opening with no framed host is left out.
                    var groups = data.GroupBy(x => WallStudSelectionManager.GetFramedHostObjectFromOpening(uiDoc.Document, x)?.Id).Where(x => x.Key != null);

                    foreach(var group in groups)
                    {
                        // The host element is fetched again by the grouping Id, and only its main
                        // frame is used.
                        var wall = new FramingHost(CollectorUtils.GetElement(uiDoc.Document, group.Key));
                        var frame = WallAndFrames.GetMainFrame(wall);

                        // A group whose host has no main frame, or a main frame with no frames, is
                        // dropped.
                        if (frame != null && frame.Frames.Any())
                        {
                            retVal.Add(
                                new Tuple<List<Element>, WallAndFrames>(group.Select(x => CollectorUtils.GetElement(uiDoc.Document, x.Id)).Where(x => x != null).ToList() ,frame)
                                );
                        }

                    }
                }
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Metodo che restituisce una produce un Host da una selezione di host o dopo aprompt utente
        /// </summary>
        public static HostObject PrompToSelectHostObject(UIDocument uiDoc)
        {
            // Exactly one selected host is returned directly; zero or several selected hosts lead
            // to a single prompt instead.
            HostObject hostObject = null;
            try
            {
                var hostObjectFilter = GetHostObjectSelectionFilter();


                var foundHostObjects = SelectionUtils.GetElementsFromSelection(uiDoc, hostObjectFilter);

                if (foundHostObjects.Count == 1)
                {
                    return foundHostObjects.First() as HostObject;
                }
                else
                {
                    hostObject = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, hostObjectFilter, FramingLocalizationUtils.GetString("globalMessageSelectFrameHost"), true) as HostObject;
                }
            }
            catch
            {
            }

            return hostObject;
        }

        /// <summary>
        /// Returns every selected host that passes the filter; if there are none, one is picked and
        /// returned in a one-element list, or an empty list when nothing is picked.
        /// </summary>
        public static List<HostObject> PrompToSelectHostObjects(UIDocument uiDoc, ISelectionFilter additionalFilter = null)
        {
            HostObject hostObject = null;
            var retVal = new List<HostObject>();
            try
            {
                var hostObjectFilter = GetHostObjectSelectionFilter();
                if (additionalFilter != null)
                {
                    // The extra filter is combined with AND, so an element must pass both the
                    // category filter and the caller's filter.
                    hostObjectFilter = new LogicalAndSelectionFilter(new ISelectionFilter[] { hostObjectFilter, additionalFilter });
                }


                var foundHostObjects = SelectionUtils.GetElementsFromSelection(uiDoc, hostObjectFilter);

                if (foundHostObjects.Any())
                {
                    return foundHostObjects.Cast<HostObject>().ToList();
                }
                else
                {
                    hostObject = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, hostObjectFilter, FramingLocalizationUtils.GetString("globalMessageSelectFrameHost"), true) as HostObject;
                }
            }
            catch
            {
            }

            if (hostObject != null)
            {
                retVal.Add(hostObject);
            }

            return retVal;
        }



        /// <summary>
        /// Accepts elements whose category is among the tool's built-in categories; includeParts
        /// asks for the category list that also covers parts.
        /// </summary>
        public static ISelectionFilter GetHostObjectSelectionFilter(bool includeParts = false)
        {
            return new ZenveFen.ElementUtils.SelectionFilter.ElementCategoryFilter(GLOBAL_STATE.GetBuiltinCategoriesOfTool(includeParts).ToArray());
        }

        /// <summary>
        /// Reads only the current selection and never prompts; the result is empty when nothing
        /// matches or an exception occurs.
        /// </summary>
        public static List<HostObject> GetHostObjectsFromSelection(UIDocument uiDoc, ISelectionFilter additionalFilter = null)
        {
            var retVal = new List<HostObject>();
            try
            {
                var hostObjectFilter = GetHostObjectSelectionFilter();
                if (additionalFilter != null)
                {
                    hostObjectFilter = new LogicalAndSelectionFilter(new ISelectionFilter[] { hostObjectFilter, additionalFilter });
                }


                var foundHostObjects = SelectionUtils.GetElementsFromSelection(uiDoc, hostObjectFilter);

                if (foundHostObjects.Any())
                {
                    return foundHostObjects.Cast<HostObject>().ToList();
                }
            }
            catch
            {
            }

            return retVal;
        }


        /// <summary>
        /// Gets all assemblies from current selection. 
        /// </summary>
        public static List<MultiHostAssemblyInstanceInfo> GetAssembliesFromHosts(Document doc, UIDocument uiDoc, FrameAssemblyType frameAssemblyType, string message = null, GenericStackAssembly genericStackAssemblyHelper = null)
        {
            // No try block here: selection errors are handled inside
            // GetSelectedAssembliesOrPrompt, but exceptions while converting assemblies reach the
            // caller.
            var retVal = new List<MultiHostAssemblyInstanceInfo>();


            if (message == null)
                message = Localization.GetString("globalMessageSelectFrameAssembly");

            // When a generic stack helper is given, its filter is added with OR, so generic
            // assemblies can be selected along with framing ones.
            var foundAssemblies = GetSelectedAssembliesOrPrompt(uiDoc, message, additionalOrFilter: genericStackAssemblyHelper?.GetFilter());

            foreach (var foundAssembly in foundAssemblies)
            {
                MultiHostAssemblyInstanceInfo theInfo = null;


                // The generic helper is tried first; when it is absent or returns null, the
                // assembly is read as a framing assembly of the given type.
                if ((theInfo = genericStackAssemblyHelper?.MakeFramingAssemblyFromGenericAssembly(foundAssembly)) != null)
                {
                    retVal.Add(theInfo);
                }
                else
                {
                    retVal.Add(MultiHostAssemblyInstanceInfo.GetFromAssembly(foundAssembly, frameAssemblyType));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Like PromptToSelectFramedHost, but only host objects can be picked, not studs or parts;
        /// it always prompts and ignores the current selection.
        /// </summary>
        public static WallAndFrames PromptToSelectFramedHostByHostObjectOnly(UIDocument uiDoc, string selectionMessage = "", IEnumerable<ElementId> excludeIds = null)
        {
            try
            {
                HostObject retVal = null;


                if (string.IsNullOrWhiteSpace(selectionMessage))
                    selectionMessage = FramingLocalizationUtils.GetString("globalMessageSelectFrameHost");

                var framedHostSelectionFilter = new FramedHostObjectSelectionFilter(false, excludeIds, true);


                var element = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, framedHostSelectionFilter, selectionMessage, true);


                // The picked element is checked again with the same filter before being cast to a
                // host object.
                if (framedHostSelectionFilter.AllowElement(element))
                {
                    retVal = element as HostObject;
                }

                if (retVal != null)
                {
                    return WallAndFrames.Get(retVal);
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Always prompts for one host, stud or framed part, with the given ids excluded from every
        /// filter, and returns the host with its frames or null.
        /// </summary>
        public static WallAndFrames PromptToSelectFramedHost(UIDocument uiDoc, string selectionMessage = "", IEnumerable<ElementId> excludeIds = null)
        {
            try
            {
                FramingHost retVal = null;


                if (string.IsNullOrWhiteSpace(selectionMessage))
                    selectionMessage = FramingLocalizationUtils.GetString("globalMessageSelectFrameHost");

                var framedHostSelectionFilter = new FramedHostObjectSelectionFilter(false, excludeIds, true);
                var frameHostStudSelectionFilter = new FrameHostStudSelectionFilter(excludeIds);
                var framedParts = new FramedPartSelectionFilter(false, excludeIds);

                var orFilter = new LogicalOrSelectionFilter(
                    frameHostStudSelectionFilter,
                    framedHostSelectionFilter,
                     framedParts
                    );

                var element = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, orFilter, selectionMessage, true);


                // The order matters: the host check runs first, then the stud check, then the
                // framed-part check, and the first match decides how the host is resolved.
                if (framedHostSelectionFilter.AllowElement(element))
                {
                    retVal = new FramingHost(element);
                }
                else if (frameHostStudSelectionFilter.AllowElement(element)) //se è uno Stud
                {
                    retVal = element.GetFramedHostObjectFromStud();
                }
                else if (framedParts.AllowElement(element)) //se è un part preso dal layer framing come Parent
                {
                    retVal = new FramingHost(element);
                }


                if (retVal != null)
                {
                    return WallAndFrames.Get(retVal);
                }
            }
            catch
            {
            }

            return null;
        }


        /// <summary>
        /// Takes selected elements of the tool's categories including parts, or one picked element,
        /// and wraps each as a FramingHost without checking that it is framed; there is no try
        /// block.
        /// </summary>
        public static List<FramingHost> GetSelectedFrameHostToFrameOrPrompt(UIDocument uiDoc)
        {
            List<Element> hostElements = SelectionUtils.GetElementsFromSelection(uiDoc, GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(true));
            if (hostElements.Count == 0)
            {
                Element hostObject = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, GetHostObjectSelectionFilter(true), FramingLocalizationUtils.GetString("globalMessageSelectFrameHost"), true);
                if (hostObject != null) hostElements.Add(hostObject);
            }
            return hostElements.Select(x => new FramingHost(x)).ToList();
        }

        /// <summary>
        /// Returns selected framing assemblies, or those accepted by the extra OR filter; with
        /// nothing selected it prompts once, and only when prompting is enabled.
        /// </summary>
        public static List<AssemblyInstance> GetSelectedAssembliesOrPrompt(UIDocument uiDoc, string message, bool promt = true, ISelectionFilter additionalOrFilter = null)
        {
            List<AssemblyInstance> retVal = new List<AssemblyInstance>();

            try
            {
                var framingAssemblyFilter = new FramingAssemblySelectionFilter(false);
                ISelectionFilter selectionFilter = framingAssemblyFilter;
                if (additionalOrFilter != null)
                {
                    selectionFilter = new LogicalOrSelectionFilter(new ISelectionFilter[] { framingAssemblyFilter, additionalOrFilter });
                }


                var assemblies = SelectionUtils.GetElementsFromSelection(uiDoc, selectionFilter);

                if (assemblies != null && assemblies.Count > 0)
                {
                    retVal = assemblies.Cast<AssemblyInstance>().ToList();
                }
                else if (promt)
                {
                    var element = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, selectionFilter, message, true);

                    if (element != null)
                    {
                        retVal.Add(element as AssemblyInstance);
                    }
                }
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Wraps each selected or picked part accepted by NonFramedMainLayerPartSelectionFilter as
        /// a host with its frames; a single prompt is used only when none are selected.
        /// </summary>
        public static List<WallAndFrames> GetSelectedOrPromptForFamedParts(UIDocument uiDoc, string selectionMessage)
        {
            var retVal = new List<WallAndFrames>();
            try
            {
                var filter = new NonFramedMainLayerPartSelectionFilter();
                ISelectionFilter selectionFilter = filter;

                var parts = SelectionUtils.GetElementsFromSelection(uiDoc, selectionFilter).Cast<Part>().ToList();

                if (!parts.Any())
                {
                    var tmpElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, selectionFilter, selectionMessage, true);

                    // The picked element is added only if it is a Part; anything else leaves the
                    // list empty.
                    if (tmpElement is Part)
                    {
                        parts.Add(tmpElement as Part);
                    }
                }

                foreach (var part in parts)
                {
                    retVal.Add(WallAndFrames.Get(new FramingHost(part)));
                }
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Builds assembly info from selected framed-part assemblies, pairing each with the host
        /// made from its main part; assemblies with no main part are skipped.
        /// </summary>
        public static List<MultiHostAssemblyInstanceInfo> GetAssembliesFromHostsFramedPart(UIDocument uiDoc)
        {
            var retVal = new List<MultiHostAssemblyInstanceInfo>();

            var message = FramingLocalizationUtils.GetString("messageSelectWallStudOpening");

            var retHosts = new List<FramingHost>();

            try
            {
                var framedAssemSelectionFilter = new FramedPartAssemblySelectionFilter();

                var foundAssemblies = SelectionUtils.GetElementsFromSelection(uiDoc, framedAssemSelectionFilter).Cast<AssemblyInstance>().ToList();

                foreach (var assembly in foundAssemblies)
                {
                    var mainPart = AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(assembly);
                    if (mainPart != null)
                    {
                        retVal.Add(new MultiHostAssemblyInstanceInfo(assembly, new List<WallAndFrames>() { WallAndFrames.Get(new FramingHost(mainPart)) }));
                    }
                }

                // retHosts is only used to decide whether to prompt; if the selected assemblies
                // yield no frame hosts, one more assembly is picked and appended to the entries
                // already built.
                retHosts.AddRange(ExtractFrameRelatedDataFromElement.GetFrameHostsFromAssemblies(foundAssemblies, uiDoc.Document, FrameAssemblyType.FramedPart));

                if (retHosts.Count == 0)
                {
                    var lastAssebm = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, framedAssemSelectionFilter, message, true) as AssemblyInstance;
                    if (lastAssebm != null)
                    {
                        var mainPart = AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(lastAssebm);
                        if (mainPart != null)
                        {
                            retVal.Add(new MultiHostAssemblyInstanceInfo(lastAssebm, new List<WallAndFrames>() { WallAndFrames.Get(new FramingHost(mainPart)) }));
                        }
                    }
                }
            }
            catch
            {
            }

            return retVal;
        }
    }
}
