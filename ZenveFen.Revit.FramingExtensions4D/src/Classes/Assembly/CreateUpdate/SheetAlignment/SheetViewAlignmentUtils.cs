/*
 * Helpers that place and tune viewports on a sheet against a template sheet: they read corners and
 * centers from bounding boxes as UV points, move a viewport by its box center, and copy the
 * viewport type, scale, label setting and rotation from a template viewport.
 * GetCenterWhenCropBoxesAndViewportBoundariesAreAligned measures inside a sub-transaction that is
 * always rolled back, so the model is left as it was. Nearly every method that edits the model
 * swallows its own exceptions, so a failed step leaves that property unchanged and raises nothing.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using Autodesk.Revit.DB;
using static ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils.SheetUtilities;
using static ZenveFen.ElementUtils.CollectorUtils;
using static ZenveFen.ElementUtils.DocumentUtils;
using static ZenveFen.ElementUtils.DocumentRefreshUtils;
using static ZenveFen.ElementUtils.TransformationUtils;
using static ZenveFen.ElementUtils.ElementInfoUtils;
using static ZenveFen.ElementUtils.ViewUtils;
using static ZenveFen.ElementUtils.ParameterUtils;
using static ZenveFen.Geometry.LineUtils;
using static ZenveFen.Geometry.DrawUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment
{
    public class SheetViewAlignmentUtils
    {
        public static void SetCenter(Viewport viewportOnNewSheet, UV topLeftsAlignedCenter)
        {
            // Sheet coordinates are planar, so Z is set to 0 and only U and V position the box
            // center.
            viewportOnNewSheet.SetBoxCenter(new XYZ(topLeftsAlignedCenter.U, topLeftsAlignedCenter.V, 0));
        }

        public static UV ToUV(XYZ p)
        {
            return new UV(p.X, p.Y);
        }

        public static UV GetBoundingBoxTopLeft(BoundingBoxXYZ bBox)
        {
            // Top-left is the smallest X paired with the largest Y; for Min (0,0) and Max (4,2)
            // this gives (0,2).
            var topLeft = new UV(bBox.Min.X, bBox.Max.Y);
            return topLeft;
        }

        public static UV GetBoundingBoxCenter(BoundingBoxXYZ uvBox)
        {
            // Midpoint on each axis: Min (0,0) and Max (4,2) give (2,1).
            var center = new UV((uvBox.Max.X - uvBox.Min.X) / 2 + uvBox.Min.X, (uvBox.Max.Y - uvBox.Min.Y) / 2 + uvBox.Min.Y);
            return center;
        }

        public static UV GetDelta(UV to, UV from)
        {
            // The result points from "from" to "to"; the argument order decides the sign.
            return to - from;
        }

        public static void Draw(ViewSheet newSheet, UV recalculatedTopLeft)
        {
            // Marks a point with two lines of length 3 starting at it, one along +U and one along
            // +V; from (1,1) they end at (4,1) and (1,4).
            DrawCurveInView(newSheet,
                LineUtils.NewLineBound(new XYZ(recalculatedTopLeft.U, recalculatedTopLeft.V, 0), new XYZ(recalculatedTopLeft.U + 3, recalculatedTopLeft.V, 0)));
            DrawCurveInView(newSheet,
                LineUtils.NewLineBound(new XYZ(recalculatedTopLeft.U, recalculatedTopLeft.V, 0), new XYZ(recalculatedTopLeft.U, recalculatedTopLeft.V + 3, 0)));
        }

        public static void ChangeViewPortTypeAndCopyViewPortParameters(
            Element newViewPort, Element viewPort)
        {
            try
            {
                // The type goes first and the scale, label and rotation follow, so the parameter
                // values are set on the viewport after it has its final type.
                CopyViewPortType(newViewPort, viewPort);
                CopyViewScaleAndOtherParameters(newViewPort, viewPort);
                // The viewport is nudged so the type and parameter changes appear; any failure in
                // this group is swallowed.
                TransformationUtils.MoveElementToRefresh(newViewPort);
            }
            catch { }
        }

        private static void CopyViewPortType(Element viewPort, Element viewPortFromTemplate)
        {
            try
            {
                if (viewPort != null && viewPortFromTemplate != null)
                {
                    // In the same document the template's type id can be used as is; across
                    // documents the id has no meaning, so a type is matched by name instead.
                    if (IsDocumentsEqual(viewPort.Document, viewPortFromTemplate.Document))
                    {
                        ChangeTypeId(ref viewPort, viewPortFromTemplate.GetTypeId());
                    }
                    else
                    {
                        Element templateViewPortType = GetElement(viewPortFromTemplate.Document, viewPortFromTemplate.GetTypeId());
                        if (templateViewPortType != null)
                        {
                            // The first viewport type in the target document with the same name is
                            // used; if none matches, the type is left unchanged.
                            Element viewPortType = CollectorUtils.GetViewPortTypes(viewPort.Document).Find(x => x.Name == templateViewPortType.Name);
                            if (viewPortType != null) { ChangeTypeId(ref viewPort, viewPortType.Id); }
                        }
                    }
                }
            }
            catch { }
        }

        private static void CopyViewScaleAndOtherParameters(Element newViewPort, Element viewPort)
        {
            // Each copy has its own try so that one failure doesn't skip the copies after it.
            try { ParameterUtils.SetParameterValue(newViewPort, BuiltInParameter.VIEW_SCALE, ParameterUtils.GetParameterValueAsInteger(viewPort, BuiltInParameter.VIEW_SCALE, 20)); }
            catch { }
            try { ParameterUtils.SetParameterValue(newViewPort, BuiltInParameter.VIEWPORT_ATTR_SHOW_LABEL, ParameterUtils.GetParameterValueAsInteger(viewPort, BuiltInParameter.VIEWPORT_ATTR_SHOW_LABEL, 3)); }
            catch { }
            try
            {
                //Copying rotation
                var viewportFromTemplate = viewPort as Viewport;
                var newViewport = newViewPort as Viewport;
                // Rotation is copied only when both elements really are viewports; otherwise
                // nothing happens.
                if (viewportFromTemplate != null && newViewport != null)
                {
                    newViewport.Rotation = viewportFromTemplate.Rotation;
                }
            }
            catch { }
        }

        public static XYZ GetCenterWhenCropBoxesAndViewportBoundariesAreAligned(ViewSheet sheet, View viewOnSheet)
        {
            XYZ position = null;
            // A sub-transaction needs an open transaction in the document, so callers must already
            // be inside one.
            var subTransaction = new SubTransaction(sheet.Document);
            subTransaction.Start();
            try
            {
                BoundingBoxXYZ savedBox = viewOnSheet.CropBox;
                // The crop box is replaced by a large temporary box and cropping is switched on,
                // with a regeneration after each change, so the viewport's box center is read from
                // the regenerated state.
                viewOnSheet.CropBox = GetTMpCropBox(savedBox);
                DocumentRefreshUtils.RegenerateDocument(viewOnSheet.Document);
                viewOnSheet.CropBoxActive = true;
                DocumentRefreshUtils.RegenerateDocument(viewOnSheet.Document);
                Viewport viewport = viewOnSheet.GetViewport(sheet);
                if (viewport != null)
                {
                    position = viewport.GetBoxCenter();
                }
            }
            catch { }
            finally
            {
                // Always rolled back, so the crop box change is undone; the method returns null if
                // no viewport is found or any step throws.
                subTransaction.RollBack();
            }
            return position;
        }

        /// <summary>
        /// Creates the no matter what box with huge dimensions. We only need it to align the views.
        /// </summary>
        private static BoundingBoxXYZ GetTMpCropBox(BoundingBoxXYZ savedBox)
        {
            // The saved box's transform is kept so the temporary box has the same orientation as
            // the view's crop.
            var tmpBox = new BoundingBoxXYZ { Transform = savedBox.Transform };
            tmpBox.set_MinEnabled(0, true);
            tmpBox.set_MinEnabled(1, true);
            tmpBox.set_MinEnabled(2, true);
            int dim = 2000;
            // Bounds run from -2000 to 2000 in X and Y and are 0 in Z, all enabled.
            tmpBox.Min = new XYZ(-dim, -dim, 0);
            tmpBox.set_MaxEnabled(0, true);
            tmpBox.set_MaxEnabled(1, true);
            tmpBox.set_MaxEnabled(2, true);
            tmpBox.Max = new XYZ(dim, dim, 0);
            return tmpBox;
        }
    }
}
