/*
 * Models one curtain-wall panel. The Revit constructor reads a placed panel instance's ids,
 * category, family names and size, and its four corner points (LLP, LRP, URP, ULP). It then orders
 * those corners against the owning curtain grid's location-curve direction and its first vertical
 * grid line. Later calls build on the corners: FindInsertionOrigins probes the middle of each side
 * for a mullion and derives Origin, width and height from the mullion lines, and
 * ExtractPanelGeneratingElement looks for a wall of the panel's size at its center. The XmlIgnore
 * attributes leave only the names, ids, size, flags and the PelreLiaCutPoint members for XML
 * serialization. An instance rebuilt from XML has no Revit references, so Draw and CreatePanel
 * work from those stored points.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.Serialization;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions;
using ZenveFen.ElementExtentions;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    /// <summary>
    /// An instance lives in one of two states: built from a FamilyInstance with live Revit
    /// references, or built empty with only the serializable members filled.
    /// </summary>
    public class PanelObject
    {
        /// <summary>
        /// Set only by the Revit constructor. The converted-size properties and the mullion search
        /// reach the active document through it, and FindInsertionOrigins does nothing while it is
        /// null.
        /// </summary>
        [XmlIgnore]
        private UIApplication _uiApp { get; set; }
        /// <summary>
        /// Grid passed in with the panel. Its wall orientation picks the face in
        /// ExtractCornerPointsByFace, and its location-curve direction and vertical grid lines
        /// order the corners. Its ElementId is excluded from the search in
        /// ExtractPanelGeneratingElement.
        /// </summary>
        [XmlIgnore]
        private CurtainGridObject _curtainGridObject { get; set; }
        [XmlIgnore]
        public FamilyInstance Panel { get; set; }
        /// <summary>
        /// First wall of matching size found at the panel center by ExtractPanelGeneratingElement;
        /// it stays null when none is found.
        /// </summary>
        [XmlIgnore]
        public Element PanelGeneratingElement { get; set; }
        /// <summary>
        /// Set only when the wall found has a curtain grid and CurtainWallAnalyzer returns an
        /// object for it.
        /// </summary>
        [XmlIgnore]
        public CurtainGridObject PanelGeneratingCurtainGridObject { get; set; }
        [XmlIgnore]
        public ElementId ElementId { get; set; }
        [XmlIgnore]
        public Face FaceWithCurtainPanelOrientation { get; set; }
        [XmlIgnore]
        public XYZ basisX { get; set; }
        [XmlIgnore]
        public XYZ basisZ { get; set; }
        [XmlIgnore]
        public ElementId FamilyId { get; set; }
        [XmlIgnore]
        public ElementId FamilyTypeId { get; set; }
        /// <summary>
        /// Lower-left corner; the next three are lower-right, upper-right and upper-left. The
        /// constructor swaps pairs so that LLP to LRP and ULP to URP match the grid's
        /// location-curve direction, and LLP to ULP and LRP to URP match its first vertical grid
        /// line. Draw overwrites all four from the XML points.
        /// </summary>
        [XmlIgnore]
        public XYZ LLP { get; set; }
        [XmlIgnore]
        public XYZ LRP { get; set; }
        [XmlIgnore]
        public XYZ URP { get; set; }
        [XmlIgnore]
        public XYZ ULP { get; set; }
        /// <summary>
        /// Filled by FindInsertionOrigins with the MullionObject found along each side of the
        /// panel. Left and bottom must both be present before Origin or the size can change.
        /// </summary>
        [XmlIgnore]
        public MullionObject bottomMullion { get; set; }
        [XmlIgnore]
        public MullionObject topMullion { get; set; }
        [XmlIgnore]
        public MullionObject leftMullion { get; set; }
        [XmlIgnore]
        public MullionObject rightMullion { get; set; }

        /// <summary>
        /// FindInsertionOrigins sets this to the midpoint between the crossings of the left and
        /// right mullion lines with the bottom line. Draw replaces it with OriginXML, moved and
        /// rotated.
        /// </summary>
        [XmlIgnore]
        public XYZ Origin { get; set; }

        /// <summary>
        /// Mean of the four corners, recomputed on every read. ExtractPanelGeneratingElement uses
        /// it as the probe point.
        /// </summary>
        [XmlIgnore]
        public XYZ CenterByCorners
        {
            get
            {
                return ZenveFen.Geometry.PointUtils.GetMeanPoint(new List<XYZ>() { LLP, LRP, URP, ULP });
            }
        }
        public string FamilyName { get; set; }
        public string FamilyTypeName { get; set; }
        /// <summary>
        /// Serializable copy of the panel's ElementId.IntegerValue; Guid holds the element's
        /// UniqueId.
        /// </summary>
        public int Id { get; set; }
        public String Guid { get; set; }


        /// <summary>
        /// Size as read when the panel was analyzed. Unlike panelWidth and panelHeight,
        /// FindInsertionOrigins never changes these, so IsSameDimensions always compares against
        /// the as-placed size.
        /// </summary>
        [XmlIgnore]
        public double panelWidthOriginal { get; set; }

        [XmlIgnore]
        public double panelHeightOriginal { get; set; }

        /// <summary>
        /// Serialized width in Revit internal units. It starts equal to panelWidthOriginal and may
        /// be replaced by the distance between mullion crossings in FindInsertionOrigins.
        /// </summary>
        public double panelWidth { get; set; }

        public double panelHeight { get; set; }

        /// <summary>
        /// Formats panelWidth with the active document's length units. Any failure, including a
        /// null _uiApp on an instance rebuilt from XML, returns "0".
        /// </summary>
        [XmlIgnore]
        public string panelWidthConverted
        {
            get
            {
                try
                {
                    return UnitUtilities.MyUnit.ConvertFromApiToVisibleStringValue(panelWidth, _uiApp.ActiveUIDocument.Document, UnitType.UT_Length, true, null);
                }
                catch { return "0"; }
            }
        }

        /// <summary>
        /// Same conversion for panelHeight, with the same "0" fallback.
        /// </summary>
        [XmlIgnore]
        public string panelHeightConverted
        {
            get
            {
                try
                {
                    return UnitUtilities.MyUnit.ConvertFromApiToVisibleStringValue(panelHeight, _uiApp.ActiveUIDocument.Document, UnitType.UT_Length, true, null);
                }
                catch { return "0"; }
            }
        }

        /// <summary>
        /// Serializable forms of the corners and the origin. Draw and CreatePanel read these rather
        /// than the XYZ properties.
        /// </summary>
        public PelreLiaCutPoint LLPXML { get; set; }
        public PelreLiaCutPoint LRPXML { get; set; }
        public PelreLiaCutPoint ULPXML { get; set; }
        public PelreLiaCutPoint URPXML { get; set; }

        public PelreLiaCutPoint OriginXML { get; set; }

        /// <summary>
        /// Stays -1 unless ExtractBasicInfo finds a valid category id.
        /// </summary>
        public int OST_CategoryID = -1;

        /// <summary>
        /// Set true by ExtractBasicInfo when the instance's category is Doors.
        /// </summary>
        public bool isDoorPanel = false;


        /// <summary>
        /// XmlSerializer needs this constructor. It leaves every Revit reference, _uiApp and the
        /// grid null.
        /// </summary>
        public PanelObject() { }

        /// <summary>
        /// Order matters here: the grid must be stored before ExtracLocationInfo runs, because face
        /// selection and corner ordering both read it.
        /// </summary>
        public PanelObject(FamilyInstance panel, UIApplication uiapp, CurtainGridObject curtainGridObject)
        {
            this.Panel = panel;
            _uiApp = uiapp;
            _curtainGridObject = curtainGridObject;
            ExtractBasicInfo(panel);
            ExtracLocationInfo(panel);
        }

        /// <summary>
        /// Searches for a wall that contains the panel center and has the panel's original size,
        /// then analyzes that wall's curtain grid if it has one. Every exception is swallowed, so
        /// failure just leaves both result properties unchanged.
        /// </summary>
        public void ExtractPanelGeneratingElement(List<ElementId> excludeIdsFroSearch)
        {
            try
            {
                if (CenterByCorners != null)
                {
                    FilteredElementCollector filteredElementCollector = null;
                    // Elements whose geometry contains the corner-based center point, as collected
                    // by FilteredElementCollectorUtils.
                    filteredElementCollector = FilteredElementCollectorUtils.GetFilteredElementCollectorByPointContains(this.Panel.Document, CenterByCorners);
                    if (filteredElementCollector != null)
                    {
                        ElementFilter filterForPanel = new ElementMulticategoryFilter(new List<BuiltInCategory>() { BuiltInCategory.OST_Walls, BuiltInCategory.OST_CurtainWallPanels }, false);


                        // The panel itself and the grid's own element would also contain the
                        // center, so they are always excluded. Any caller-supplied ids are added
                        // to the same list.
                        List<ElementId> toExclude = new List<ElementId>() { this.Panel.Id, _curtainGridObject.ElementId };

                        if (!CollectionUtils.IsNullOrEmptyIList(excludeIdsFroSearch))
                        {
                            toExclude.AddRange(excludeIdsFroSearch);
                        }

                        filteredElementCollector.Excluding(toExclude);
                        filteredElementCollector.WherePasses(filterForPanel);

                        var enList = filteredElementCollector.ToList();
                        if (!CollectionUtils.IsNullOrEmptyIList(enList))
                        {
                            // Elements without a family-and-type parameter, or with a hidden one,
                            // are dropped before matching.
                            enList.RemoveAll(x => ParameterUtils.GetParameter(x, BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM) == null || ParameterUtils.IsVisible(ParameterUtils.GetParameter(x, BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM)) == false);
                            if (!CollectionUtils.IsNullOrEmptyIList(enList))
                            {
                                // Only Wall elements can match. The first wall whose size agrees
                                // ends the loop, whether or not it has a curtain grid or its
                                // analysis succeeds.
                                foreach (var n in enList)
                                {
                                    Wall currWall = n as Wall;
                                    if (currWall != null && IsSameDimensions(currWall))
                                    {
                                        PanelGeneratingElement = n;
                                        if (currWall.CurtainGrid == null)
                                        {
                                            break;
                                        }
                                        // The matched wall joins the exclusion list that is passed
                                        // to the nested full analysis of its grid.
                                        toExclude.Add(currWall.Id);

                                        CurtainWallAnalyzer curtainWallAnalyzer = new CurtainWallAnalyzer(_uiApp);
                                        CurtainGridObject currCurtainGridObject = curtainWallAnalyzer.AnalizeCurtainWallFull(currWall, false, toExclude);

                                        if (currCurtainGridObject == null)
                                        {
                                            break;
                                        }

                                        PanelGeneratingCurtainGridObject = currCurtainGridObject;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Compares the wall's CURVE_ELEM_LENGTH with panelWidthOriginal and its
        /// WALL_USER_HEIGHT_PARAM with panelHeightOriginal, using DoubleUtilities.IsDoublesEqual. A
        /// failure to read either value gives false.
        /// </summary>
        private bool IsSameDimensions(Wall childWall)
        {
            try
            {
                double childWallWidth = ParameterUtils.GetParameterValueAsDoubleNotNullable(childWall, BuiltInParameter.CURVE_ELEM_LENGTH);
                double childWallHeight = ParameterUtils.GetParameterValueAsDoubleNotNullable(childWall, BuiltInParameter.WALL_USER_HEIGHT_PARAM);

                if (DoubleUtilities.IsDoublesEqual(panelHeightOriginal, childWallHeight) &&
                    DoubleUtilities.IsDoublesEqual(panelWidthOriginal, childWallWidth))
                {
                    return true;
                }
                return false;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Picks the corner source. With positive width and height parameters the transform alone
        /// places the corners; with zero or negative values the face supplies the size while the
        /// transform places the points; with missing parameters the face supplies everything.
        /// Without a transform, no corners are computed here.
        /// </summary>
        private void ExtracLocationInfo(FamilyInstance panel)
        {
            Transform panelTr = panel.GetTransform();
            if (panelTr != null)
            {
                var widthPar = ParameterUtils.GetParameter(panel, BuiltInParameter.CURTAIN_WALL_PANELS_WIDTH);
                var heightPar = ParameterUtils.GetParameter(panel, BuiltInParameter.CURTAIN_WALL_PANELS_HEIGHT);
                if (widthPar != null && heightPar != null)
                {
                    this.panelWidth = widthPar.AsDouble();
                    this.panelHeight = heightPar.AsDouble();

                    this.panelWidthOriginal = widthPar.AsDouble();
                    this.panelHeightOriginal = heightPar.AsDouble();
                    // Both panelWidth and the Original copies are taken from the same parameters,
                    // so they agree until FindInsertionOrigins runs.
                    if (this.panelWidth > 0 && this.panelHeight > 0)
                    {
                        ExtractCornerPointsByWidthAndHeight(panelTr);
                    }
                    else
                    {
                        ExtractCornerPointsByFace(panel, panelTr);
                    }
                }
                else
                {
                    ExtractCornerPointsByFace(panel);
                }
            }
            // Runs in every case, even when no corners were found; its own try block absorbs the
            // resulting failures.
            ReorderCornerPointToGoFromLeftToRight();
        }


        /// <summary>
        /// Treats the transform origin as the middle of the bottom edge. Example: origin (0,0,0),
        /// BasisX (1,0,0), BasisZ (0,0,1), width 4, height 3 gives LLP (2,0,0), LRP (-2,0,0), ULP
        /// (2,0,3) and URP (-2,0,3). Which side ends up as left is settled afterwards by
        /// ReorderCornerPointToGoFromLeftToRight.
        /// </summary>
        private void ExtractCornerPointsByWidthAndHeight(Transform panelTr)
        {
            XYZ currLLP = panelTr.Origin + (panelWidth) / 2 * panelTr.BasisX;
            XYZ currLRP = panelTr.Origin + (panelWidth) / 2 * -panelTr.BasisX;

            XYZ currURP = currLRP + panelHeight * panelTr.BasisZ;
            XYZ currULP = currLLP + panelHeight * panelTr.BasisZ;

            LLP = currLLP;
            LRP = currLRP;
            ULP = currULP;
            URP = currURP;
        }

        /// <summary>
        /// Reads corners and size from the panel face that looks the same way as the grid's wall.
        /// When panelTr is given, only the size is kept from the face and the corners are rebuilt
        /// from the transform.
        /// </summary>
        private void ExtractCornerPointsByFace(FamilyInstance panel, Transform panelTr = null)
        {
            Face faceToUse = null;
            List<Face> faces = FaceUtils.GetFacesAll(panel);
            if (faces != null && faces.Count > 0)
            {
                foreach (Face f in faces)
                {
                    if (f != null)
                    {
                        XYZ faceNormal = null;
                        if (f is PlanarFace)
                        {
                            PlanarFace pf = f as PlanarFace;
                            if (pf != null)
                            {
                                faceNormal = pf.FaceNormal;
                            }
                        }
                        // Only a planar face whose normal almost equals the wall orientation
                        // qualifies. The loop stops at the first such face even if reading its
                        // corners fails.
                        if (faceNormal != null && faceNormal.IsAlmostEqualTo(_curtainGridObject.CurtainGridWall.Orientation))
                        {
                            faceToUse = f;

                            try
                            {
                                //Assign corner points if are not defined because of not complete data in fetched orientation
                                AssignDummyPanelPoints(f, faceNormal);

                                // Width is the bottom-edge length and height the right-edge
                                // length, measured between the corners that AssignDummyPanelPoints
                                // produced.
                                if (LLP != null && LRP != null)
                                {
                                    panelWidth = LLP.DistanceTo(LRP);
                                    panelWidthOriginal = LLP.DistanceTo(LRP);
                                }

                                if (LRP != null && URP != null)
                                {
                                    panelHeight = LRP.DistanceTo(URP);
                                    panelHeightOriginal = LRP.DistanceTo(URP);
                                }

                                // With a transform, the face corners are discarded and rebuilt
                                // about the transform origin exactly as in
                                // ExtractCornerPointsByWidthAndHeight, using the face-derived
                                // size.
                                if (panelTr != null)
                                {
                                    XYZ currLLP = panelTr.Origin + (panelWidth) / 2 * panelTr.BasisX;
                                    XYZ currLRP = panelTr.Origin + (panelWidth) / 2 * -panelTr.BasisX;

                                    XYZ currURP = currLRP + panelHeight * panelTr.BasisZ;
                                    XYZ currULP = currLLP + panelHeight * panelTr.BasisZ;

                                    LLP = currLLP;
                                    LRP = currLRP;
                                    ULP = currULP;
                                    URP = currURP;
                                }

                            }
                            catch
                            {
                            }
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Swaps corner pairs so the horizontal pairs run along the grid's location-curve direction
        /// and the vertical pairs along its first vertical grid line. Nothing happens without a
        /// grid or a location-curve direction, and any exception stops the remaining swaps
        /// silently.
        /// </summary>
        private void ReorderCornerPointToGoFromLeftToRight()
        {
            if (_curtainGridObject != null && _curtainGridObject.LocationCurveDirection != null)
            {
                try
                {
                    if (_curtainGridObject != null)
                    {
                        XYZ thisCurtainVerticalLinesDirection = null;

                        // Any mismatch with the direction, not only a reversed one, swaps LLP and
                        // LRP; LRP receives a fresh copy of the old LLP.
                        if (_curtainGridObject.LocationCurveDirection.IsAlmostEqualTo(ZenveFen.Geometry.VectorUtils.GetVector(LLP, LRP)) == false)
                        {
                            XYZ originalLLP = LLP;
                            this.LLP = this.LRP;
                            this.LRP = new XYZ(originalLLP.X, originalLLP.Y, originalLLP.Z);
                        }

                        if (_curtainGridObject.LocationCurveDirection.IsAlmostEqualTo(ZenveFen.Geometry.VectorUtils.GetVector(ULP, URP)) == false)
                        {
                            XYZ originalULP = ULP;
                            this.ULP = this.URP;
                            this.URP = new XYZ(originalULP.X, originalULP.Y, originalULP.Z);
                        }

                        thisCurtainVerticalLinesDirection = null;
                        // The first vertical grid line gives the vertical reference. With no
                        // vertical grid lines, the lower and upper corners keep their order.
                        if (_curtainGridObject.GridLinesCollectionV != null && _curtainGridObject.GridLinesCollectionV.Count > 0)
                        {
                            Line gridLineVertical = _curtainGridObject.GridLinesCollectionV[0].Curve as Line;
                            thisCurtainVerticalLinesDirection = gridLineVertical.Direction;
                        }

                        if (thisCurtainVerticalLinesDirection != null && thisCurtainVerticalLinesDirection != XYZ.Zero)
                        {
                            // A panel whose lower and upper corners came in upside down relative
                            // to the grid line gets LLP and ULP exchanged here, and then LRP and
                            // URP below.
                            if (thisCurtainVerticalLinesDirection.IsAlmostEqualTo(ZenveFen.Geometry.VectorUtils.GetVector(LLP, ULP)) == false)
                            {
                                XYZ originalLLP = LLP;
                                this.LLP = this.ULP;
                                this.ULP = new XYZ(originalLLP.X, originalLLP.Y, originalLLP.Z);
                            }

                            if (thisCurtainVerticalLinesDirection.IsAlmostEqualTo(ZenveFen.Geometry.VectorUtils.GetVector(LRP, URP)) == false)
                            {
                                XYZ originalLRP = LRP;
                                this.LRP = this.URP;
                                this.URP = new XYZ(originalLRP.X, originalLRP.Y, originalLRP.Z);
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Wraps each non-null corner in a PelreLiaCutPoint. A null corner leaves its earlier XML
        /// value untouched.
        /// </summary>
        private void AssignCornerPointAsSerializable()
        {
            if (LLP != null)
            {
                LLPXML = new PelreLiaCutPoint(LLP);
            }

            if (LRP != null)
            {
                LRPXML = new PelreLiaCutPoint(LRP);
            }

            if (ULP != null)
            {
                ULPXML = new PelreLiaCutPoint(ULP);
            }

            if (URP != null)
            {
                URPXML = new PelreLiaCutPoint(URP);
            }
        }

        /// <summary>
        /// Derives the four corners from a face outline, but only when the edges reduce to exactly
        /// four straight lines with exactly four distinct endpoints. Otherwise the corners keep
        /// their earlier values.
        /// </summary>
        private void AssignDummyPanelPoints(Face face, XYZ faceNormal)
        {
            List<Line> fineLinesH = new List<Line>();

            // Each edge is tessellated and every pair of neighbouring points becomes a segment, so
            // a curved edge yields many segments. A segment that NewLineBound cannot build is
            // skipped.
            foreach (EdgeArray item in face.EdgeLoops)
            {
                foreach (Edge edge in item)
                {
                    List<XYZ> ed = edge.Tessellate().ToList();
                    for (int i = 0; i < ed.Count - 1; i++)
                    {
                        try
                        {
                            Line ln1 = ZenveFen.Geometry.LineUtils.NewLineBound(ed[i], ed[i + 1]);
                            if (ln1 != null)
                            {
                                fineLinesH.Add(ln1);
                            }
                        }
                        catch { }
                    }
                }
            }


            // More than four segments are first merged into straight runs; the corner logic
            // continues only when exactly four remain.
            if (fineLinesH != null && fineLinesH.Count > 4)
            {
                fineLinesH = ProceedAndConnectLines(fineLinesH);
            }

            if (fineLinesH != null && fineLinesH.Count == 4)
            {
                // Collects distinct endpoints, treating points closer than 0.001 internal units as
                // one. A closed four-sided outline yields exactly four.
                List<XYZ> listPointsExploration = new List<XYZ>();
                for (int i = 0; i < fineLinesH.Count; i++)
                {
                    XYZ current = ZenveFen.Geometry.CurveUtils.GetEndPoint(fineLinesH[i], 0);
                    bool toAdd = true;
                    for (int u = 0; u < listPointsExploration.Count; u++)
                    {
                        if (listPointsExploration[u].DistanceTo(current) < 0.001)
                        {  //Did not pass, point excluded!
                            toAdd = false;
                            break;
                        }
                    }
                    if (toAdd)
                    {
                        listPointsExploration.Add(current);
                    }

                    XYZ currentE = ZenveFen.Geometry.CurveUtils.GetEndPoint(fineLinesH[i], 1);
                    toAdd = true;
                    for (int u = 0; u < listPointsExploration.Count; u++)
                    {
                        if (listPointsExploration[u].DistanceTo(currentE) < 0.001)
                        {  //Did not pass, point excluded!
                            toAdd = false;
                            break;
                        }
                    }
                    if (toAdd)
                    {
                        listPointsExploration.Add(currentE);
                    }
                }

                if (listPointsExploration != null && listPointsExploration.Count == 4)
                {

                    XYZ sumUp = new XYZ(0, 0, 0);
                    for (int i = 0; i < listPointsExploration.Count; i++)
                    {
                        sumUp += listPointsExploration[i];
                    }
                    // Centroid of the four corners, used as the pivot for measuring each corner's
                    // direction.
                    XYZ centerPoint = sumUp / listPointsExploration.Count;

                    if (centerPoint != null)
                    {
                        Dictionary<double, XYZ> refPoints = new Dictionary<double, XYZ>();
                        XYZ currWallVector = this._curtainGridObject.LocationCurveDirection;
                        foreach (XYZ p in listPointsExploration)
                        {
                            var directionFromCenter = (p - centerPoint).Normalize();
                            // Angle in degrees on the face plane, with faceNormal as the plane
                            // normal, between the corner's direction from the center and the
                            // wall's location-curve direction. Two corners with the same angle
                            // make Add throw, and the try block in ExtractCornerPointsByFace
                            // absorbs that.
                            var angle = directionFromCenter.AngleOnPlaneTo(currWallVector, faceNormal) * (180.0 / Math.PI);

                            refPoints.Add(angle, p);
                        }

                        Dictionary<double, XYZ> sortedRef = null;

                        // Orders the corners by ascending angle.
                        sortedRef = refPoints.OrderBy(kv => kv.Key).ToDictionary(k => k.Key, k => k.Value);

                        // The sorted corners are assigned as URP, ULP, LLP, LRP in that order. For
                        // angles 45, 135, 225 and 315, URP gets the 45 point, ULP the 135, LLP the
                        // 225 and LRP the 315. The i counter only walks this sequence.
                        int i = 3;
                        foreach (KeyValuePair<double, XYZ> l in sortedRef)
                        {
                            if (i == 3)
                            {
                                URP = l.Value;
                                i = 4;
                            }
                            else if (i == 4)
                            {
                                ULP = l.Value;
                                i = 1;
                            }
                            else if (i == 1)
                            {
                                LLP = l.Value;
                                i = 2;
                            }
                            else if (i == 2)
                            {
                                LRP = l.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges collinear neighbours within each continuous chain from ProceedLinesData. Example:
        /// segments (0,0)-(1,0), (1,0)-(2,0) and (2,0)-(2,1) become (0,0)-(2,0) and (2,0)-(2,1).
        /// </summary>
        private List<Line> ProceedAndConnectLines(List<Line> lines)
        {
            ProceedLinesData pL = new ProceedLinesData(lines);
            var ls = pL.GetLinesContinuos();

            List<Line> retList = new List<Line>();
            foreach (List<Curve> list in ls)
            {
                Curve prev = null;

                foreach (Curve current in list)
                {
                    if (prev == null)
                    {
                        prev = current;
                        continue;
                    }

                    // A merge needs the previous segment to end where the current one starts and
                    // both to point the same way. The merged line runs from prev's start to
                    // current's end and can absorb further segments.
                    if (ZenveFen.Geometry.CurveUtils.GetEndPoint(prev, 1).IsAlmostEqualTo(ZenveFen.Geometry.CurveUtils.GetEndPoint(current, 0)))
                    {
                        XYZ currentVec = ZenveFen.Geometry.VectorUtils.GetVectorOfCurve(current);
                        XYZ previousVec = ZenveFen.Geometry.VectorUtils.GetVectorOfCurve(prev);

                        if (currentVec != null && previousVec != null && currentVec.IsAlmostEqualTo(previousVec))
                        {
                            var newLine = ZenveFen.Geometry.LineUtils.NewLine(ZenveFen.Geometry.CurveUtils.GetEndPoint(prev, 0), ZenveFen.Geometry.CurveUtils.GetEndPoint(current, 1), true);
                            prev = newLine;
                            continue;
                        }
                        else
                        {
                            // A change of direction closes the run: the accumulated line is
                            // emitted and a new run starts at the current segment.
                            retList.Add(prev as Line);
                            prev = current;
                        }
                    }
                    else
                    {
                        // A gap between segments also closes the run.
                        retList.Add(prev as Line);
                        prev = current;
                    }
                }
                // The last run of each chain is always emitted. Runs are never joined across
                // chains, nor is a chain's last segment joined with its first.
                if (prev != null)
                {
                    retList.Add(prev as Line);
                }
            }

            return retList;
        }

        /// <summary>
        /// Copies the ids, UniqueId, category and family data from the instance. A category lookup
        /// failure is ignored, leaving OST_CategoryID at -1 and isDoorPanel false.
        /// </summary>
        private void ExtractBasicInfo(FamilyInstance panel)
        {
            this.ElementId = panel.Id;
            this.Id = panel.Id.IntegerValue;
            this.Guid = panel.UniqueId;

            try
            {
                if (panel.Category != null && panel.Category.Id != null && panel.Category.Id != ElementId.InvalidElementId)
                {
                    OST_CategoryID = panel.Category.Id.IntegerValue;

                    if (panel.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors)
                    {
                        isDoorPanel = true;
                    }
                }
            }
            catch { }

            // Family ids and names stay unset when the symbol or its family is missing.
            if ((panel.Symbol != null) && (panel.Symbol.Id != null)
                && (panel.Symbol.Family != null) && (panel.Symbol.Family.Id != null))
            {
                FamilyId = panel.Symbol.Family.Id;
                FamilyTypeId = panel.Symbol.Id;
                FamilyName = panel.Symbol.Family.Name;
                FamilyTypeName = panel.Symbol.Name;
            }
        }

        /// <summary>
        /// Draws the saved panel moved by the given origin and rotated about it. The stored XML
        /// points are treated as offsets from that origin. The corner check and the drawing both
        /// use the XML points.
        /// </summary>
        public void Draw(Autodesk.Revit.DB.Document document, XYZ origin, double angleForRotation, XYZ axisVector)
        {
            // The stored origin is shifted by origin and then rotated about origin around
            // axisVector by angleForRotation. With a null origin the stored point is drawn as it
            // is.
            Origin = this.OriginXML.GetXYZ();
            if (origin != null)
            {
                Origin += origin;
                Origin = ZenveFen.Geometry.TransformUtils.GetPointRotated(Origin, origin, axisVector, angleForRotation);
            }
            DrawUtils.DrawVector(document, Origin, XYZ.BasisZ, 0);
            DrawUtils.DrawPoint(document, Origin);

            // Corners are drawn only when all four XML points exist. The in-memory corners are
            // overwritten with the moved and rotated points.
            if (LLPXML != null && LRPXML != null && ULPXML != null && URPXML != null)
            {
                LRP = this.LRPXML.GetXYZ();
                LLP = this.LLPXML.GetXYZ();
                URP = this.URPXML.GetXYZ();
                ULP = this.ULPXML.GetXYZ();

                if (origin != null)
                {
                    LRP += origin;
                    LLP += origin;
                    URP += origin;
                    ULP += origin;

                    LRP = ZenveFen.Geometry.TransformUtils.GetPointRotated(LRP, origin, axisVector, angleForRotation);
                    LLP = ZenveFen.Geometry.TransformUtils.GetPointRotated(LLP, origin, axisVector, angleForRotation);
                    URP = ZenveFen.Geometry.TransformUtils.GetPointRotated(URP, origin, axisVector, angleForRotation);
                    ULP = ZenveFen.Geometry.TransformUtils.GetPointRotated(ULP, origin, axisVector, angleForRotation);
                }

                // The four lines are the bottom, top, left and right edges of the panel.
                DrawUtils.DrawLine(document, LRP, LLP);
                DrawUtils.DrawLine(document, URP, ULP);
                DrawUtils.DrawLine(document, LLP, ULP);
                DrawUtils.DrawLine(document, LRP, URP);
            }
        }

        /// <summary>
        /// Names the side whose edge endpoints are used to probe for a mullion.
        /// </summary>
        internal enum PanelMullionPosition
        {
            topMullion,
            bottomMullion,
            leftMullion,
            rightMullion
        }

        /// <summary>
        /// Finds the mullion on each side of the panel, then places Origin and resizes the panel
        /// from where the mullion centre lines cross. This relies on the corners set by the
        /// constructor, and does nothing on an instance without _uiApp.
        /// </summary>
        public void FindInsertionOrigins(List<MullionObject> frameMullions, List<MullionObject> insideMullions, List<ElementId> allMullionsIds)
        {
            if (this._uiApp != null)
            {
                // Each side probe looks only among allMullionsIds, and the element found is mapped
                // to its MullionObject by integer id in the two lists.
                Element leftMullionAsElement = GetMullionForPanelByPosition(frameMullions, insideMullions, allMullionsIds, PanelMullionPosition.leftMullion);
                if (leftMullionAsElement != null && leftMullionAsElement.Id != null && leftMullionAsElement.Id != ElementId.InvalidElementId)
                {
                    leftMullion = MullionObject.FindMullionById(leftMullionAsElement.Id.IntegerValue, frameMullions, insideMullions);
                }

                Element bottomMullionAsElement = GetMullionForPanelByPosition(frameMullions, insideMullions, allMullionsIds, PanelMullionPosition.bottomMullion);
                if (bottomMullionAsElement != null && bottomMullionAsElement.Id != null && bottomMullionAsElement.Id != ElementId.InvalidElementId)
                {
                    bottomMullion = MullionObject.FindMullionById(bottomMullionAsElement.Id.IntegerValue, frameMullions, insideMullions);
                }

                Element topMullionAsElement = GetMullionForPanelByPosition(frameMullions, insideMullions, allMullionsIds, PanelMullionPosition.topMullion);
                if (topMullionAsElement != null && topMullionAsElement.Id != null && topMullionAsElement.Id != ElementId.InvalidElementId)
                {
                    topMullion = MullionObject.FindMullionById(topMullionAsElement.Id.IntegerValue, frameMullions, insideMullions);
                }

                Element rightMullionAsElement = GetMullionForPanelByPosition(frameMullions, insideMullions, allMullionsIds, PanelMullionPosition.rightMullion);
                if (rightMullionAsElement != null && rightMullionAsElement.Id != null && rightMullionAsElement.Id != ElementId.InvalidElementId)
                {
                    rightMullion = MullionObject.FindMullionById(rightMullionAsElement.Id.IntegerValue, frameMullions, insideMullions);
                }

                // Left and bottom mullions are required. The right mullion is needed for Origin
                // and width; the top one only for height.
                if (leftMullion != null && leftMullion.LocationCurveCurve != null && bottomMullion != null && bottomMullion.LocationCurveCurve != null)
                {
                    Autodesk.Revit.ApplicationServices.Application app = this._uiApp.ActiveUIDocument.Application.Application;

                    // Unbound lines let the crossing points lie beyond the ends of the mullion
                    // curves.
                    Line currLeftMullionLine = ZenveFen.Geometry.LineUtils.MakeLineUnbound(leftMullion.LocationCurveCurve as Line);
                    Line currDownMullionLine = ZenveFen.Geometry.LineUtils.MakeLineUnbound(bottomMullion.LocationCurveCurve as Line);
                    Line currRightMullionLine = null;
                    Line currUpMullionLine = null;

                    if (rightMullion != null)
                    {
                        currRightMullionLine = ZenveFen.Geometry.LineUtils.MakeLineUnbound(rightMullion.LocationCurveCurve as Line);
                    }

                    if (topMullion != null)
                    {
                        currUpMullionLine = ZenveFen.Geometry.LineUtils.MakeLineUnbound(topMullion.LocationCurveCurve as Line);
                    }

                    if (currLeftMullionLine != null && currRightMullionLine != null && currDownMullionLine != null)
                    {
                        XYZ fromLBP = ZenveFen.Geometry.LineUtils.GetLinesIntersectionPoint(currLeftMullionLine, currDownMullionLine);
                        XYZ toLBP = ZenveFen.Geometry.LineUtils.GetLinesIntersectionPoint(currRightMullionLine, currDownMullionLine);

                        XYZ toUBP = null;

                        if (currUpMullionLine != null)
                        {
                            toUBP = ZenveFen.Geometry.LineUtils.GetLinesIntersectionPoint(currLeftMullionLine, currUpMullionLine);
                        }

                        if (fromLBP != null && toLBP != null)
                        {
                            // Example: left line x=0, right line x=2, bottom line z=0, top line
                            // z=3 give fromLBP (0,0,0), toLBP (2,0,0) and toUBP (0,0,3).
                            // GetMiddlePoint then gives Origin (1,0,0), width 2 and height 3.
                            Origin = ZenveFen.Geometry.PointUtils.GetMiddlePoint(fromLBP, toLBP);

                            if (toUBP != null)
                            {
                                panelHeight = fromLBP.DistanceTo(toUBP);
                            }

                            panelWidth = fromLBP.DistanceTo(toLBP);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first mullion element found at the middle of the chosen side edge, or null
        /// when that edge's corners are missing or nothing is found.
        /// </summary>
        internal Element GetMullionForPanelByPosition(List<MullionObject> frameMullions, List<MullionObject> insideMullions, List<ElementId> allMullionsIds, PanelMullionPosition panelMullionPosition)
        {
            Element returnMullionElement = null;

            XYZ currSearchingMullionFromS = null;
            XYZ currSearchingMullionFromE = null;

            GetStarEndPointForPanelByPositionOfSearchedMullion(ref currSearchingMullionFromS, ref currSearchingMullionFromE, panelMullionPosition);

            if (currSearchingMullionFromS != null && currSearchingMullionFromE != null)
            {
                returnMullionElement = GetMullionForPanelByStarEndPointsOfPanelsSideLine(allMullionsIds, currSearchingMullionFromS, currSearchingMullionFromE, this.ElementId);
            }

            return returnMullionElement;
        }

        /// <summary>
        /// Maps a side to its edge: top is ULP to URP, bottom LLP to LRP, left LLP to ULP, right
        /// LRP to URP. If either corner is null the refs are left as they were, and the caller's
        /// null values then skip the search.
        /// </summary>
        internal void GetStarEndPointForPanelByPositionOfSearchedMullion(ref XYZ s, ref XYZ e, PanelMullionPosition panelMullionPosition)
        {
            switch (panelMullionPosition)
            {
                case PanelMullionPosition.topMullion:
                    if (this.ULP != null && this.URP != null)
                    {
                        s = this.ULP;
                        e = this.URP;
                        return;
                    }
                    else
                    {
                        return;
                    }

                case PanelMullionPosition.bottomMullion:
                    if (this.LLP != null && this.LRP != null)
                    {
                        s = this.LLP;
                        e = this.LRP;
                        return;
                    }
                    else
                    {
                        return;
                    }

                case PanelMullionPosition.leftMullion:
                    if (this.LLP != null && this.ULP != null)
                    {
                        s = this.LLP;
                        e = this.ULP;
                        return;
                    }
                    else
                    {
                        return;
                    }

                case PanelMullionPosition.rightMullion:
                    if (this.LRP != null && this.URP != null)
                    {
                        s = this.LRP;
                        e = this.URP;
                        return;
                    }
                    else
                    {
                        return;
                    }

                default:
                    return;
            }
        }

        /// <summary>
        /// Probes with a small cylinder solid centred on the midpoint of the side edge. It returns
        /// the first listed mullion that intersects the cylinder, or null when the ids are empty,
        /// no cylinder is made, nothing intersects, or anything throws.
        /// </summary>
        private Element GetMullionForPanelByStarEndPointsOfPanelsSideLine(List<ElementId> mullionsIDs, XYZ s, XYZ e, ElementId toExclude)
        {
            try
            {
                XYZ middlePoint = (s + e) * 0.5;
                Solid cylinder = SolidUtilities.CreateCylinder(this._uiApp.ActiveUIDocument.Document, middlePoint, 0.01, 0, 0.01, null, false, -0.005);

                if (cylinder != null && CollectionUtils.IsNullOrEmptyIList(mullionsIDs) == false)
                {
                    // The search is limited to mullionsIDs and excludes toExclude, which the
                    // caller passes as the panel's own id.
                    FilteredElementCollector col = new FilteredElementCollector(this._uiApp.ActiveUIDocument.Document, mullionsIDs);
                    List<ElementId> excludeElements = new List<ElementId>();
                    try
                    {
                        if (toExclude != null)
                        {
                            excludeElements.Add(toExclude);
                        }
                    }
                    catch { }
                    col.Excluding(excludeElements);
                    var fItems = col.WherePasses(new ElementIntersectsSolidFilter(cylinder));

                    var els = fItems.ToElements(); // With filter

                    if (els != null && els.Count > 0)
                    {
                        // When several mullions touch the probe, the first one the collector
                        // returns is used.
                        return els[0];
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }

            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Places a point-based instance of familySymbol at a position derived from OriginXML,
        /// raised by sillHeight and shifted by originAssembly. Family documents go through
        /// FamilyCreate and projects through Create. Any error is logged and the method returns
        /// null.
        /// </summary>
        public FamilyInstance CreatePanel(Document doc, FamilySymbol familySymbol, Level level, double sillHeight, double yOffset, XYZ originAssembly)
        {
            XYZ origin = new XYZ(OriginXML.GetXYZ().X, OriginXML.GetXYZ().Y + yOffset, OriginXML.GetXYZ().Z + sillHeight);
            origin += originAssembly;
            origin = new XYZ(origin.X, origin.Y + yOffset, origin.Z);
            try
            {
                FamilyInstance panel = null;

                if (doc.IsFamilyDocument)
                {
                    panel = doc.FamilyCreate.NewFamilyInstance(origin, familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                }
                else
                {
                    panel = doc.Create.NewFamilyInstance(origin, familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                }
                return panel;
            }
            catch (Exception e)
            {
                Logger.WriteLine(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Same placement without an assembly offset: OriginXML shifted by yOffset in Y and
        /// sillHeight in Z. Errors are logged and give null.
        /// </summary>
        public FamilyInstance CreatePanel(Document doc, FamilySymbol familySymbol, Level level, double sillHeight, double yOffset)
        {
            XYZ origin = new XYZ(OriginXML.GetXYZ().X, OriginXML.GetXYZ().Y + yOffset, OriginXML.GetXYZ().Z + sillHeight);

            try
            {
                FamilyInstance panel = null;

                if (doc.IsFamilyDocument)
                {
                    panel = doc.FamilyCreate.NewFamilyInstance(origin, familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                }
                else
                {
                    panel = doc.Create.NewFamilyInstance(origin, familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                }

                return panel;
            }
            catch (Exception e)
            {
                Logger.WriteLine(e.Message);
            }


            return null;

        }
    }
}
