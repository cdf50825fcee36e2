/*
 * Connects an inserted family instance to the nearest element of the rule's category found along a
 * vertical line through the instance's location point. The search runs across every document in a
 * DocumentContainer, and each hit is converted into main-document coordinates. Candidates come
 * from two places: elements in a bounded outline in each document, and the intersections of the
 * point element's own host. When several distinct elements are found, those parallel to the main
 * element are dropped. The nearest remaining point drives the attachment record, parameter
 * copying, cutting, the distance parameter and the deck slope. The returned vector runs from the
 * location point to that nearest point, and stays zero when nothing is found or an exception
 * occurs before it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using ZenveFen.Common;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.Extentions.MEP.Common;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.InsertExtensions
{
    public class Connect2Category
    {
        public static int times = 0;

        /// <summary>
        /// pEC supplies a host element and point that are tested even when the category scan finds
        /// nothing, and isEndFace decides which direction the reference line for distance measuring
        /// takes.
        /// </summary>
        public static XYZ ProceedConnect2Category(UIApplication uiApp, FamilyInstance oFamilyInstance, PointElementAndCurve pEC, FramingExtensions4D.Forms.SmartDetails.VM.Rules.SDRule rule, Curve detailsHostElementCurve, Element mainElement, bool isEndFace)
        {
            XYZ vector = XYZ.Zero;
            try
            {
                // Regeneration follows the slope copy so that the instance location and parameters
                // read below reflect the copied slope.
                Extentions.InsertElements.InsertElements.ElementInserRules.CopySlopeFromHost(oFamilyInstance, oFamilyInstance.GetHost(), detailsHostElementCurve);
                DocumentContainer documents = new DocumentContainer(uiApp, true);
                documents.RegenerateDocument();
                Parameter parDiameter = oFamilyInstance.GetParameter("Connection Rotation");
                // When the family has no deck slope parameter this stays null and the rotation
                // section below sets nothing.
                Parameter parDeckSlope = oFamilyInstance.GetParameter(HangersManager.DeckSlope_ParameterName);

                // scanning categories
                List<BuiltInCategory> categories = new List<BuiltInCategory>();
                // At most one category is scanned; when the rule holds the invalid id the list
                // stays empty, the scan loop is skipped and only the pEC host is tested.
                if (rule.ConnTypeSettings.CategoryID != ElementId.InvalidElementId.IntegerValue)
                {
                    var bic = (BuiltInCategory)rule.ConnTypeSettings.CategoryID;
                    categories.Add(bic);
                }

                // to avoid self joining
                string uniqueID = oFamilyInstance.UniqueId;

                // scanning for points
                XYZ xyz = oFamilyInstance.GetLocationPointPoint();
                Line pointLine = null;
                XYZ upDirectionVector = XYZ.BasisZ;

                // The default reach is 999,000 internal units; a rule value replaces it only when
                // its magnitude exceeds 0.001, and a failure reading it keeps the default.
                double maximalDistance = 999.0 * 1000.0;
                try
                {
                    var value = rule.ConnTypeSettings.MaximalSearchingDistance;
                    if (Math.Abs(value) > 0.001)
                    {
                        maximalDistance = value;
                    }
                }
                catch (Exception)
                {
                }
                // Down negates the reach, so the search segment runs from the point along negative
                // BasisZ instead of positive.
                if (rule.ConnTypeSettings.ConnectionDirection == FramingExtensions4D.Forms.SmartDetails.WorkShop.ConnectionDirection.Down)
                {
                    maximalDistance *= -1;
                }

                // Holds every candidate hit in main-document coordinates, paired with the element
                // hit and its face or plane data.
                List<PointAndElement> settingPointsList = new List<PointAndElement>();
                foreach (var category in categories)
                {
                    foreach (var documentInfo in documents.AllDocumentsInfo)
                    {
                        // The location point and up vector are mapped into this document's
                        // coordinates so that the outline and lines match its elements.
                        XYZ point = documentInfo.OfPointInInstance(xyz);
                        XYZ vector_ = documentInfo.OfVectorInInstance(upDirectionVector);
                        Line line = LineUtils.NewLineUnbound(point, vector_);

                        // The collector covers only the outline between the point and the far end
                        // of the reach. pointLine is the bounded segment of the same extent and is
                        // overwritten per document, so after the loop it holds the last document's
                        // segment.
                        FilteredElementCollector scanDocument = documentInfo.Doc.GetFilteredElementCollectorByOutlinePointsVertical(point, point + vector_ * maximalDistance);
                        pointLine = LineUtils.NewLineBound(point, point + vector_ * maximalDistance);
                        scanDocument.OfCategory(category);
                        // Reference planes are not found by category, so the collector is replaced
                        // by a class filter on the same document.
                        if (category == BuiltInCategory.OST_CLines)
                        {
                            scanDocument = documentInfo.Doc.GetFilteredElementCollectorByClass(typeof(ReferencePlane));
                        }
                        foreach (Element e in scanDocument)
                        {
                            // The main element is skipped by Id, which is compared even for
                            // elements of other documents.
                            if (e.Id != mainElement.Id)
                            {
                                bool selfFounded = false;
                                List<Element> superComponents = null;
                                // An element whose super component chain (with more than one
                                // entry) contains the inserted instance is nested in it and is
                                // skipped, so the instance never connects to itself.
                                e.GetAllSuperComponents(ref superComponents);
                                if (superComponents != null && superComponents.Count > 1)
                                {
                                    foreach (var item in superComponents)
                                    {
                                        if (item.UniqueId == uniqueID)
                                        {
                                            selfFounded = true;
                                            break;
                                        }
                                    }
                                }
                                if (!selfFounded)
                                {
                                    List<PointAndElement> founded = null;
                                    // The search runs first with the flag true and, only if that
                                    // gives an empty list, again with false.
                                    PointAndElement.FindIntersectionsMethod(line, e, ref founded, true);
                                    if (founded.Count == 0)
                                    {
                                        PointAndElement.FindIntersectionsMethod(line, e, ref founded, false);
                                    }
                                    if (e is ReferencePlane)
                                    {
                                        var referencePlane = e as ReferencePlane;

                                        // The plane is intersected with the bounded segment, not
                                        // the unbound line, so planes beyond the reach give null
                                        // and add nothing.
                                        XYZ intersectPoint = IntersectionUtils.LinePlaneIntersection(referencePlane.GetPlane(), pointLine);
                                        if (intersectPoint != null)
                                        {
                                            if (founded == null)
                                            {
                                                founded = new List<PointAndElement>();
                                            }

                                            founded.Add(new PointAndElement(intersectPoint, referencePlane, referencePlane.GetPlane()));
                                        }

                                    }
                                    // adding points with perpendicular projections
                                    if (founded != null)
                                    {
                                        foreach (var foundPoint in founded)
                                        {
                                            // A hit is kept only when it projects perpendicularly
                                            // onto the bounded segment; it is then converted back
                                            // to main-document coordinates.
                                            XYZ xYZ_rep = pointLine.GetPointProjectedPerpendicular(foundPoint.Point);
                                            if (xYZ_rep != null)
                                            {
                                                XYZ xYZ = documentInfo.OfPointInMainDocument(foundPoint.Point);
                                                settingPointsList.Add(new PointAndElement(xYZ, foundPoint.Element, foundPoint.AdditionalData));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #region Scanning for point element host

                try
                {
                    // The pEC host is tested only when it is not already a candidate (by
                    // UniqueId). Its unbound line uses main-document coordinates, so hits are
                    // added untransformed, and any failure here is ignored.
                    if (pEC.Element != null &&
                        !settingPointsList.Any(x => x.Element.UniqueId == pEC.Element.UniqueId))
                    {
                        Line lineX = LineUtils.NewLineUnbound(pEC.Point, upDirectionVector);
                        List<PointAndElement> founded = null;
                        PointAndElement.FindIntersectionsMethod(lineX, pEC.Element, ref founded, true);
                        if (founded.Count == 0)
                        {
                            PointAndElement.FindIntersectionsMethod(lineX, pEC.Element, ref founded, false);
                        }

                        if (!founded.IsNullOrEmptyIList())
                        {
                            foreach (var foundPoint in founded)
                            {
                                XYZ xYZ_rep = lineX.GetPointProjectedPerpendicular(foundPoint.Point);
                                if (xYZ_rep != null)
                                {
                                    settingPointsList.Add(new PointAndElement(foundPoint.Point, foundPoint.Element, foundPoint.AdditionalData));
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

                #endregion

                // create "found only" list
                List<Element> foundList = new List<Element>();
                // Builds a list of distinct elements by Id, used only to count how many different
                // elements were hit.
                foreach (var iEC in settingPointsList)
                {
                    if (foundList.Find(x => x.Id == iEC.Element.Id) == null)
                    {
                        foundList.Add(iEC.Element);
                    }
                }

                // With more than one distinct element, candidates whose location line is parallel
                // to the main element are dropped; one with no location line (a plane, a deck) stays.
                if (foundList.Count > 1)
                {
                    // remove parallel
                    List<PointAndElement> apointsList = settingPointsList;
                    // The loop walks the unfiltered list while filtering the copy, and removes
                    // every point of an element whose location line is parallel to the main
                    // element. For example, a parallel beam and a deck: the beam's points go and
                    // the deck's stay. If every candidate is parallel, the list ends empty and
                    // nothing is set.
                    foreach (var iElement in settingPointsList)
                    {
                        var line00 = mainElement.GetLocationCurveLine();
                        var line01 = iElement.Element.GetLocationCurveLine();
                        if (line01 != null && LineUtils.IsLinesParallel(line00, line01))
                        {
                            apointsList = apointsList.FindAll(x => (x.Element.Id != iElement.Element.Id));
                        }
                    }
                    settingPointsList = apointsList;
                }

                #region set main points


                if (settingPointsList.Count > 0)
                {
                    // The hit closest to the instance location wins; its element gets the
                    // attachment record and then donates its General and Geometry group
                    // parameters.
                    PointAndElement nearestPoint = PointAndElement.GetNearestPoint(xyz, settingPointsList);
                    HangersManager.AddNewAttachment(oFamilyInstance, nearestPoint, rule.ConnTypeSettings.ConnectionType.ToString());
                    ParameterCopier.CopyParametersFromConnectsToInsertedElement(nearestPoint.Element, oFamilyInstance, BuiltInParameterGroup.PG_GENERAL, true, true);
                    ParameterCopier.CopyParametersFromConnectsToInsertedElement(nearestPoint.Element, oFamilyInstance, BuiltInParameterGroup.PG_GEOMETRY, true, true);

                    
                    // pointLine is set only if a scan ran. The reference curve is then rebuilt as
                    // an unbound line through the location point, along the main element's
                    // location line for an end face or along the passed curve otherwise.
                    if (pointLine != null)
                    {
                        if (isEndFace)
                        {
                            Line hostLine = mainElement.GetLocationCurveLine();
                            detailsHostElementCurve = LineUtils.NewLineUnbound(xyz, hostLine.Direction);
                        }
                        else
                        {
                            Line blackLine = detailsHostElementCurve as Line;
                            detailsHostElementCurve = LineUtils.NewLineUnbound(xyz, blackLine.Direction);
                        }
                    }

                    // Change geometry
                    Extentions.InsertElements.InsertElements.ElementInserRules.CutConnected(nearestPoint.Element, oFamilyInstance);

                    // For vertical types the distance is the offset of the hit from the reference
                    // line. For example, a line along X through (0,0,10) and a hit at (3,0,7)
                    // project to (3,0,10), giving distance 3.
                    XYZ intersectionPoint = detailsHostElementCurve.GetPointProjected(nearestPoint.Point);
                    Parameter parDistance = GetDistanceToParameter(oFamilyInstance, rule);
                    if (parDistance != null)
                    {
                        double distanceValue = 0;
                        if (rule.ConnTypeSettings.ConnectionType.IsVertical())
                        {
                            distanceValue = intersectionPoint.DistanceTo(nearestPoint.Point);
                        }
                        else if (rule.ConnTypeSettings.ConnectionType.IsHorizontal())
                        {
                            // Horizontal types instead measure from the pEC host's location line
                            // to pEC's recalculated point, falling back to its original point when
                            // none was recalculated.
                            distanceValue = ((Line)((LocationCurve)pEC.Element.Location).Curve).Distance(pEC.RecalulatedPoint == null ? pEC.Point : pEC.RecalulatedPoint);
                        }
                        parDistance.Set(distanceValue);
                    }
                    // This is the method's result; failures after this line leave it set.
                    vector = VectorUtils.GetVector(xyz, nearestPoint.Point);


                    #region Set rotation

                    try
                    {
                        if (parDeckSlope != null)
                        {
                            // For a face, a normal collinear with Z (tolerance 0.001) gives slope
                            // 0. Otherwise the angle from Z to the normal is measured about the
                            // reversed hand orientation.
                            if (nearestPoint.AdditionalData is PlanarFace)
                            {
                                PlanarFace planarFace = nearestPoint.AdditionalData as PlanarFace;
                                XYZ yZRef = nearestPoint.AdditionalDataNormal;
                                if (!VectorUtils.IsCollinearVectors(XYZ.BasisZ, yZRef, 0.001))
                                {
                                    double angle = XYZ.BasisZ.AngleOnPlaneTo(yZRef, oFamilyInstance.HandOrientation * -1);
                                    // Angles within a quarter turn below a full turn are shifted
                                    // negative, so 6.109 rad (350°) becomes about -0.1745 rad
                                    // (-10°), giving small signed tilts.
                                    if (Math.Abs(2 * Math.PI - angle) < Math.PI / 2)
                                    {
                                        angle -= 2 * Math.PI;
                                    }
                                    parDeckSlope.Set(angle);
                                }
                                else
                                {
                                    parDeckSlope.Set(0);
                                }
                            }
                            else if (nearestPoint.AdditionalData is Plane)
                            {
                                Plane planarFace = nearestPoint.AdditionalData as Plane;
                                XYZ yZRef = nearestPoint.AdditionalDataNormal;
                                // A plane normal whose Z is below 0.001 is reversed first, so
                                // (0,0.2,-0.98) becomes (0,-0.2,0.98) before the same angle rule
                                // applies.
                                if (yZRef.Z < 0.001)
                                {
                                    yZRef *= -1;
                                }
                                if (!VectorUtils.IsCollinearVectors(XYZ.BasisZ, yZRef, 0.001))
                                {
                                    double angle = XYZ.BasisZ.AngleOnPlaneTo(yZRef, oFamilyInstance.HandOrientation * -1);
                                    if (Math.Abs(2 * Math.PI - angle) < Math.PI / 2)
                                    {
                                        angle -= 2 * Math.PI;
                                    }
                                    parDeckSlope.Set(angle);
                                }
                                else
                                {
                                    parDeckSlope.Set(0);
                                }
                            }
                            else
                            {
                                // Hits carrying neither a face nor a plane reset the slope to 0.
                                parDeckSlope.Set(0);
                            }
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                }
                #endregion
                // The second regeneration applies the attachment, cut and parameter changes made
                // above.
                documents.RegenerateDocument();
            }
            catch
            {
            }
            return vector;
        }

        /// <summary>
        /// Returns the distance parameter only when the rule and its settings exist and the
        /// connection type is valid; otherwise returns null and no distance is written.
        /// </summary>
        private static Parameter GetDistanceToParameter(FamilyInstance instance, FramingExtensions4D.Forms.SmartDetails.VM.Rules.SDRule rule)
        {
            if (rule != null && rule.ConnTypeSettings != null && rule.ConnTypeSettings.ConnectionType.IsValidConnection())
            {
                return instance.GetParameter(HangersManager.DistanceTo_ParameterName);
            }
            return null;
        }
    }
}
