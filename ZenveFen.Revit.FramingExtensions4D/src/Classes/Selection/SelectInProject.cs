/*
 * Widens a Revit selection from picked stud family instances, or from a frame host, to related
 * framing beams or framed host objects. The public methods turn studs into frames, stud types,
 * frame layer types and levels through the private helpers. They then either gather beams from the
 * studs' own frames or scan the document, or one level, with FilteredElementCollector for hosts
 * that carry frames. Each result goes to SelectionUtils.SelectElementsInDocument. Every public
 * method discards any exception, so a failure before that final call leaves the current selection
 * as it was.
 */
using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using Ac.Mui;
using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public static class SelectInProject
    {
        /// <summary>
        /// Selects beams from the picked studs' own frames only, keeping those whose stud type
        /// matches any picked stud. Frames are resolved first because the stud types are then
        /// looked up inside those same frames, so a stud whose frame was not resolved contributes
        /// no type.
        /// </summary>
        public static void Select(UIDocument uiDoc, List<FamilyInstance> studs)
        {
            try
            {
                var frames = SelectInProject.GetFramesFromStuds(uiDoc.Document, studs);
                var studTypes = SelectInProject.GetStudTypes(uiDoc.Document, studs, frames);

                var frameElements = new List<FamilyInstance>();
                var allFrameElements = new List<FamilyInstance>();

                foreach (var frame in frames)
                {
                    if (frame != null)
                    {
                        // Each frame is queried with the combined type list of all picked studs,
                        // not only with the types picked in that frame.
                        frameElements = frame.GetBeams(uiDoc.Document, studTypes, null);
                        allFrameElements.AddRange(frameElements);
                    }
                }

                SelectionUtils.SelectElementsInDocument(uiDoc, allFrameElements);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Extends the match from the studs' frames to every framed host in the project. A frame
        /// qualifies when its layer type is one that a picked stud belongs to, and inside it only
        /// beams of the stud types picked under that same layer type are taken. With byLevels the
        /// result is then narrowed to the levels of the picked studs.
        /// </summary>
        public static void SelectSameStudTypesInProject(UIDocument uiDoc, List<FamilyInstance> studs, bool byLevels = false)
        {
            try
            {
                var levels = new List<Level>();
                if (byLevels)
                {
                    // Levels are computed only when they are needed for the final filter.
                    levels = SelectInProject.GetLevels(studs);
                } 


                var layerTypes = new List<FrameLayerType>();
                // Keys are frame layer types; values are the distinct stud types picked in frames
                // of that layer type.
                var framesToStuds = SelectInProject.GetFramesFromStuds(uiDoc.Document, studs, out layerTypes);

                var frameHosts = new List<WallAndFrames>();

                // Scans the whole document, so the work grows with the number of framed hosts in
                // the project.
                frameHosts = SelectInProject.GetAllProjectFramesWa(uiDoc.Document,
                        ValidFrameHostTypes.GetValidFrameHostTypes());

                var frameElements = new List<FamilyInstance>();
                var allFrameElements = new List<FamilyInstance>();

                foreach (var frameHost in frameHosts)
                {
                    // Groups this host's frames by layer type so each group can be matched against
                    // the layer types of the picked studs.
                    var frameGroupsDict =
                        UpdateAssembly.GetLayerTypeToFramesBinding(frameHost, true);

                    if (frameGroupsDict != null)
                    {
                        foreach (var group in frameGroupsDict)
                        {
                            if (framesToStuds.ContainsKey(group.Key))
                            {
                                if (group.Value != null && group.Value.Count > 0)
                                {
                                    foreach (var frame in group.Value)
                                    {
                                        // Each frame is asked only for the stud types picked under
                                        // its own layer type. For example, with picks {X: [A]}, a
                                        // frame in group X returns its A beams and frames in any
                                        // other group are skipped.
                                        frameElements = frame.GetBeams(uiDoc.Document, 
                                            framesToStuds[group.Key], null);

                                        if(frameElements != null && frameElements.Count > 0)
                                        {
                                            allFrameElements.AddRange(frameElements);
                                        }
                                        
                                    }
                                }
                            }
                        }
                    }
                }

                //remove not from the same level
                if (byLevels)
                {
                    // Keeps an element only when it has a level whose Id equals one of the picked
                    // studs' levels. Elements without a level are dropped, and if no picked stud
                    // had a level the list ends up empty.
                    allFrameElements = allFrameElements.FindAll(x => levels.Any(y => 
                            LevelUtils.GetLevel(x) != null && y.Id == LevelUtils.GetLevel(x).Id)).ToList();
                }


                // Runs even when nothing matched, passing an empty list.
                SelectionUtils.SelectElementsInDocument(uiDoc, allFrameElements);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Selects every framed host object on the level of the given stud; when the stud has no
        /// level nothing is selected.
        /// </summary>
        public static void SelectFrameHostInSameLevelAsStuds(UIDocument uiDoc, FamilyInstance stud)
        {
            try
            {
                var level = LevelUtils.GetLevel(stud);


                if(level != null)
                {
                    var elements = GetFramedHostsInLevel(uiDoc, level);

                    SelectionUtils.SelectElementsInDocument(uiDoc, elements);
                }
                    
            }
            catch
            {
                
            }

        }

        /// <summary>
        /// Collects non-type elements of the valid frame host categories placed on the given level.
        /// It then keeps only those that the framed-host filter accepts, so hosts in the right
        /// category but without framing are left out.
        /// </summary>
        private static List<HostObject> GetFramedHostsInLevel(UIDocument uiDoc, Level level)
        {
            var elements = new List<HostObject>();

            // The selection filter is used directly through AllowElement below, not as an
            // interactive pick filter.
            var framedHosts = new FramedHostObejctSelectionFilter(false)
            {
                CheckParts = true

            };

            var categFilter = new ElementMulticategoryFilter(
                    HostObjectUtilities.GetBuiltInCategoriesFromHostObjectType(
                        ValidFrameHostTypes.GetValidFrameHostTypes()));
            // Applied after the category and element-type filters; it keeps only elements whose
            // level is this level.
            var levelFilter = new ElementLevelFilter(level.Id);

            var collector = new FilteredElementCollector(uiDoc.Document);

            var elems = collector
                .WherePasses(categFilter)
                .WhereElementIsNotElementType()
                .WherePasses(levelFilter);

            foreach (var elem in elems)
            {
                if (framedHosts.AllowElement(elem))
                {
                    elements.Add(elem as HostObject);
                }

            }

            return elements;

        }

        /// <summary>
        /// On the stud's level, selects one beam from every frame whose configuration type equals
        /// that of the first frame in the given host, giving one representative per matching frame.
        /// A progress window with a cancel button is shown while the hosts are scanned.
        /// </summary>
        public static void SelectSameFramesByLevel(UIDocument uiDoc, FamilyInstance stud, WallAndFrames frame)
        {

            try
            {
                var level = LevelUtils.GetLevel(stud);


                if (level != null)
                {
                    Ac.ProgressBar.Progress.Show(Ac.Mui.Localization.GetString("messageCollectingData"), true);
                    Ac.ProgressBar.Progress.ShowCancelButton();

                    // Only Frames[0] sets the reference type. An empty Frames list makes this
                    // throw; the catch absorbs it and the finally block still hides the progress
                    // window.
                    var frameConfType = frame.Frames[0].GetConfigurationType();

                    var inCheck = GetFramedHostsInLevel(uiDoc, level);

                    var elements = new List<Element>();
                    foreach (var frameHost in inCheck)
                    {
                        var allFrame = TotalFrameUtils.GetAllTotalFramesFromElement(frameHost);

                        // Cancellation is checked once per host, before its frames are filtered.
                        // Returning here skips the selection entirely, and the finally block still
                        // closes the window.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return;
                        }
                        var confTypeFrames = allFrame.Where(y => y.GetConfigurationType() == frameConfType);

                        foreach (var frames in confTypeFrames)
                        {
                            // Only the first beam of each matching frame is kept; a frame with no
                            // beams adds nothing.
                            var beam =
                                frames.GetAllFrameBeams(uiDoc.Document, true).FirstOrDefault();
                            if (beam != null)
                            {
                                elements.Add(beam);
                            }
                        }
                    }

                    SelectionUtils.SelectElementsInDocument(uiDoc, elements);
                }

            }
            catch
            {

            }
            finally
            {
                // Runs on every exit path, including cancellation and swallowed errors. The check
                // avoids hiding a window that was never shown, as happens when the stud has no
                // level.
                if (Ac.ProgressBar.Progress.IsShown)
                {
                    Ac.ProgressBar.Progress.Hide(true);
                }
            }
        }


        /// <summary>
        /// Replaces the current selection with every beam of every frame in the given hosts, across
        /// all layer-type groups. A null or empty list leaves the selection untouched.
        /// </summary>
        public static void SelectAllBeamsOfFrames(UIDocument uiDoc, List<WallAndFrames> frames)
        {
            try
            {
                if(frames != null && frames.Count > 0)
                {
                    var frameElements = new List<FamilyInstance>();

                    foreach (var frame in frames)
                    {
                        var groups = UpdateAssembly.GetLayerTypeToFramesBinding(frame, true);
                        if (groups != null)
                        {
                            foreach (var g in groups.Keys)
                            {
                                foreach (var fr in groups[g])
                                {
                                    if (fr != null)
                                    {
                                        var beams = fr.GetAllFrameBeams(uiDoc.Document, true);
                                        if (beams != null && beams.Count > 0)
                                        {
                                            frameElements.AddRange(beams);
                                        }
                                    }
                                }
                            }

                            
                        }
                    }

                    // Cleared first, so the previous selection is dropped even when no beams were
                    // found.
                    SelectionUtils.ClearSelection(uiDoc);
                    SelectionUtils.SelectElementsInDocument(uiDoc, frameElements);
                }
                
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns the distinct levels of the studs, compared by Id, in first-seen order; for
        /// example, studs on L1, L1 and L2 give [L1, L2]. Null studs and studs without a level are
        /// skipped, and on an exception whatever was collected so far is returned.
        /// </summary>
        private static List<Level> GetLevels(List<FamilyInstance> studs)
        {
            var levels = new List<Level>();

            try
            {
                foreach (var stud in studs)
                {
                    if (stud != null)
                    {
                        var level = LevelUtils.GetLevel(stud);


                        if (level != null && !levels.Any(x => x.Id == level.Id))
                        {
                            levels.Add(level);
                        }
                    }
                }
            }
            catch
            {
            }


            return levels;
        }

        /// <summary>
        /// Finds every non-type element in the categories of the given host types. Each HostObject
        /// that carries at least one total frame is wrapped together with those frames.
        /// </summary>
        private static List<WallAndFrames> GetAllProjectFramesWa(Document doc, List<Type> frameHostTypes)
        {
            var frameHosts = new List<WallAndFrames>();

            try
            {
                var categFilter = new ElementMulticategoryFilter(
                    HostObjectUtilities.GetBuiltInCategoriesFromHostObjectType(frameHostTypes));

                var collector = new FilteredElementCollector(doc);

                var elems = collector
                    .WherePasses(categFilter)
                    .WhereElementIsNotElementType().ToList();

                foreach (var elem in elems)
                {
                    // The category filter can yield elements that are not HostObject; those are
                    // skipped.
                    if (elem is HostObject)
                    {
                        var frames = TotalFrameUtils.GetTotalFramesFromElement(elem as HostObject);

                        if (frames != null && frames.Count > 0)
                        {
                            WallAndFrames wa = new WallAndFrames(elem as HostObject);

                            wa.Frames = frames;

                            frameHosts.Add(wa);
                        }


                    }

                }
            }
            catch
            {

            }
            return frameHosts;
        }

        /// <summary>
        /// Builds, from the picked studs, a map from frame layer type to the distinct stud types
        /// picked within it. Each stud is resolved to its frame host and frame, and its stud type
        /// is found by its UniqueId. Its frame alone is then wrapped, so the layer-type grouping
        /// yields that frame's layer type.
        /// </summary>
        private static Dictionary<FrameLayerType, List<StudType>> GetFramesFromStuds(Document doc, List<FamilyInstance> studs, 
            out List<FrameLayerType> flts )
        {
            var studsAndFrames = new Dictionary<FrameLayerType, List<StudType>>();
            flts = new List<FrameLayerType>();
            try
            {
                bool searchFrames = false;
                var wallStuds = new List<WallAndFrames>();

                foreach (var stud in studs)
                {
                    var studInfo = StudInfo.GetStudInfoFromElement(stud);
                    if (studInfo != null)
                    {
                        var frameHost = studInfo.GetFrameHost(doc);
                        var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud, null);

                        if (frameHost != null && frame != null)
                        {

                            StudType sType = StudType.INVALID;
                            // The stud's type comes back through the out parameter. INVALID means
                            // the stud was not found in its frame, and it is left out of the map.
                            frame.FindAnySegmentByBeamUid(stud.UniqueId, out sType);
                            if (sType != StudType.INVALID)
                            {
                                var wa = new WallAndFrames(frameHost);
                                wa.Frames.Add(frame);

                                var frameGroupsDict =
                                    UpdateAssembly.GetLayerTypeToFramesBinding(wa, false);


                                // Values.Count equals the number of groups, so this requires
                                // exactly one layer type; several groups, or the NoFrame key, add
                                // nothing. For example, studs of types A, A and B in layer X give
                                // {X: [A, B]}.
                                if (frameGroupsDict != null && frameGroupsDict.Values.Count == 1)
                                {
                                    var key = frameGroupsDict.Keys.First();
                                    if (key != FrameLayerType.NoFrame)
                                    {
                                        if (!studsAndFrames.ContainsKey(key))
                                        {
                                            studsAndFrames.Add(key, new List<StudType> { sType });
                                        }
                                        else
                                        {
                                            if (!studsAndFrames[key].Any(x => x == sType))
                                            {
                                                studsAndFrames[key].Add(sType);
                                            }
                                        }
                                    }
                                }
                            }

                            if (!wallStuds.Any(x => x != null &&
                                x.FrameHost.DirectFrameHost.Id == frameHost.DirectFrameHost.Id))
                            {
                                wallStuds.Add(new WallAndFrames(frameHost));
                            }

                            if (!searchFrames)
                            {
                                wallStuds.First(x => x.FrameHost.DirectFrameHost.Id == frameHost.DirectFrameHost.Id).AddFrame(frame);
                            }
                            else
                            {
                                wallStuds.First(x => x.FrameHost.DirectFrameHost.Id == frameHost.DirectFrameHost.Id).Frames =
                                    TotalFrameUtils.GetTotalFramesFromElement(frameHost);
                            }
                        }
                    }

                }
            }
            catch
            {

            }


            return studsAndFrames;
        }
        /// <summary>
        /// For each stud, scans the frames in order and takes the first valid type reported for its
        /// UniqueId, adding it if it is not already present. A stud found in no frame contributes
        /// nothing, and the result holds distinct types in first-seen order.
        /// </summary>
        private static List<StudType> GetStudTypes(Document doc, List<FamilyInstance> studs, List<TotalFrame> frames)
        {
            var types = new List<StudType>();

            try
            {
                foreach (var stud in studs)
                {
                    StudType sType = StudType.INVALID;
                    foreach(var frame in frames)
                    {
                        frame.FindAnySegmentByBeamUid(stud.UniqueId, out sType);
                        if(sType != StudType.INVALID)
                        {
                            break;
                        }
                    }

                    // A stud left INVALID after all frames, including when the frame list is
                    // empty, is skipped.
                    if(sType != StudType.INVALID && !types.Any(x => x == sType))
                    {
                        types.Add(sType);
                    }
                }
            }
            catch
            {

            }

            return types;
        }
        /// <summary>
        /// Resolves each stud to its frame and frame host, groups the frames per host by the direct
        /// host's Id, and returns all collected frames as one flat list. Hosts whose direct frame
        /// host type is not one of the valid frame host types are ignored.
        /// </summary>
        private static List<TotalFrame> GetFramesFromStuds(Document doc, List<FamilyInstance> studs)
        {
            var studsAndFrames = new List<TotalFrame>();
            try
            {
                var frameHostTypes = ValidFrameHostTypes.GetValidFrameHostTypes();

                bool searchFrames = false;
                var wallStuds = new List<WallAndFrames>();

                foreach (var stud in studs)
                {
                    var studInfo = StudInfo.GetStudInfoFromElement(stud);
                    if (studInfo != null)
                    {
                        var frameHost = studInfo.GetFrameHost(doc);
                        var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud, null);

                        if (frameHost != null && frame != null)
                        {
                            // Compares the runtime type exactly, so a subclass of a valid type
                            // does not match.
                            if (frameHostTypes.Any(x => frameHost.DirectFrameHost.GetType() == x))
                            {
                                // One WallAndFrames is kept per direct host Id; a later stud from
                                // the same host adds its frame to the existing entry.
                                if (!wallStuds.Any(x => x != null &&
                                    x.FrameHost.DirectFrameHost.Id == frameHost.DirectFrameHost.Id))
                                {
                                    wallStuds.Add(new WallAndFrames(frameHost));
                                }

                                if (!searchFrames)
                                {
                                    wallStuds.First(x => x.FrameHost.DirectFrameHost.Id == frameHost.DirectFrameHost.Id).AddFrame(frame);
                                }
                                else
                                {
                                    wallStuds.First(x => x.FrameHost.ParentHost.Id == frameHost.DirectFrameHost.Id).Frames =
                                        TotalFrameUtils.GetTotalFramesFromElement(frameHost);
                                }
                            }
                        }
                    }

                }

                // Entries without frames are skipped; frames are appended host by host, in the
                // order the hosts were first seen.
                if (wallStuds.Count > 0)
                    foreach (var ws in wallStuds)
                    {
                        if (ws != null)
                        {
                            if (ws != null && ws.Frames != null && ws.Frames.Count > 0)
                            {
                                studsAndFrames.AddRange(ws.Frames);
                            }
                        }
                    }


            }
            catch
            {

            }


            return studsAndFrames;
        }
    }
}
