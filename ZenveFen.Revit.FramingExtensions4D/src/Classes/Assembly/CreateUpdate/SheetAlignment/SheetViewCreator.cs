using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment
{
    /// <summary>
    /// Holds the template sheet, the target sheet and the layout data shared by the column and row
    /// passes.
    /// </summary>
    public class SheetViewCreator
    {
        private ViewSheet templateSheet;
        private ViewSheet newSheet;
        private SheetTemplateData data;

        public SheetViewCreator(ViewSheet templateSheet, ViewSheet newSheet, SheetTemplateData data)
        {
            this.templateSheet = templateSheet;
            this.newSheet = newSheet;
            this.data = data;
        }

        public void CreateUpdateSmartAssemblies(List<View> assViews)
        {
            // Snapshot of views already on the target sheet; it is read again before each view
            // because placing viewports changes the sheet.
            var sheetViews = newSheet.GetViewsOnSheet();

            foreach (var col in data.ColumnsOfViews)
            {
                // Null or empty groups are skipped.
                if (col?.ViewsToApplyTo != null && col.ViewsToApplyTo.Count > 0)
                {
                    // Stays null when the group has no template view or its counterpart is missing
                    // from assViews; group views placed with a template then keep their position.
                    XYZ columnTemplateAlignedCenterWhenHugeCropBox = null;
                    if (col.TemplateView != null)
                    {
                        var neededViewOnSheet = assViews.GetEqualView(col.TemplateView);
                        if (neededViewOnSheet != null)
                        {
                            CreateUpdateViewportAlignTopLeftWithTemplate(sheetViews, col.TemplateView, neededViewOnSheet);

                            if (col.ViewsToApplyTo?.Any() ?? false)
                            {
                                // Reference point taken from the template's counterpart after it
                                // has been aligned on the new sheet.
                                columnTemplateAlignedCenterWhenHugeCropBox = SheetViewAlignmentUtils.GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(newSheet, neededViewOnSheet);
                            }
                        }

                    }

                    foreach (var view in col.ViewsToApplyTo)
                    {
                        sheetViews = newSheet.GetViewsOnSheet();
                        var neededViewOnSheet = assViews.GetEqualView(view);
                        if (neededViewOnSheet != null)
                        {
                            CreateUpdateViewSmartAssemblies(sheetViews, view, neededViewOnSheet, col.TemplateView != null, columnTemplateAlignedCenterWhenHugeCropBox);
                        }
                    }
                }
            }

            // Read again so the row pass sees viewports created by the column pass; columns run
            // first so rows can keep X positions set by columns.
            sheetViews = newSheet.GetViewsOnSheet();

            foreach (var row in data.RowsOfViews)
            {
                if (row?.ViewsToApplyTo != null && row.ViewsToApplyTo.Count > 0)
                {
                    XYZ rowTemplateAlignedCenterWhenHugeCropBox = null;
                    if (row.TemplateView != null)
                    {
                        var neededViewOnSheet = assViews.GetEqualView(row.TemplateView);
                        if (neededViewOnSheet != null)
                        {
                            CreateUpdateViewportAlignTopLeftWithTemplate(sheetViews, row.TemplateView, neededViewOnSheet);

                            if (row.ViewsToApplyTo?.Any() ?? false)
                            {
                                rowTemplateAlignedCenterWhenHugeCropBox = SheetViewAlignmentUtils.GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(newSheet, neededViewOnSheet);
                            }
                        }

                    }

                    foreach (var view in row.ViewsToApplyTo)
                    {
                        sheetViews = newSheet.GetViewsOnSheet();
                        var neededViewOnSheet = assViews.GetEqualView(view);
                        if (neededViewOnSheet != null)
                        {
                            // The last argument says whether this row view also belongs to a
                            // column aligned to a view, so its X position should be kept.
                            CreateUpdateViewSmartAssemblies(sheetViews, view, neededViewOnSheet, row.TemplateView != null, rowTemplateAlignedCenterWhenHugeCropBox, true, data.IsRowViewInColumnWithAlignToView(view));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places the template view's counterpart with its top-left corner matching the template
        /// sheet: creates a viewport if no matching view is on the sheet yet, otherwise realigns
        /// the existing one; errors are swallowed.
        /// </summary>
        private void CreateUpdateViewportAlignTopLeftWithTemplate(List<View> sheetViews,
            View viewOnTemplateSheet, View neededViewOnSheet)
        {
            try
            {
                SheetViewTopLeftCornerAligner aligner = new SheetViewTopLeftCornerAligner(
                    newSheet, templateSheet, UV.Zero);

                var existTempView = sheetViews.GetEqualView(viewOnTemplateSheet);
                if (existTempView == null)
                {
                    aligner.CreateViewportAlignTopLeftWithTemplate(viewOnTemplateSheet, neededViewOnSheet);
                }
                else
                {
                    var viewportExist = existTempView.GetViewport(newSheet);
                    var viewportTemplate = viewOnTemplateSheet.GetViewport(templateSheet);

                    aligner.AlignTopLeftsOfViewPorts(viewportExist, viewportTemplate);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates or reuses the viewport, copies type and parameters from the template viewport
        /// and moves its center; returns null on any exception.
        /// </summary>
        private Viewport CreateUpdateViewSmartAssemblies(List<View> sheetViews, View viewOnTemplateSheet, View neededViewOnSheet, bool applyTemplate, XYZ templateAlignedCenterWhenHugeCropBox, bool rowMode = false, bool viewIsAlreadyAlignedInOtherRowMode = false)
        {
            try
            {
                var existView = sheetViews.GetEqualView(viewOnTemplateSheet);
                Viewport vpExist = null;

                if (existView == null)//create
                {
                    // A new viewport is placed at the sheet origin and moved below.
                    vpExist = newSheet.CreateViewInSheet(neededViewOnSheet, new UV(0, 0));
                }
                else
                {
                    vpExist = neededViewOnSheet.GetViewport(newSheet);
                }

                var viewportTemplate = viewOnTemplateSheet.GetViewport(templateSheet);

                SheetViewAlignmentUtils.ChangeViewPortTypeAndCopyViewPortParameters(
                    vpExist, viewportTemplate);

                // Regenerates so the box center read next reflects the copied viewport type and
                // parameters.
                DocumentRefreshUtils.RegenerateDocument(newSheet.Document);

                var templateCenterUV = SheetViewAlignmentUtils.ToUV(viewportTemplate.GetBoxCenter());
                var currentCenterPoint = vpExist.GetBoxCenter();

                if (applyTemplate)
                {
                    if (templateAlignedCenterWhenHugeCropBox != null)
                    {
                        // Offset between this view's aligned point and its box center; subtracting
                        // it from the template's aligned point gives the box center that puts the
                        // two aligned points together. Example: template point (10,5), view point
                        // (3,4), box center (2,2) gives offset (1,2) and center (9,3).
                        var alignCurrentCenter = SheetViewAlignmentUtils.GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(newSheet, neededViewOnSheet);

                        alignCurrentCenter -= currentCenterPoint;

                        var newAlignedCenter = templateAlignedCenterWhenHugeCropBox - alignCurrentCenter;
                        if (!rowMode)
                        {
                            // Column mode takes X from the alignment and Y from the template
                            // viewport center, so with the example above and template V of 7 the
                            // center becomes (9,7).
                            newAlignedCenter = new XYZ(newAlignedCenter.X, templateCenterUV.V, 0);
                        }
                        else
                        {
                            if (viewIsAlreadyAlignedInOtherRowMode)
                            {
                                // Already positioned by the column pass, so its current X is kept
                                // and only Y is aligned.
                                newAlignedCenter = new XYZ(currentCenterPoint.X, newAlignedCenter.Y, 0);
                            }
                            else
                            {
                                newAlignedCenter = new XYZ(templateCenterUV.U, newAlignedCenter.Y, 0);
                            }
                        }

                        vpExist.SetBoxCenter(newAlignedCenter);
                    }
                }
                else
                {
                    // Without a template view the viewport is centered on the template viewport's
                    // center, keeping its own Z.
                    vpExist.SetBoxCenter(new XYZ(templateCenterUV.U, templateCenterUV.V, currentCenterPoint.Z));
                }

                return vpExist;
            }
            catch
            {
            }

            return null;
        }


    }
}
