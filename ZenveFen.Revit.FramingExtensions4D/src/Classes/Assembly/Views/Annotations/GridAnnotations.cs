/*
 * Places a grid-marker family instance in each configured view for every grid that crosses a
 * framing host, and can later re-stretch those markers to the view extents. For each host, the
 * grid planes touching the host element are collected once and the marker symbol is loaded lazily
 * from a family file. Each view whose configuration allows grids then gets one marker per grid
 * whose plane runs along the view's up or right direction. Each marker is spanned between two
 * opposing view boundary planes and recorded in the view's persisted dimension data. It is also
 * kept in PlacedAnnotations, so that UpdateGridAnnotationLength, called later on the same placer,
 * can recompute its line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using Ac.ProgressBar;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GridUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.StartUp;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement;
using ZenveFen.Revit.FramingExtensions4D.NewFolder;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Repository;
using ZenveFen.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Grid = Autodesk.Revit.DB.Grid;
using View = Autodesk.Revit.DB.View;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations
{
    /// <summary>
    /// Records what is needed to rebuild one placed marker's line later: the grid plane it follows,
    /// the view it lives in and the boundary planes it was clipped to.
    /// </summary>
    public class GridAnnotationInstanceData
    {
        public GridUtils.GridPlane GridPlane { get; set; }
        public Line AnnotationLine { get; set; }
        public View View { get; set; }
        /// <summary>
        /// All markers placed in the same view during one host pass hold the same boundary
        /// instance, so when UpdateGridAnnotationLength applies a new boundary to it, every marker
        /// in that group sees the change.
        /// </summary>
        public ViewDimensionBoundary CropBoxBoundary { get; set; }
        public FamilyInstance Annotation;
             

        public GridAnnotationInstanceData(GridUtils.GridPlane gridPlane, Line annotationLine, View view, FamilyInstance annotation, ViewDimensionBoundary cropBoxBoundary)
        {
            Annotation = annotation;
            GridPlane = gridPlane;
            AnnotationLine = annotationLine;
            View = view;
            CropBoxBoundary = cropBoxBoundary;
        }

    }

    public class GridAnnotationPlacer
    {
        
        /// <summary>
        /// Grows across every PlaceGridAnnotations call on this instance and is not cleared
        /// anywhere in this class; UpdateGridAnnotationLength works only on what it holds.
        /// </summary>
        List<GridAnnotationInstanceData> PlacedAnnotations { get; set; } = new List<GridAnnotationInstanceData>();

        public GridAnnotationPlacer()
        {

        }

        /// <summary>
        /// A null host list places nothing; otherwise hosts are handled in list order, each with
        /// its own grid set, so a grid crossing two hosts can get one marker per host in the same
        /// view.
        /// </summary>
        public void PlaceGridAnnotations<T>(List<FramingHost> frameHosts, List<T> allViews, AssemblyViewConfig assemblyConfig) where T : View
        {
            if (frameHosts != null)
            {
                foreach (FramingHost host in frameHosts)
                {
                    PlaceGridAnnotations(host, allViews, assemblyConfig);
                }
            }
        }

        /// <summary>
        /// Any exception escaping the per-grid handling silently ends the whole host, including
        /// views not yet visited.
        /// </summary>
        public void PlaceGridAnnotations<T>(FramingHost frameHost, List<T> allViews, AssemblyViewConfig assemblyConfig) where T : View
        {
            try
            {
                if (Progress.IsShown)
                {
                    Progress.SetComment(FramingLocalizationUtils.GetString(@"messagePlacingGridAnnotations",@""));
                }

                // Computed once per host and reused for every view; the list is already
                // de-duplicated by grid Id.
                var gridPlanes = GetGridPlanesIntersectingElement(frameHost.DirectFrameHost);

                FamilySymbol annotation = null;
                foreach (T view in allViews)
                {

                    var viewConfig = assemblyConfig.GetViewParameters(view);

                    if (viewConfig != null && viewConfig.IsGridsInsertable())
                    {

                        // The symbol is loaded only when the first grid-enabled view is reached,
                        // so hosts with no such view never load the family; if loading fails, the
                        // method returns and no later view of this host is annotated.
                        if (annotation == null)
                        {
                            annotation = GetGridAnnotationSymbol(frameHost.Document);
                            if (annotation == null)
                            {
                                return;
                            }
                        }

                        // May be null; when present it is applied onto the view's own boundary
                        // planes below, so the marker ends come from the combined result.
                        var viewBoundaryCropped =
                            ViewDimensionBoundaryUtils.GetViewDimensionsBoundary(frameHost.Document, view, 0.5);

                        var viewBoundaryBoundedAtToCropBoxAndNotCropped = ViewDimensionBoundary.GetViewBoundaryPlanes(view);

                        var viewPlane = PlaneUtils.GetViewPlane(view);

                        if (viewBoundaryCropped != null)
                        {
                            viewBoundaryBoundedAtToCropBoxAndNotCropped.Apply(viewBoundaryCropped, view);
                        }

                        var viewGridInstances = new List<ViewGridInstance>();

                        if (viewPlane != null)
                        {
                            foreach (var gridPlane in gridPlanes)
                            {
                                // Each grid is wrapped separately, so a failure in intersection,
                                // line building or placement skips only that grid and the
                                // remaining grids in this view still get markers.
                                try
                                {

                                    // Being perpendicular to the grid plane's normal means the
                                    // direction lies in the grid plane, so the grid shows in this
                                    // view as a line running along that direction; if both hold,
                                    // the up branch wins below.
                                    bool isUpDirection = VectorUtils.IsVectorsPerpendicular(view.UpDirection,
                                        gridPlane.GridsPlane.Normal);
                                    bool isRightDirection =
                                        VectorUtils.IsVectorsPerpendicular(view.RightDirection,
                                            gridPlane.GridsPlane.Normal);

                                    // Grids whose plane runs along neither direction, for example
                                    // oblique to the view, get no marker.
                                    if (isUpDirection || isRightDirection)
                                    {
                                        Line lineIntersection =
                                            IntersectionUtils.PlanePlaneIntersection(viewPlane,
                                                gridPlane.GridsPlane);
                                        XYZ intersectionPoint1 = null;
                                        XYZ intersectionPoint2 = null;

                                        // A grid running vertically in the view is cut by the
                                        // bottom and top planes and a horizontal one by the left
                                        // and right planes, which gives the marker's two end
                                        // points.
                                        if (isUpDirection)
                                        {
                                            intersectionPoint1 = IntersectionUtils.CurvePlaneIntersection(
                                                lineIntersection, viewBoundaryBoundedAtToCropBoxAndNotCropped.BottomPlane);
                                            intersectionPoint2 = IntersectionUtils.CurvePlaneIntersection(
                                                lineIntersection, viewBoundaryBoundedAtToCropBoxAndNotCropped.TopPlane);
                                        }
                                        else if (isRightDirection)
                                        {
                                            intersectionPoint1 = IntersectionUtils.CurvePlaneIntersection(
                                                lineIntersection, viewBoundaryBoundedAtToCropBoxAndNotCropped.LeftPlane);
                                            intersectionPoint2 = IntersectionUtils.CurvePlaneIntersection(
                                                lineIntersection, viewBoundaryBoundedAtToCropBoxAndNotCropped.RightPlane);
                                        }

                                        Line gridLine = LineUtils.NewLineBound(intersectionPoint1,
                                            intersectionPoint2);

                                        var annotationInstance = ZenveFen.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils
                                            .NewFamilyInstance(frameHost.Document, gridLine, annotation, view);
                                        if (annotationInstance != null)
                                        {

                                            // Pairs the model grid with its marker so the link
                                            // survives in the view's stored data.
                                            var viewGridInstance = new ViewGridInstance()
                                            {
                                                GridInModel = new PersistableElement(gridPlane.Grid),
                                                GridAnnotationInView = new PersistableElement(annotationInstance)
                                            };

                                            // Stored with the boundary object used to clip it,
                                            // which is what UpdateGridAnnotationLength later
                                            // applies a fresh boundary to.
                                            PlacedAnnotations.Add(new GridAnnotationInstanceData(gridPlane, gridLine, view, annotationInstance, viewBoundaryBoundedAtToCropBoxAndNotCropped));

                                            viewGridInstances.Add(viewGridInstance);
                                            
                                            // The marker family is given the view scale and the
                                            // grid's name as its displayed value.
                                            annotationInstance.SetParameterValue("Scale", view.Scale);
                                            annotationInstance.SetParameterValue("Value", gridPlane.Grid.Name);
                                        }

                                    }


                                }
                                catch
                                {
                                }
                            }

                        }

                        // Only views that received at least one marker touch their stored
                        // dimension data; the new entries are appended to what was already there
                        // and then written back to the view.
                        if (viewGridInstances.Any())
                        {
                            var viewDimensions = ViewDimensions.GetViewDimensions(view);
                            viewDimensions.GridAnnotationInstances.AddRange(viewGridInstances);
                            
                            viewDimensions.Persist(view);
                        }
                        
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Recomputes each recorded marker's end points against its view's boundary as it is now
        /// and moves the marker's location curve to the new line; nothing is created or deleted.
        /// </summary>
        public void UpdateGridAnnotationLength(Document doc)
        {
            try
            {
                // Grouping by view Id lets the view boundary and view plane be computed once per
                // view rather than once per marker.
                var grouped = PlacedAnnotations.GroupBy(x => x.View.Id);

                foreach (var annotationGroup in grouped)
                {

                    var view = annotationGroup.FirstOrDefault().View;

                    var viewBoundary = ViewDimensionBoundaryUtils.GetViewDimensionsBoundary(doc, view, 0.5);

                    var viewPlane = PlaneUtils.GetViewPlane(view);

                    foreach (var annotation in annotationGroup)
                    {
                        try
                        {
                            // When no boundary is found or it has no plane, the markers in this
                            // view are left as they were.
                            if (viewBoundary?.IsAnyPlanePresent() == true)
                            {

                                // Updates the stored boundary in place from the fresh one, with a
                                // third argument that the placement-time call does not pass; the
                                // plane selection below repeats the placement logic.
                                annotation.CropBoxBoundary.Apply(viewBoundary, annotation.View, true);

                                bool isUpDirection = VectorUtils.IsVectorsPerpendicular(annotation.View.UpDirection,
                                    annotation.GridPlane.GridsPlane.Normal);
                                bool isRightDirection =
                                    VectorUtils.IsVectorsPerpendicular(annotation.View.RightDirection,
                                        annotation.GridPlane.GridsPlane.Normal);

                                if (isUpDirection || isRightDirection)
                                {
                                    Line lineIntersection =
                                        IntersectionUtils.PlanePlaneIntersection(viewPlane,
                                            annotation.GridPlane.GridsPlane);
                                    XYZ intersectionPoint1 = null;
                                    XYZ intersectionPoint2 = null;

                                    if (isUpDirection)
                                    {
                                        intersectionPoint1 = IntersectionUtils.CurvePlaneIntersection(
                                            lineIntersection, annotation.CropBoxBoundary.BottomPlane);
                                        intersectionPoint2 = IntersectionUtils.CurvePlaneIntersection(
                                            lineIntersection, annotation.CropBoxBoundary.TopPlane);
                                    }
                                    else if (isRightDirection)
                                    {
                                        intersectionPoint1 = IntersectionUtils.CurvePlaneIntersection(
                                            lineIntersection, annotation.CropBoxBoundary.LeftPlane);
                                        intersectionPoint2 = IntersectionUtils.CurvePlaneIntersection(
                                            lineIntersection, annotation.CropBoxBoundary.RightPlane);
                                    }

                                    Line gridLine = LineUtils.NewLineBound(intersectionPoint1,
                                        intersectionPoint2);

                                    // Only the marker's location changes; the Scale and Value
                                    // parameters set at placement are kept.
                                    annotation.Annotation.SetLocationCurveCurve(gridLine);

                                }
                            }

                        }
                        catch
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
        /// Collects grid planes near the element, narrows them to those actually intersecting it,
        /// then keeps one entry per grid Id so that a grid seen more than once yields a single
        /// marker per view.
        /// </summary>
        public static List<GridUtils.GridPlane> GetGridPlanesIntersectingElement(Element directFrameHost)
        {
            var gridPlanes = GridUtilities.CollectGridPlanesNearElement(directFrameHost);

            gridPlanes = GridUtilities.GetIntersectingGridPlanes(directFrameHost, gridPlanes);

            gridPlanes = gridPlanes.DistinctByExt(x => x.Grid.Id).ToList();

            return gridPlanes;
        }

        /// <summary>
        /// When loading throws, shows the error in a message box and returns null; the caller
        /// treats null as no symbol and stops annotating.
        /// </summary>
        private static FamilySymbol GetGridAnnotationSymbol(Document doc)
        {
            try
            { 
                string name = "Grid.rfa";
                var fileNamePath = Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), name);

                // The framing tool takes the family from the workshop library folder instead of
                // the metric or imperial component library.
                if (GLOBAL_PARAMETERS.IsFramingTool)
                {
                    fileNamePath = Path.Combine(FramingStartupUtils.GetWorkshopGridAndGravityPointMainLibraryFilesLocation(), name);
                }

                LoadFamilyResult result = LoadFamilyResult.Other;
                // Loads the family file into the document and returns its type named Grid; the
                // load outcome written into result is not inspected here.
                FamilySymbol symbol = FamilyLoaderUtilities.LoadFamilySymbol(doc, fileNamePath, @"Grid", true, ref result, ConfigAppDomain.GetComponentDisplayName());

                return symbol;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;
        }

    }
}
