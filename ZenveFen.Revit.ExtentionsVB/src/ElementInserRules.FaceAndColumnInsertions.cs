/*
 * Places detail family instances on beams and columns listed in the inherited _relatedElements
 * table, as two methods of a partial class extending the shared ElementInserRules base. The beam
 * method intersects each host's straight location line with the host's own faces and inserts one
 * detail per intersection through InsetElementFace. It then copies host parameters onto the
 * detail, rotates it with RotateZ1, and reruns hosts whose details fail Check4RotateZ1. The column
 * method intersects the top line of every beam in the model with each listed column and places a
 * detail where a beam meets the column exactly once. Both pick the family type from a text
 * parameter, record each placement in the passed InsertedElementData, set
 * _relatedElementsParametersChanged and drive the shared Progress display.
 */
using Microsoft.VisualBasic;
using ZenveFen.Revit.Extentions.InsertElements.InsertElements;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using ZenveFen.Geometry;
using System.Linq;
using System.Data;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.Revit.Extentions.Common.Serializations.RuleParameters;
using ZenveFen.Utilities;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.Common.Controls;
using Ac.Mui;
using Ac.ProgressBar;
using System.Windows.Forms;
using System.Xml;
using ZenveFen.MepUtils;
using ZenveFen.Revit.UnitUtilities;

