/*
 * Adds family instances to the model according to rule parameters. One method splits straight
 * pipes, ducts, cable trays and conduits at points chosen by a layout rule and joins each pair of
 * pieces with a fitting of the chosen symbol. A second passes each room to MyBid.AddPlintus, and a
 * third places an instance beside each door, inside the door's room. Each method reads its values
 * from the RuleParameterSet, converts them to internal length units and records created instances
 * against their source element in the InsertedElementData. A per-row catch skips any element that
 * fails, so the remaining rows are still processed.
 */
using ZenveFen.Revit.Extentions.Common.Serializations.RuleParameters;
using ZenveFen.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using ZenveFen.Utilities;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using static ZenveFen.Geometry.CurveUtils;
using static ZenveFen.Geometry.LineUtils;
using static ZenveFen.Geometry.PointUtils;
using static ZenveFen.Geometry.ProjectionUtils;
using static ZenveFen.MepUtils.ConnectorConnectedToElementConnector;
using static ZenveFen.MepUtils.ConnectorUtils;
using static ZenveFen.MepUtils.FittingUtils;
using static ZenveFen.MepUtils.MepCurveUtils;
using static ZenveFen.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using static ZenveFen.Revit.UnitUtilities.MyUnit;
using static ZenveFen.Utilities.CollectionUtils;
using static ZenveFen.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils;
using static ZenveFen.ElementUtils.SpatialElementUtils;
using static ZenveFen.ElementUtils.HostUtils;
using ZenveFen.MepUtils;
using ZenveFen.ElementUtils;
using ZenveFen.ElementExtentions;
using System.Linq.Expressions;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.Revit.Extentions.InsertElements.InsertElements;
using ZenveFen.Revit.UnitUtilities;

