/*
 * Edits how structural beams meet at joints. Cope2Beams runs two separate transactions. The first
 * lengthens the end of beamTo that lies on beamWith, by an amount derived from both widths and
 * their angle. The second adds a coping and sets its distance; a failure in the first is rolled
 * back and does not stop the second. The list form of MitterBeams finds beams whose lines overlap
 * a given beam's and hands each pair to the pairwise form, which flags the nearest pair of ends as
 * extended without opening a transaction.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using ZenveFen.Revit.SortAndCope.Core;
using ZenveFen.Geometry;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;


namespace ZenveFen.Revit.SortAndCope.Utilities
{
    public class CopingFunctions
    {
        public static void Cope2Beams(Document doc, FamilyInstance beamTo, FamilyInstance beamWith, double copingDistance)
        {
            //----------------------------------------
            LocationCurve lc = beamTo.Location as LocationCurve;
            Line beamToLine = null;
            if (lc.Curve is Line)
            {
                beamToLine = lc.Curve as Line;
                XYZ xyz = CurveUtils.GetEndPoint(beamToLine, 0);
                XYZ xyz2 = CurveUtils.GetEndPoint(beamToLine, 1);
            }

            //----------------------------------------
            //------- Add Coping extension on beam ------
            Transaction addExtension = new Transaction(doc);

            try
            {

                LocationCurve lc2 = beamWith.Location as LocationCurve;
                if (lc2.Curve is Line)
                {
                    Line beamWithLine = lc2.Curve as Line;
                    if (beamWithLine.Intersect(beamToLine) == SetComparisonResult.Overlap)
                    {
                        object objW = beamWith.Symbol.GetValue("b", "bf");
                        if (objW != null)
                        {
                            double dWidth = ((double)objW) / 2;

                            double extension = 0;
                            // An angle within 0.001 rad of π/2 counts as perpendicular and gets
                            // only half of beamWith's width.
                            double angle = beamWith.Angle(beamTo);
                            if (Math.Abs(angle - (Math.PI/2)) > 0.001)
                            {
                                // Folded to the acute side, for example 2π/3 becomes π/3.
                                if (angle > Math.PI / 2)
                                    angle = Math.PI - angle;

                                // Example with both widths 0.5 and an angle of π/4: 0.25 /
                                // sin(π/4) ≈ 0.354, plus 0.25 / tan(π/4) = 0.25, gives about
                                // 0.604.
                                extension = dWidth / Math.Sin(angle) + ((double)beamTo.Symbol.GetValue("b", "bf")) / 2 / Math.Tan(angle);
                            }
                            else
                                extension = dWidth;

                            addExtension.Start("Adding Coping");

                            // Only a beamTo end within 0.001 of beamWith's line is extended, and
                            // the start wins if both are. If neither is, the transaction commits
                            // with no change.
                            if (Math.Abs(beamWithLine.Project(CurveUtils.GetEndPoint(beamToLine, 0)).Distance) < 0.001)
                                SortCopeUtilities.SetStartExtension(beamTo, extension);
                            else if (Math.Abs(beamWithLine.Project(CurveUtils.GetEndPoint(beamToLine, 1)).Distance) < 0.001)
                                SortCopeUtilities.SetEndExtension(beamTo, extension);

                            addExtension.Commit();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The coping step below still runs after this rollback.
                TransactionUtilities.RollBack(addExtension);
            }

            //----------------------------------------
            //---------------- Add Coping ------------
            try
            {
                // A new transaction, so the coping is committed or undone independently of the
                // extension.
                addExtension = new Transaction(doc);

                addExtension.Start("Adding Coping");

                beamTo.AddCoping(beamWith);

                Parameter copingDistanceParameter = beamTo.GetParameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                if (copingDistanceParameter != null)
                    copingDistanceParameter.Set(copingDistance);

                addExtension.Commit();
            }
            catch
            {
                addExtension.RollBack();
            }
        }

        /// <summary>
        /// Search for connected beams
        /// </summary>
        public static void MitterBeams(FamilyInstance oBeam, double copingDistance, ref List<FamilyInstance> lstBeams, Document doc)
        {
            // Non-beams are ignored both as oBeam and within the list.
            if (! oBeam.isBeam())
                return;

            LocationCurve lc = oBeam.Location as LocationCurve;
            Line beamToLine = null;
            if (lc.Curve is Line)
            {
                beamToLine = lc.Curve as Line;
                XYZ xyz = CurveUtils.GetEndPoint(beamToLine, 0);
                XYZ xyz2 = CurveUtils.GetEndPoint(beamToLine, 1);
            }

            // Each beam whose Line intersects oBeam's line with the result Overlap is mitred with
            // oBeam. An error for one beam is swallowed so the loop goes on.
            foreach (FamilyInstance oBeam2 in lstBeams)
            {
                try
                {
                    if (!oBeam2.isBeam())
                        continue;

                    LocationCurve lc2 = oBeam2.Location as LocationCurve;
                    if (lc2.Curve is Line && (lc2.Curve as Line).Intersect(beamToLine) == SetComparisonResult.Overlap)
                    {
                        MitterBeams(oBeam2, oBeam, doc);
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Mitter two beams
        /// </summary>
        public static void MitterBeams(FamilyInstance familyInstance1, FamilyInstance familyInstance2, Document doc)
        {
            // Changes both instances, so Revit requires a transaction to be open around this call.
            try
            {
                LocationCurve lc = familyInstance1.Location as LocationCurve;
                Curve beam1curve = lc.Curve;
                XYZ OBP1 = CurveUtils.GetEndPoint(beam1curve, 0);
                XYZ OEP1 = CurveUtils.GetEndPoint(beam1curve, 1);

                LocationCurve lc_2 = familyInstance2.Location as LocationCurve;
                Curve beam2curve = lc_2.Curve;
                XYZ OBP2 = CurveUtils.GetEndPoint(beam2curve, 0);
                XYZ OEP2 = CurveUtils.GetEndPoint(beam2curve, 1);

                double distanceStartStart = OBP1.DistanceTo(OBP2);
                double distanceEndEnd = OEP1.DistanceTo(OEP2);
                double distanceStartEnd = OBP1.DistanceTo(OEP2);
                double distanceEndStart = OBP2.DistanceTo(OEP1);

                // Example: if beam1's start touches beam2's end and the other three distances are
                // larger, b1 = 0 and b2 = 1. Ties leave no strict minimum and fall to the last
                // case, beam1's end with beam2's start.
                int b1 = 0;
                int b2 = 1;

                // here we find two connecting ends, in case they are not end to end we adjust one of the beams to use another end
                if (distanceStartStart < distanceEndEnd &&
                    distanceStartStart < distanceStartEnd &&
                    distanceStartStart < distanceEndStart)
                {
                    b1 = 0;
                    b2 = 0;
                }
                else if (distanceEndEnd < distanceStartStart &&
                    distanceEndEnd < distanceStartEnd &&
                    distanceEndEnd < distanceEndStart)
                {
                    b1 = 1;
                    b2 = 1;
                }
                else if (distanceStartEnd < distanceStartStart &&
                    distanceStartEnd < distanceEndEnd &&
                    distanceStartEnd < distanceEndStart)
                {
                    b1 = 0;
                    b2 = 1;
                }
                else
                {
                    b1 = 1;
                    b2 = 0;
                }



                // Both beams must expose an extension utility, or neither is changed. The index is
                // 0 for the start and 1 for the end.
                if (familyInstance1.ExtensionUtility != null &&
                    familyInstance2.ExtensionUtility != null)
                {
                    familyInstance1.ExtensionUtility.set_Extended(b1, true);
                    familyInstance2.ExtensionUtility.set_Extended(b2, true);
                }

            }
            catch
            {

            }
        }
    }
}