namespace ZenveFen.Revit.Extentions.VB
{
    public partial class ElementInserRules : ZenveFen.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Works in passes: each pass places details on the hosts in hostElements and gathers them
        /// in localInsertedElementInfos. It then deletes every detail of any host that has a detail
        /// failing Check4RotateZ1, and queues those hosts again. oRuleParameterSet is not read
        /// here.
        /// </summary>
        public void InsetElementsFaceLocationCurveIntersection_new(UIApplication uiApp,
            FamilySymbol oFamilySymbol,
            InsertedElementData oElementSet,
            RuleParameterSet oRuleParameterSet)
        {
            // Pass counter for the rerun limit; with the check placed after each pass, at most six
            // passes run (iCount 0 to 5), and the sixth ends the loop because 5 > 4.
            int iCount = 0;
            // Never set to true here, so the per-host type lookup below always runs.
            var bUseTypeParameter = false;
            var oFamily = oFamilySymbol.Family;
            // Created once over _relatedElements and reused for every detail in every pass.
            var parameterChanger = new ZenveFen.ElementUtils.ParameterChanger(_relatedElements);

            // Sized to the row count, while the counter below goes up once per host per pass and
            // is never reset, so reprocessed hosts continue the numbering past that count.
            Progress.ProgressInit(_relatedElements.Rows.Count);
            int iProgressCount = 0;
            string sElement = Localization.GetString("lbElement");

            // Hosts for the current pass; rows whose ElementObject is missing or is not an Element
            // are dropped by the empty catch.
            var hostElements = new HashSet<Element>();
            foreach (DataRow row in _relatedElements.Rows)
            {
                {
                    try
                    {
                        Element element = (Element)row["ElementObject"];
                        hostElements.Add(element);
                    }
                    catch (Exception ex)
                    {
                    }
                }
                ;
            }

            do
            {
                // Holds only this pass's placements, so the rotation check after the pass looks at
                // new details only.
                var localInsertedElementInfos = new List<InsertedElementInfo>();
                foreach (Element host in hostElements)
                {
                    try
                    {
                        iProgressCount++;
                        Progress.ProgressNext();
                        Progress.SetComment(sElement + " " + iProgressCount);
                        var symbolForHost = oFamilySymbol;
                        if (!bUseTypeParameter)

                        {
                            // A non-empty "Beam Detail Type" must name a type in the same family
                            // or the host is skipped; an empty value keeps the passed symbol.
                            string sParameter = host.GetParameterValueString("Beam Detail Type");
                            if (!string.IsNullOrEmpty(sParameter))
                            {
                                var namedSymbol = ElementInfoUtils.GetSymbol(oFamily, sParameter);
                                if (namedSymbol is not null)
                                {
                                    symbolForHost = namedSymbol;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                        // Only hosts in the active document with a straight-line location curve
                        // are processed; each check skips the host after it has already been
                        // counted in the progress.
                        if (DocumentUtils.IsActiveUIDocument(uiApp, host.Document) == false)
                        {
                            continue;
                        }

                        if (host.Location is null)
                        {
                            continue;
                        }

                        if (host.Location is not LocationCurve)
                        {
                            continue;
                        }

                        if (((LocationCurve)host.Location).Curve is not Line)
                        {
                            continue;
                        }

                        var curveBeamAdsk = host.GetLocationCurveCurveRecalculated();
                        var geometryType = host.GetElementGeometryType();
                        List<Face> facesPrev = null;
                        List<Face> faces = null;
                        List<XYZ> pointIntersections;
                        // For a GeometryInstance, faces are first collected by intersecting a line
                        // on the X axis from -L to L, where L is the curve length (e.g. -6 to 6
                        // for a 6-unit beam); facesPrev is filled by reference and the returned
                        // points are not kept.
                        if (geometryType == ElementGeometryType.GeometryInstance)
                        {
                            IntersectionUtils.GetIntersectionsGeometryInstanceLocal(
                                LineUtils.NewLineBound(new XYZ(curveBeamAdsk.Length * -1, 0d, 0d), new XYZ(curveBeamAdsk.Length, 0d, 0d)),
                                host,
                                ref facesPrev);
                        }
                        ;
                        {
                            // Cloning keeps curveBeamAdsk bounded for RotateZ1 and
                            // InsertedElementInfo below, while the unbound copy also reaches faces
                            // lying past the curve's end points.
                            var unboundBeamLine = (Line)curveBeamAdsk.Clone();
                            unboundBeamLine.MakeUnbound();
                            pointIntersections = IntersectionUtils.GetIntersections(unboundBeamLine, host, ref faces);
                        }

                        CurveUtils.GetEndPoint(curveBeamAdsk, 0);
                        CurveUtils.GetEndPoint(curveBeamAdsk, 1);

                        var i = -1;
                        var loopTo = pointIntersections.Count - 1;
                        for (var I = 0; I <= loopTo; I++)
                        {
                            FamilyInstance? detail = null;
                            try
                            {
                                i++;
                                PlanarFace planarFace_ = null;

                                // planarFace_, used for placement, comes from facesPrev or faces
                                // by geometry type and stays null for any other type, while face_,
                                // used for rotation and the recorded info, always comes from
                                // faces.
                                if (geometryType == ElementGeometryType.GeometryInstance)
                                {
                                    planarFace_ = (PlanarFace)facesPrev[I];
                                }
                                ;
                                if (geometryType == ElementGeometryType.TwoPointLocationCurve)
                                {
                                    planarFace_ = (PlanarFace)faces[I];
                                }
                                ;
                                var face_ = (PlanarFace)faces[I];
                                var ptInsert = new XYZ(0d, 0d, 0d);
                                {
                                    detail = InsetElementFace(uiApp, pointIntersections[I], ptInsert, planarFace_, symbolForHost);
                                    // The host's parameters are copied onto the detail, first in
                                    // general and then for the PG_GEOMETRY group, before RotateZ1
                                    // turns the detail (passed by ref) using the bounded beam
                                    // line, the intersection point and face_.
                                    parameterChanger.Change(host, detail, true);
                                    parameterChanger.Change(host, detail, BuiltInParameterGroup.PG_GEOMETRY, true);

                                    _relatedElementsParametersChanged = true;
                                    RotateZ1(uiApp, ref detail, (Line)curveBeamAdsk, pointIntersections[I], face_, host);

                                    // The level is copied only when the host's LEVEL_PARAM value
                                    // is an ElementId; otherwise the detail keeps the level it got
                                    // on insertion.
                                    var levelIdObject = host.GetParameterValue(BuiltInParameter.LEVEL_PARAM);
                                    if (levelIdObject is not null && levelIdObject is ElementId)
                                    {
                                        var levelId = (ElementId)levelIdObject;
                                        ParameterUtils.SetParameterValue(detail, BuiltInParameter.FAMILY_LEVEL_PARAM, levelId);
                                    }

                                    try
                                    {
                                        // Regenerates after each placement; a failure here is
                                        // ignored and the detail is still recorded.
                                        uiApp.ActiveUIDocument.Document.Regenerate();
                                    }
                                    catch (Exception ex)
                                    {
                                    }

                                    // Recorded both in the caller's set and in this pass's list;
                                    // the list entry also keeps the curve, the point and face_.
                                    oElementSet.AddItem(host, detail);
                                    localInsertedElementInfos.Add(new InsertedElementInfo(detail, host, curveBeamAdsk, pointIntersections[I], face_));
                                }
                            }
                            catch (Exception ex)
                            {
                                // A detail already placed for the failing intersection is deleted, so no unrecorded
                                // detail stays.
                                if (detail is not null)
                                {
                                    DocumentUtils.DeleteElement(uiApp.ActiveUIDocument.Document, detail);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }

                // Two regenerations in a row, each allowed to fail silently, update the document
                // before Check4RotateZ1 reads the new details.
                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch (Exception ex)
                {
                }

                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch (Exception ex)
                {
                }

                // 13.03.2021 need to delete non-rotated elements, as rerun will not have effect
                hostElements = new HashSet<Element>();
                // When any detail of a host fails Check4RotateZ1, every detail placed on that host
                // in this pass is removed from oElementSet and deleted, and the host goes back
                // into hostElements. For example, a beam with three details where only the second
                // fails loses all three and is placed again from scratch in the next pass.
                var notRotatedElements = new List<Element>();
                foreach (var item in localInsertedElementInfos)
                {
                    if (Check4RotateZ1((FamilyInstance)item.Inserted, item.Host) == false)
                    {
                        IEnumerable<InsertedElementInfo> foundInfos = localInsertedElementInfos.Where(it => it.Host.UniqueId == item.Host.UniqueId).Select(it => it);
                        foreach (var item_ in foundInfos)
                        {
                            // The same detail can be reached more than once when several details
                            // on one host fail. It is then added to notRotatedElements twice, and the
                            // second delete throws and is swallowed.
                            oElementSet.Delete(item_.Inserted);
                            hostElements.Add(item_.Host);
                            notRotatedElements.Add(item_.Inserted);
                        }
                    }
                }

                // Deleting after the scan lets the scan see every entry unchanged; each failed
                // delete is ignored.
                foreach (Element element in notRotatedElements)
                {
                    try
                    {
                        DocumentUtils.DeleteElement(uiApp.ActiveUIDocument.Document, element);
                    }
                    catch (Exception ex)
                    {
                    }
                }

                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch (Exception ex)
                {
                }

                // The limit is checked after the deletions, so on the last pass failing details
                // are already removed and their hosts end with no detail.
                if (iCount > 4)
                {
                    break;
                }

                iCount += 1;
            }
            while (hostElements.Count > 0);
        }

        /// <summary>
        /// Places details where beams meet columns: every beam in the active document is collected
        /// once, then each structural column in _relatedElements is intersected with the top line
        /// of each beam. oRuleParameterSet is not read here.
        /// </summary>
        public void InsetElementsColumnConnection_new(UIApplication uiApp,
            FamilySymbol oFamilySymbol,
            InsertedElementData oElementSet,
            RuleParameterSet oRuleParameterSet)
        {
            // Never set to true here, so the beam's "Column Detail Type" lookup always runs.
            var bUseTypeParameter = false;
            var oFamily = oFamilySymbol.Family;
            var parameterChanger = new ZenveFen.ElementUtils.ParameterChanger(_relatedElements);
            // Collected from the whole active document, not from _relatedElements, so any beam
            // meeting a listed column can get a detail; only instances passing BeamUtils.isBeam
            // are kept, each paired with its top bound line.
            var beams = CollectorUtils.GetElementsByTypeAndCategory(uiApp.ActiveUIDocument.Document, typeof(FamilyInstance), BuiltInCategory.OST_StructuralFraming);
            var beamDatas = new List<BeamData>();
            foreach (Element element in beams)
            {
                if (BeamUtils.isBeam((FamilyInstance)element))
                {
                    Curve oCurve = BeamUtils.GetTopBoundLine(uiApp.Application, (FamilyInstance)element);
                    beamDatas.Add(new BeamData((FamilyInstance)element, oCurve));
                }
            }

            var categoryId = (int)BuiltInCategory.OST_StructuralColumns;
            Progress.ProgressInit(_relatedElements.Rows.Count);
            int iProgressCount = 0;

            // Built from the _uiApp field rather than the uiApp parameter, and the active-document
            // check below also uses _uiApp.
            var _CalculateCoordinates = new CalculateCoordinates(_uiApp, false);
            foreach (DataRow row in _relatedElements.Rows)
            {
                {
                    try
                    {
                        iProgressCount += 1;
                        Progress.ProgressNext();

                        Element host = (Element)row["ElementObject"];

                        // The top elevation is computed before the category check, so it also runs
                        // for rows that are skipped; an exception from it goes to the outer catch
                        // and skips the row.
                        var projectElevationTop = _CalculateCoordinates.CalculateProjectElevationTop(host, null);
                        if (host.Category.Id.IntegerValue != categoryId)
                        {
                            continue;
                        }

                        // Only structural columns in the active document with a point location go
                        // on to the beam loop.
                        if (DocumentUtils.IsActiveUIDocument(_uiApp, host.Document) == false)
                        {
                            continue;
                        }

                        if (host.Location is null)
                        {
                            continue;
                        }

                        if (host.Location is not LocationPoint)
                        {
                            continue;
                        }

                        var geometryType = host.GetElementGeometryType();
                        Transform transform = null;
                        List<Face> faces = null;
                        {
                            // For a GeometryInstance, the instance transform and all instance
                            // faces are read once per column and reused for every beam; for other
                            // types both stay null.
                            if (geometryType == ElementGeometryType.GeometryInstance)
                            {
                                transform = host.GetInstanceTransform();

                                faces = host.GetFacesInstanceAll();
                            }
                            ;
                        }
                        foreach (BeamData data in beamDatas)
                        {
                            FamilyInstance? detail = null;
                            try
                            {
                                Face? face_ = null;
                                List<Face> facesPrev = null;
                                // facesPrev is filled by reference with the faces hit; a beam
                                // meeting the column at zero or several points gets no detail.
                                List<XYZ> pointIntersections = IntersectionUtils.GetIntersections(data.Curve, host, ref facesPrev);
                                if (pointIntersections.Count == 1)
                                {
                                    XYZ pointInsert = null;
                                    var ptInsert = new XYZ(0d, 0d, 0d);
                                    // The first face hit is the placement face for other geometry
                                    // types and, for instance columns, is matched against the
                                    // instance faces below.
                                    var planarFacePrev = (PlanarFace)facesPrev[0];
                                    var faceOrigin = planarFacePrev.Origin;
                                    FamilySymbol oFamilySymbolUp;
                                    oFamilySymbolUp = oFamilySymbol;
                                    if (bUseTypeParameter == false)
                                    {
                                        // The beam's "Column Detail Type" must name a type in the
                                        // family when non-empty, or this beam is skipped; an empty
                                        // value keeps the passed symbol.
                                        string sParameter = data.Beam.GetParameterValueString("Column Detail Type");
                                        if (!string.IsNullOrEmpty(sParameter))
                                        {
                                            var namedSymbol = ElementInfoUtils.GetSymbol(oFamily, sParameter);
                                            if (namedSymbol is not null)
                                            {
                                                oFamilySymbolUp = namedSymbol;
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                    }

                                    // H3 of the chosen type is added to the intersection height,
                                    // taken as 0 when missing. If the sum is above the column's
                                    // project top elevation, the type named with an " UP" suffix
                                    // is used, or the beam is skipped when no such type exists.
                                    // Example: point Z 10, H3 0.5 and top 10.2 give 10.5 > 10.2,
                                    // so the UP type is chosen.
                                    var h3 = ParameterUtils.GetParameterValueAsDoubleNullable(oFamilySymbolUp, "H3");
                                    if (h3 is null)
                                    {
                                        h3 = 0d;
                                    }

                                    var coord1 = pointIntersections[0].Z + h3;
                                    var dif = coord1 > projectElevationTop;

                                    if (dif == true)
                                    {
                                        string sup = oFamilySymbolUp.Name + " UP";
                                        var symbolUp = ElementInfoUtils.GetSymbol(oFamily, sup);
                                        if (symbolUp is not null)
                                        {
                                            oFamilySymbolUp = symbolUp;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }

                                    if (geometryType == ElementGeometryType.GeometryInstance)
                                    {
                                        // The hit face's origin and edge points are mapped through
                                        // the inverse instance transform so they can be compared
                                        // with the faces from GetFacesInstanceAll.
                                        var facePoint = TransformUtils.GetBasis(faceOrigin, transform.Inverse);
                                        var faceList = new List<Face>();
                                        List<XYZ> edgesPoints = planarFacePrev.GetPointsOfFaceEadges();
                                        var edgesPointsLocal = new List<XYZ>();
                                        foreach (XYZ pointFace in edgesPoints)
                                        {
                                            var pointLocalCoord = TransformUtils.GetBasis(pointFace, transform.Inverse);
                                            edgesPointsLocal.Add(pointLocalCoord);
                                        }

                                        // A planar face matches when its origin lies within 0.001
                                        // of the mapped origin and each of its edge points has
                                        // exactly one mapped edge point within 0.001; every match
                                        // is collected and face_ holds the last one.
                                        foreach (Face faceAdsk in faces)
                                        {
                                            if (faceAdsk is PlanarFace)
                                            {
                                                var planarFaceLocal = (PlanarFace)faceAdsk;

                                                var faceOriginLocal = planarFaceLocal.Origin;
                                                if (facePoint.DistanceTo(faceOriginLocal) < 0.001)
                                                {
                                                    var faceAdskPoints_ = planarFaceLocal.GetPointsOfFaceEadges();
                                                    var check = true;
                                                    for (var i = 0; i <= faceAdskPoints_.Count - 1; i++)
                                                    {
                                                        var foundPoints = edgesPointsLocal.Select(t => new { item = t, dist = t.DistanceTo(faceAdskPoints_[i]) }).Where(c => c.dist < 0.001);
                                                        if (foundPoints.Select(c => new { c.dist, c.item }).Count() != 1)
                                                        {
                                                            check = false;
                                                            break;
                                                        }
                                                    }

                                                    if (check == true)
                                                    {
                                                        face_ = planarFaceLocal;
                                                        faceList.Add(planarFaceLocal);
                                                    }
                                                }
                                            }
                                        }

                                        // When zero or several faces match, face_ becomes the last
                                        // match whose normal has |Z| below 0.001, a vertical face;
                                        // with no such face it keeps the last match, and with no
                                        // match it stays null.
                                        if (faceList.Count != 1)
                                        {
                                            foreach (PlanarFace planarFaceLocal in faceList)
                                            {
                                                if (Math.Abs(planarFaceLocal.FaceNormal.Z) < 0.001)
                                                {
                                                    face_ = planarFaceLocal;
                                                }
                                            }
                                        }

                                        // The detail goes in at the intersection point on the
                                        // matched face, and pointInsert takes that face's normal
                                        // only when face_ is planar.
                                        detail = InsetElementFace(uiApp, pointIntersections[0], ptInsert, face_, oFamilySymbolUp);
                                        if (face_ is PlanarFace)
                                        {
                                            pointInsert = ((PlanarFace)face_).FaceNormal;
                                        }
                                    }
                                    else
                                    {
                                        // Other geometry types place directly on the first face
                                        // hit and always take its normal.
                                        detail = InsetElementFace(uiApp, pointIntersections[0], ptInsert, planarFacePrev, oFamilySymbolUp);
                                        pointInsert = planarFacePrev.FaceNormal;
                                    }

                                    if (detail is not null)
                                    {
                                        // Column parameters are copied first, then the beam's
                                        // PG_GEOMETRY values through Change and Change_;
                                        // "ConnectionHostID" stores the integer id of the beam
                                        // that produced the detail.
                                        parameterChanger.Change(host, detail, true);
                                        parameterChanger.Change(data.Beam, detail, BuiltInParameterGroup.PG_GEOMETRY, true);
                                        parameterChanger.Change_(data.Beam, detail, BuiltInParameterGroup.PG_GEOMETRY);
                                        _relatedElementsParametersChanged = true;
                                        detail.SetParameterValue("ConnectionHostID", data.Beam.Id.IntegerValue);
                                        double valueZ = ((LocationPoint)detail.Location).Point.Z;
                                        {
                                            var beamLine = (Line)data.Curve;
                                            var dir1 = CurveUtils.GetEndPoint(beamLine, 1) - CurveUtils.GetEndPoint(beamLine, 0);
                                            dir1 = dir1.Normalize();
                                        }
                                        // When a normal was found, the detail turns by π/2 (90°)
                                        // about an unbound axis through the intersection point
                                        // along planarFacePrev's normal, in both geometry
                                        // branches.
                                        if (pointInsert is not null)
                                        {
                                            {
                                                var v1 = new XYZ(detail.FacingOrientation.X, detail.FacingOrientation.Y, detail.FacingOrientation.Z);
                                                var line = LineUtils.NewLineUnbound(pointIntersections[0], planarFacePrev.FaceNormal);
                                                Rotate(uiApp, detail, pointIntersections[0], Math.PI / 2, line);
                                                double angle = Math.Abs(v1.AngleTo(detail.FacingOrientation));
                                            }
                                        }

                                        try
                                        {
                                            // The column's LevelId becomes the detail's level; a
                                            // failure is ignored and the detail is kept.
                                            ParameterUtils.SetParameterValue(detail, BuiltInParameter.FAMILY_LEVEL_PARAM, host.LevelId);
                                        }
                                        catch (Exception ex)
                                        {
                                        }

                                        try
                                        {
                                            uiApp.ActiveUIDocument.Document.Regenerate();
                                        }
                                        catch (Exception ex)
                                        {
                                        }

                                        // Only details that reach this point are added to
                                        // oElementSet; an exception before it deletes the detail
                                        // in the catch below.
                                        oElementSet.AddItem(host, detail);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failing beam is skipped, and a detail already placed for it is deleted, so the
                                // column's later beams still get theirs and no unrecorded detail stays.
                                if (detail is not null)
                                {
                                    DocumentUtils.DeleteElement(uiApp.ActiveUIDocument.Document, detail);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }
    }
}