namespace ZenveFen.Revit.Extentions.VB
{
public partial class ElementInserRules : InsertElements.InsertElements.ElementInserRules
{
        /// <summary>
        /// Runs only when SEExtension is at most 0.0001; otherwise nothing is inserted. The split
        /// needs an open Transaction from the caller, because each split point is wrapped in a
        /// SubTransaction, which Revit can only start inside an active transaction.
        /// </summary>
        private void InsetElementsSplit(UIApplication uiApp, RuleParameterSet oRuleParameterSet, FamilySymbol oFamilySymbol, InsertedElementData oElementSet)
        {
           Document oDoc = uiApp.ActiveUIDocument.Document;
            var oPar = new ParameterChanger(_relatedElements);

            double offset = oRuleParameterSet.GetValueDouble("Offset");
            double elevation = oRuleParameterSet.GetValueDouble("Elevation");

            double LayoutDirection = oRuleParameterSet.GetValueDouble("LayoutDirection");

            var extensionSE = oRuleParameterSet.GetValueDouble("SEExtension");

            var sLayoutRule = oRuleParameterSet.GetValueString("LayoutRule");
            var sLayoutRuleValue = oRuleParameterSet.GetValueString("LayoutRuleValue");

            var sJustification = oRuleParameterSet.GetValueString("Justification");
            // Convert.ToInt32 sits outside any try here, so a non-numeric LayoutRule or
            // Justification string throws to the caller before any row is touched.
            var layoutRule = (LayoutRule)(Convert.ToInt32(sLayoutRule));
            var justification = (Justification)Convert.ToInt32(sJustification);
            // The checked cast throws OverflowException if the rounded direction does not fit in
            // an int.
            int iLayoutDirection = checked((int)System.Math.Round(LayoutDirection));

            double prep = 0;
            int count = 0;
            bool lenghtOrCount = false;//она будет true когда считаем по количеству, инче false
            if (extensionSE <= 0.0001)
            {
                // Example: CountOfStep with value "4" gives count 4 and lenghtOrCount true, while
                // prep stays 0, so xLayoutStep is 0. LenghtStep sets only prep and leaves count at
                // 0. Any other rule leaves all three at their defaults.
                switch (layoutRule)
                {
                    case LayoutRule.LenghtStep:                        
                              prep = Convert.ToDouble(sLayoutRuleValue);
                              break;
                   case LayoutRule.CountOfStep:
                              count = Convert.ToInt32(sLayoutRuleValue);
                              lenghtOrCount = true;
                              break;
                }

                // The same extension value feeds both the end offset and the layout point passed
                // on as the elevation, so both are zero whenever this branch runs.
                var sOffset = CovertToAPI(extensionSE, uiApp.ActiveUIDocument.Document, UnitType.UT_Length);
                var sLayoutDirection = CovertToAPI(extensionSE, uiApp.ActiveUIDocument.Document, UnitType.UT_Length);
                Double xLayoutStep = CovertToAPI(prep, uiApp.ActiveUIDocument.Document, UnitType.UT_Length);
                Double xElevation = CovertToAPI(elevation, uiApp.ActiveUIDocument.Document, UnitType.UT_Length);
                Double xOffset = CovertToAPI(offset, uiApp.ActiveUIDocument.Document, UnitType.UT_Length);
              // Each row's "ElementObject" is expected to be an Element. Any exception inside the
              // row's try, including a failed cast, skips that row silently.
              foreach (DataRow row in this._relatedElements.Rows)
              {
                  try
                    {

                        Element selecterElement = (Element)row["ElementObject"];
                        // Only matching pairs pass: pipe fitting on pipe, duct fitting on duct,
                        // cable tray fitting on cable tray, conduit fitting on conduit. Any other
                        // combination leaves allowct false and the row is skipped.
                        bool allowct = false;
                        if (oFamilySymbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting && selecterElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeCurves)
                        {
                            allowct = true;
                        }


                        if (oFamilySymbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting && selecterElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctCurves)
                        {
                            allowct = true;
                        }

                        if (oFamilySymbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_CableTrayFitting && selecterElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_CableTray)
                        {
                            allowct = true;
                        }

                        if (oFamilySymbol.Category.Id.IntegerValue == (int)BuiltInCategory.OST_ConduitFitting && selecterElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Conduit)
                        {
                            allowct = true;
                        }

                        if (!allowct) continue;

                        Element element = selecterElement;


                        var info = new ElementInfo(element, true);
                        info.SetLevelObjectByName();
                        var lvl = info.LevelObject;
                        
                        
                        // Falls back to RBS_OFFSET_PARAM when the start offset parameter yields
                        // null. If both are null, dblOffsetFromLavel stays null.
                        object objOffsetFromLavel = ParameterUtils.GetParameterValue(element, BuiltInParameter.RBS_START_OFFSET_PARAM);



                        if (objOffsetFromLavel == null)
                        {
                            objOffsetFromLavel = ParameterUtils.GetParameterValue(element, BuiltInParameter.RBS_OFFSET_PARAM);
                        }

                        double? dblOffsetFromLavel = null;
                        if (objOffsetFromLavel != null)
                        {
                            dblOffsetFromLavel = Convert.ToDouble(objOffsetFromLavel);
                        }


                        if (!ZenveFen.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, element.Document)) continue; //Если блок не принадлежит документу с проектом то пропускаем

                        if (element.Location == null) continue; // если нет локации то пропускаем блок

                        if (!(element.Location is LocationCurve)) continue; // если локация не кривая то пропускаем

                        // The cloned line keeps the full original geometry. Its end points, taken
                        // below, are used after all splits to reconnect the outer ends.
                        Curve curve = ZenveFen.ElementUtils.GeometryUtils.LocationExtensionUtils.GetLocationCurveCurveRecalculated(element).Clone(); // берем локацию мепкривой

                        if (!(curve is Line)) continue; // проверяем является ли локация линией

                        bool isVerticalLine = ((Line)curve).IsLineVertical(); // проверяем вертикальная локация или нет

                        XYZ oCurveStart = curve.GetEndPoint(0);

                        XYZ oCurveEnd = curve.GetEndPoint(1);

                        XYZ curvedirection = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();// нормализуем вектора

                        // The cross product with the Z axis gives a horizontal vector across the
                        // run. xOffset shifts each split point sideways along this vector.
                        XYZ oPerpendicular = curvedirection.CrossProduct(new XYZ(0, 0, 1)).Normalize();

                        Curve exemCurve = curve;
                        double offsest = sOffset;

                        double startDistance = 0;
                        double endDistance = 0;

                        // Returns the split points for the configured step or count, offset and
                        // justification. A null result skips the element. startDistance and
                        // endDistance are passed by ref and may be updated by the call.
                        var xyzCollection = GetPointsOnLineByRuleParameters(element, exemCurve, offsest, sLayoutDirection, lenghtOrCount, count, xLayoutStep, justification, ref startDistance, ref endDistance);
                        if (xyzCollection == null) continue;
                        // Each point is mapped through GetLocationCurveFrommStart and the list is
                        // ordered by distance from the curve start. The loop below therefore
                        // handles points in order along the line.
                        var sortedPoints = xyzCollection.Select(c => new { item = GetLocationCurveFrommStart(c, exemCurve), d = GetDistanceFromStart(exemCurve, c) }).OrderBy(c => c.d).Select(c => c.item).ToList();

                        List<Element> dPipes = new List<Element>();
                        // Elements already connected inside the curve are found first. When there
                        // are any, nearby points are dropped, the elements are disconnected so the
                        // curve can be split, and the original curve is remembered in dPipes so
                        // that Reconnect can later attach them to the right piece.
                        var inCurveElements = MepCurveUtils.GetMepCurvesSideElementsWithInCurveConnectorType((MEPCurve)element);  // получили список внутренних элементов кривой
                        if (!IsNullOrEmptyIList(inCurveElements))
                        {
                            // Removes each sorted point that IsInsideTolerance reports as within
                            // the offset tolerance along the curve direction.
                            sortedPoints.RemoveAll(oRPO => IsInsideTolerance(oRPO, offsest, curvedirection, xyzCollection));
                            foreach (var e in inCurveElements) e.Disconect(); 
                            dPipes.Add(element);

                        }
                        foreach (var el in sortedPoints)
                        {

                            XYZ pPoint = el + oPerpendicular * (xOffset);
                            FamilyInstance newFiting = null; Element newPipe = null; List<Connector> oConnectorLst = null;
                            DocumentRefreshUtils.RegenerateDocument(oDoc);
                            // Each point gets its own sub-transaction, so a failed fitting check
                            // rolls back that point's split and fitting without undoing earlier
                            // points.
                            oConnectorLst = null; SubTransaction t1 = new SubTransaction(oDoc); t1.Start();
                            bool bCommit = true;
                            try
                            {
                                
                                // Splits the current piece. After a successful fitting, element
                                // becomes this returned piece, so the next point in the sorted
                                // list is split on it.
                                newPipe = ZenveFen.ElementUtils.GeometryUtils.LocationExtensionUtils.SplitElement(element, pPoint); 

                                if (element != null && newPipe != null)
                                {
                                    if (!IsNullOrEmptyIList(inCurveElements))
                                  dPipes.Add(newPipe);
                                }

                                DocumentRefreshUtils.RegenerateDocument(oDoc);

                                List<Connector> conn = ConnectorUtils.GetConnectorsAtPoint(oDoc, pPoint);
                                // A fitting is created only when exactly two connectors meet at
                                // the split point. Otherwise bCommit stays true and the split is
                                // committed without a fitting.
                                if (conn != null && conn.Count == 2)
                                {
                                    newFiting = FittingUtils.NewUnionFitting(oDoc, conn[0], conn[1], curvedirection);
                                    
                                    DocumentRefreshUtils.RegenerateDocument(oDoc);


                                    // When the union's connectors do not check out against the
                                    // curve, the fitting is cleared and the whole sub-transaction,
                                    // including the split, is rolled back.
                                    if (!MepCurveUtils.CheckUnionConnectors(ref newFiting, (MEPCurve)element, ref oConnectorLst))
                                    {
                                        DocumentRefreshUtils.RegenerateDocument(uiApp);
                                        newFiting = null;
                                        bCommit = false;
                                    }

                                    if (newFiting != null)
                                    {
                                        ElementInfoUtils.ChangeTypeId(ref newFiting, oFamilySymbol.Id);
                                        // After the type change, a zero-length move followed by
                                        // regeneration leaves the fitting where it is.
                                        ElementTransformUtils.MoveElement(oDoc, newFiting.Id, XYZ.Zero); DocumentRefreshUtils.RegenerateDocument(oDoc);
                                    }
                                }

                                if (bCommit) t1.Commit(); else t1.RollBack();
                            }
                            catch (Exception e) { t1.RollBack(); }

                            DocumentRefreshUtils.RegenerateDocument(uiApp);
                            if (newFiting != null)
                            {
                                DocumentRefreshUtils.RegenerateDocument(uiApp);
                                // Records the source curve with its new fitting and the connector
                                // list filled by CheckUnionConnectors.
                                oElementSet.AddItem(element, newFiting).Connectors = oConnectorLst;
                                try { element = newPipe; } catch (Exception e) { }
                                ProceedConnect2Category(ref newFiting, oRuleParameterSet, curve);
                            }
                        }

                        // Reconnects whatever meets at the original start and end points once all
                        // splits on this element are done.
                        ConnectorUtils.ConnectAtPoint(oDoc, oCurveStart);
                        ConnectorUtils.ConnectAtPoint(oDoc, oCurveEnd);


                        // Runs only when inner elements were disconnected. It hands them the list
                        // of the original curve plus every piece created while they were detached.
                        if (!IsNullOrEmptyIList(dPipes) && !IsNullOrEmptyIList(inCurveElements))
                        {
                            Reconnect(inCurveElements, dPipes);
                        }
                    }
                    catch (Exception e) { };
                }
            }
        }

