/*
 * Reads a curtain wall's grid into a CurtainGridObject. Cells, U and V grid lines, mullions and
 * panels go into per-call lists, and the mullions are then split into frame and inside sets by
 * whether their curve lies on a grid line. Both sets are merged, the left and bottom frames are
 * found, mullions and panels are added to the grid object, and insertion points are recalculated.
 * The full entry point can first replace a wall that acts as a panel with the one curtain wall
 * holding its offset origin, and afterwards asks each panel for its generating element. Each call
 * rebuilds the shared instance fields.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel
{
    /// <summary>
    /// Working collections live in instance fields that every AnalizeCurtainWall call replaces. The
    /// returned grid object holds the results, and afterwards the fields reflect only the latest
    /// call.
    /// </summary>
    public class CurtainWallAnalyzer
    {
        public List<LevelsObject> ProjectLevels { get; set; }
        private DisplayUnitType _displayUnitType { get; set; }

        private UIApplication _uiApp;
        /// <summary>
        /// Every mullion that has a location curve from the latest analysis, before the frame and
        /// inside split; the ids passed to the panels are built from this list.
        /// </summary>
        public List<MullionObject> _mullionsCollection;
        /// <summary>
        /// Mullions matching no grid line, keyed by ElementId.IntegerValue so each is entered once;
        /// checking this key also keeps a contour mullion out of the inside set.
        /// </summary>
        private Dictionary<int, MullionObject> _contourMullionsCollection = new Dictionary<int, MullionObject>();
        private Dictionary<int, MullionObject> _insideMullionsCollection = new Dictionary<int, MullionObject>();
        /// <summary>
        /// Flat copies of the dictionary values; the merge and frame-finding steps receive these
        /// lists by ref.
        /// </summary>
        public List<MullionObject> _insideMullionsList;
        public List<MullionObject> _frameMullionsList;
        //======================================================
        private List<GridLinesObject> _gridLinesCollectionU;
        private List<GridLinesObject> _gridLinesCollectionV;
        private List<CellObject> _cellCollection;
        private List<PanelObject> _panelCollection;
        /// <summary>
        /// Created before panels are collected, because every PanelObject is constructed with it.
        /// </summary>
        private CurtainGridObject _curtainGridObject;

        private XYZ _originOfCurtainWall = new XYZ(0, 0, 0);

        public int startPointIndex;
        public int endPointIndex = 1;

        public CurtainWallAnalyzer(UIApplication uiapp)
        {
            _uiApp = uiapp;
        }

        /// <summary>
        /// Returns null when the wall is null, when no parent curtain wall is found, or when any
        /// exception is swallowed. Otherwise each panel of the result is asked for its generating
        /// element, with excludeIdsFroSearch passed along.
        /// </summary>
        public CurtainGridObject AnalizeCurtainWallFull(
            Wall selectedWall, 
            bool searchForParent = true, 
            List<ElementId> excludeIdsFroSearch = null)
        {
            try
            {
                if (selectedWall != null)
                {
                    Wall curtainWallParent = selectedWall;
                    // For a wall flagged by WallIsAsPanel, a temporary CurtainGridObject supplies
                    // originWithOffset and the analysis moves to the single curtain wall found at
                    // that point; zero or several matches leave curtainWallParent null, so the
                    // call returns null.
                    if (searchForParent && WallIsAsPanel(selectedWall))
                    {
                        CurtainGridObject curtainGridObject = new CurtainGridObject(selectedWall);
                        curtainWallParent = GetTopMostParentCurtainWallByPoint(_uiApp.ActiveUIDocument.Document, curtainGridObject.originWithOffset);
                    }
                    if (curtainWallParent != null)
                    {
                        var analysedCurtainGrid = AnalizeCurtainWall(curtainWallParent);
                        // Panel extraction runs only when panels exist; the analysed grid is
                        // returned either way and may itself be null.
                        if (analysedCurtainGrid != null && !CollectionUtils.IsNullOrEmptyIList(analysedCurtainGrid.Panels))
                        {
                            foreach(PanelObject panel in analysedCurtainGrid.Panels)
                            {
                                if(panel!=null)
                                {
                                    panel.ExtractPanelGeneratingElement(excludeIdsFroSearch);
                                }
                            }
                        }
                        return analysedCurtainGrid;
                    }
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// A null wall or a wall without a curtain grid gives null; otherwise the collections are
        /// rebuilt before the merge and placement steps after the try block run.
        /// </summary>
        public CurtainGridObject AnalizeCurtainWall(Wall selectedWall)
        {
            try
            {
                if (selectedWall == null || selectedWall.CurtainGrid == null)
                {
                    return null;
                }
                if (selectedWall != null)
                {
                    CurtainGrid curtainGrid = selectedWall.CurtainGrid;
                    if (curtainGrid != null)
                    {
                        // Fresh collections are made on every call, so results of a previous
                        // analysis are dropped here; _curtainGridObject has to exist before
                        // CollectGridPanels, which hands it to each PanelObject.
                        _curtainGridObject = new CurtainGridObject(selectedWall);
                        _mullionsCollection = new List<MullionObject>();
                        _gridLinesCollectionU = new List<GridLinesObject>();
                        _gridLinesCollectionV = new List<GridLinesObject>();
                        _cellCollection = new List<CellObject>();
                        _panelCollection = new List<PanelObject>();

                        _insideMullionsList = new List<MullionObject>();
                        _frameMullionsList = new List<MullionObject>();

                        // Cells are collected with draw off, so no model lines are created during
                        // analysis.
                        List<CurtainCell> cells = SubComponentsUtils.GetCurtainGridCell(curtainGrid);
                        if (cells != null && cells.Count > 0)
                        {
                            CollectGridCells(cells, ref _cellCollection);
                        }

                        // U and V lines are gathered before the mullions are classified, because
                        // CollectContourMullions tests each mullion against them; the grid object
                        // receives a list only when that list is non-empty.
                        List<Element> gridLinesU = SubComponentsUtils.GetCurtainGridUGridLines(selectedWall.Document, curtainGrid);
                        if (gridLinesU != null && gridLinesU.Count > 0)
                        {
                            CollectGridLines(gridLinesU, ref _gridLinesCollectionU);
                            _curtainGridObject.GridLinesCollectionU = _gridLinesCollectionU;
                        }

                        List<Element> gridLinesV = SubComponentsUtils.GetCurtainGridVGridLines(selectedWall.Document, curtainGrid);
                        if (gridLinesV != null && gridLinesV.Count > 0)
                        {
                            CollectGridLines(gridLinesV, ref _gridLinesCollectionV);
                            _curtainGridObject.GridLinesCollectionV = _gridLinesCollectionV;
                        }

                        List<Mullion> mullions = SubComponentsUtils.GetCurtainGridMullions(selectedWall.Document, curtainGrid);
                        if (mullions != null && mullions.Count > 0)
                        {
                            // Mullions keep the order returned by the utility, and only those with
                            // a location curve are added.
                            CollectGridMullions(mullions, ref _mullionsCollection, false);
                        }

                        List<FamilyInstance> Panels = SubComponentsUtils.GetCurtainGridPanels(selectedWall.Document, curtainGrid);
                        if (Panels != null && Panels.Count > 0)
                        {
                            CollectGridPanels(Panels, selectedWall.Orientation, ref _panelCollection);
                        }

                        // The dictionaries are recreated so that keys from an earlier wall cannot
                        // block new additions.
                        _contourMullionsCollection = new Dictionary<int, MullionObject>();
                        _insideMullionsCollection = new Dictionary<int, MullionObject>();
                        // Classification needs mullions and at least one non-empty grid line list;
                        // for example, a wall with two V lines and no U lines still takes this
                        // branch.
                        if (_mullionsCollection != null && _mullionsCollection.Count > 0
                            && ((_gridLinesCollectionU != null && _gridLinesCollectionU.Count > 0)
                              || (_gridLinesCollectionV != null && _gridLinesCollectionV.Count > 0)))
                        {
                            CollectContourMullions(
                            _mullionsCollection,
                            _gridLinesCollectionU,
                            _gridLinesCollectionV,
                            ref _contourMullionsCollection,
                            ref _insideMullionsCollection);

                            // Both sets are copied into the lists that the merge and placement
                            // steps below work on.
                            if (_contourMullionsCollection != null && _contourMullionsCollection.Count > 0)
                            {
                                foreach (KeyValuePair<int, MullionObject> mullionObject in _contourMullionsCollection)
                                {
                                    _frameMullionsList.Add(mullionObject.Value);
                                }
                            }
                            if (_insideMullionsCollection != null && _insideMullionsCollection.Count > 0)
                            {
                                foreach (KeyValuePair<int, MullionObject> mullionObject in _insideMullionsCollection)
                                {
                                    _insideMullionsList.Add(mullionObject.Value);
                                }
                            }
                        }
                        else
                        {
                            // The grid line lists were created non-null above, so this branch runs
                            // with mullions only when both lists are empty; every mullion is then
                            // marked isFrame and entered by ElementId.IntegerValue.
                            if (_mullionsCollection != null && _mullionsCollection.Count > 0)
                            {
                                if ((_gridLinesCollectionU != null && _gridLinesCollectionU.Count == 0)
                                    || (_gridLinesCollectionV != null && _gridLinesCollectionV.Count == 0))
                                {
                                    foreach (MullionObject mullionObject in _mullionsCollection)
                                    {
                                        mullionObject.isFrame = true;
                                        _frameMullionsList.Add(mullionObject);
                                        _contourMullionsCollection.Add(((mullionObject).ElementId.IntegerValue), mullionObject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }

            // These steps sit after the try block, so they also run when collection threw part
            // way. Frame mullions are merged first with true, then inside mullions with false;
            // each call sees both dictionaries and both grid line lists, with V passed before U.
            MullionObject.ConnectSameMullionsToOne(
                ref _frameMullionsList,
                true,
                _uiApp,
                _curtainGridObject,
                _contourMullionsCollection,
                _insideMullionsCollection,
                _gridLinesCollectionV,
                _gridLinesCollectionU
                );

            MullionObject.ConnectSameMullionsToOne(ref _insideMullionsList,
                false,
                _uiApp,
                _curtainGridObject,
                _contourMullionsCollection,
                _insideMullionsCollection,
                _gridLinesCollectionV,
                _gridLinesCollectionU
                );

            // Left and bottom frames are searched on the merged frame list before the frame
            // mullions are added, and each add call also receives the other list.
            if (_frameMullionsList != null)
            {
                MullionObject.FindLeftSideFrame(ref _frameMullionsList, _curtainGridObject);
                MullionObject.FindBottomFrame(ref _frameMullionsList, _curtainGridObject);
                _curtainGridObject.AddFrameMullionsAndDefineTypeFamily(_frameMullionsList, _insideMullionsList);
            }
            if (_insideMullionsList != null)
            {
                _curtainGridObject.AddMullionsAndDefineTypeFamily(_insideMullionsList, _frameMullionsList);
            }

            if (_panelCollection != null)
            {
                // Ids come from every collected mullion, not only from the merged lists, and
                // insertion origins are found only after both mullion lists are settled.
                List<ElementId> mullionIds = new List<ElementId>();
                foreach (var mullion in _mullionsCollection)
                {
                    mullionIds.Add(mullion.Mullion.Id);
                }

                foreach (var panel in _panelCollection)
                {
                    if (panel != null)
                    {
                        panel.FindInsertionOrigins(_frameMullionsList, _insideMullionsList, mullionIds);
                    }
                }
                _curtainGridObject.AddPanels(_panelCollection);
            }
            // Insertion points are recalculated once frames, mullions and panels are all in the
            // grid object; uiApp is set on it last.
            _curtainGridObject.RecalculateInertionPointsForAllCurtainGridElementsByOriginAndNorth();
            _curtainGridObject.uiApp = _uiApp;
            return _curtainGridObject;
        }

        /// <summary>
        /// Checks if Wall is as panel
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static bool WallIsAsPanel(Element e)
        {
            // The test is only whether the built-in parameter with this fixed negative id exists
            // and is visible; a wall without it, or with it hidden, counts as not a panel.
            Parameter WallKeynoteParam = ParameterUtils.GetParameter(e, (BuiltInParameter)(-1001124));
            if (WallKeynoteParam != null && ParameterUtils.IsVisible(WallKeynoteParam))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if Wall is as panel & the wall contains curtaingrid
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static bool WallIsAsPanelAndContainsCurtainGrid(Element e)
        {
            // Adds Wall and curtain grid checks before the same parameter test as WallIsAsPanel;
            // null or a non-wall element gives false.
            if (e != null && e is Wall && (e as Wall).CurtainGrid != null)
            {
                Parameter WallKeynoteParam = ParameterUtils.GetParameter(e, (BuiltInParameter)(-1001124));
                if (WallKeynoteParam != null && ParameterUtils.IsVisible(WallKeynoteParam))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a wall only when exactly one candidate remains after filtering; zero candidates,
        /// several candidates or an exception give null.
        /// </summary>
        public static Wall GetTopMostParentCurtainWallByPoint(Document doc, XYZ p)
        {
            try
            {
                FilteredElementCollector collector = FilteredElementCollectorUtils.GetFilteredElementCollectorByPointContains(doc, p);

                if (collector != null)
                {
                    // The filter is not inverted, so only elements of the walls category stay.
                    ElementFilter categoryFilter = new ElementMulticategoryFilter(new List<BuiltInCategory>() { BuiltInCategory.OST_Walls }, false);
                    collector.WherePasses(categoryFilter);
                    List<Element> lcollector = collector.ToList();
                    if (!CollectionUtils.IsNullOrEmptyIList(lcollector))
                    {
                        // Drops non-walls, walls without a curtain grid, and walls that
                        // WallIsAsPanel would flag, leaving candidate parent curtain walls.
                        lcollector.RemoveAll(x => !(x is Wall)
                        || ((x as Wall).CurtainGrid == null)
                        || (ParameterUtils.GetParameter(x, (BuiltInParameter)(-1001124)) != null
                        && ParameterUtils.IsVisible(ParameterUtils.GetParameter(x, (BuiltInParameter)(-1001124)))
                        ));
                        if (!CollectionUtils.IsNullOrEmptyIList(lcollector) && lcollector.Count == 1)
                        {
                            return lcollector[0] as Wall;
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
            return null;
        }

        /// <summary>
        /// Checks if element is a curtainwall
        /// </summary>
        /// <param name="frameHost"></param>
        /// <returns></returns>
        public static bool IsCurtainWall(FramingHost frameHost)
        {
            // Delegates to HostObjectUtilities with the host's ParentHost rather than with the
            // host itself.
            return HostObjectUtilities.IsCurtainWall(frameHost.ParentHost);
        }

        /// <summary>
        /// Collects mullions that are to be puted on inside left frame or on the contour of curtain wall
        /// </summary>
        /// <param name="mullionsCollection"></param>
        /// <param name="gridLinesCollectionU"></param>
        /// <param name="gridLinesCollectionV"></param>
        /// <param name="contourMullionsCollection"></param>
        /// <param name="insideMullionsCollection"></param>
        private void CollectContourMullions(List<MullionObject> mullionsCollection, List<GridLinesObject> gridLinesCollectionU, List<GridLinesObject> gridLinesCollectionV, ref Dictionary<int, MullionObject> contourMullionsCollection, ref Dictionary<int, MullionObject> insideMullionsCollection)
        {
            // An exception stops the whole loop and leaves the dictionaries holding only the
            // mullions handled so far.
            try
            {
                if (mullionsCollection != null && mullionsCollection.Count > 0)
                {
                    // Each mullion is tested against U lines first, and against V lines only when
                    // no U line matched, so the first matching line, with U before V, is the one
                    // recorded.
                    foreach (var mullionObject in mullionsCollection)
                    {
                        if (mullionObject != null
                            && mullionObject.ElementId != null
                            && mullionObject.Mullion != null)
                        {
                            bool isOnGridLine = false;
                            GridLinesObject isOnGridLineObject = null;

                            if (!isOnGridLine && gridLinesCollectionU != null && gridLinesCollectionU.Count > 0)
                            {
                                isOnGridLine = CheckForMullionLineOnGridLine(mullionObject.LocationCurveCurve, gridLinesCollectionU, ref isOnGridLineObject);
                            }
                            if (!isOnGridLine && gridLinesCollectionV != null && gridLinesCollectionV.Count > 0)
                            {
                                isOnGridLine = CheckForMullionLineOnGridLine(mullionObject.LocationCurveCurve, gridLinesCollectionV, ref isOnGridLineObject);

                            }
                            // A mullion on a grid line keeps a link to that line; a mullion
                            // matching no line keeps whatever link it already had.
                            if (isOnGridLineObject != null)
                            {
                                mullionObject.LocationCurveGridLinesObject = isOnGridLineObject;
                            }

                            // No match puts the mullion in the contour set with isFrame; for
                            // example, a mullion along a U grid line at mid height instead goes to
                            // the inside set with isMullion.
                            if (!isOnGridLine)
                            {
                                if (!contourMullionsCollection.ContainsKey(mullionObject.ElementId.IntegerValue))
                                {
                                    mullionObject.isFrame = true;
                                    contourMullionsCollection.Add(mullionObject.ElementId.IntegerValue, mullionObject);
                                }
                            }
                            else
                            {
                                // Membership in the contour set is checked before adding to the
                                // inside set, which keeps the two sets apart.
                                if (!contourMullionsCollection.ContainsKey(mullionObject.ElementId.IntegerValue))
                                {
                                    mullionObject.isMullion = true;
                                    insideMullionsCollection.Add(mullionObject.ElementId.IntegerValue, mullionObject);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Checks if mullion exists or intersects Grid Lines
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="gridLinesCollection"></param>
        /// <returns></returns>
        private bool CheckForMullionLineOnGridLine(Curve curve, List<GridLinesObject> gridLinesCollection, ref GridLinesObject isOnGridLine)
        {
            // A null curve or a null or empty list returns true without setting isOnGridLine, so
            // such a mullion is classed as inside. Otherwise the first grid line with a non-null
            // curve for which IsOnCurve holds at tolerance 0.001 is returned through the ref.
            if (curve != null && gridLinesCollection != null && gridLinesCollection.Count > 0)
            {
                foreach (var gridLine in gridLinesCollection)
                {
                    if (gridLine != null && gridLine.ElementId != null
                        && gridLine.CurtainGridLine != null
                        && gridLine.Curve != null
                        && ZenveFen.Geometry.Extensions.CurveExtensions.IsOnCurve(curve, gridLine.Curve, 0.001))
                    {
                        isOnGridLine = gridLine;
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        public static void CollectGridLines(List<Element> gridLines, ref List<GridLinesObject> gridLinesCollection, bool draw = false)
        {
            if (gridLines != null && gridLines.Count > 0)
            {
                foreach (var gridLine in gridLines)
                {
                    if (gridLine != null)
                    {
                        try
                        {
                            // Elements that are not a CurtainGridLine are skipped. FullCurve gives
                            // the whole grid line rather than its segments, and a line whose curve
                            // is null or throws is left out without stopping the loop.
                            CurtainGridLine curtainGridLine = gridLine as CurtainGridLine;
                            if (curtainGridLine != null)
                            {
                                Curve curve = curtainGridLine.FullCurve;

                                if (curve != null)
                                {
                                    gridLinesCollection.Add(new GridLinesObject(curtainGridLine, curtainGridLine.Id, curve));
                                }
                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }
            }
        }

        public void CollectGridMullions(List<Mullion> mullions, ref List<MullionObject> mullionsCollection, bool draw = false)
        {
            if (mullions != null && mullions.Count > 0)
            {
                foreach (var mullion in mullions)
                {
                    if (mullion != null)
                    {
                        try
                        {
                            // Mullions without a location curve are skipped; MullionLenght is read
                            // from CURVE_ELEM_LENGTH and is not set when that parameter is
                            // missing, while a mullion that throws is dropped and the loop goes
                            // on.
                            Curve curve = mullion.LocationCurve;
                            if (curve != null)
                            {
                                MullionObject mullionObject = new MullionObject(mullion);
                                Parameter widowLength = ParameterUtils.GetParameter(mullion, BuiltInParameter.CURVE_ELEM_LENGTH);
                                if (widowLength != null)
                                {
                                    mullionObject.MullionLenght = widowLength.AsDouble();
                                }
                                mullionsCollection.Add(mullionObject);
                            }
                        }
                        catch (Exception e)
                        {

                        }
                    }
                }
            }
        }

        public void CollectGridPanels(List<FamilyInstance> panels, XYZ orientation, ref List<PanelObject> panelCollection, bool draw = false)
        {

            if (panels != null && panels.Count > 0)
            {
                foreach (var panel in panels)
                {
                    if (panel != null)
                    {
                        // Each PanelObject is built with _curtainGridObject, so AnalizeCurtainWall
                        // has to create it first; panels with zero or negative width or height, or
                        // a missing corner point, are dropped.
                        PanelObject panelObject = new PanelObject(panel, _uiApp, _curtainGridObject);
                        if (panelObject.panelWidth > 0 && panelObject.panelHeight > 0
                            && panelObject.LLP != null
                            && panelObject.LRP != null
                            && panelObject.LRP != null
                            && panelObject.URP != null)
                        {
                            panelCollection.Add(panelObject);
                        }
                    }
                }
            }
        }

        public void CollectGridCells(List<CurtainCell> cells, ref List<CellObject> cellCollection, bool draw = false)
        {
            if (cells != null && cells.Count > 0)
            {
                foreach (var cell in cells)
                {
                    // The try covers one cell, so an exception skips the rest of that cell,
                    // including any lines not yet drawn, and the loop moves on; a cell added
                    // before the exception stays in the collection.
                    try
                    {
                        // A cell is kept only when it has at least one curve loop, and its
                        // CellObject holds that cell's own CurveLoops.
                        if (cell != null && cell.CurveLoops != null && cell.CurveLoops.Size > 0)
                        {
                            cellCollection.Add(new CellObject(cell, cell.CurveLoops));

                            foreach (CurveArray curveArray in cell.CurveLoops)
                            {
                                if (curveArray != null && curveArray.Size > 0)
                                {
                                    foreach (Curve curve in curveArray)
                                    {
                                        // Drawing happens only when draw is true, which is never
                                        // the case from AnalizeCurtainWall; each curve then
                                        // becomes a model line between its two end points,
                                        // restyled to the line style named "Lines" when such a
                                        // style is found.
                                        if (draw)
                                        {
                                            ModelLine ml = DrawUtils.DrawLine(
                                            _uiApp.ActiveUIDocument.Document,
                                            CurveUtils.GetEndPoint(curve, 0),
                                            CurveUtils.GetEndPoint(curve, 1));
                                            // A failure while restyling is swallowed and leaves
                                            // the drawn line in place.
                                            try
                                            {
                                                if (ml != null)
                                                {
                                                    Element linesElement = null;
                                                    foreach (Element element in SubComponentsUtils.GetLineStyles(ml))
                                                    {
                                                        if (element != null && element.Name.Equals("Lines"))
                                                        {
                                                            linesElement = element;
                                                            break;
                                                        }
                                                    }
                                                    if (linesElement != null)
                                                    {
                                                        ml.LineStyle = linesElement;
                                                    }
                                                }
                                            }
                                            catch (Exception e)
                                            {

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
        }
    }
}
