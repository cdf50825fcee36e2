/*
 * Places a view on a new sheet to match how a template sheet lays it out: a viewport is created at
 * the origin, takes the template viewport's type and parameters, then is moved so its top-left
 * corner sits at the template viewport's top-left plus a fixed sheet-to-sheet offset.
 * CreateViewPort has to run before AlignTopLeftsOfViewPorts, because alignment measures the box of
 * the viewport that already exists; CreateViewportAlignTopLeftWithTemplate runs both in that
 * order.
 */
using System;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using Autodesk.Revit.DB;
using static ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils.SheetUtilities;
using static ZenveFen.ElementUtils.CollectorUtils;
using static System.Linq.Enumerable;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment
{
    public class SheetViewTopLeftCornerAligner
    {
        private readonly UV _deltaBetweenTopOfSheetTitleblocks;
        private readonly ViewSheet _templateSheet;
        private readonly ViewSheet _newSheet;

        public SheetViewTopLeftCornerAligner(ViewSheet newSheet, ViewSheet templateSheet,  UV deltaBetweenTopLefts)
        {
            _newSheet = newSheet;
            _templateSheet = templateSheet;
            // A null offset becomes zero, so top-lefts then line up exactly.
            _deltaBetweenTopOfSheetTitleblocks = deltaBetweenTopLefts ?? UV.Zero;
        }

        public void CreateViewportAlignTopLeftWithTemplate(View viewOnTemplateSheet, View neededViewOnSheet)
        {
            Viewport newViewport = CreateViewPort(neededViewOnSheet, viewOnTemplateSheet, out Viewport viewportOnTemplateSheet);
            AlignTopLeftsOfViewPorts(newViewport, viewportOnTemplateSheet);
        }

        public void AlignTopLeftsOfViewPorts(Viewport viewportOnNewSheet, Viewport viewportOnTemplateSheet)
        {
            // Convert top lefts to UVs because easier to do the calculations with it 
            UV topLeftsAlignedCenter = AlignTopLeftCornersGetCenter(viewportOnTemplateSheet, viewportOnNewSheet);

            SheetViewAlignmentUtils.SetCenter(viewportOnNewSheet, topLeftsAlignedCenter);
        }

        public Viewport CreateViewPort(View neededViewOnSheet, View viewOnTemplateSheet, out Viewport viewportOnTemplateSheet)
        {
            // Created at the origin; the final position is set later by moving the box center.
            var newViewPort = SheetViews.CreateViewInSheet(_newSheet, neededViewOnSheet, UV.Zero);
            // The new viewport is refreshed so its box is current before measuring.
            TransformationUtils.MoveElementToRefresh(newViewPort);
            viewportOnTemplateSheet = viewOnTemplateSheet.GetViewport(_templateSheet);
            SheetViewAlignmentUtils.ChangeViewPortTypeAndCopyViewPortParameters(newViewPort, viewportOnTemplateSheet);
            return newViewPort;
        }

        #region UvMethods
        /// <summary>
        /// Calculates the view port box center on new sheet that aligns the top left corner of views on template and new sheets.
        /// </summary>
        /// <returns>The recalculated center that places top lefts together</returns>
        private UV AlignTopLeftCornersGetCenter(Viewport viewportOnTemplateSheet, Viewport viewportOnNewSheet)
        {
            // Both boxes come from the same call, so template and new viewports are measured in
            // the same way.
            BoundingBoxXYZ templBox = GetBoundingBoxWithoutLabel(viewportOnTemplateSheet, null);
            BoundingBoxXYZ newBox = GetBoundingBoxWithoutLabel(viewportOnNewSheet, null);
            UV topLeftNew = SheetViewAlignmentUtils.GetBoundingBoxTopLeft(newBox);
            UV centerNew = SheetViewAlignmentUtils.GetBoundingBoxCenter(newBox);
            UV deltaCenterTop = SheetViewAlignmentUtils.GetDelta(centerNew, topLeftNew);
            UV topLeftTemplate = SheetViewAlignmentUtils.GetBoundingBoxTopLeft(templBox);
            UV deltaTopTLeft = SheetViewAlignmentUtils.GetDelta(topLeftTemplate, topLeftNew);
            // This always equals topLeftTemplate; the center is then put back at its fixed offset
            // from the top-left. For a new box Min (0,0) Max (4,2) and a template top-left (10,8):
            // center offset (2,-1), result (12,7) plus the titleblock offset.
            UV topLeftRecalculated = topLeftNew + deltaTopTLeft;
            UV alignedTopLeftsCenter = topLeftRecalculated + deltaCenterTop + _deltaBetweenTopOfSheetTitleblocks;
            return alignedTopLeftsCenter;
        }
        #endregion
    }
}