        /// <summary>
        /// Reads the unit system once. Elevation and offset are converted from those user units to
        /// feet before each call.
        /// </summary>
        private void InsetElementsPlintus_new(UIApplication uiApp,
               InsertedElementData oElementSet, FamilySymbol oFamilySymbol,
               RuleParameterSet oRuleParameterSet
               )        {
            String unitType = GetUnitSystem(uiApp.ActiveUIDocument.Document);

            var elevation = oRuleParameterSet.GetValueDouble("Elevation");
            // Example: an Offset of 20 becomes -20 before conversion.
            var offset = oRuleParameterSet.GetValueDouble("Offset") * -1; //Без этой конструкции Offset уходил в + и не позволял спозиционировать плинтус относительно стены//

            foreach (DataRow row in this._relatedElements.Rows)
            {
                try
                {
                    // A row whose object is not a SpatialElement throws here and is skipped by the
                    // catch.
                    SpatialElement oElement = (SpatialElement)row["ElementObject"];


                    if (!ZenveFen.ElementUtils.DocumentUtils.IsActiveUIDocument(_uiApp, oElement.Document)) continue; //Если помещение не принадлежит документу-хозяину ревита то пропускаем

                    // Each room in the active document is passed to MyBid.AddPlintus, together
                    // with the symbol, the converted elevation and offset, the result set and the
                    // rule set.
                    MyBid.AddPlintus(uiApp, oElement, oFamilySymbol, UserUnitsToFeet(elevation, unitType), UserUnitsToFeet(offset, unitType), oElementSet, oRuleParameterSet);

      
                }
                catch (Exception e) { };
            }
            
        }

