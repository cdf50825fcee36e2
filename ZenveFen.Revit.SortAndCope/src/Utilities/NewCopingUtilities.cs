/*
 * Finds the framing members that touch a beam's ends and copes or cuts a beam against a list of
 * members. To find neighbours, GetProximityCylinder builds a vertical cylinder solid at each end
 * point of the beam's location curve. An ElementIntersectsSolidFilter, OR-combined for both ends,
 * then selects members from a given list or from every structural framing instance in the
 * document. MakeCoping4SelectedAutomatic takes such a list and either extends and copes the main
 * beam toward each member, or adds void and solid cuts between the two. It uses isBeam and Tangent
 * from Core.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using static ZenveFen.Revit.SortAndCope.Core.Core;

namespace ZenveFen.Revit.SortAndCope.Utilities
{
    public class NewCopingUtilities
    {

        /// <summary>
        /// Return the collection of Beams that are intersection to the beam in any extreme
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="beam"></param>
        /// <param name="allBeams"></param>
        /// <returns></returns>
        public static List<FamilyInstance> GetBeamsIntersectingBemsEnds(Document doc, Element beam, List<FamilyInstance> allBeams, double b, double h)
        {
            List<FamilyInstance> Beams = new List<FamilyInstance>();
            // Beams is replaced only by the finished FindAll result, so any exception, including a
            // beam without a location curve, returns the empty list.
            try
            {
                if (beam is null) return Beams;
                if (h < 0.1) h = 0.1;

                Curve curve = beam.GetLocationCurveCurve();
                Solid proximityCylinder = GetProximityCylinder(doc, CurveUtils.GetEndPoint(curve, 0), h, b*2); // To avoid tangent
                Solid proximityCylinder1 = GetProximityCylinder(doc, CurveUtils.GetEndPoint(curve, 1), h, b*2); // To avoid tangent

                ElementIntersectsSolidFilter filter = new ElementIntersectsSolidFilter(proximityCylinder);
                ElementIntersectsSolidFilter filter1 = new ElementIntersectsSolidFilter(proximityCylinder1);
                LogicalOrFilter filters = new LogicalOrFilter(filter, filter1);

                // PassesFilter tests each list element one by one against the combined end
                // filters. A member that touches either end's cylinder is kept.
                Beams = allBeams.FindAll(x => filters.PassesFilter(x));
            }
            catch { }

            return Beams;
        }


        /// <summary>
        /// Return the collection of Beams that are intersection to the beam in any extreme
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="beam"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static List<FamilyInstance> GetBeamsIntersectingBemsEnds(Document doc, FamilyInstance beam, double b)
        {
            List<FamilyInstance> Beams = new List<FamilyInstance>();
            try
            {

                if (beam is null) return Beams;
                
                Curve curve = beam.GetLocationCurveCurve();
                Solid proximityCylinder = GetProximityCylinder(doc, CurveUtils.GetEndPoint(curve, 0), 0.1, b*2); // To avoid tangent
                Solid proximityCylinder1 = GetProximityCylinder(doc, CurveUtils.GetEndPoint(curve, 1), 0.1, b*2); // To avoid tangent

                ElementIntersectsSolidFilter filter = new ElementIntersectsSolidFilter(proximityCylinder);
                ElementIntersectsSolidFilter filter1 = new ElementIntersectsSolidFilter(proximityCylinder1);
                LogicalOrFilter filters = new LogicalOrFilter(filter, filter1);

                Beams = new FilteredElementCollector(doc)
                    .OfCategory(BuiltInCategory.OST_StructuralFraming)
                    .WhereElementIsNotElementType()
                    .WherePasses(filters)
                    .Cast<FamilyInstance>()
                    .ToList();
            }
            catch { }

            return Beams;
        }

        /// <summary>
        /// Return the collection of Beams that are intersection to the beam in the given extreme
        /// </summary>
        /// <param name="beam"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static List<FamilyInstance> GetBeamsIntersectingBemsEnd(Element beam, int endPoint)
        {
            List<FamilyInstance> Beams = new List<FamilyInstance>();

            try
            {
                if (!(beam is null))
                {
                    double b = beam.GetBeamB();

                    Document doc = beam.Document;
                    Curve curve = beam.GetLocationCurveCurve();
                    Solid proximityCylinder = GetProximityCylinder(doc, CurveUtils.GetEndPoint(curve, endPoint), 0.1, b * 2); // To avoid tangent

                    ElementIntersectsSolidFilter filter = new ElementIntersectsSolidFilter(proximityCylinder);

                    Beams = new FilteredElementCollector(doc)
                        .OfCategory(BuiltInCategory.OST_StructuralFraming)
                        .WhereElementIsNotElementType()
                        .Excluding(new List<ElementId>() { beam.Id })
                        .WherePasses(filter)
                        .Cast<FamilyInstance>()
                        .ToList();
                }
            }
            catch { }

            return Beams;
        }

        /// <summary>
        /// Creates a Solid Region
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="point"></param>
        /// <param name="radius"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Solid GetProximityCylinder(Document doc, XYZ point, double radius = 0.1, double height = 0.2)
        {
            CurveLoop curveLoop = new CurveLoop();
            XYZ baseCenter = point + XYZ.BasisZ.Negate() * (height / 2);
            // The circle is split into two half arcs that together close the loop passed to
            // CreateExtrusionGeometry.
            Arc curveA = CurveUtils.NewArc(baseCenter, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
            Arc curveB = CurveUtils.NewArc(baseCenter, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);
            curveLoop.Append(curveA);
            curveLoop.Append(curveB);
            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { curveLoop }, XYZ.BasisZ, height);
        }

        /// <summary>
        /// Creates a Solid Region
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="point"></param>
        /// <param name="radius"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Solid GetProximityCylinderPointOnBottom(Document doc, XYZ point, double radius = 0.1, double height = 0.2)
        {
            CurveLoop curveLoop = new CurveLoop();
            XYZ baseCenter = point;
            Arc curveA = CurveUtils.NewArc(baseCenter, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
            Arc curveB = CurveUtils.NewArc(baseCenter, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);
            curveLoop.Append(curveA);
            curveLoop.Append(curveB);
            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { curveLoop }, XYZ.BasisZ, height);
        }

        /// <summary>
        /// oBeam is the beam being changed. Each listed member is handled on its own, and a failure
        /// on one member is swallowed so the loop moves on. The method sets parameters and adds
        /// cuts, so under the Revit API it must run inside an open transaction. When useCut is
        /// false, oBeam is extended and coped. When useCut is true, cuts are added, with inverseCut
        /// choosing which element gets cut.
        /// </summary>
        public static void MakeCoping4SelectedAutomatic(Document doc, FamilyInstance oBeam, bool cutWithVoidOnly, double copingDistance, ref List<FamilyInstance> lstBeams, bool useCut = false, bool doubleExtensions = false, bool checkIntersections = false, bool inverseCut = false)
        {
            // A main element that fails isBeam ends the call before any member is looked at.
            if (!isBeam(oBeam)) return;

            Line mainLine = oBeam.GetLocationCurveLine();
            foreach (FamilyInstance fiBeam in lstBeams)
            {
                try
                {
                    if (!isBeam(fiBeam)) continue;

                    LocationCurve locationCurve = fiBeam.Location as LocationCurve;
                    // Only members whose location curve is a straight Line are processed. Arcs and
                    // other curves are skipped without change.
                    if (locationCurve.Curve is Line)
                    {
                        Line memberLine = locationCurve.Curve as Line;
                        bool intersectsMain = false;

                        if (!checkIntersections)
                        {
                            intersectsMain = true;
                        }
                        else
                        {
                            // With checkIntersections on, only an Overlap result from
                            // Line.Intersect counts. Any other result leaves intersectsMain false,
                            // and the member is skipped.
                            if (memberLine.Intersect(mainLine) == SetComparisonResult.Overlap) intersectsMain = true;
                        }

                        if (intersectsMain)
                        {
                            if (!useCut)
                            {
                                double halfWidth = fiBeam.GetBeamBTransformed() / 2;
                                halfWidth = fiBeam.GetBeamB() / 2;

                                double delta1 = 0.0;

                                // Same formula as Core.CalculateDelta without the slope term.
                                // Example: halfWidth 0.25, b0 0.5, angle π/3 gives 0.25/0.866 +
                                // 0.25/1.732 = 0.2887 + 0.1443 = 0.433. doubleExtensions then
                                // makes it 0.866.
                                double angle = BeamUtils.Angle(fiBeam, oBeam);
                                if (Math.Abs(angle - (Math.PI / 2)) > 0.001)  // < 90 grados
                                {
                                    if (angle > (Math.PI / 2)) angle = Math.PI - angle;
                                    double b0 = oBeam.GetBeamBTransformed();
                                    b0 = oBeam.GetBeamB();
                                    delta1 = halfWidth / Math.Sin(angle) + (b0 / 2) / Tangent(angle);
                                }
                                else
                                    delta1 = halfWidth;

                                if (doubleExtensions) delta1 = delta1 * 2;

                                // A main-line end counts as lying on the member when its distance
                                // to the nearest point on the member line is under 0.001. The
                                // start end is tested first, so if both ends qualify only the
                                // start extension changes.
                                if (Math.Abs(memberLine.Project(CurveUtils.GetEndPoint(mainLine, 0)).Distance) < 0.001)
                                {
                                    // Aumentar la extension haia atras 
                                    SortCopeUtilities.SetStartExtension(oBeam, delta1);
                                }
                                else
                                {
                                    // If neither end lies on the member, continue skips it, and no
                                    // coping or limit change is made for that member.
                                    if (Math.Abs(memberLine.Project(CurveUtils.GetEndPoint(mainLine, 1)).Distance) < 0.001)
                                    {

                                        // Aumentar la extension haia adelante
                                        SortCopeUtilities.SetEndExtension(oBeam, delta1);
                                    }
                                    else
                                        continue;
                                }

                                // Add Coping
                                oBeam.AddCoping(fiBeam);

                                // Modify Smart Extension Limit
                                var parametro = oBeam.GetParameter(BuiltInParameter.STRUCTURAL_FRAME_CORNER_CUT_MAX_LENGTH);
                                if (!(parametro is null))
                                {
                                    // The corner-cut maximum length gets copingDistance on each
                                    // coped member's pass. Beams without this parameter are left
                                    // as they are.
                                    parametro.Set(copingDistance);
                                }
                            }
                            else
                            {
                                // Not inverted: oBeam is the element being cut and fiBeam does the
                                // cutting. The inverted branch swaps the two arguments in every
                                // call.
                                if (!inverseCut)
                                {
                                    if (cutWithVoidOnly)
                                    {
                                        // The CanCutVoids check must pass before a void cut is
                                        // added. Errors from the cut are ignored, so members that
                                        // already have a cut or cannot be cut just continue.
                                        if (BeamUtils.CanCutVoids(oBeam, fiBeam))
                                        {
                                            try
                                            {
                                                InstanceVoidCutUtils.AddInstanceVoidCut(doc, oBeam, fiBeam);
                                            }
                                            catch { }
                                        }
                                    }
                                    else
                                    {
                                        // Without cutWithVoidOnly, the void cut and the solid cut
                                        // are each tried behind their own Can check. One or both
                                        // may be added, and each failure is swallowed on its own.
                                        if (BeamUtils.CanCutVoids(oBeam, fiBeam))
                                        {
                                            try
                                            {
                                                InstanceVoidCutUtils.AddInstanceVoidCut(doc, oBeam, fiBeam);
                                            }
                                            catch { }
                                        }
                                        if (BeamUtils.CanCutSolids(oBeam, fiBeam))
                                        {
                                            try
                                            {
                                                SolidSolidCutUtils.AddCutBetweenSolids(doc, oBeam, fiBeam, ZenveFen.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                            }
                                            catch { }
                                        }
                                    }
                                }
                                else
                                {
                                    if (cutWithVoidOnly)
                                    {
                                        if (BeamUtils.CanCutVoids(fiBeam, oBeam))
                                        {
                                            try
                                            {
                                                InstanceVoidCutUtils.AddInstanceVoidCut(doc, fiBeam, oBeam);
                                            }
                                            catch { }
                                        }
                                    }
                                    else
                                    {
                                        if (BeamUtils.CanCutVoids(fiBeam, oBeam))
                                        {
                                            try
                                            {
                                                InstanceVoidCutUtils.AddInstanceVoidCut(doc, fiBeam, oBeam);
                                            }
                                            catch { }
                                        }
                                        if (BeamUtils.CanCutSolids(fiBeam, oBeam))
                                        {
                                            try
                                            {
                                                SolidSolidCutUtils.AddCutBetweenSolids(doc, fiBeam, oBeam, ZenveFen.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                                            }
                                            catch { }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                    ;
                }
            }
        }

    }
}
