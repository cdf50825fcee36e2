/*
 * Brings the detail section views attached to framing hosts back in line with the current assembly
 * view configuration. The static entry collects hosts from the document and hands them to an
 * updater instance. That instance first purges views whose host is gone. For each host it then
 * deletes schedules, dimensions and tags, removes or reconfigures existing views, realigns each
 * view's crop box, creates configured views that are missing, and reapplies visibility,
 * dimensions, tags and grid annotations. Cancellation is checked between stages, and exceptions
 * are swallowed and turned into a Failed or Succeeded result.
 */
using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Repository;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class DetailViewMakeshiftAssemblyUpdater : DetailViewMakeshiftAssemblyControllerBase
    {
        /// <summary>
        /// Supplies the AssemblyViewsConfig used for every host, and is also passed whole to
        /// section box updates and dimensioning.
        /// </summary>
        private DefaultWorkShopmanager _configuration;

        public DetailViewMakeshiftAssemblyUpdater(UIDocument uiDoc, DefaultWorkShopmanager configuration) : base(uiDoc)
        {
            _configuration = configuration;
        }





        /// <summary>
        /// Returns Succeeded when no hosts are found or when collecting them throws, because the
        /// catch is empty; otherwise it returns whatever UpdateVirtualAssemblies returns.
        /// </summary>
        public static Result PromptToUpdateMakeshiftAssembly(UIDocument uiDoc, DefaultWorkShopmanager configuration)
        {
            Result r = Result.Succeeded;

            try
            {
                List<WallAndFrames> frameHosts = DetailViewMakeshiftAssemblyUtils.GetFrameHosts(uiDoc);
                if (frameHosts.Any())
                {
                    DetailViewMakeshiftAssemblyUpdater updater = new DetailViewMakeshiftAssemblyUpdater(uiDoc, configuration);
                    return updater.UpdateVirtualAssemblies(frameHosts);
                }
            }
            catch
            {

            }
            return r;
        }

        public Result UpdateVirtualAssemblies(List<WallAndFrames> frameHosts)
        {
            // If a caller already opened the progress window, this method only writes comments
            // into it and leaves it open. Otherwise it owns the window: it shows it, sets the
            // title and status for each host, and hides it in finally.
            bool wasPrgressShow = Progress.IsShown;
            try
            {

                if (!wasPrgressShow)
                {
                    Progress.Show(FramingLocalizationUtils.GetString("messageUpatingViews"), true);
                    Progress.ShowCancelButton();
                }
                // Pre-incremented where it is formatted, so with three hosts the first one reports
                // 1 of 3 and the last reports 3 of 3.
                int i = 0;

                DetailViewMakeshiftAssemblyPurger deleter = new DetailViewMakeshiftAssemblyPurger(UiDoc.Document);


                // Runs once before the loop on the base class's grouped view collection, not once
                // per host.
                deleter.PurgeViewsWithNoHost(GroupedMakeshiftViews, true, true);
                AssemblyViewConfig conf = _configuration.AssemblyViewsConfig;

                foreach (WallAndFrames frameHost in frameHosts)
                {

                    // Cancellation is honoured only while the window is shown; returning inside
                    // try still runs finally, so a window this method opened is hidden.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                    if (!wasPrgressShow)
                    {
                        Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleSectionViews"), ++i, frameHosts.Count));
                        Progress.SetTitle(FramingLocalizationUtils.GetString("messageUpatingViews") + ". " +
                                          string.Format(FramingLocalizationUtils.GetString("globalMessagElementMark"), ElementInfoUtils.GetMark(frameHost.FrameHost.DirectFrameHost)));
                    }
                    else
                    {
                        Progress.SetComment(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleSectionViews"), ++i, frameHosts.Count));
                    }

                    FramingHost host = frameHost.FrameHost;
                    // Passed by ref to the delete/update and create steps, so views they remove or
                    // add are reflected in the geometry and annotation steps that follow.
                    List<View> allViewsOfHost = GetAllViewsOfHost(host.DirectFrameHost, false);

                    // Frames grouped by layer type; both the delete/update step and
                    // CreateMissingViews use this map to decide which configured views this host
                    // needs.
                    Dictionary<FrameLayerType, List<TotalFrame>> fltFrames = UpdateAssembly.GetLayerTypeToFramesBinding(frameHost, true);


                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }

                    UpdateAssembly.DeleteSchedules(allViewsOfHost);
                    UpdateAssembly.DeleteDimensionsAndTags(allViewsOfHost, UiDoc.Document);

                    // The lambda captures host so that reconfigured existing views are named from
                    // host.ParentHost, whereas newly created views are named from
                    // host.DirectFrameHost.
                    UpdateAssembly.DeleteNotNeededViewsUpdateExistingByConfig(ref allViewsOfHost, conf, fltFrames, UiDoc.Document, WorkshopViewType.FreeSectionView, null,
                        DetailViewMakeshiftAssemblyCreator.GetViewNamePrefix(host.DirectFrameHost),
                        (a,b, c, d) => { this.SetViewByConfig(a, b, c, d, host.ParentHost); });

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }

                    // Runs after unneeded views are deleted, so only kept views are realigned, and
                    // before creation, because new views are built directly with the configured
                    // box.
                    UpdateViewSectionBoxSizePossitionAndRotation(allViewsOfHost, _configuration, conf, host);

                    CreateMissingViews(ref allViewsOfHost, conf, host, fltFrames);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }

                    // The annotation steps are skipped when the host ends up with no views.
                    if (allViewsOfHost.Any())
                    {
                        UpdateAssembly.ApplyVisibilityForViews(new AssemblyAndFramesInAssembly(null, frameHost), conf, UiDoc.Document, allViewsOfHost);

                        DetailViewMakeshiftAssemblyCreator.DimensionAndTagViews(frameHost, host, _configuration, allViewsOfHost, fltFrames);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }

                        GridAnnotationPlacer annotationPlacer =
                            new GridAnnotationPlacer();
                        annotationPlacer.PlaceGridAnnotations(host, allViewsOfHost, conf);

                    }


                }
            }
            catch
            {
                // Any exception that escapes a stage returns Failed; changes already made for
                // earlier hosts are not undone here.
                return Result.Failed;
            }
            finally
            {
                if (Progress.IsShown && !wasPrgressShow)
                {
                    Progress.Hide(true);
                }
            }

            // 0 converts to Result.Succeeded, whose value is zero in the Revit API enum.
            return 0;
        }

        /// <summary>
        /// Each view is processed in its own try, so a failure on one view does not stop the
        /// others. Per view, the crop box is rotated about its current centre, then resized, then
        /// moved onto the configured centre.
        /// </summary>
        private static void UpdateViewSectionBoxSizePossitionAndRotation(List<View> allViewsOfHost, DefaultWorkShopmanager conf,
            AssemblyViewConfig assemblyConfig, FramingHost framingHost)
        {
            foreach (View v in allViewsOfHost)
            {
                try
                {
                    Element cropBoxElement = v.GetViewer();
                    AssemblyViewConfigItem viewParameters = conf.AssemblyViewsConfig.GetViewParameters(v);

                    // Computed with the flag set to true and used only for its Min and Max; the
                    // position step computes its own box with the flag set to false.
                    BoundingBoxXYZ neededSectionBox =
                        DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, viewParameters, framingHost, true);

                    UpdateRotation(framingHost, assemblyConfig, viewParameters, cropBoxElement, v);

                    UpdateSize(v, neededSectionBox);
                    UpdatePossition(assemblyConfig, viewParameters, framingHost, v, cropBoxElement);

                }
                catch
                {
                }
            }
        }

        private static void UpdatePossition(AssemblyViewConfig assemblyConfig, AssemblyViewConfigItem viewParameters, FramingHost framingHost, View v, Element cropBoxElement)
        {
            BoundingBoxXYZ configSection =
                DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, viewParameters, framingHost, false);

            // Maps both corners to model space and averages them; for example, corners (0,0,0) and
            // (4,2,0) give a centre of (2,1,0).
            XYZ configBoxCenter = (configSection.Transform.OfPoint(configSection.Min) + configSection.Transform.OfPoint(configSection.Max)) / 2;


            XYZ viewBoxCenter = (v.CropBox.Transform.OfPoint(v.CropBox.Min) + v.CropBox.Transform.OfPoint(v.CropBox.Max)) / 2;


            // The offset from the current crop centre to the configured centre. Moving the viewer
            // element by this offset shifts the view, and if the two centres already coincide the
            // move is zero.
            XYZ mover = configBoxCenter - viewBoxCenter;

            ElementTransformUtils.MoveElement(cropBoxElement.Document, cropBoxElement.Id, mover);
        }

        private static void UpdateSize(View v, BoundingBoxXYZ neededSectionBox)
        {
            // The clone keeps the crop box's transform, and only Min and Max are replaced. CropBox
            // is assigned only when either corner differs according to IsTwoPointsEqual, which
            // avoids needless writes.
            BoundingBoxXYZ oldBox = v.CropBox.Clone();
            if (!oldBox.Min.IsTwoPointsEqual(neededSectionBox.Min) ||
                !oldBox.Max.IsTwoPointsEqual(neededSectionBox.Max))
            {
                oldBox.Min = neededSectionBox.Min;
                oldBox.Max = neededSectionBox.Max;
                v.CropBox = oldBox;
            }
        }

        private static void UpdateRotation(FramingHost frameHost, AssemblyViewConfig assemblyConfig, AssemblyViewConfigItem viewParameters, Element cropBoxElement,
            View v)
        {
            FrameVectors fv = frameHost.Fv;


            // The starting orientation comes from the host's frame vectors. The flipped front-view
            // transform replaces it when the configuration reverses front and back views for this
            // host.
            Transform futureSectionBoxTransform = fv.ToTransform();
            if (assemblyConfig.GetReverseFrontBackViews(frameHost))
            {
                futureSectionBoxTransform = fv.ToFlipedFrontViewTransform();
            }

            if (GLOBAL_STATE.IsFloorRoof())
            {
                DetailViewSectionBoxCalculator.GetFloorRoofVectorsAsWall(futureSectionBoxTransform);
            }

            futureSectionBoxTransform = DetailViewSectionBoxCalculator.GetNeededViewDirections(futureSectionBoxTransform, viewParameters);

            // Rotates the viewer element from the crop box's current basis to the target basis
            // around the crop box midpoint. This keeps the centre in place, and UpdatePossition
            // then corrects the position.
            TransformUtils.RotateToXYZPlane(cropBoxElement,
                v.CropBox.Transform.BasisX, v.CropBox.Transform.BasisY,
                v.CropBox.Transform.BasisZ, futureSectionBoxTransform.BasisX,
                futureSectionBoxTransform.BasisY, futureSectionBoxTransform.BasisZ,
                PointUtils.GetMiddlePoint(v.CropBox.Transform.OfPoint(v.CropBox.Min), v.CropBox.Transform.OfPoint(v.CropBox.Max)));
        }

        /// <summary>
        /// Creates a detail view for each configuration item only if all of these hold: the item is
        /// not null, it is a section view type, it applies to free section views,
        /// FrameAssemblyUtilities says it is needed for these frames, and no equal view already
        /// exists in allViews. Each new view is added to allViews, so later items in the same call
        /// see it. Failures are swallowed item by item.
        /// </summary>
        public void CreateMissingViews(ref List<View> allViews, AssemblyViewConfig assemblyConfig,
            FramingHost framingHost, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames)
        {

            try
            {
                if (assemblyConfig != null && framingHost != null)
                {
                    foreach (AssemblyViewConfigItem c in assemblyConfig.AssemblyViewConfigItems)
                    {
                        try
                        {
                            string prefix = DetailViewMakeshiftAssemblyCreator.GetViewNamePrefix(framingHost.DirectFrameHost);
                            if (c != null &&
                                c.IsCreateViewOrCreateFreeView(WorkshopViewType.FreeSectionView) &&
                                FrameAssemblyUtilities.IsCreateView(c, fltFrames, WorkshopViewType.FreeSectionView) &&
                                UniqueComparer.GetEqualView(allViews, c) == null
                                    && c.AssemblieViewType.IsSectionView()
                            )

                            {
                                BoundingBoxXYZ sectionBoxTransform = DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, c, framingHost, false);
                                ElementId detailViewTypeId = DetailViewMakeshiftAssemblyUtils.GetDetailViewTypeId(framingHost.Document);
                                // Built with the configured box computed with the flag false, the
                                // same kind of box UpdatePossition aligns existing views to.
                                ViewSection detailView = ViewSection.CreateDetail(framingHost.Document, detailViewTypeId, sectionBoxTransform);
                                if (detailView != null)
                                {
                                    SetViewByConfig(c, detailView, assemblyConfig, false, framingHost.DirectFrameHost);
                                    allViews.Add(detailView);
                                    PersistLinkBetweenViewAndElement(framingHost.DirectFrameHost, detailView);
                                }
                            }
                        }
                        catch (System.Exception)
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
        /// Applies the item's settings first, then names the view from DetailViewNameSettings, the
        /// given element, the base class's ElementForPersistance and the item's ViewName. Both
        /// steps share one try, so if the first fails, naming is skipped silently.
        /// </summary>
        public void SetViewByConfig(AssemblyViewConfigItem c, View view, AssemblyViewConfig assemblyConfig, bool isUpdate, Element mainElementOfAssembly)
        {
            try
            {
                c.SetViewByConfig(view, assemblyConfig, null, isUpdate, false);
                c.SetViewName(view, DetailViewMakeshiftAssemblyUtils.GetDetailViewName(assemblyConfig.DetailViewNameSettings, mainElementOfAssembly, ElementForPersistance, c.ViewName));
            }
            catch
            {
            }
        }
    }
}