        /// <summary>
        /// Places one instance per door, on the room side of its host wall, beside the door. The
        /// instance is shifted from the door's location opposite the door's hand orientation.
        /// </summary>
        private void InsetElementsNearDoors_new(UIApplication uiApp,
             InsertedElementData oElementSet, FamilySymbol oFamilySymbol,
             RuleParameterSet oRuleParameterSet
             )
        {
            // A fixed 50 mm margin in internal units. It is only used to check that the placement
            // point keeps that clearance within the boundary line.
            double offset = MyUnit.CovertToAPI(50, DisplayUnitType.DUT_MILLIMETERS);
            List<DataRow> rows = null;

            try
            {
                // If the symbol belongs to another document, or GetRows returns null or throws,
                // the method returns before placing anything.
                if (!DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document))
                {
                    UtilitiesVB.ShowMessage("message100");
                    return;
                }

                rows = GetRows();
                if (rows == null) return;
            }
            catch (Exception e)
            {
                return;
            }

            for (int i = 0; i <= rows.Count - 1; i += 1)
            {

                try
                {
                    DataRow CurrentRow = rows[i];
                    Element Element = GetElement(uiApp, CurrentRow, false);
                    if (Element == null) continue;

                    // A non-FamilyInstance element, or a door whose host is not a Wall, throws a
                    // cast exception and is skipped by the catch.
                    FamilyInstance oDoor = (FamilyInstance)Element;
                    if (oDoor.Category.Id.IntegerValue != (int)BuiltInCategory.OST_Doors) continue;

                    Wall Wall = (Wall)oDoor.Host;
                    XYZ DoorLocationPoint = ZenveFen.Geometry.LocationUtils.GetLocationPointPoint(oDoor);

                    SpatialElement Room = ElementInfoCS.GetSpatialElement(new ElementInfoCS(oDoor, true), false);

                    if (Room == null) continue;

                    FamilyInstance oNewElement = null;
                    double wOffsetFromLavel = oRuleParameterSet.GetValueDouble("Offset");

                    // Offset is converted from the document's current display units for length.
                    wOffsetFromLavel = MyUnit.CovertToAPI(wOffsetFromLavel, uiApp.ActiveUIDocument.Document.GetUnits().GetFormatOptions(UnitType.UT_Length).DisplayUnits);






                    double doorweight = 0;
                    double doorheight = 0;

                    GetWidthAndHeight(oDoor, ref doorweight, ref doorheight);

                    XYZ vec; XYZ Beginp = null;

                    // The room boundary segment lying along the door's wall. Without one, the door
                    // is skipped.
                    Line bl = GetBoundaryLineFull(Room, Wall);

                    if (bl == null) continue;

                    Beginp = new XYZ(bl.GetEndPoint(0).X, bl.GetEndPoint(0).Y, bl.GetEndPoint(0).Z);
                    XYZ endp = new XYZ(bl.GetEndPoint(1).X, bl.GetEndPoint(1).Y, bl.GetEndPoint(1).Z);
                    XYZ dir = (endp - Beginp).Normalize();
                    vec = oDoor.HandOrientation.Normalize() * -1;
                    // Example: a door 3 ft wide with an Offset of 0.5 ft puts newPoint 2 ft from
                    // the door's location point, against its hand direction.
                    XYZ newPoint = DoorLocationPoint + vec * (doorweight / 2 + wOffsetFromLavel);

                    XYZ p;





                    // The door's location projected onto the boundary line must lie inside the
                    // room, so the instance goes on the room's side of the wall. If it does not,
                    // nothing is placed for this door.
                    p = GetPointProjected(bl, DoorLocationPoint);



                    FamilyHostingBehavior oHostingBehavior = oFamilySymbol.GetFamilyHostingBehavior();


                    if (IsPointInSpatialElement(Room, p, true))
                    {
                        // Skips the door when the point another 50 mm further along is outside the
                        // boundary line's limits.
                        if (!(IsPointInBoundLimits(newPoint + vec * offset, bl))) continue;
                        // Face-hosted families are placed through InsetElementFace with the
                        // converted Elevation. All other families are created on the wall at the
                        // room's level.
                        if (oHostingBehavior == FamilyHostingBehavior.Face)
                        {
                            



                            double offsetFromLavel = oRuleParameterSet.GetValueDouble("Elevation");

                            offsetFromLavel = MyUnit.CovertToAPI(offsetFromLavel, uiApp.ActiveUIDocument.Document, UnitType.UT_Length);
                            InsetElementFace(uiApp, oFamilySymbol, Wall, newPoint, Room, offsetFromLavel , bl, ref oNewElement);
                        }
                        else oNewElement = NewFamilyInstance(uiApp.ActiveUIDocument.Document, newPoint, oFamilySymbol, Wall, Room.Level(), StructuralType.NonStructural);

                       try { uiApp.ActiveUIDocument.Document.Regenerate(); } catch (Exception ex) { }
                    }
                    if (oNewElement != null)
                    {
                        try
                        {
                            // Copies the door's phase to the new instance. Any failure there is
                            // ignored and placement continues.
                            Phase phase = oDoor.GetPhase();

                            oNewElement.get_Parameter(BuiltInParameter.PHASE_CREATED).Set(phase.Id);
                        }
                        catch (Exception e) { }
                        DocumentRefreshUtils.RegenerateDocument(uiApp);

                        oElementSet.AddItem(oDoor, oNewElement);

                        // For non-face families the Elevation is written to
                        // INSTANCE_ELEVATION_PARAM, converted with that parameter's own display
                        // unit type, and only when it stores a double.
                        if ((oHostingBehavior != FamilyHostingBehavior.Face))
                            {
                            Parameter HostOffsetParam = oNewElement.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM);

                            if (HostOffsetParam != null && HostOffsetParam.StorageType == StorageType.Double)
                            {

                                double dOffsetFromLavel = oRuleParameterSet.GetValueDouble("Elevation");

                                dOffsetFromLavel = MyUnit.CovertToAPI(dOffsetFromLavel, HostOffsetParam.DisplayUnitType);

                                HostOffsetParam.Set(dOffsetFromLavel);                                                          



                            }
                        }
                        DocumentRefreshUtils.RegenerateDocument(uiApp);
                        if (oHostingBehavior == FamilyHostingBehavior.Wall) FlipIfNeeded(oNewElement, Room, Wall.Width);


                        try { uiApp.ActiveUIDocument.Document.Regenerate(); } catch (Exception ex) { }

                        Beginp = ZenveFen.Geometry.LocationUtils.GetLocationPointPoint(oNewElement);

                        // The test point lies 1 internal unit (one foot) along the facing
                        // direction. If it falls outside the room, both facing and hand are
                        // flipped so the instance faces into the room.
                        XYZ facingPoint = Beginp + oNewElement.FacingOrientation * 1;
                        if (!IsPointInSpatialElement(Room, facingPoint, true))
                        {
                            oNewElement.flipFacing(); oNewElement.flipHand();
                        }
                        try { uiApp.ActiveUIDocument.Document.Regenerate(); } catch (Exception e) { }
                    }

                }
                catch (Exception e) { }
            }




        }



    }
}
