/*
 * Assigns sort marks to structural framing elements, their lowest-level subcomponents and their
 * parts in a Revit document. The marks are driven by sort-mark XML files or, in the derived class,
 * by an SMConfig object. Static factories build a marker whose XML file depends on the sort type.
 * SortMark then shows a cancellable progress window, collects every frame element grouped by host,
 * and runs two stages. The first stage writes each host's mark onto its members and sorts the
 * filtered elements; the second does the same for parts. Cancellation is polled through the shared
 * Progress window, and most exceptions are swallowed so later steps still run.
 */
using System;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementExtentions;
using Ac.ProgressBar;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class FrameElementsSortMarker
    {
        /// <summary>
        /// Category an element must belong to for the filters to keep it and for it to receive its
        /// host's mark directly.
        /// </summary>
        protected BuiltInCategory _bic;
        /// <summary>
        /// XML configuration paths handed to the XML sorter. The private constructor adds one path,
        /// and SortMarkParts replaces the list with the parts configuration path.
        /// </summary>
        private List<string> _xmlPaths = new List<string>();
        /// <summary>
        /// Status text for the collection step. Only the private constructor sets it, so it stays
        /// null on instances built through the parameterless constructor.
        /// </summary>
        private readonly string _progressStatusCaption;
        /// <summary>
        /// Folder that the configuration file names are combined with.
        /// </summary>
        private readonly string _libraryPath;

        protected Document _doc;
        /// <summary>
        /// Caption of the progress window, also used as the first line of every status text.
        /// </summary>
        protected string _progressCaptionAndStatusPeffix;
        /// <summary>
        /// Host types passed to the project collector to decide which frames are gathered.
        /// </summary>
        protected List<Type> _validFrameHostTypes;

        /// <summary>
        /// Used by the derived class, which fills the protected fields itself. Here _xmlPaths stays
        /// empty and the readonly fields stay unset.
        /// </summary>
        public FrameElementsSortMarker()
        {
        }

        /// <summary>
        /// Structural framing marker that sorts with the by-ID configuration file.
        /// </summary>
        public static FrameElementsSortMarker GetStrFamingByIdSortMarker(Document doc, string libraryPath, string progressCaption)
        {
            var sortMarker = new FrameElementsSortMarker(
                BuiltInCategory.OST_StructuralFraming,
                FramingSortMarkUtils.FrameSortType.ById, doc,
                ValidFrameHostTypes.GetValidFrameHostTypes(),
                libraryPath,
                progressCaption);

            return sortMarker;
        }

        /// <summary>
        /// ByMark has no branch of its own in the constructor, so this marker gets the plain
        /// framing configuration file.
        /// </summary>
        public static FrameElementsSortMarker GetStrFamingByMarkSortMarker(Document doc, string libraryPath, string progressCaption)
        {
            var sortMarker = new FrameElementsSortMarker(
                BuiltInCategory.OST_StructuralFraming,
                FramingSortMarkUtils.FrameSortType.ByMark, doc,
                ValidFrameHostTypes.GetValidFrameHostTypes(),
                libraryPath,
                progressCaption);

            return sortMarker;
        }
        /// <summary>
        /// Structural framing marker that sorts with the by-assembly-name configuration file.
        /// </summary>
        public static FrameElementsSortMarker GetStrFamingByAssemblyNameSortMarker(Document doc, string libraryPath, string progressCaption)
        {
            var sortMarker = new FrameElementsSortMarker(
                BuiltInCategory.OST_StructuralFraming,
                FramingSortMarkUtils.FrameSortType.ByAssemblyName, doc,
                ValidFrameHostTypes.GetValidFrameHostTypes(),
                libraryPath,
                progressCaption);

            return sortMarker;
        }

        /// <summary>
        /// Returns a FrameDetailsSortMarker over the project's standard details rather than a
        /// FrameElementsSortMarker. The progressCaption argument is not used; the caption comes
        /// from a localization key.
        /// </summary>
        public static FrameDetailsSortMarker GetStrConnectionsByMarkSortMarker(Document doc, string libraryPath, string progressCaption)
        {
            var frameDetails = new ProjectDetailsCollector().GetAllProjectDetails(doc).ToList(); // всі стандартні деталі з проєкту
            var sortMarker = FrameDetailsSortMarker.GetFrameDetailsSortMarker(doc,
                frameDetails, libraryPath, FramingLocalizationUtils.GetString("cSortAssemblyStrConnectionsByMark"));

            return sortMarker;
        }

        /// <summary>
        /// Chooses exactly one XML file by sort type. ById and ByAssemblyName have dedicated files,
        /// and any other value falls through to the plain framing file.
        /// </summary>
        private FrameElementsSortMarker(BuiltInCategory bic, FramingSortMarkUtils.FrameSortType sortType, Document doc, 
            List<Type> validFrameHostTypes, string libraryPath, string progressCaptionAndStatusPeffix)
        {
            _validFrameHostTypes = validFrameHostTypes;
            _progressCaptionAndStatusPeffix = progressCaptionAndStatusPeffix;
            _doc = doc;
            _libraryPath = libraryPath;

            _bic = bic;
            if (sortType == FramingSortMarkUtils.FrameSortType.ById)
            {
                _xmlPaths.Add(Path.Combine(_libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByID.xml"));
            }
            else if (sortType == FramingSortMarkUtils.FrameSortType.ByAssemblyName)
            {
                _xmlPaths.Add(Path.Combine(_libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByAN.xml"));
            }
            else
            {
                _xmlPaths.Add(Path.Combine(_libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark.xml"));
            }

            // The factories always pass OST_StructuralFraming, so instances they create get the
            // frame-elements caption.
            if (_bic == BuiltInCategory.OST_StructConnectionProfiles)
            {
                _progressStatusCaption = FramingLocalizationUtils.GetString("globalCaptionCollectingFrameDetails");
            }
            else
            {
                _progressStatusCaption = FramingLocalizationUtils.GetString("globalCaptionCollectingFrameElements");
            }
        }

        /// <summary>
        /// Full run: shows progress, collects the project's frame elements, then runs both sort
        /// stages.
        /// </summary>
        public Result SortMark()
        {
            try
            {
                Progress.Show(_progressCaptionAndStatusPeffix, true); 
                // Lets the user cancel; each stage polls WasTerminatedByUser between steps.
                Progress.ShowCancelButton();

                List<Tuple<FramingHost, List<Part>>> allFramesPartsByHost;
                List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost;

                // The out lists group members and parts by their host, and the returned flat list
                // is cast to Element for the sorter.
                var allFrameElementsInProject = AllProjectFrames.GetAllFrameElements(_doc, _validFrameHostTypes, out allFramesElementsByHost, out allFramesPartsByHost)
                    .Cast<Element>().ToList();

                // An exception that reaches here, such as one from collecting the elements, makes
                // the method report Failed. The sort stages catch their own exceptions.
                return SortMarkWithProgress(allFramesPartsByHost, allFramesElementsByHost, allFrameElementsInProject);

            }
            catch
            {
                return Result.Failed;
            }
            finally
            {
                // Checked because SortMarkWithProgress may already have hidden the window.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
        }
        /// <summary>
        /// Runs both stages and hides the progress window afterwards, even on an exception. It
        /// never shows the window, so callers passing their own lists get cancellation only if they
        /// showed it first.
        /// </summary>
        public Result SortMarkWithProgress(List<Tuple<FramingHost, List<Part>>> allFramesPartsByHost, 
            List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost, List<Element> allFrameElementsInProject)
        {
            try
            {
                return SortMark(allFramesPartsByHost, allFramesElementsByHost, allFrameElementsInProject);
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
        }
        /// <summary>
        /// Runs the framing stage, then the parts stage. Only a Cancelled result stops the sequence
        /// early.
        /// </summary>
        public Result SortMark(List<Tuple<FramingHost, 
            List<Part>>> allFramesPartsByHost, List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost, List<Element> allFrameElementsInProject)
        {
            try
            {
                // An exception from the framing stage is ignored, so the parts stage still runs.
                if (SortMarkFramingElements(allFrameElementsInProject, allFramesElementsByHost) == Result.Cancelled)
                {
                    return Result.Cancelled;
                }
            }
            catch
            {
            }

            if (SortMarkParts(allFramesPartsByHost) == Result.Cancelled)
            {
                return Result.Cancelled;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Framing stage: filters and expands the element list, writes host marks onto members,
        /// then sorts the list.
        /// </summary>
        public Result SortMarkFramingElements(List<Element> allFrameElementsInProject, List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost)
        {
            SetProgressStatus(_progressStatusCaption);
            if (Progress.IsShown)
            {
                if (Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }
            }

            // Removes nulls and elements of other categories in place, so the caller's list is
            // changed.
            FilterOutNeeded(allFrameElementsInProject);

            try
            {
                // Replaces the list with the lowest-level subcomponents of the remaining elements
                // and filters again. If the expansion throws, the list filtered just above is
                // kept.
                allFrameElementsInProject = allFrameElementsInProject.GetAllLowestLevelSubcomonents(); // усі деталі елементів монтування
                FilterOutNeeded(allFrameElementsInProject);
            }
            catch
            {
            }


            try
            {
                foreach (var tuple in allFramesElementsByHost)
                {
                    if (Progress.IsShown)
                    {
                        if (Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }

                    // Each host's mark is read once per group and applied to every member of that
                    // group.
                    var mark = (tuple.Item1?.ParentHost).GetMark();
                    foreach (var beam in tuple.Item2)
                    {
                        try
                        {
                            // Members of other categories get no mark directly but still go
                            // through the connection-profile branch below.
                            var changeElementInProject = beam.IsElementOfCategory(_bic);
                            if (changeElementInProject)
                            {
                                FramingSortMarkUtils.SetHostMemberSortMark(mark, beam);
                            }
                            
                            // Connection-profile branch: inserted elements are expanded and
                            // filtered, then appended to the list sorted later so they are
                            // numbered too. They also get the host mark and the beam's element-ID
                            // parameters.
                            if (_bic == BuiltInCategory.OST_StructConnectionProfiles)
                            {
                                var insertedElements = beam.GetInsertedElements(); // вставлені елементи
                                insertedElements = insertedElements.GetAllLowestLevelSubcomonents(); // усі деталі встановлених елементів
                                FilterOutNeeded(insertedElements);
                                allFrameElementsInProject.AddRange(insertedElements);

                                // Set sort mark
                                insertedElements.ForEach(x => FramingSortMarkUtils.SetHostMemberSortMark(mark, x));

                                // Copy parameters
                                insertedElements.ForEach(smartDetail =>
                                {
                                    beam.CopyParametersFromConnectsToInsertedElement(smartDetail, BuiltInParameterGroup.PG_ELEMENT_ID_PARAM, true, true);
                                });

                                // Copy parameters
                                if (changeElementInProject)
                                {
                                    // Only when the beam itself is in the category does its host
                                    // copy element-ID parameters onto it.
                                    var hostElement = beam.GetHostElement();
                                    hostElement?.CopyParametersFromConnectsToInsertedElement(beam, BuiltInParameterGroup.PG_ELEMENT_ID_PARAM, true, true);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // Runs once, after all members are marked and before the sort reads them. An
                // exception outside the per-member try skips both this and the commit.
                _doc.RegenerateDocument();
                GlobalTransaction.CommitTransactionWallPlus();
            }
            catch
            {
            }

            if (Progress.IsShown)
            {
                if (Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }
            }

            // Sorting happens after the commit, using the list built above, including any appended
            // inserted elements.
            SetProgressStatus(FramingLocalizationUtils.GetString("globalCaptionSortingFrameElements"));
            FilterOutZeroVolumeElements(ref allFrameElementsInProject);
            // Virtual sorter: the base class uses the XML files, and the derived class uses its
            // SMConfig.
            SortMarkFramingElements(allFrameElementsInProject);
            if (Progress.IsShown)
            {
                if (Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }
            }
            return Result.Succeeded;
        }

        private void SetProgressStatus(string status)
        {
            // The status is shown as the caption, a line break, then the step text.
            Progress.SetStatus(_progressCaptionAndStatusPeffix + Environment.NewLine + status);
        }

        protected virtual void SortMarkFramingElements(List<Element> allFrameElementsInProject)
        {
            // Passes a copy of the list to the XML sorter.
            SortMarkHellper.SortMarkByXml(_doc, _xmlPaths, allFrameElementsInProject.ToList());
        }

        /// <summary>
        /// Parts stage, run only for OST_StructuralFraming; other categories return Succeeded
        /// without doing anything. Any exception ends the stage and still reports Succeeded.
        /// </summary>
        private Result SortMarkParts(List<Tuple<FramingHost, List<Part>>> allFramesPartsByHost)
        {
            try
            {
                if (_bic == BuiltInCategory.OST_StructuralFraming)
                {
                    SetProgressStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameAssemblyParts"));
                    if (Progress.IsShown)
                    {
                        if (Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }
                    
                    var parts = new List<Element>();
                    // Parts from every host are pooled into one list while each part receives its
                    // own host's mark.
                    foreach (var tuple in allFramesPartsByHost)
                    {
                        parts.AddRange(tuple.Item2);

                        // ParentHost is read without a null check here; an exception ends the
                        // whole stage through the outer catch.
                        var mark = tuple.Item1.ParentHost.GetMark();
                        foreach (var part in tuple.Item2)
                        {
                            FramingSortMarkUtils.SetHostMemberSortMark(mark, part);
                        }
                    }

                    if (Progress.IsShown)
                    {
                        if (Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }

                    // Regenerates so the marks just written are in place before sorting.
                    _doc.RegenerateDocument();

                    // Replaces the field, so this instance now holds only the parts configuration.
                    _xmlPaths = new List<string>
                    {
                        Path.Combine(_libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Parts-FM SortMark.xml")
                    };

                    SetProgressStatus(FramingLocalizationUtils.GetString("globalCaptionSortingFrameAssemblyParts"));

                    // A part listed under several hosts is sent to the sorter only once, keyed by
                    // its integer id.
                    parts = parts.DistinctByExt(x => x.Id.IntegerValue).ToList();

                    FilterOutZeroVolumeElements(ref parts);
                    SortMarkHellper.SortMarkByXml(_doc, _xmlPaths, parts);
                }
            }
            catch
            {
            }
            return Result.Succeeded;
        }

        private static void FilterOutZeroVolumeElements<T>(ref List<T> allFrameElementsInProject) where T : Element
        {
        }

        /// <summary>
        /// Removes null elements and elements outside _bic from the given list in place; that
        /// removal is what callers see.
        /// </summary>
        private void FilterOutNeeded<T>(List<T> allFrameElementsInProject) where  T : Element
        {
            allFrameElementsInProject.RemoveAll(x => (x == null || !x.IsElementOfCategory(_bic)));
            allFrameElementsInProject = allFrameElementsInProject.Distinct().ToList();
        }
    }

    //---------------------------------------------------------------------
    // FrameElementsSortMarkerBySmConfig
    //---------------------------------------------------------------------

    /// <summary>
    /// Сортувальник елементів монтування
    /// </summary>
    public class FrameElementsSortMarkerBySmConfig : FrameElementsSortMarker
    {
        /// <summary>
        /// Numbering configuration used instead of XML files.
        /// </summary>
        private readonly SMConfig _sortMarkConfig;

        /// <summary>
        /// Builds the marker without a library path or XML files, fetching the valid host types
        /// itself.
        /// </summary>
        public FrameElementsSortMarkerBySmConfig(SMConfig sortMarkConfig, BuiltInCategory bic, Document doc, string progressCaptionAndStatusPeffix)
        {
            _sortMarkConfig = sortMarkConfig;
            _validFrameHostTypes = ValidFrameHostTypes.GetValidFrameHostTypes();
            _bic = bic;
            _doc = doc;
            _progressCaptionAndStatusPeffix = progressCaptionAndStatusPeffix;
        }

        /// <summary>
        /// Numbers the elements with SMNumbering using the stored configuration. The list filled
        /// through the ref argument is not used. It then regenerates the document so the new values
        /// take effect.
        /// </summary>
        protected override void SortMarkFramingElements(List<Element> allFrameElementsInProject)
        {
            var strPositionMarks = new List<Element>();
            SMNumbering.SortMarkElements(allFrameElementsInProject.ToList(), _sortMarkConfig, ref strPositionMarks);
            _doc.RegenerateDocument();
        }

        /// <summary>
        /// Runs only the configuration numbering on the given list, with no filtering, host marks,
        /// progress or parts stage.
        /// </summary>
        public void SortMark(List<Element> allFrameElementsInProject)
        {
            SortMarkFramingElements(allFrameElementsInProject);
        }
    }
}
