/*
 * Keeps an assembly's views, schedules and sheets in line with an assembly view configuration and
 * template sheets. Views are created, updated or deleted per configuration item, guided by a map
 * from framing layer type to each host's layer frames, and marks are written to the assembly and
 * its parts. Sheet work fixes title blocks, places viewports and schedules where their
 * counterparts sit on the template sheet, and copies view parameters and detail numbers. Placement
 * looks views up in the passed list, so views must exist before sheets are applied. Most steps
 * catch and ignore their own exceptions.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    using System;
using ZenveFen.Revit.FramingExtensions4D.Resources.ML;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Autodesk.Revit.DB;

    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

    using ZenveFen.CompoundStructureExtensions.Classes;

    using ZenveFen.ElementUtils;
    using ZenveFen.Utilities.AppDomainUtils;

    using ZenveFen.Revit.Extentions;

    using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views;
    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
    using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
    using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
    using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
    using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
    using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;
    using ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
    using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

    using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
    using Ac.ProgressBar;
    using ZenveFen.Geometry;
    using Ac.Mui;
    using View = Autodesk.Revit.DB.View;

    /// <summary>
    /// Static helpers with no instance state; OLD_WAY is the only field and is read solely by
    /// CreateUpdateViewSmartAssemblies when it chooses how to move a viewport.
    /// </summary>
    public class UpdateAssembly
    {
        /// <summary>
        /// When true, every view in a column group takes the direct delta move otherwise kept for
        /// the group's lead view, instead of the GetStdMIN alignment; for an existing viewport in
        /// row mode it has no effect, because that branch also requires !rowMode. It is private and
        /// never assigned after initialization.
        /// </summary>
        private static bool OLD_WAY = false;

        /// <summary>
        /// Applies configured schedule templates only to the material takeoff schedules among
        /// assViews; the progress comment is set only while a progress window is shown. An
        /// exception while filtering or casting means no schedule is updated, and it is swallowed.
        /// </summary>
        public static void ApplyTakeOffTemplate(AssemblyInstance assembly, List<View> assViews, AssemblyViewConfig assemblyConfig)
        {
            try
            {
                if (Progress.IsShown)
                {
                    Progress.SetComment(Localization.GetString("messageApplyingScheduleTemplate"));
                }

                // FindAll works on the view's configured assembly type, not its Revit class; Cast
                // throws if a view of this type is not a ViewSchedule, and ToList forces that
                // throw before any template is applied.
                var schedules = assViews
                    .FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.ScheduleMaterialakeoff)
                    .Cast<ViewSchedule>()
                    .ToList();

                ApplyScheduleTemplates(schedules, assemblyConfig, assembly.Document);
            } catch
            {

            }
        }

        /// <summary>
        /// Same flow as ApplyTakeOffTemplate, but the filter accepts every type
        /// AssemblyViewTypeUtiltes.IsSchedule recognises instead of only the material takeoff type.
        /// </summary>
        public static void ApplyScheduleTemplate(AssemblyInstance assembly, List<View> assViews, AssemblyViewConfig assemblyConfig)
        {
            try
            {
                if (Progress.IsShown)
                {
                    Progress.SetComment(Localization.GetString("messageApplyingScheduleTemplate"));
                }

                var schedules = assViews
                    .FindAll(x => AssemblyViewTypeUtiltes.IsSchedule(AssemblyViewConfigItem.GetViewType(x)))
                    .Cast<ViewSchedule>()
                    .ToList();

                ApplyScheduleTemplates(schedules, assemblyConfig, assembly.Document);
            } catch
            {

            }
        }

        /// <summary>
        /// For each schedule, finds its configuration item and, when that item has a ViewTemplate,
        /// resolves the template schedule in the schedule's document; the factory then picks a
        /// setter from the template and the count mode and applies the template to the schedule.
        /// Without a configuration item or template, viewSchedule stays null and countByFrameType
        /// stays false, and both are still passed on.
        /// </summary>
        public static void ApplyScheduleTemplates(List<ViewSchedule> schedules, AssemblyViewConfig assemblyConfig, Document doc)
        {
            foreach (var schedule in schedules)
            {
                // Each schedule has its own try, so a failure on one is ignored and the loop
                // continues with the next.
                try
                {
                    if (schedule != null)
                    {
                        bool countByFrameType = false;

                        ViewSchedule viewSchedule = null;
                        var viewConfig = assemblyConfig.GetViewParameters(schedule);
                        if (viewConfig?.ViewTemplate != null)
                        {
                            // The resolved template is cast with as, so a template view that is
                            // not a ViewSchedule becomes null here.
                            viewSchedule = viewConfig.ViewTemplate.GetViewTemplate(schedule.Document, schedule, null) as ViewSchedule;

                            // Counting by frame type is turned on only for
                            // ScheduleCountType.ByAssemblyType; any other count type leaves it
                            // false.
                            countByFrameType = viewConfig.ViewTemplate.CountType == ScheduleCountType.ByAssemblyType;
                        }

                        ScheduleTemplateSetterFactory
                            .Create(doc, viewSchedule, countByFrameType)
                            .Apply(viewSchedule, schedule);
                    }
                } catch
                {

                }
            }
        }

        /// <summary>
        /// Generic over T so lists of any View subtype can be passed. The visibility rules are
        /// built from the assembly and its frames first, then handed with the configuration to
        /// ViewSectionHidingUtils. Unlike most methods here it has no try/catch, so failures reach
        /// the caller.
        /// </summary>
        public static void ApplyVisibilityForViews<T>(AssemblyAndFramesInAssembly assemblyAndFramesInAssembly, AssemblyViewConfig assemblyConfig, Document doc, List<T> assViews) where T : View
        {
            // helper that gets interesting layers and applies visibilities to given views
            ViewSectionHidingUtils.HideViewsInAllAssemblyViews(
                assemblyConfig,
                doc,
                assViews,
                AssemblyViewLayerElementVisibilityFactory.Create(assemblyAndFramesInAssembly));
        }

        /// <summary>
        /// Create missing views for reviews (wall elevation and sections), Create missig schedules 
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="assemblyMembers"></param>
        /// <param name="assemblyConfig"></param>
        /// <param name="fltFrames"></param>
        /// <param name="assViews"></param>
        /// <param name="doc"></param>
        public static void CreateMissingViews(AssemblyInstance assembly, List<Element> assemblyMembers, AssemblyViewConfig assemblyConfig, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames, List<View> assViews, Autodesk.Revit.DB.Document doc, bool createViewsOnlyIfLayerFramesExists = true)
        {
            // One AssemblyData is built up front and shared by every view this call creates.
            AssemblyData assemblyData = new AssemblyData(assembly);

            // Each configuration item is handled inside its own try, so an item that throws is
            // skipped and the next one is still processed.
            foreach (var item in assemblyConfig.AssemblyViewConfigItems)
            {
                try
                {
                    if (item != null)
                    {
                        // create schedules missing
                        if (item.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView))
                        {
                            // The layer-to-frames map and the createViewsOnlyIfLayerFramesExists
                            // flag go to FrameAssemblyUtilities.IsCreateView, whose result alone
                            // decides whether this item goes on.
                            if (FrameAssemblyUtilities.IsCreateView(item, fltFrames, WorkshopViewType.AssemblyView, createViewsOnlyIfLayerFramesExists))
                            {
                                // A view is created only when no existing assembly view matches
                                // this item, so views that already exist are left alone.
                                var existingView = FramingAssemblyUtils.FindFramingViewEqualToConfig(assViews, item);

                                if (existingView == null)
                                {
                                    // Front and back elevations of sheathing or paneling layers
                                    // get an extra condition; other elevations and all other view
                                    // types fall through to the creation below.
                                    if (item.AssemblieViewType == RevitAssemblyViewType.ElevationBack
                                        || item.AssemblieViewType == RevitAssemblyViewType.ElevationFront)
                                    {
                                        if (FrameLayerTypeUtils.IsSheathingOrPaneling(item.LayerType))
                                        {
                                            // Looks for at least one member in the Walls or Parts
                                            // category by comparing category ids; members with a
                                            // null Category are ignored.
                                            var panelsOrSheathingExists = assemblyMembers.Any(x => x.Category != null && (x.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls
                                            || x.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Parts));

                                            // With no wall or part in the assembly, this elevation
                                            // is not created at all.
                                            if (!panelsOrSheathingExists)
                                            {
                                                continue;
                                            }

                                            var newView = AssemblyViewCreator.CreateAssemblyView(doc, assembly.Id, item, assemblyConfig, assemblyData);

                                            // continue prevents the general creation below from
                                            // building the same view a second time.
                                            continue;
                                        }
                                    }

                                    // The created view is not appended to assViews, unlike in the
                                    // ref overload of CreateMissingViews at the end of the class.
                                    var newView1 = AssemblyViewCreator.CreateAssemblyView(doc, assembly.Id, item, assemblyConfig, assemblyData);
                                }
                            }
                        }
                    }
                } catch
                {

                }
            }
        }

        /// <summary>
        /// Delete not needed views (wall elevation and sections), Delete not needed schedules (only if takeoff not needed), Update exising views (wall elevation and sections), Update exising schedules 
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="assViews"></param>
        /// <param name="assemblyConfig"></param>
        /// <param name="fltFrames"></param>
        public static void DeleteNotNeededViewsUpdateExistingByConfig<T>(ref List<T> assViews, AssemblyViewConfig assemblyConfig, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames, Document doc, WorkshopViewType workshopViewType, AssemblyInstance assembly, string viewNamePrefix = "", Action<AssemblyViewConfigItem, View, AssemblyViewConfig, bool> setViewByConfigFunction = null) where T : View
        {
            // Walks assViews from the end, updating every view whose configuration item asks for
            // it under workshopViewType and deleting those whose item does not. The whole loop
            // shares one try, so an exception stops processing of the remaining views while
            // deletions and updates already made stay in place.
            try
            {
                AssemblyData assemblyData = new AssemblyData(assembly);

                // Iterating backwards lets RemoveAt(i) drop the current entry without shifting any
                // entry not yet visited; with three views, removing index 2 leaves indices 0 and 1
                // unchanged for the next steps.
                for (int i = assViews.Count - 1; i >= 0; i--)
                {
                    View item = assViews[i];

                    if (item != null)
                    {
                        // Invalid marks a view whose assembly view type can't be determined; such
                        // views go to the persisted-data check in the else branch instead.
                        var famViewType = AssemblyViewConfigItem.GetViewType(item);

                        if (famViewType != RevitAssemblyViewType.Invalid)
                        {
                            var viedConfiguration = assemblyConfig.GetViewParameters(item);

                            // A view with a valid type but no configuration item is neither
                            // updated nor deleted.
                            if (viedConfiguration != null)
                            {
                                // keep if needed, if keep update parameters
                                if (viedConfiguration.IsCreateViewOrCreateFreeView(workshopViewType))
                                {
                                    // SetDoc is called before either update path runs, so the item
                                    // works against the current document.
                                    viedConfiguration.SetDoc(doc);

                                    // A caller-supplied delegate replaces the built-in update
                                    // entirely; it receives the item, the view, the whole
                                    // configuration and true.
                                    if (!(setViewByConfigFunction is null))
                                    {
                                        setViewByConfigFunction.Invoke(viedConfiguration, item, assemblyConfig, true);
                                    }
                                    else
                                    {
                                        // The built-in update gets assemblyData and
                                        // viewNamePrefix, and its free-section flag is true only
                                        // when workshopViewType is FreeSectionView.
                                        viedConfiguration.SetViewByConfig(item, assemblyConfig, assemblyData, true, true, viewNamePrefix, workshopViewType == WorkshopViewType.FreeSectionView , true);
                                    }
                                } else
                                {
                                    // A configuration that no longer asks for this view under the
                                    // current workshop type removes the view both from the
                                    // document and from the caller's list.
                                    DocumentUtils.DeleteElement(item);

                                    assViews.RemoveAt(i);
                                }
                            }
                        }
                        else
                        {
                            // A view without a valid type is deleted only when
                            // AssemblyViewInfo.GetPersisted finds data stored on it; views with no
                            // such data are kept.
                            var userCreated = AssemblyViewInfo.GetPersisted(item);

                            if (userCreated != null)
                            {
                                DocumentUtils.DeleteElement(item);

                                assViews.RemoveAt(i);
                            }
                        }
                    }
                }
            } catch
            {
            }
        }

        /// <summary>
        /// Deletes from the document and from the list every view whose configured type is a
        /// schedule, walking backwards so RemoveAt doesn't skip entries. There is no exception
        /// handling, so a failed deletion stops the loop and propagates.
        /// </summary>
        public static void DeleteSchedules<T>(List<T> assViews) where T : View
        {
            for (int i = assViews.Count - 1; i >= 0; i--)
            {
                if (AssemblyViewTypeUtiltes.IsSchedule(AssemblyViewConfigItem.GetViewType(assViews[i])))
                {
                    DocumentUtils.DeleteElement(assViews[i]);

                    assViews.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Clears dimensions, grid annotations, spot dimensions and tags from each view; a null
        /// list is a no-op and null views are skipped.
        /// </summary>
        public static void DeleteDimensionsAndTags<T>(List<T> assViews, Document doc, AssemblyViewConfig assemblyConfig = null) where T : View
        {
            if (!(assViews is null))
            {
                foreach (var item in assViews)
                {
                    View v = item;

                    if (!(v is null))
                    {
                        bool cancel = false;

                        if (!(assemblyConfig is null))
                        {
                            var viewConfig = assemblyConfig.GetViewParameters(v);

                            // A view is left alone only when a configuration is passed, a
                            // configuration item exists for the view and its UpdateView is false;
                            // with no configuration at all, every view is cleared.
                            cancel = !(viewConfig is null) && !viewConfig.UpdateView;
                        }

                        if (!cancel)
                        {
                            // A null result from ViewDimensions or ViewTags means there is nothing
                            // of that kind to delete.
                            var dims = ViewDimensions.GetViewDimensions(v);
                            if (!(dims is null))
                            {
                                dims.DeleteDimensions(doc);
                                dims.DeleteGridAnnotations(doc);
                                dims.DeleteSpotDimensions(doc);
                            }

                            var tags = ViewTags.GetViewTags(v);
                            if (!(tags is null))
                            {
                                tags.DeleteTags(doc);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-host form: passing null for the map makes the private overload start a new
        /// dictionary.
        /// </summary>
        public static Dictionary<FrameLayerType, List<TotalFrame>> GetLayerTypeToFramesBinding(WallAndFrames layerFrames, bool addSheetingAsFrame = true)
        {
            return GetLayerTypeToFramesBinding(null, layerFrames, addSheetingAsFrame);
        }

        /// <summary>
        /// Merges the layer-to-frames maps of all hosts into one dictionary; a null list yields an
        /// empty one. Frames of the same layer type from several hosts end up in a single list.
        /// </summary>
        public static Dictionary<FrameLayerType, List<TotalFrame>> GetLayerTypeToFramesBinding(List<WallAndFrames> frameHostsAndFrames, bool addSheetingAsFrame = true)
        {
            var frames = new Dictionary<FrameLayerType, List<TotalFrame>>();

            if (frameHostsAndFrames != null)
            {
                foreach (var layerFrames in frameHostsAndFrames)
                {
                    // The private overload fills and returns the same dictionary it receives, so
                    // the reassignment keeps the reference unchanged.
                    frames = GetLayerTypeToFramesBinding(frames, layerFrames, addSheetingAsFrame);
                }
            }
            return frames;
        }

        /// <summary>
        /// Maps each layer of the host's type to the frames lying in that layer, keyed by the
        /// layer's FramingLayerType; sheathing or paneling layers without frames can still get a
        /// key.
        /// </summary>
        private static Dictionary<FrameLayerType, List<TotalFrame>> GetLayerTypeToFramesBinding(Dictionary<FrameLayerType, List<TotalFrame>> fltFrames, WallAndFrames layerFrames, bool addSheetingAsFrame = true)
        {
            if (fltFrames is null)
            {
                fltFrames = new Dictionary<FrameLayerType, List<TotalFrame>>();
            }

            try
            {
                //geometry layer to frame binding
                if (layerFrames != null)
                {
                    // Reads the type of the parent host and its layer link info; with no link info
                    // nothing is added for this host.
                    var hostAttributes = HostObjectUtilities.GetHostObjectType(layerFrames.FrameHost.ParentHost);
                    var mainLinkInfo = HostObjectAttrbutesAndLayerInfo.GetLinkInfo(hostAttributes);

                    if (mainLinkInfo != null)
                    {
                        mainLinkInfo.Update(hostAttributes, null, null, null, null);

                        for (int i = 0; i < mainLinkInfo.LayerInfo.Count; i++)
                        {
                            var layerInfo = mainLinkInfo.LayerInfo[i];

                            // A null result means the layer was not found in the host type, and
                            // the layer is skipped.
                            var csl = layerInfo.FindInType(hostAttributes, -1);

                            if (csl != null)
                            {
                                // Frames are matched to the layer by comparing their LayerInfo
                                // with the compound structure layer, in the host's document.
                                var sameLayerFrames = layerFrames.Frames.FindAll(x => LayerComparer.IsEqual(layerFrames.FrameHost.Document, x.LayerInfo, csl));

                                if (sameLayerFrames.Any())
                                {
                                    if (!fltFrames.ContainsKey(layerInfo.FramingLayerType))
                                    {
                                        // The first list found for a layer type is stored as is,
                                        // and later layers or hosts of the same type append to it;
                                        // for example, two layers sharing a type with 3 and 2
                                        // frames give one list of 5.
                                        fltFrames.Add(layerInfo.FramingLayerType, sameLayerFrames);
                                    }
                                    else
                                    {
                                        fltFrames[layerInfo.FramingLayerType].AddRange(sameLayerFrames);
                                    }
                                }
                                else if (FrameLayerTypeUtils.IsSheathingOrPaneling(layerInfo.FramingLayerType))
                                {
                                    // A sheathing or paneling layer without frames still counts
                                    // when addSheetingAsFrame is true; when false, such a layer
                                    // adds nothing.
                                    if (addSheetingAsFrame)
                                    {
                                        if (!fltFrames.ContainsKey(layerInfo.FramingLayerType))
                                        {
                                            // A null element is stored so the layer type appears
                                            // as a key even with no frames; readers of the map
                                            // therefore meet null TotalFrame entries, one per such
                                            // layer.
                                            fltFrames.Add(layerInfo.FramingLayerType, new List<TotalFrame>() { null });
                                        }
                                        else
                                        {
                                            fltFrames[layerInfo.FramingLayerType].Add(null);
                                        }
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

            // An exception part way keeps the entries added so far; the dictionary is returned
            // either way.
            return fltFrames;
        }

        /// <summary>
        /// set Assembly Mark parameters
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="frameHost"></param>
        public static void SetAssemblyMarkParameters(AssemblyInstance assembly, FramingHost frameHost)
        {
            // Reads the mark from the direct frame host, writes it as the assembly's framing mark
            // through FrameMarker, then copies it to the built-in Mark parameter. One try wraps
            // all three steps, so a failure in SetFramingMark also leaves Mark unwritten.
            try
            {
                var markValue = frameHost.DirectFrameHost.GetMark();

                // The Wood configuration type is passed for every assembly.
                FrameMarker frameMarker = new FrameMarker(DataClasses.DefaultConfig.Config.ConfigurationType.Wood, frameHost, markValue);

                frameMarker.SetFramingMark(assembly, StudType.Assembly);

                assembly.SetParameterValue(BuiltInParameter.ALL_MODEL_MARK, markValue);
            }
            catch
            {
            }
        }

        /// <summary>
        /// set parts and mark parameters
        /// </summary>
        /// <param name="frameHost"></param>
        /// <param name="partsInAssembly"></param>
        /// <param name="wallmark"></param>
        public static void SetPartsMarkParameters(FramingHost frameHost, List<Part> partsInAssembly, string wallmark, StudMarkParameters markParameters)
        {
            // A null or empty part list returns at once, so no shared parameters are created.
            if (partsInAssembly != null && partsInAssembly.Count > 0)
            {
                var parametersFile = frameHost.Document.Application.SharedParametersFilename;
                // Binding is requested for the Parts category only, with the parameter file chosen
                // from the metric or imperial component library; a failure is ignored and marking
                // goes on with whatever parameters already exist.
                try
                {
                    // Creating shared parameters switches the application's shared parameter file
                    // to the bundled one. The saved path is restored afterwards, also when
                    // creation throws.
                    SharedParametersUtilities.CreateSharedParameters(frameHost.Document, new List<Category>() { frameHost.Document.Settings.Categories[BuiltInCategory.OST_Parts] }, Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "WallFrameSharedParameters.txt"), (BuiltInParameterGroup)(-5000103));
                }
                catch
                {
                }
                frameHost.Document.Application.SharedParametersFilename = parametersFile;

                // Null entries are skipped; every part gets a new FrameMarker built from the same
                // host and wallmark.
                foreach (var p in partsInAssembly)
                {
                    if (p != null)
                    {
                        FrameMarker fm = new FrameMarker(DataClasses.DefaultConfig.Config.ConfigurationType.Wood, frameHost, wallmark);

                        // markParameters is dereferenced right after SetFramingMark, so it must
                        // not be null; its AdditionalData, when present, is written to each part
                        // as parameter name and value pairs.
                        fm.SetFramingMark(p, markParameters, wallmark);

                        if (!(markParameters.AdditionalData is null))
                        {
                            foreach (var item in markParameters.AdditionalData)
                            {
                                ZenveFen.ElementUtils.ParameterUtils.SetParameterValue(p, item.Key, item.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// CreateUpdateSheets + Schedules
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="assViews"></param>
        /// <param name="conf"></param>
        /// <param name="update"></param>
        public static void ApplySheetTemplate(AssemblyInstance assembly, List<View> assViews, DefaultWorkShopmanager conf, bool update = false)
        {
            // Shows a progress message, then runs the assembly-level sheet pass with
            // GetAllViewsToCopyToNewSheet as the source of extra views; the returned flag is
            // discarded and any exception is swallowed.
            try
            {
                if (Progress.IsShown)
                {
                    Progress.SetComment(Localization.GetString("messageApplyingAssemblySheetTemplate"));
                }

                ApplySheetTemplateSmartAssemblies(assembly, assViews, conf, conf.AssemblyViewsConfig.GetAllViewsToCopyToNewSheet, update);
            } catch
            {

            }
        }

        /// <summary>
        /// Two passes over the assembly's sheets: the first resolves every sheet's template and
        /// lets AssemblyViewConfig.CheckSheetTemplates veto the run, the second applies the
        /// template to each sheet. A veto returns before any sheet or view is touched.
        /// </summary>
        public static bool ApplySheetTemplateSmartAssemblies(AssemblyInstance assembly, List<View> assViews, DefaultWorkShopmanager conf, Func<ViewSheet, Document, List<View>> getViewsToCopyInSheet, bool update = false)
        {
            bool wasAborted = false;

            try
            {
                // FindAll copies the matching views into a new list at once, so the per-sheet
                // overload appending host views to assViews does not disturb the later loop; Cast
                // stays lazy and runs again on each enumeration.
                var assSheets = assViews.FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.Sheet).Cast<ViewSheet>();

                if (assSheets.Any())
                {
                    List<ViewSheet> templateTitleBlockSheets = new List<ViewSheet>();

                    foreach (var item in assSheets)
                    {
                        try
                        {
                            // A sheet whose configuration item is missing throws at
                            // GetSheetTemplate and is only left out of the check list.
                            AssemblyViewConfigItem viewItem = conf.AssemblyViewsConfig.GetViewParameters(item);

                            var tmeplateSheet = viewItem.GetSheetTemplate(assembly.Document, item);

                            if (!(tmeplateSheet is null))
                            {
                                templateTitleBlockSheets.Add(tmeplateSheet);
                            }
                        } catch
                        {
                            
                        }
                    }

                    var cancelTemplateSheetCopying = AssemblyViewConfig.CheckSheetTemplates(assembly.Document, templateTitleBlockSheets);

                    if (cancelTemplateSheetCopying)
                    {
                        if (Progress.IsShown)
                        {
                            // The termination flag is set only while a progress window is shown;
                            // either way the method returns false.
                            Progress.WasTerminatedByUser = true;
                        }

                        return false;
                    }
                }

                // In metric documents every view in assViews, not only the sheets, gets its
                // hide-at-scales-coarser-than value set to 100 before placement.
                if (assembly.Document.GetDocumentDisplayUnits() == DisplayUnit.METRIC)
                {
                    assViews.ForEach(v => AssemblyViewConfigItem.SetHideAtScalesCoarserThatParameter(v, 100));
                }

                foreach (var item in assSheets)
                {
                    try
                    {
                        AssemblyViewConfigItem viewItem = conf.AssemblyViewsConfig.GetViewParameters(item);

                        // The template is looked up again because the first loop's list keeps only
                        // non-null templates and does not record which sheet each belongs to; a
                        // null template is passed on to the overload.
                        var templateSheetSheet = viewItem.GetSheetTemplate(assembly.Document, item);

                        ApplySheetTemplateSmartAssemblies(item, templateSheetSheet, assembly, assViews, conf, getViewsToCopyInSheet, update);
                    }
                    catch
                    {
                        
                    }
                }
            } catch
            {
                
            }

            return wasAborted;
        }

        /// <summary>
        /// Per-sheet pass: appends the assembly's host views to the caller's assViews, fixes the
        /// title block, removes old viewports when updating, places views and schedules as on the
        /// template, copies view parameters and detail numbers, then copies extra views from the
        /// template.
        /// </summary>
        public static void ApplySheetTemplateSmartAssemblies(ViewSheet newSheet, ViewSheet templateSheet, AssemblyInstance assembly, List<View> assViews, DefaultWorkShopmanager conf, Func<ViewSheet, Document, List<View>> getViewsToCopyInSheet, bool update = false)
        {
            try
            {
                List<View> hostViews = DetailViewMakeshiftAssemblyUtils.GetHostViews(assembly);

                assViews.AddRange(hostViews);

                if (!(newSheet is null))
                {
                    // UpdateTitleBlock may delete the sheet and create a replacement through ref;
                    // a null sheet afterwards ends the work on this sheet.
                    var titleBlock = UpdateTitleBlock(ref newSheet, conf, assembly, templateSheet);
                    if (newSheet is null)
                    {
                        return;
                    }
                }

                // The offset stays zero in this method; it is passed to the schedule placement and
                // the extra-view copy as an added shift.
                UV deltaBetweenTopLefts = UV.Zero;

                if (!(newSheet is null) && !(templateSheet is null))
                {
                    List<View> templateSheetViews = SheetUtilities.GetViewsOnSheet(templateSheet);

                    if (!(templateSheetViews is null))
                    {
                        // apply all view templates provided from config
                        if (conf.AssemblyViewsConfig.Sync3DViewsOrientationFromTemplate)
                        {
                            // 3D view orientation is synchronised from the template sheet before
                            // any viewport is placed, and only when the configuration asks for it.
                            var view3DTemplateApplyier = new AssembliesView3DApplyTemplate(assembly, assViews, templateSheet);

                            view3DTemplateApplyier.ApplyView3DTemplates();
                        }

                        if (update)
                        {
                            // When updating a sheet that is not itself the template, viewports of
                            // assembly views already on it are removed inside a SubTransaction so
                            // the placement below recreates them; a SubTransaction needs an open
                            // Transaction.
                            if (templateSheet.UniqueId != newSheet.UniqueId)
                            {
                                try
                                {
                                    var subTrans = new SubTransaction(assembly.Document);
                                    subTrans.Start();
                                    try
                                    {
                                        // Viewports are collected first and deleted afterwards, so
                                        // every lookup runs against the sheet before any deletion.
                                        List<Viewport> viewPortConfigToDelete = new List<Viewport>();

                                        foreach (var item in assViews)
                                        {
                                            var vp = SheetUtilities.GetViewport(item, newSheet);
                                            if (!(vp is null))
                                            {
                                                viewPortConfigToDelete.Add(vp);
                                            }
                                        }

                                        viewPortConfigToDelete.ForEach(x => DocumentUtils.DeleteElement(x));

                                        // Regenerate makes the removals visible to the viewport
                                        // queries that follow.
                                        assembly.Document.Regenerate();
                                    } finally
                                    {
                                        // Commit sits in finally, so deletions done before an
                                        // exception are kept rather than rolled back.
                                        subTrans.Commit();
                                    }
                                } catch
                                {
                                    
                                }
                            }
                        }


                        // Viewports are placed first and schedules after, both following the
                        // template sheet's layout.
                        CreateUpdateViewsOnSheetSmartAssemblies(assembly, assViews, templateSheet, newSheet, templateSheetViews, deltaBetweenTopLefts);

                        // The parameter and detail-number copy is skipped when the template sheet
                        // and the target are the same element.
                        if (templateSheet.UniqueId != newSheet.UniqueId)
                        {
                            var otherCopiedViewsFromTemplate = CopyParametersFromTemplateViewsToCurrentViews(assViews, templateSheetViews);

                            // Only the views matched to template views during the parameter copy
                            // take part in the detail-number update.
                            UpdateDetailNumbersSmartAssemblies(templateSheetViews, otherCopiedViewsFromTemplate);
                        }
                    }
                }

                // Extra template views come from the getViewsToCopyInSheet callback and are copied
                // only when the callback and both sheets are present and the sheets are different
                // elements.
                if (!(getViewsToCopyInSheet is null) && !(templateSheet is null) && !(newSheet is null) && templateSheet.UniqueId != newSheet.UniqueId)
                {
                    CopyViewsFromTemplate(templateSheet, newSheet, getViewsToCopyInSheet(templateSheet, assembly.Document), deltaBetweenTopLefts);
                }
            } catch
            {
                
            }
        }

        /// <summary>
        /// Standalone form of the parameter copy: regenerates, collects the assembly's views,
        /// applies the metric hide-at-scale value, then copies template view parameters sheet by
        /// sheet and regenerates again. Nothing is placed on sheets.
        /// </summary>
        public static void CopyParametersFromTemplateViewsToCurrentViews(AssemblyInstance assembly, DefaultWorkShopmanager conf)
        {
            try
            {

                var regenerated = DocumentRefreshUtils.RegenerateDocument(assembly.Document);

                var assViews = CollectorUtils.GetAllAssemblyViews(assembly);

                // Sheets are found by configured view type, from the list collected before host
                // views are appended.
                List<ViewSheet> smartAssemblySheets = assViews
                    .FindAll(x => AssemblyViewConfigItem.GetViewType(x) == RevitAssemblyViewType.Sheet)
                    .Cast<ViewSheet>()
                    .ToList();

                if (assembly.Document.GetDocumentDisplayUnits() == DisplayUnit.METRIC)
                {
                    assViews.ForEach(v => AssemblyViewConfigItem.SetHideAtScalesCoarserThatParameter(v, 100));
                }

                List<View> hostViews = DetailViewMakeshiftAssemblyUtils.GetHostViews(assembly);

                assViews.AddRange(hostViews);

                foreach (var item in smartAssemblySheets)
                {
                    try
                    {
                        AssemblyViewConfigItem viewItem = conf.AssemblyViewsConfig.GetViewParameters(item);

                        // Each sheet resolves its own template from its configuration item; a
                        // sheet whose item is missing throws and is skipped.
                        var templateSheet = viewItem.GetSheetTemplate(assembly.Document, item);

                        CopyParametersFromTemplateViewsToCurrentViews(assembly, item, templateSheet);
                    } catch
                    {
                        
                    }
                }

                var regenerated2 = DocumentRefreshUtils.RegenerateDocument(assembly.Document);
            } catch
            {
                
            }
        }

        /// <summary>
        /// Recollects the assembly's views itself, reads the views on the template sheet and copies
        /// their parameters onto the matching assembly views.
        /// </summary>
        private static void CopyParametersFromTemplateViewsToCurrentViews(AssemblyInstance assembly, ViewSheet newSheet, ViewSheet templateSheet)
        {
            try
            {
                // The null-conditional comparison skips the copy when both sheets are the same
                // element, and also when both are null.
                if ((templateSheet?.UniqueId != newSheet?.UniqueId))
                {
                    var assViews = CollectorUtils.GetAllAssemblyViews(assembly);

                    List<View> templateSheetViews = SheetUtilities.GetViewsOnSheet(templateSheet);

                    CopyParametersFromTemplateViewsToCurrentViews(assViews, templateSheetViews);
                }
            } catch
            {
                
            }
        }

        /// <summary>
        ///  Копирует параметры View из Template в existing views
        /// </summary>
        /// <param name="assViews"></param>
        /// <param name="templateSheetViews"></param>
        /// <returns></returns>
        private static List<View> CopyParametersFromTemplateViewsToCurrentViews(List<View> assViews, List<View> templateSheetViews)
        {
            // For each template view with a valid type, finds the equal assembly view and copies
            // scale, detail level and far clip offset, plus the hide-at-scales value in metric
            // documents; the matched views are returned in template-sheet order.
            List<View> newViews = new List<View>();

            foreach (var item in templateSheetViews)
            {
                var famViewType = AssemblyViewConfigItem.GetViewType(item);

                if (famViewType != RevitAssemblyViewType.Invalid)
                {
                    var viedConfiguration = assViews.GetEqualView(item);

                    if (!(viedConfiguration is null))
                    {
                        newViews.Add(viedConfiguration);

                        // Each copy is guarded because a parameter driven by the view's own view
                        // template can't be set directly; such values are left to that template.
                        if (!viedConfiguration.IsParameterControlledByViewsViewTemplate(BuiltInParameter.VIEW_SCALE))
                        {
                            viedConfiguration.SetViewScale(item.Scale);
                        }

                        if (!viedConfiguration.IsParameterControlledByViewsViewTemplate(BuiltInParameter.VIEW_DETAIL_LEVEL))
                        {
                            AssemblyViewConfigItem.CopyDetailLevel(viedConfiguration, item);
                        }

                        //copy parameters
                        if (!viedConfiguration.IsParameterControlledByViewsViewTemplate(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR))
                        {
                            AssemblyViewConfigItem.CopyFarClipOffset(viedConfiguration, item);
                        }

                        // The hide-at-scales copy runs only in metric documents, in line with the
                        // metric-only default of 100 set earlier.
                        if (viedConfiguration.Document.GetDocumentDisplayUnits() == DisplayUnit.METRIC)
                        {
                            if (!viedConfiguration.IsParameterControlledByViewsViewTemplate(BuiltInParameter.VIEW_PHOTO_EXPOSURE_HIDDEN_IN_UI))
                            {
                                AssemblyViewConfigItem.CopyHideAtScalesCoarserThatParameter(viedConfiguration, item);
                            }
                        }
                    }
                }
            }

            return newViews;
        }

        /// <summary>
        /// Makes the sheet's title block match its configuration: an existing block is retyped or
        /// deleted, a missing one leads to the sheet being deleted and recreated with the
        /// configured block, and the template's title block parameters are then copied.
        /// </summary>
        private static FamilyInstance UpdateTitleBlock(ref ViewSheet newSheet, DefaultWorkShopmanager conf, AssemblyInstance ass, ViewSheet templateSheet)
        {
            try
            {
                var titleBlock = SheetUtilities.GetTitleBlockInstance(newSheet);

                if (!(titleBlock is null))
                {
                    FamilySymbol titleBlockSymbol = null;

                    var smartAssembly = conf.AssemblyViewsConfig.GetViewParameters(newSheet) as AssemblyViewSheetConfigItem;

                    if (!(smartAssembly is null))
                    {
                        // The sheet number is set from the assembly before the title block type is
                        // checked.
                        AssemblyViewSheetConfigItem.SetSheetNumberStatic(newSheet, ass, smartAssembly);

                        titleBlockSymbol = smartAssembly.GetTitleBlockSymbol(newSheet.Document);

                        // Element ids are compared by IntegerValue, so the type is changed only
                        // when the configured symbol differs from the current one.
                        if (titleBlockSymbol != null && titleBlockSymbol.Id.IntegerValue != titleBlock.Symbol.Id.IntegerValue)
                        {
                            // ChangeTypeId takes the instance by ref, so titleBlock afterwards
                            // holds whatever instance it leaves.
                            ElementInfoUtils.ChangeTypeId<FamilyInstance>(ref titleBlock, titleBlockSymbol.Id);
                        }
                        else if (titleBlockSymbol is null)
                        {
                            // A missing symbol is logged only when a title block name was
                            // configured; with no name the block is deleted without a log entry.
                            if (!string.IsNullOrWhiteSpace(smartAssembly.TitleBlockName))
                            {
                                AssemblyErrorLoger.Log(
                                    ReportItemType.TitleBlockNotFoundInCurentProject,
                                    newSheet,
                                    string.Format(SmartAssembliesML.GetString(SmartAssemblies.warnTitleBlockNotFoundInCurentProject), smartAssembly.TitleBlockFullName));
                            }

                            DocumentUtils.DeleteElement(titleBlock);
                        }
                    }
                }
                else
                {
                    // Both lookups fetch the same configuration item, once as the general type and
                    // once cast to the sheet item type.
                    var smartAssemblyview = conf.AssemblyViewsConfig.GetViewParameters(newSheet);

                    var smartAssemblySheet = conf.AssemblyViewsConfig.GetViewParameters(newSheet) as AssemblyViewSheetConfigItem;

                    ElementId titleBlockSymbolId = ElementId.InvalidElementId;

                    FamilySymbol titleBlockSymbol = null;

                    if (!(smartAssemblySheet is null))
                    {
                        titleBlockSymbol = smartAssemblySheet.GetTitleBlockSymbol(newSheet.Document);
                    }

                    if (!string.IsNullOrWhiteSpace(smartAssemblySheet.TitleBlockName) && titleBlockSymbol is null)
                    {
                        AssemblyErrorLoger.Log(
                            ReportItemType.TitleBlockNotFoundInCurentProject, 
                            newSheet,
                            string.Format(SmartAssembliesML.GetString(SmartAssemblies.warnTitleBlockNotFoundInCurentProject), smartAssemblySheet.TitleBlockFullName));
                    }

                    // The sheet is replaced only when a configured symbol was found and a
                    // configuration item exists; otherwise it stays without a title block.
                    if (titleBlockSymbol != null && !(smartAssemblyview is null))
                    {
                        // The old sheet is deleted before the replacement is created, and newSheet
                        // is reassigned through ref so the caller continues with the new sheet.
                        DocumentUtils.DeleteElement(newSheet);

                        if (smartAssemblyview != null && smartAssemblyview.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView))
                        {
                            if (!(smartAssemblySheet is null))
                            {
                                titleBlockSymbolId = smartAssemblySheet.GetTitleBlockId(ass.Document);
                            }
                            
                            newSheet = AssemblyViewUtils.CreateSheet(ass.Document, ass.Id, titleBlockSymbolId);

                            // The new sheet gets the sheet configuration applied with no
                            // AssemblyData and an empty name prefix, then its number; its title
                            // block is read back for the parameter copy below.
                            smartAssemblyview.SetViewByConfig(newSheet, conf.AssemblyViewsConfig, null, true, true, "", false, true);

                            AssemblyViewSheetConfigItem.SetSheetNumberStatic(newSheet, ass, smartAssemblySheet);

                            titleBlock = SheetUtilities.GetTitleBlockInstance(newSheet);

                            if (!(smartAssemblySheet is null) && !string.IsNullOrWhiteSpace(smartAssemblySheet.TitleBlockName) && titleBlockSymbolId == null)
                            {
                                AssemblyErrorLoger.Log(
                                    ReportItemType.TitleBlockNotFoundInCurentProject, 
                                    newSheet,
                                    string.Format(SmartAssembliesML.GetString(SmartAssemblies.warnTitleBlockNotFoundInCurentProject), smartAssemblySheet.TitleBlockFullName));
                            }
                        }
                    }
                }

                // Drawn-by, checked-by, designed-by, issue date and sheet name come from the
                // template's title block, followed by a regeneration so the sheet reflects them.
                if (!(templateSheet is null) && !(titleBlock is null))
                {
                    var templateTitleblock = SheetUtilities.GetTitleBlockInstance(templateSheet);

                    CopyTitleBlockParameters(templateTitleblock, titleBlock);

                    var regenerated = DocumentRefreshUtils.RegenerateDocument(newSheet.Document);
                }
            } catch
            {
                
            }

            return null;
        }

        /// <summary>
        /// All five copies share one try, so the first failing copy stops the rest.
        /// </summary>
        private static void CopyTitleBlockParameters(FamilyInstance templateTitleblock, Element newSheetTitleBlock)
        {
            try
            {
                ParameterUtils.CopyParameterValue(templateTitleblock, newSheetTitleBlock, BuiltInParameter.SHEET_DRAWN_BY);
                ParameterUtils.CopyParameterValue(templateTitleblock, newSheetTitleBlock, BuiltInParameter.SHEET_CHECKED_BY);
                ParameterUtils.CopyParameterValue(templateTitleblock, newSheetTitleBlock, BuiltInParameter.SHEET_DESIGNED_BY);
                ParameterUtils.CopyParameterValue(templateTitleblock, newSheetTitleBlock, BuiltInParameter.SHEET_ISSUE_DATE);
                ParameterUtils.CopyParameterValue(templateTitleblock, newSheetTitleBlock, BuiltInParameter.SHEET_NAME);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Copies views that are not assembly views from the template sheet. SheetExtendedData
        /// stored on the sheet records them; viewports absent from the passed list are removed
        /// first, then each view is placed or moved so its label-less box centre matches the
        /// template's.
        /// </summary>
        private static void CopyViewsFromTemplate(ViewSheet templateSheet, ViewSheet newSheet, List<View> viewsToCopyFromTemplate, UV deltaBetweenTopLefts)
        {
            try
            {
                SheetExtendedData se = SheetExtendedData.GetPersisted(newSheet);

                if (se is null)
                {
                    se = new SheetExtendedData();
                }

                se.DeleteViewPortsNotPresentInPassedViews(newSheet, viewsToCopyFromTemplate);

                foreach (var item in viewsToCopyFromTemplate)
                {
                    try
                    {
                        var templateViewPort = SheetUtilities.GetViewport(item, templateSheet);

                        if (!(templateViewPort is null))
                        {
                            var currentViewPort = SheetUtilities.GetViewport(item, newSheet);

                            var templateBoundingBox = SheetUtilities.GetBoundingBoxWithoutLabel(templateViewPort, templateSheet);
                            var viewportCenterPoint = SheetUtilities.GetCenterPoint(templateBoundingBox);

                            // A view not yet on the sheet is placed at the template centre; its
                            // centre can still differ after the type and parameters are copied,
                            // which the move below corrects.
                            if (currentViewPort is null)
                            {
                                SheetViews.CreateViewInSheet(newSheet, item, viewportCenterPoint);

                                currentViewPort = SheetUtilities.GetViewport(item, newSheet);
                            }

                            if (!(currentViewPort is null))
                            {
                                // Every view that ends up with a viewport is recorded, whether it
                                // was just created or already there.
                                se.Add(item);

                                ChangeViewPortTypeAndCopyViewPortParameters(currentViewPort, templateViewPort);

                                var neededBoundingBox = SheetUtilities.GetBoundingBoxWithoutLabel(currentViewPort, newSheet);
                                var neededViewportCenterPoint = SheetUtilities.GetCenterPoint(neededBoundingBox);

                                // For example, a template centre of (0.50, 0.30) and a current
                                // centre of (0.52, 0.29) give a move of (-0.02, 0.01) plus
                                // deltaBetweenTopLefts.
                                var delta = (viewportCenterPoint - neededViewportCenterPoint) + deltaBetweenTopLefts;

                                TransformationUtils.MoveElement(currentViewPort, new XYZ(delta.U, delta.V, 0), false);
                            }
                        }
                    } catch
                    {
                        
                    }
                }

                // Stored once after the loop; an exception outside the per-view try skips storing.
                se.PersistOn(newSheet);
            } catch
            {
                
            }
        }

        /// <summary>
        /// Two passes over the matched views: the first gives each one a new GUID as its name and
        /// nudges it, the second nudges again and copies the template view's detail number. Every
        /// view is renamed before any detail number is written.
        /// </summary>
        private static void UpdateDetailNumbers(List<View> templateSheetViews, List<View> neededViews)
        {
            foreach (var item in templateSheetViews)
            {
                var famViewType = AssemblyViewConfigItem.GetViewType(item);

                if (famViewType != RevitAssemblyViewType.Invalid)
                {
                    var neededView = neededViews.GetEqualView(item);

                    if (!(neededView is null))
                    {
                        // Guid.NewGuid makes each temporary name unique, so no two renamed views
                        // share a name.
                        neededView.SetParameterValue(BuiltInParameter.VIEW_NAME, Guid.NewGuid().ToString());

                        TransformationUtils.MoveElementToRefresh(neededView);
                    }
                }
            }

            foreach (var item in templateSheetViews)
            {
                var famViewType = AssemblyViewConfigItem.GetViewType(item);

                if (famViewType != RevitAssemblyViewType.Invalid)
                {
                    var neededView = neededViews.GetEqualView(item);

                    if (!(neededView is null))
                    {
                        TransformationUtils.MoveElementToRefresh(neededView);

                        AssemblyViewConfigItem.CopyDetailNumber(neededView, item);
                    }
                }
            }
        }

        /// <summary>
        /// Same two passes as UpdateDetailNumbers; this variant is the one the per-sheet template
        /// pass calls.
        /// </summary>
        private static void UpdateDetailNumbersSmartAssemblies(List<View> templateSheetViews, List<View> neededViews)
        {
            foreach (var item in templateSheetViews)
            {
                var famViewType = AssemblyViewConfigItem.GetViewType(item);

                if (famViewType != RevitAssemblyViewType.Invalid)
                {
                    var neededView = neededViews.GetEqualView(item);

                    if (!(neededView is null))
                    {
                        neededView.SetParameterValue(BuiltInParameter.VIEW_NAME, Guid.NewGuid().ToString());

                        TransformationUtils.MoveElementToRefresh(neededView);
                    }
                }
            }

            foreach (var item in templateSheetViews)
            {
                var famViewType = AssemblyViewConfigItem.GetViewType(item);

                if (famViewType != RevitAssemblyViewType.Invalid)
                {
                    var neededView = neededViews.GetEqualView(item);

                    if (!(neededView is null))
                    {
                        TransformationUtils.MoveElementToRefresh(neededView);

                        AssemblyViewConfigItem.CopyDetailNumber(neededView, item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a crop box with the saved box's transform and all six bounds enabled, spanning
        /// -2000 to 2000 internal units in X and Y of that transform, with both Z bounds at 0.
        /// GetStdMIN sets it only temporarily.
        /// </summary>
        public static BoundingBoxXYZ GetTMpCropBox(BoundingBoxXYZ savedBox)
        {
            BoundingBoxXYZ tmpCropBox = new BoundingBoxXYZ();
            // Reusing the saved transform keeps the temporary box in the view's own coordinate
            // system, centred on the transform's origin.
            tmpCropBox.Transform = savedBox.Transform;

            tmpCropBox.set_MinEnabled(0, true);
            tmpCropBox.set_MinEnabled(1, true);
            tmpCropBox.set_MinEnabled(2, true);

            int v = 2000;
            tmpCropBox.Min = new XYZ(-v, -v, 0);
            tmpCropBox.set_MaxEnabled(0, true);
            tmpCropBox.set_MaxEnabled(1, true);
            tmpCropBox.set_MaxEnabled(2, true);
            tmpCropBox.Max = new XYZ(v, v, 0);

            return tmpCropBox;
        }

        /// <summary>
        /// Groups the template sheet's views through SheetTemplateData, lets SheetViewCreator
        /// create or update the viewports, then places the schedules.
        /// </summary>
        private static void CreateUpdateViewsOnSheetSmartAssemblies(AssemblyInstance assembly, List<View> assViews, ViewSheet templateSheet, ViewSheet newSheet, List<View> templateSheetViews, UV deltaBetweenTopLefts)
        {
            // ColumnsOfViews and RowsOfViews of this data drive the column and row alignment in
            // CreateUpdateSmartAssemblies.
            SheetTemplateData data = new SheetTemplateData(templateSheet, templateSheetViews);

            bool useNewViewPort = false;

            if (!useNewViewPort)
            {
                SheetViewCreator viewsPasteServices = new SheetViewCreator(templateSheet, newSheet, data);

                viewsPasteServices.CreateUpdateSmartAssemblies(assViews);
            }
            else
            {
                #region PREVIOUS

                CreateUpdateSmartAssemblies(assViews, templateSheet, newSheet, data, deltaBetweenTopLefts);

                #endregion
            }

            CreateUpdateSchedules(assembly, assViews, templateSheet, newSheet, deltaBetweenTopLefts);
        }

        /// <summary>
        /// For each schedule on the template sheet, finds the assembly schedule with equal extended
        /// data; if the new sheet has no instance of it, one is created at the template instance's
        /// point, otherwise the existing instance is moved by the difference between the two
        /// points. deltaBetweenTopLefts is added in both cases.
        /// </summary>
        private static void CreateUpdateSchedules(AssemblyInstance assembly, List<View> assViews, ViewSheet templateSheet, ViewSheet newSheet, UV deltaBetweenTopLefts)
        {
            var templateSheetScheduleInstances = SheetUtilities.GetScheduleViewsOnSheet(templateSheet);

            if (!(templateSheetScheduleInstances is null))
            {
                foreach (var item in templateSheetScheduleInstances)
                {
                    if (item != null)
                    {
                        var schedule = CollectorUtils.GetElement(templateSheet.Document, item.ScheduleId) as ViewSchedule;

                        var neededView = assViews.Find(x => x.IsEqualExtendedData(schedule));

                        if (!(neededView is null))
                        {
                            ScheduleSheetInstance neededViewScheduleInstance = null;
                            // A failing lookup on the new sheet leaves the instance null, which
                            // leads to a new instance being created.
                            try
                            {
                                var scheduleInstancesOnNewSheet = SheetUtilities.GetScheduleViewsOnSheet(newSheet);

                                neededViewScheduleInstance = scheduleInstancesOnNewSheet
                                    .Find(x => (CollectorUtils.GetElement(assembly.Document, x.ScheduleId) as View).IsEqualExtendedData(schedule));
                            }
                            catch
                            {

                            }

                            if (neededViewScheduleInstance is null)
                            {
                                //add view to needed sheet
                                var scheduleOnTempalteSheetTopLeft = GetTopLeftOfScheduleOnSheet(item);

                                var delta = scheduleOnTempalteSheetTopLeft + deltaBetweenTopLefts;

                                // With the zero offset passed down from the per-sheet pass, the
                                // schedule lands exactly on the template instance's point.
                                ScheduleSheetInstance.Create(assembly.Document, newSheet.Id, neededView.Id, new XYZ(delta.U, delta.V, 0));
                            }
                            else
                            {
                                //move existing
                                UV scheduleTopLeftOnTemplate = GetTopLeftOfScheduleOnSheet(item);
                                UV scheduleTopLeft = GetTopLeftOfScheduleOnSheet(neededViewScheduleInstance);

                                UV allign = SheetViewAlignmentUtils.GetDelta(scheduleTopLeftOnTemplate, scheduleTopLeft) + deltaBetweenTopLefts;

                                // MoveElement translates by the vector, so the existing instance
                                // is shifted rather than re-placed.
                                ElementTransformUtils.MoveElement(newSheet.Document, neededViewScheduleInstance.Id, new XYZ(allign.U, allign.V, 0));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the instance's Point to UV, dropping Z.
        /// </summary>
        private static UV GetTopLeftOfScheduleOnSheet(ScheduleSheetInstance ssi)
        {
            return new UV(ssi.Point.X, ssi.Point.Y);
        }

        /// <summary>
        /// Column groups are placed first, then row groups. In each group the lead view is placed
        /// first and supplies the U shift, target centre and GetStdMIN reference that the other
        /// views align to; columns align on X, rows on Y.
        /// </summary>
        private static void CreateUpdateSmartAssemblies(List<View> assViews, ViewSheet templateSheet, ViewSheet newSheet, SheetTemplateData data, UV deltaBetweenTopLefts)
        {
            var allneededViewsOnNewSheet = SheetUtilities.GetViewsOnSheet(newSheet);
            bool rowMode;

            #region COLUMN

            foreach (var currentColumn in data.ColumnsOfViews)
            {
                if (currentColumn?.ViewsToApplyTo != null && currentColumn.ViewsToApplyTo.Count > 0)
                {
                    double templateU = 0.0;
                    UV templateX = null;
                    XYZ minStdTMP = null;

                    if (!(currentColumn.TemplateView is null))
                    {
                        var neededViewAll = assViews.GetEqualView(currentColumn.TemplateView);

                        if (!(neededViewAll is null))
                        {
                            // The lead call gets 0.0 and null for the alignment inputs; its
                            // outputs templateU and templateX feed the members below.
                            CreateUpdateViewSmartAssemblies(out templateU, out templateX, templateSheet, newSheet, allneededViewsOnNewSheet, deltaBetweenTopLefts, currentColumn.TemplateView, neededViewAll, 0.0, true, true, null, null);

                            minStdTMP = GetStdMIN(newSheet, neededViewAll, neededViewAll.Scale);
                        }
                    }

                    double notNeededU = 0.0;
                    UV notNeededX = null;
                    int templateScale = -1;

                    if (!(currentColumn.TemplateView is null))
                    {
                        // The lead view's scale is handed to each member's call.
                        templateScale = currentColumn.TemplateView.Scale;
                    }

                    foreach (var column3 in currentColumn.ViewsToApplyTo)
                    {
                        // The sheet's views are reread before each member because earlier
                        // placements add viewports.
                        allneededViewsOnNewSheet = SheetUtilities.GetViewsOnSheet(newSheet);

                        var neededView = assViews.GetEqualView(column3);

                        if (!(neededView is null))
                        {
                            CreateUpdateViewSmartAssemblies(out notNeededU, out notNeededX, templateSheet, newSheet, allneededViewsOnNewSheet, deltaBetweenTopLefts, column3, neededView, templateU, false, !(currentColumn.TemplateView is null), templateX, minStdTMP, false, templateScale);
                        }
                    }
                }
            }

            #endregion

            #region ROW

            // Every call from here on passes rowMode true.
            rowMode = true;

            foreach (var currentRow in data.RowsOfViews)
            {
                if (currentRow != null && currentRow.ViewsToApplyTo != null && currentRow.ViewsToApplyTo.Count > 0)
                {
                    double templateU = 0.0;
                    UV templateX = null;
                    XYZ minStdTMP = null;

                    if (!(currentRow.TemplateView is null))
                    {
                        var neededViewAll = assViews.GetEqualView(currentRow.TemplateView);

                        if (!(neededViewAll is null))
                        {
                            CreateUpdateViewSmartAssemblies(out templateU, out templateX, templateSheet, newSheet, allneededViewsOnNewSheet, deltaBetweenTopLefts, currentRow.TemplateView, neededViewAll, 0.0, true, true, null, null, rowMode);

                            minStdTMP = GetStdMIN(newSheet, neededViewAll, neededViewAll.Scale);
                        }
                    }

                    double notNeededU = 0.0;
                    UV notNeededX = null;
                    int templateScale = -1;

                    if (!(currentRow.TemplateView is null))
                    {
                        templateScale = currentRow.TemplateView.Scale;
                    }

                    foreach (var row3 in currentRow.ViewsToApplyTo)
                    {
                        allneededViewsOnNewSheet = SheetUtilities.GetViewsOnSheet(newSheet);

                        var neededView = assViews.GetEqualView(row3);

                        if (!(neededView is null))
                        {
                            CreateUpdateViewSmartAssemblies(out notNeededU, out notNeededX, templateSheet, newSheet, allneededViewsOnNewSheet, deltaBetweenTopLefts, row3, neededView, templateU, false, !(currentRow.TemplateView is null), templateX, minStdTMP, rowMode, templateScale);
                        }
                    }
                }
            }

            #endregion

        }

        /// <summary>
        /// Measures where a view lands on the sheet in a comparable way: within a SubTransaction it
        /// swaps in the large crop box from GetTMpCropBox, turns cropping on, regenerates, and
        /// takes the midpoint of the viewport's box outline. Returns null if any step throws.
        /// </summary>
        private static XYZ GetStdMIN(ViewSheet newSheet, View neededViewOnSheet, int templateScale)
        {
            XYZ size = null;

            var subtrans = new SubTransaction(newSheet.Document);
            subtrans.Start();
            try
            {
                BoundingBoxXYZ savedCropBox = null;

                bool savedActive = neededViewOnSheet.CropBoxActive;
                bool wasVisible = neededViewOnSheet.CropBoxVisible;

                var originalFarClipOffset = neededViewOnSheet.GetParameterValueAsDoubleNotNullable(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR);

                savedCropBox = neededViewOnSheet.CropBox;

                neededViewOnSheet.CropBox = GetTMpCropBox(savedCropBox);

                DocumentRefreshUtils.RegenerateDocument(neededViewOnSheet.Document);

                neededViewOnSheet.CropBoxActive = true;

                DocumentRefreshUtils.RegenerateDocument(neededViewOnSheet.Document);


                var neededViewPortOnSheet = SheetUtilities.GetViewport(neededViewOnSheet, newSheet);

                // GetBoxOutline is in sheet coordinates, so the midpoint tracks where the centre
                // of the crop box lands; two views given the same crop box can be compared by
                // subtracting these points.
                Outline outline = (neededViewPortOnSheet.GetBoxOutline());

                size = outline.MinimumPoint;

                size = PointUtils.GetMiddlePoint(outline.MinimumPoint, outline.MaximumPoint);
            }
            catch
            {
            }
            finally
            {
                // RollBack in finally runs on success too, so the crop changes never persist and
                // the returned point is the only lasting result; an open Transaction is needed.
                subtrans.RollBack();
            }

            return size;
        }

        /// <summary>
        /// Offset that moves allignView so its outline's maximum corner sits 0.01 inside the
        /// maximum corner of allignTo's bounding box. For example, a box maximum of (1.00, 0.80)
        /// and an outline maximum of (0.70, 0.50) give (0.29, 0.29).
        /// </summary>
        public static UV GetDeltaGod(Viewport allignTo, View allignView)
        {
            var minCropattemplatefor_5_5Drawing = allignTo.get_BoundingBox(null);
            double offset = 0.01;
            var neededViewMaxpoint = new XYZ(allignView.Outline.Max.U, allignView.Outline.Max.V, 0);

            return new UV(minCropattemplatefor_5_5Drawing.Max.X - offset - neededViewMaxpoint.X, minCropattemplatefor_5_5Drawing.Max.Y - offset - neededViewMaxpoint.Y);
        }

        /// <summary>
        /// Type is copied before scale and detail level, because changing type can reset viewport
        /// parameters. The viewport is then nudged so the sheet picks up the changes.
        /// </summary>
        private static void ChangeViewPortTypeAndCopyViewPortParameters(Element newViewPort, Element viewPort)
        {
            try
            {
                CopyViewPortType(newViewPort, viewPort);

                CopyViewScaleAndOtherParameters(newViewPort, viewPort);

                TransformationUtils.MoveElementToRefresh(newViewPort);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Copies view port type from template view port
        /// </summary>
        /// <param name="viewPort"></param>
        /// <param name="viewPortFromTemplate"></param>
        private static void CopyViewPortType(Element viewPort, Element viewPortFromTemplate)
        {
            // Within one document the template's type id is used directly; across documents the
            // first viewport type with the same name is used, and with no such name the type stays
            // as it is.
            try
            {
                if (!(viewPort is null) && !(viewPortFromTemplate is null))
                {
                    if (DocumentUtils.IsDocumentsEqual(viewPort.Document, viewPortFromTemplate.Document))
                    {
                        ElementInfoUtils.ChangeTypeId<Element>(ref viewPort, viewPortFromTemplate.GetTypeId());
                    }
                    else
                    {
                        var templateViewPortType = CollectorUtils.GetElement(viewPortFromTemplate.Document, viewPortFromTemplate.GetTypeId());

                        if (!(templateViewPortType is null))
                        {
                            var viewPortTypes = viewPort.Document.GetViewPortTypes();

                            var curDocViewPort = viewPortTypes.Find(x => x.Name == templateViewPortType.Name);

                            if (!(curDocViewPort is null))
                            {
                                ElementInfoUtils.ChangeTypeId<Element>(ref viewPort, curDocViewPort.Id);
                            }
                        }
                    }
                }
            } catch
            {
                
            }
        }

        /// <summary>
        /// Places one view's viewport on newSheet to match its counterpart on templateSheet. A view
        /// not yet on the sheet is created at the origin and moved; an existing one is retyped and
        /// moved. template marks the group's lead view and fills templateU and templateXRez;
        /// applyTemplate says the group has a lead, whose results arrive as the other alignment
        /// inputs. Returns the viewport, or null on any exception.
        /// </summary>
        private static Element CreateUpdateViewSmartAssemblies(out double templateU, out UV templateXRez, ViewSheet templateSheet, ViewSheet newSheet, List<View> sheetViews, UV deltaBetweenTopLefts, View viewOnTemplateSheet, View neededViewOnSheet, double templateAllignU = 0, bool template = false, bool applyTemplate = true, UV templateX = null, XYZ minStdTemplate = null, bool rowMode = false, int teplateScale = -1)
        {
            templateU = 0.0;
            templateXRez = null;
            try
            {
                // Matching against the sheet's current views decides between creating and
                // updating.
                var prevNeededView = sheetViews.GetEqualView(viewOnTemplateSheet);
                if (prevNeededView is null)
                {
                    var templateViewPort = SheetUtilities.GetViewport(viewOnTemplateSheet, templateSheet);

                    // Created at the sheet origin; the moves below bring it into place.
                    var currentViewPort = SheetViews.CreateViewInSheet(newSheet, neededViewOnSheet, new UV());

                    TransformationUtils.MoveElementToRefresh(currentViewPort);

                    ChangeViewPortTypeAndCopyViewPortParameters(currentViewPort, templateViewPort);

                    var templateBoundingBoxWithoutLabel = SheetUtilities.GetBoundingBoxWithoutLabel(templateViewPort, templateSheet);
                    var templateNewViewpotCenter = SheetViewAlignmentUtils.GetBoundingBoxCenter(templateBoundingBoxWithoutLabel);

                    var neededBoundingBoxWithoutLabel = SheetUtilities.GetBoundingBoxWithoutLabel(currentViewPort, newSheet);

                    var neededViewportCenter = SheetUtilities.GetCenterPoint(neededBoundingBoxWithoutLabel);

                    var topLeft = SheetViewAlignmentUtils.GetBoundingBoxTopLeft(neededBoundingBoxWithoutLabel);

                    var topLeftToCenterDelta = SheetViewAlignmentUtils.GetDelta(neededViewportCenter, topLeft);

                    var topLeftDelta = SheetViewAlignmentUtils.GetDelta(SheetViewAlignmentUtils.GetBoundingBoxTopLeft(templateBoundingBoxWithoutLabel), topLeft);

                    var newTopLeft = topLeft + topLeftDelta;

                    // xRew is the target centre, combining the template's top-left alignment, the
                    // current top-left-to-centre offset and deltaBetweenTopLefts; every move below
                    // is a difference from the current centre, so moving by xRew minus the centre
                    // puts the centre on xRew.
                    var xRew = newTopLeft + topLeftToCenterDelta + deltaBetweenTopLefts;

                    if (template)
                    {
                        // The lead view keeps only the U part of its shift for the members, plus
                        // the full target centre.
                        templateAllignU = (xRew - neededViewportCenter).U;

                        templateU = templateAllignU;
                        templateXRez = xRew;
                    }

                    if (applyTemplate)
                    {
                        // Lead view, or every view when OLD_WAY is set: with templateX, U aligns
                        // the centre to templateX and V to xRew; without it, U uses
                        // templateAllignU and V aligns the centre to the template viewport's
                        // centre.
                        if (OLD_WAY || template)
                        {
                            XYZ delta = XYZ.Zero;
                            if (!(templateX is null))
                            {
                                var deltaU = (templateX - neededViewportCenter).U;

                                delta = new XYZ(deltaU, (xRew - neededViewportCenter).V, 0);
                            }
                            else
                            {
                                delta = new XYZ(templateAllignU, (templateNewViewpotCenter - neededViewportCenter).V, 0);
                            }

                            ElementTransformUtils.MoveElement(newSheet.Document, currentViewPort.Id, delta);
                        }
                        else
                        {
                            // Other members align by GetStdMIN: the difference from the lead's
                            // reference gives X in column mode, with Y taken from the template
                            // viewport's centre, and only Y in row mode. For example, references
                            // (0.40, 0.30) and (0.25, 0.10) move a column member 0.15 in X and a
                            // row member 0.20 in Y. With no reference point the viewport stays at
                            // the origin.
                            if (!(minStdTemplate is null))
                            {
                                var minStdCurr = GetStdMIN(newSheet, neededViewOnSheet, teplateScale);

                                var viewportOffset = minStdTemplate - minStdCurr;

                                if (!rowMode)
                                {
                                    viewportOffset = new XYZ(viewportOffset.X, (templateNewViewpotCenter - neededViewportCenter).V, 0);
                                }
                                else
                                {
                                    viewportOffset = new XYZ(0, viewportOffset.Y, 0);
                                }

                                ElementTransformUtils.MoveElement(newSheet.Document, currentViewPort.Id, viewportOffset);
                            }
                        }
                    }
                    else
                    {
                        // A group without a lead view moves the viewport straight onto the
                        // template viewport's centre.
                        ElementTransformUtils.MoveElement(newSheet.Document, currentViewPort.Id, new XYZ((templateNewViewpotCenter - neededViewportCenter).U, (templateNewViewpotCenter - neededViewportCenter).V, 0));
                    }

                    return currentViewPort;
                }

                {
                    // Existing viewport: type and parameters are copied first, and its box is read
                    // afterwards so the alignment uses the updated size.
                    var templateViewPort = SheetUtilities.GetViewport(viewOnTemplateSheet, templateSheet);

                    var templateViewPortBBOX = SheetUtilities.GetBoundingBoxWithoutLabel(templateViewPort, templateSheet);

                    var neededViewPort = SheetUtilities.GetViewport(prevNeededView, newSheet);

                    ChangeViewPortTypeAndCopyViewPortParameters(neededViewPort, templateViewPort);

                    var neededBoundingBoxWithoutLabel = SheetUtilities.GetBoundingBoxWithoutLabel(neededViewPort, newSheet);
                    var neededViewportCenter = SheetUtilities.GetCenterPoint(neededBoundingBoxWithoutLabel);
                    // Subtracting the centre makes the centre the origin, so the top-left and the
                    // template comparison work on offsets relative to the centre.
                    var neededViewportDelta = new UV(0 - neededViewportCenter.U, 0 - neededViewportCenter.V);

                    var neededViewportNewEntryPoint = SheetUtilities.GetCenterPoint(neededBoundingBoxWithoutLabel);
                    neededViewportNewEntryPoint = neededViewportNewEntryPoint + neededViewportDelta;

                    var neededTopLeft = SheetViewAlignmentUtils.GetBoundingBoxTopLeft(neededBoundingBoxWithoutLabel);
                    neededTopLeft = neededTopLeft + neededViewportDelta;

                    var toCenterDelta = SheetViewAlignmentUtils.GetDelta(neededViewportNewEntryPoint, neededTopLeft);

                    var templateTopLeft = SheetViewAlignmentUtils.GetBoundingBoxTopLeft(templateViewPortBBOX);
                    var topLeftReDelta = SheetViewAlignmentUtils.GetDelta(templateTopLeft, neededTopLeft);

                    var newTopLeft = neededTopLeft + topLeftReDelta;

                    var xRew = newTopLeft + toCenterDelta + deltaBetweenTopLefts;

                    if (template)
                    {
                        templateAllignU = (xRew - neededViewportCenter).U;

                        templateU = templateAllignU;
                        templateXRez = xRew;
                    }

                    if (applyTemplate)
                    {
                        // Row-mode calls never take this branch, even for the lead view.
                        if ((OLD_WAY || template) && !rowMode)
                        {
                            XYZ delta = XYZ.Zero;

                            if (!(templateX is null))
                            {
                                var deltaU = (templateX - neededViewportCenter).U;

                                delta = new XYZ(deltaU, (xRew - neededViewportCenter).V, 0);
                            }
                            else
                            {
                                delta = new XYZ(templateAllignU, (xRew - neededViewportCenter).V, 0);
                            }

                            ElementTransformUtils.MoveElement(newSheet.Document, neededViewPort.Id, delta);
                        }
                        else
                        {
                            if (!rowMode)
                            {
                                // Column members first receive the lead's U shift and the vertical
                                // shift to xRew, then the GetStdMIN X correction below.
                                var offsetToBeX = new XYZ(templateAllignU, (xRew - neededViewportCenter).V, 0);
                                ElementTransformUtils.MoveElement(newSheet.Document, neededViewPort.Id, offsetToBeX);
                            }

                            // The correction is measured after the first move, since GetStdMIN
                            // reads the viewport's current position on the sheet.
                            if (!(minStdTemplate is null))
                            {
                                var minStdCurr = GetStdMIN(newSheet, neededViewOnSheet, teplateScale);

                                var viewportOffset = minStdTemplate - minStdCurr;

                                if (!rowMode)
                                {
                                    viewportOffset = new XYZ(viewportOffset.X, 0, 0);
                                }
                                else
                                {
                                    viewportOffset = new XYZ(0, viewportOffset.Y, 0);
                                }

                                ElementTransformUtils.MoveElement(newSheet.Document, neededViewPort.Id, viewportOffset);
                            }
                        }
                    }
                    else
                    {
                        // Without a lead view, column mode moves the centre to xRew and row mode
                        // leaves the viewport where it is.
                        if (!rowMode)
                        {
                            var delta = new XYZ((xRew - neededViewportCenter).U, (xRew - neededViewportCenter).V, 0);
                            ElementTransformUtils.MoveElement(newSheet.Document, neededViewPort.Id, delta);
                        }
                    }

                    return neededViewPort;
                }
            }
            catch
            {

            }

            // Reached only after an exception; templateU and templateXRez then keep 0.0 and null,
            // which the rest of the group receives.
            return null;
        }

        /// <summary>
        /// Gets delta between title block left top corners
        /// </summary>
        /// <param name="newSheet"></param>
        /// <param name="templateSheet"></param>
        /// <returns></returns>
        private static UV GetDeltaBetweenTopLefts(ViewSheet newSheet, ViewSheet templateSheet)
        {
            // Difference between the top-left corners of the two sheets' title block boxes, taken
            // with SheetViewAlignmentUtils.GetDelta; zero when a sheet or a title block is
            // missing, or on any exception.
            try
            {
                if ((newSheet != null) && (templateSheet != null))
                {
                    FamilyInstance fiCur = SheetUtilities.GetTitleBlockInstance(newSheet);

                    FamilyInstance fiTemp = SheetUtilities.GetTitleBlockInstance(templateSheet);

                    if ((fiCur != null) && (fiTemp != null))
                    {
                        var sheetTopLeftCurrent = GetSheetTopLeft(newSheet, fiCur);

                        var sheetTopLeftTemplate = GetSheetTopLeft(templateSheet, fiTemp);

                        var topLeftDelta = SheetViewAlignmentUtils.GetDelta(sheetTopLeftCurrent, sheetTopLeftTemplate);

                        return topLeftDelta;
                    }
                }
            } catch
            {
                
            }

            return new UV( 0.0, 0.0);
        }

        /// <summary>
        /// The title block's box is taken in the sheet's view and reduced to its top-left corner; a
        /// failure returns zero.
        /// </summary>
        private static UV GetSheetTopLeft(ViewSheet sheet, FamilyInstance titleBlock)
        {
            try
            {
                var curr = titleBlock.get_BoundingBox(sheet);

                return SheetViewAlignmentUtils.GetBoundingBoxTopLeft(curr);
            }
            catch
            {
            }

            return new UV(0.0, 0.0);
        }

        /// <summary>
        /// Copies scale, detail level and rotation from the template viewport, each in its own try
        /// so one failing copy doesn't stop the next. Unreadable values fall back to 20 for scale
        /// and 3 for detail level; rotation is copied only when both elements are Viewports.
        /// </summary>
        private static void CopyViewScaleAndOtherParameters(Element newViewPort, Element viewPort)
        {
            try
            {
                newViewPort.SetParameterValue(BuiltInParameter.VIEW_SCALE, viewPort.GetParameterValueAsInteger(BuiltInParameter.VIEW_SCALE, 20));
            }
            catch
            {
            }

            try
            {
                newViewPort.SetParameterValue(BuiltInParameter.VIEW_DETAIL_LEVEL, viewPort.GetParameterValueAsInteger(BuiltInParameter.VIEW_DETAIL_LEVEL, 3));
            }
            catch
            {
            }

            try
            {
                var oldV = viewPort as Viewport;
                var newV = newViewPort as Viewport;

                if (oldV != null && newV != null)
                {
                    newV.Rotation = oldV.Rotation;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Top-left in UV takes the minimum U and the maximum V; a box from (0.1, 0.2) to (0.5,
        /// 0.6) gives (0.1, 0.6).
        /// </summary>
        private static UV GetBoundingBoxTopLeft(BoundingBoxUV templateViewLocation)
        {
            UV topLeft = new UV(templateViewLocation.Min.U, templateViewLocation.Max.V);
            return topLeft;
        }

        /// <summary>
        /// Apply views settings and delete not needed
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="assViews"></param>
        /// <param name="assemblyConfig"></param>
        public static void ApplyViewSettingsAndDeleteNotNeeded(AssemblyInstance assembly, ref List<View> assViews, AssemblyViewConfig assemblyConfig, Action<AssemblyViewConfigItem, View, AssemblyViewConfig, AssemblyData, bool> setViewByConfigFunction = null)
        {
            // Like DeleteNotNeededViewsUpdateExistingByConfig, but uses the parameterless create
            // check and updates a kept view only when UpdateView is set; views without a
            // configuration item are left alone. The optional delegate also receives the shared
            // AssemblyData.
            try
            {
                if (assViews != null)
                {
                    if (assemblyConfig != null)
                    {
                        AssemblyData assemblyData = new AssemblyData(assembly);
                        // Backwards again so RemoveAt doesn't skip the entry after a deleted one.
                        for (int i = assViews.Count - 1; i >= 0; i--)
                        {
                            var item = assViews[i];
                            if (item != null)
                            {
                                var viedConfiguration = assemblyConfig.GetViewParameters(item);

                                if (viedConfiguration != null)
                                {
                                    // keep if needed, if keep update parameters
                                    if (viedConfiguration.IsCreateViewOrCreateFreeView())
                                    {
                                        if (viedConfiguration.UpdateView)
                                        {
                                            if (!(setViewByConfigFunction is null))
                                            {
                                                setViewByConfigFunction(viedConfiguration, item, assemblyConfig, assemblyData, true);
                                            }
                                            else
                                            {
                                                viedConfiguration.SetViewByConfig(item, assemblyConfig, assemblyData, true, true, "", false, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        DocumentUtils.DeleteElement(item);

                                        assViews.RemoveAt(i);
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

        /// <summary>
        /// Create missing views for reviews (wall elevation and sections)
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="assViews"></param>
        /// <param name="assemblyConfig"></param>
        public static void CreateMissingViews(AssemblyInstance assembly, ref List<View> assViews, AssemblyViewConfig assemblyConfig)
        {
            // Creates a view for every configuration item that asks for an assembly view and has
            // no equal view in assViews, with no layer or member checks, and appends each new view
            // to the list.
            try
            {
                if (assemblyConfig != null)
                {
                    AssemblyData assemblyData = new AssemblyData(assembly);
                    foreach (var item in assemblyConfig.AssemblyViewConfigItems)
                    {
                        try
                        {
                            if (item != null)
                            {
                                // create schedules missing
                                if (item.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView))
                                {
                                    var existingView = assViews.GetEqualView(item);

                                    if (existingView is null)
                                    {
                                        // A null result from the creator is not added to the list.
                                        var newView =  AssemblyViewCreator.CreateAssemblyView(assembly.Document, assembly.Id, item, assemblyConfig, assemblyData);

                                        if (!(newView is null))
                                        {
                                            assViews.Add(newView);
                                        }
                                    }
                                }
                            }
                        } catch
                        {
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
