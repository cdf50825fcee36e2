/*
 * Assigns sort marks to structural framing members, or to structural connection details when
 * strConnections is set, and afterwards to the parts cut from framing assemblies.
 * SortMarkFramingAndPart picks an XML sort configuration from the library folder by sort type and
 * collects the frame elements grouped by host. It hands them to SortMarkFramingElements, which
 * stamps each element with its host's mark, commits the shared transaction and runs the XML-driven
 * sort. Parts are handled only in framing mode, after a regeneration. A progress window stays open
 * throughout, is checked for user cancellation between stages, and is hidden in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ac.ProgressBar;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Result = Autodesk.Revit.UI.Result;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public static class FramingSortMarkUtils
    {
        /// <summary>
        /// Selects which XML sort configuration file is used for the framing stage.
        /// </summary>
        public enum FrameSortType
        {
            ById,
            ByMark,
            ByAssemblyName
        }

        /// <summary>
        /// Order matters: the host mark is written to the FM HostMemberSortMark parameter first,
        /// and only then does FrameMarker update the element's sort mark, cut and volume data.
        /// </summary>
        public static void SetHostMemberSortMark(string mark, Element beam)
        {
            ParameterUtils.SetParameterValue(beam, "FM HostMemberSortMark", mark);
            FrameMarker.SetSortMarkCutAndVolumeForFrameElement(beam);
        }
      
        /// <summary>
        /// Returns Cancelled only when the user stops the progress window between stages.
        /// Exceptions in the framing stage or the parts stage are caught, so any other run ends
        /// with Succeeded.
        /// </summary>
        public static Result SortMarkFramingAndPart(Document doc, string libraryPath, FrameSortType sortType, bool strConnections, string caption, List<Type> validFrameHostTypes)
        {
            try
            {
                var xmlPaths = new List<string>();
                Progress.Show(caption, true);
                Progress.ShowCancelButton();
                // Declared outside the framing try so the parts stage can read it. If collection
                // throws, it stays empty and the parts loop does nothing.
                var hostsWithParts = new List<Tuple<FramingHost, List<Part>>>();
                try
                {
                    // ById uses the ByID file and ByAssemblyName uses the ByAN file. ByMark, and
                    // any other value, falls to the default configuration.
                    if (sortType == FrameSortType.ById)
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByID.xml"));
                    else if (sortType == FrameSortType.ByAssemblyName)
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByAN.xml"));
                    else
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark.xml"));

                    if (strConnections)
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameDetails"));
                    else
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameElements"));

                    List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost;
                    // Besides the flat element list, this fills two out lists: the elements
                    // grouped per host and the hosts that carry parts.
                    var allFrameElementsInProject = AllProjectFrames.GetAllFrameElements(doc, validFrameHostTypes, out allFramesElementsByHost, out hostsWithParts).Cast<Element>().ToList();
                    var result = SortMarkFramingElements(doc, strConnections, allFrameElementsInProject, allFramesElementsByHost, xmlPaths);
                    if (result == Result.Cancelled) return Result.Cancelled;
                }
                catch { }

                try
                {
                    // Parts are sorted only in framing mode; connection runs stop after the
                    // framing stage.
                    if (!strConnections)
                    {
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameAssemblyParts"));
                        if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
                        var allFrameAssemblyPartsInProject = new List<Element>();
                        // Every part takes the mark of its host's ParentHost. For example, all
                        // parts under a host marked W1 get W1 before sorting.
                        foreach (var pair in hostsWithParts)
                        {
                            allFrameAssemblyPartsInProject.AddRange(pair.Item2);
                            var hostMark = ElementInfoUtils.GetMark(pair.Item1.ParentHost);
                            foreach (var part in pair.Item2)
                            {
                                SetHostMemberSortMark(hostMark, part);
                            }
                        }

                        if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;

                        // Regenerates so the parameter values just written are applied before the
                        // parts sort runs.
                        DocumentRefreshUtils.RegenerateDocument(doc);

                        // Replaces the framing configuration with the parts configuration, so the
                        // framing file is not applied to parts.
                        xmlPaths = new List<string>();
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Parts-FM SortMark.xml"));
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionSortingFrameAssemblyParts"));
                        // Removes repeats by element id, so a part listed under more than one host
                        // is sorted once.
                        allFrameAssemblyPartsInProject = allFrameAssemblyPartsInProject.DistinctByExt(x => x.Id.IntegerValue).ToList();
                        FilterOutZeroVolumeElements(ref allFrameAssemblyPartsInProject);
                        SortMarkHellper.SortMarkByXml(doc, xmlPaths, allFrameAssemblyPartsInProject);
                    }
                }
                catch { }
            }
            finally
            {
                // Runs on every exit, including the early Cancelled returns, so the progress
                // window never stays open.
                if (Progress.IsShown) Progress.Hide(true);
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Narrows the elements to the target category and expands them to their lowest-level
        /// subcomponents. It then writes host marks, commits, and sorts the elements by the XML
        /// configuration. It returns Cancelled whenever the progress window reports a user stop.
        /// </summary>
        private static Result SortMarkFramingElements(Document doc, bool strConnections, List<Element> allFrameElementsInProject, List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost, List<string> xmlPaths)
        {
            if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
            // Filtering runs before and after the subcomponent expansion, since the expansion can
            // bring in elements of other categories.
            FilterOutNeeded(strConnections, allFrameElementsInProject);
            try
            {
                // If the expansion throws, the list keeps the filtered top-level elements.
                allFrameElementsInProject = SubComponentsUtils.GetAllLowestLevelSubcomonents(allFrameElementsInProject);
                FilterOutNeeded(strConnections, allFrameElementsInProject);
            }
            catch { }

            try
            {
                foreach (var rels in allFramesElementsByHost)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
                    // Item1 may be null, in which case null is passed to GetMark.
                    var mark = ElementInfoUtils.GetMark(rels.Item1?.ParentHost);
                    foreach (var beam in rels.Item2)
                    {
                        try
                        {
                            // In connection mode only connection elements are stamped; in framing
                            // mode only framing elements are.
                            var needToAssignMark = (strConnections && beam.IsElementOfCategory(BuiltInCategory.OST_StructConnections)) || (!strConnections && beam.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming));
                            if (needToAssignMark)
                            {
                                SetHostMemberSortMark(mark: mark, beam: beam);
                            }

                            // In connection mode, each member's inserted details are expanded to
                            // subcomponents, filtered to connections, added to the sort list and
                            // stamped with the same host mark.
                            if (strConnections)
                            {
                                var details = InsertedDetailsUtils.GetInsertedElements(beam);
                                details = SubComponentsUtils.GetAllLowestLevelSubcomonents(details);
                                FilterOutNeeded(strConnections, details);
                                allFrameElementsInProject.AddRange(details);
                                details.ForEach(x =>
                                {
                                    SetHostMemberSortMark(mark: mark, beam: x);
                                });
                            }
                        }
                        catch { }
                    }
                }

                DocumentRefreshUtils.RegenerateDocument(doc);
                // Commits the shared transaction once every host mark has been written, before the
                // sort begins.
                GlobalTransaction.CommitTransactionWallPlus();
            }
            catch { }

            if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;

            Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionSortingFrameElements"));
            // Connections are kept whatever their volume; other elements need a nonzero volume to
            // be sorted.
            FilterOutZeroVolumeElements(ref allFrameElementsInProject);
            SortMarkHellper.SortMarkByXml(doc, xmlPaths, allFrameElementsInProject.ToList());

          
            if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
            return Result.Succeeded;
        }

        /// <summary>
        /// Takes the list by ref because it builds a new filtered list and hands it back to the
        /// caller.
        /// </summary>
        private static void FilterOutZeroVolumeElements(ref List<Element> allFrameElementsInProject)
        {
            allFrameElementsInProject = allFrameElementsInProject.Where(x => 
                VolumeUtils.IsNonZeroVolume(x)
                || x.IsElementOfCategory(BuiltInCategory.OST_StructConnections)).ToList();
        }

        /// <summary>
        /// Removes nulls, then removes every element outside the category for the mode, working in
        /// place on the caller's list.
        /// </summary>
        private static void FilterOutNeeded(bool strConnections, List<Element> allFrameElementsInProject)
        {
            allFrameElementsInProject.RemoveAll(x => x == null);
            if (strConnections)
            {
                try
                {
                    allFrameElementsInProject.RemoveAll(x => !(x.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructConnections));
                }
                catch { }
            }
            else
            {
                allFrameElementsInProject.RemoveAll(x => !(x.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming));
            }

            allFrameElementsInProject = allFrameElementsInProject.Distinct().ToList();
        }
    }
}
