/*
 * Turns one view config item into a single view for one assembly in a Revit document: a detail
 * section, an elevation, a plan detail, a schedule, a 3D orthographic view or a sheet.
 * AssemblyViewUtils builds most kinds, and FrameAssemblyUtilities builds single-category
 * schedules. Each new view is then passed to config.SetViewByConfig with the assembly config and
 * data, always with false as the last argument. Sheets take a longer path: title block lookup,
 * sheet numbering from the assembly instance, and a logged report entry when a named title block
 * cannot be resolved. Errors never reach the caller; the view built so far, or null, is returned.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Resources.ML;

using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using ZenveFen.Revit.FramingExtensions4D.Resources;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views
{
    /// <summary>
    /// Holds no state, so each call depends only on the document, element id and config objects
    /// passed in.
    /// </summary>
    public static class AssemblyViewCreator
    {
        /// <summary>
        /// Builds one assembly view of the type given by config and applies the view settings to
        /// it. Returns null when the type matches no branch, when a sheet is skipped, or when any
        /// step throws, because every exception is swallowed.
        /// </summary>
        public static View CreateAssemblyView(Document doc, ElementId assId, AssemblyViewConfigItem config, AssemblyViewConfig assemblyConfig, AssemblyData assemblyData)
        {
            // The detail, elevation, schedule and 3D branches set this before settings are
            // applied. If SetViewByConfig then throws, the catch keeps the created view and
            // returns it, with its settings possibly only partly applied.
            View resultViews = null;
            try
            {
                // Set by the three detail-section kinds so the switch below runs only for the
                // other view types.
                bool detailSection = false;

                //Create assembly section and plan views
                if (AssemblyViewTypeUtiltes.IsDetailSectionA(config.AssemblieViewType))
                {
                    // The checks run in the order A, B, then plan detail, so a view type that
                    // matches more than one predicate takes the first matching branch.
                    detailSection = true;
                    resultViews = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.DetailSectionA);
                    config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);
                }
                else if (AssemblyViewTypeUtiltes.IsDetailSectionB(config.AssemblieViewType))
                {
                    detailSection = true;
                    resultViews = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.DetailSectionB);
                    config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);
                }
                else if (AssemblyViewTypeUtiltes.IsPlanDetail(config.AssemblieViewType))
                {
                    detailSection = true;
                    resultViews = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.HorizontalDetail);
                    config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);
                }

                // The switch also handles the elevations, which use CreateDetailSection with their
                // own orientations.
                if (!detailSection)
                {
                    // Any enum value without a case here reaches default and leaves resultViews
                    // null.
                    switch (config.AssemblieViewType)
                    {
                        case RevitAssemblyViewType.ScheduleMaterialakeoff:
                            // The material takeoff and the part list are each built from the
                            // assembly id alone; the config only shapes them afterwards through
                            // SetViewByConfig.
                            resultViews = AssemblyViewUtils.CreateMaterialTakeoff(doc, assId);
                            config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);

                            break;
                        case RevitAssemblyViewType.SchedulePartList:

                            resultViews = AssemblyViewUtils.CreatePartList(doc, assId);
                            config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);

                            break;
                        case RevitAssemblyViewType.Sheet:
                            // Null when the config item is not a sheet config; the sheet is still
                            // created, with no title block id.
                            AssemblyViewSheetConfigItem configSheet = config as AssemblyViewSheetConfigItem;


                            // Stays null when configSheet is null or GetTitleBlockId resolves
                            // nothing. CreateSheet then receives null, and the report check below
                            // tests this same null.
                            ElementId titleBloackId = null;
                            // When this check fails, no sheet is made and the method returns null
                            // for this config.
                            if (config.IsCreateViewOrCreateFreeView(WorkshopViewType.AssemblyView))
                            {
                                if (configSheet != null)
                                    titleBloackId = configSheet.GetTitleBlockId(doc);

                                // The sheet exists in the document from this point, whatever
                                // happens in the later steps.
                                var sheet = AssemblyViewUtils.CreateSheet(doc, assId, titleBloackId);

                                // Settings are applied before the sheet number is set. resultViews
                                // is assigned only after both steps, so a throw in either makes
                                // the method return null even though the sheet was already
                                // created.
                                config.SetViewByConfig(sheet, assemblyConfig, assemblyData, false);

                                
                                // The element is cast with "as", so a non-assembly element arrives
                                // here as null.
                                AssemblyViewSheetConfigItem.SetSheetNumberStatic(sheet, (CollectorUtils.GetElement(doc, assId)) as AssemblyInstance, configSheet);


                                resultViews = sheet;
                                // Reports a missing title block only when a name was configured
                                // and no id resolved for it. With no name configured, the sheet is
                                // built silently without one.
                                if (null != configSheet && !string.IsNullOrWhiteSpace(configSheet.TitleBlockName) &&
                                    null == titleBloackId)
                                {
                                    // The report entry points at the new sheet and names the title
                                    // block by its full name, not by the short TitleBlockName that
                                    // triggered the check.
                                    AssemblyErrorLoger.Log(ReportItemType.TitleBlockNotFoundInCurentProject,
                                        resultViews, string.Format(SmartAssembliesML.
                                        GetString(SmartAssemblies.warnTitleBlockNotFoundInCurentProject),
                                        configSheet.TitleBlockFullName));
                                }
                            }
                            break;
                        case RevitAssemblyViewType.TreeDOrtho:
                            // Built from the assembly id alone, like the schedules above;
                            // orientation and other settings come only from SetViewByConfig.
                            resultViews = AssemblyViewUtils.Create3DOrthographic(doc, assId);
                            config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);
                            break;
                        case RevitAssemblyViewType.ElevationBack:
                            // Every elevation reuses CreateDetailSection and differs only in its
                            // orientation value, so a new elevation side needs both a case here
                            // and a matching orientation.
                            resultViews = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationBack);
                            config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);
                            break;
                        case RevitAssemblyViewType.ElevationBottom:
                            resultViews = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationBottom);
                            config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);
                            break;
                        case RevitAssemblyViewType.ElevationFront:
                            resultViews = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationFront);
                            config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);
                            break;
                        case RevitAssemblyViewType.ElevationLeft:
                            resultViews = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationLeft);
                            config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);
                            break;
                        case RevitAssemblyViewType.ElevationRight:
                            resultViews = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationRight);
                            config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);
                            break;
                        case RevitAssemblyViewType.ElevationTop:
                            resultViews = AssemblyViewUtils.CreateDetailSection(doc, assId, AssemblyDetailViewOrientation.ElevationTop);
                            config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);
                            break;
                        case RevitAssemblyViewType.SingleCategorySchedule:
                            // Unlike the other kinds, this builder also receives the config item,
                            // so the schedule's content can depend on it before the shared
                            // settings step runs.
                            resultViews = Assembly.Utils.FrameAssemblyUtilities.CreateSingleSchedule(doc, assId, config);
                            config.SetViewByConfig(resultViews, assemblyConfig, assemblyData, false);

                            break;
                        default:
                            // Leaves resultViews null; the caller cannot tell an unsupported type
                            // apart from a failure inside the try.
                            break;
                    }
                }
            }
            catch
            {

            }
            // Null means no view was made for this config: an unhandled type, a sheet skipped by
            // IsCreateViewOrCreateFreeView, or an exception before resultViews was assigned.
            return resultViews;
        }
    }
}
