/*
 * Copes a pair of selected structural framing beams against the beams that run between them.
 * CopingBetween checks that the selection holds exactly two framing instances and opens a
 * transaction. Unless cutting is requested, it asks for a coping distance through a dialog that
 * remembers its last value in the registry, then hands the pair to MakeCoping. MakeCoping gathers
 * framing near both main beams and keeps straight beams whose location line meets both main lines;
 * it then either sets end extensions plus a coping distance or adds solid-solid cuts.
 * CopingBetween stores the application in a static field that MakeCoping reads for the document,
 * so it must run first; MakeCopingEPP does the same work but takes the document from the first
 * main beam.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.SortAndCope.Core;
using ZenveFen.Revit.SortAndCope.Forms;
using ZenveFen.Revit.SortAndCope.Properties;
using ZenveFen.Revit.SortAndCope.Utilities;
using ZenveFen.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Transaction = Autodesk.Revit.DB.Transaction;
using CutUtils = ZenveFen.ElementUtils.CutUtils;

namespace ZenveFen.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandCopingBetween
    {
        /// <summary>
        /// Set by CopingBetween and read by MakeCoping to reach the active document, so MakeCoping
        /// depends on CopingBetween having run first.
        /// </summary>
        public static UIApplication _uiApp;
        /// <summary>
        /// Unit system of the active document, captured on each CopingBetween call and used to
        /// convert the dialog's distance between user units and feet.
        /// </summary>
        public static string UnitSystem;

        /// <summary>
        /// Every path returns the default Result value except a wrong selection, which shows
        /// message010 and returns Result.Succeeded. The default value is also returned when uiApp
        /// is null, when the dialog is cancelled and when an exception is caught. UseCut skips the
        /// dialog and cuts instead of coping.
        /// </summary>
        public static Result CopingBetween(UIApplication uiApp, bool UseCut = false)
        {
            var result = new Result();
            if (uiApp != null)
            {
                // Created before the try block so that the catch below can roll it back.
                var tr = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("commandCopingBetween"));

                try
                {
                    _uiApp = uiApp;
                    UnitSystem = MyUnit.GetUnitSystem(uiApp.ActiveUIDocument.Document);
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    List<FamilyInstance> oList = new List<FamilyInstance>();
                    // Elements that are not family instances are dropped, so two beams selected
                    // together with a grid still count as two.
                    var oElements = uiApp.ActiveUIDocument.GetSelectionElements();
                    foreach (Element oElement in oElements)
                    {
                        if (oElement is FamilyInstance) oList.Add(oElement as FamilyInstance);
                    }

                    // Exactly two instances are required; any other count, including zero, shows
                    // message010 and changes nothing.
                    if (oList.Count == 2)
                    {
                        // Both instances must be in the structural framing category, compared
                        // through the integer value of their category ids.
                        if (oList[0].Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming &
                            oList[1].Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                        {
                            try
                            {
                                // A failure to start is swallowed; the commit and rollback calls
                                // check GetStatus, so they act only on a transaction that really
                                // started.
                                tr.Start();
                            }
                            catch
                            {
                            }

                            if (!UseCut)
                            {
                                // The last distance is kept in the registry in feet, defaulting to
                                // zero meters converted to feet, and is converted to user units
                                // for display in the form.
                                parameters["CopingDistanceTo"] = MyUnit.FeetToUserUnits(
                                    Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName,
                                        "SetDefaultCopingDistanceTo", MyUnit.MetersToFeet(0).ToString())), UnitSystem);
                                var csf = new GetCopingDistanceForm(UnitSystem, ref parameters);
                                csf.ShowDialog();
                                // The dialog hands back its parameter dictionary, which is read
                                // even on cancel, though only the OK path uses it.
                                parameters = csf.m_params;
                                // Cancelling rolls back the started transaction before any beam is
                                // touched and returns the default result.
                                if (csf.DialogResult != DialogResult.OK)
                                {
                                    if (tr != null && tr.GetStatus() == TransactionStatus.Started) tr.RollBack();
                                    return result;
                                }

                                // Converted back to feet before saving, so the stored value stays
                                // in feet like the value loaded above and the next FeetToUserUnits
                                // call reads it correctly.
                                parameters["CopingDistanceTo"] = MyUnit.UserUnitsToFeet(
                                    Convert.ToDouble(parameters["CopingDistanceTo"]), UnitSystem);
                                RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo",
                                    Convert.ToString(parameters["CopingDistanceTo"]));
                                // The distance is passed in feet, the unit in which the
                                // STRUCTURAL_COPING_DISTANCE parameter is set.
                                MakeCoping(oList[0], oList[1],
                                    (double)parameters["CopingDistanceTo"], false);
                            }
                            else
                            {
                                // Cut mode does not use a distance, so zero is passed.
                                MakeCoping(oList[0], oList[1],
                                    0, UseCut);
                            }

                            try
                            {
                                // A failed commit is swallowed, and the method still falls through
                                // to return the default result.
                                if (tr != null && tr.GetStatus() == TransactionStatus.Started) tr.Commit();
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            UtilitiesSortCope.ShowMessage("message010", Core.Core.FormProgressTitle);
                            return Result.Succeeded;
                        }
                    }
                    else
                    {
                        UtilitiesSortCope.ShowMessage("message010", Core.Core.FormProgressTitle);
                        return Result.Succeeded;
                    }
                }
                catch
                {
                    // Any exception from the selection, the dialog or the coping lands here; if
                    // the transaction was started, rolling it back discards every beam changed so
                    // far.
                    if (tr != null && tr.GetStatus() == TransactionStatus.Started) tr.RollBack();
                }
            }

            return result;
        }

        /// <summary>
        /// Both main beams must pass isBeam, and their straight location lines drive the
        /// intersection and endpoint tests. copingDistance is in feet and is used only when useCut
        /// is false.
        /// </summary>
        public static void MakeCoping(FamilyInstance oMainBeam1, FamilyInstance oMainBeam2, double copingDistance, bool useCut = false)
        {
            if (!oMainBeam1.isBeam()) return;
            if (!oMainBeam2.isBeam()) return;
            LocationCurve lCurve1 = oMainBeam1.Location as LocationCurve;
            Line lineA = null;
            LocationCurve lCurve2 = oMainBeam2.Location as LocationCurve;
            Line lineB = null;

            if (lCurve1.Curve is Line)
            {
                lineA = lCurve1.Curve as Line;
                var SpStart = lineA.GetEndPoint(0);
                var SpEnd = lineA.GetEndPoint(1);
            }
            if (lCurve2.Curve is Line)
            {
                lineB = lCurve2.Curve as Line;
                var epStart = lineB.GetEndPoint(0);
                var epEnd = lineB.GetEndPoint(1);
            }

            // The document comes from the static _uiApp set by CopingBetween.
            FilteredElementCollector oFilter = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            var bB1BBox = oMainBeam1.get_BoundingBox(null);
            var bB2BBox = oMainBeam2.get_BoundingBox(null);
            // When the first main beam has a box, candidates are narrowed to framing whose boxes
            // intersect both main beams' boxes within a tolerance of 1 internal length unit, which
            // is where a beam spanning between them would lie.
            if (bB1BBox != null)
            {
                BoundingBoxIntersectsFilter sB1bbFilter = new BoundingBoxIntersectsFilter(
                    new Outline(bB1BBox.Min, bB1BBox.Max), 1);
                BoundingBoxIntersectsFilter B1bbFilter = new BoundingBoxIntersectsFilter(
                    new Outline(bB2BBox.Min, bB2BBox.Max), 1);
                LogicalAndFilter bbAndFilter = new LogicalAndFilter(sB1bbFilter, B1bbFilter);
                oFilter = oFilter.WherePasses(bbAndFilter).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                // Without a box, every structural framing instance in the document is a candidate,
                // and the line tests below do all of the filtering.
                oFilter = oFilter.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            var bBeams = oFilter.ToElements();

            foreach (FamilyInstance oBeam in bBeams)
            {
                if (oBeam.isBeam())
                {
                    LocationCurve lCurve3 = oBeam.Location as LocationCurve;
                    if (lCurve3.Curve is Line)
                    {
                        Line LineC = lCurve3.Curve as Line;
                        // Only straight beams whose line Intersect reports as Overlap with both
                        // main lines are processed.
                        if (lineA.Intersect(LineC) == SetComparisonResult.Overlap &&
                            lineB.Intersect(LineC) == SetComparisonResult.Overlap)
                        {
                            if (!useCut)
                            {
                                // The extension at the first main beam is half that beam's width
                                // divided by the sine of the meeting angle, plus a term built from
                                // the secondary beam's half-width and the angle's Tangent. For a
                                // main beam 0.5 wide meeting at 90°, the first term is 0.25 / 1 =
                                // 0.25; at 30° it becomes 0.25 / 0.5 = 0.5.
                                double oSB1R = oMainBeam1.GetBeamBTransformed() / 2;
                                double orB1E = 0;
                                double orAngB1 = oMainBeam1.Angle(oBeam);
                                // Angles above 90° are folded, so 120° becomes 180° − 120° = 60°
                                // and gives the same extension as 60°.
                                if (orAngB1 > Math.PI / 2) orAngB1 = Math.PI - orAngB1;
                                double orB1B = oBeam.GetBeamBTransformed();
                                orB1E = oSB1R / Math.Sin(orAngB1) + orB1B / 2 / orAngB1.Tangent();

                                double orB2E = 0;
                                double orAngB2 = oMainBeam2.Angle(oBeam);
                                if (orAngB2 > Math.PI / 2) orAngB2 = Math.PI - orAngB2;
                                double orB2B = oBeam.GetBeamBTransformed();
                                orB2E = oMainBeam2.GetBeamBTransformed() / 2 / Math.Sin(orAngB2) + orB2B / 2 / orAngB2.Tangent();

                                double iStart = 0;
                                double iEnd = 0;

                                // If the secondary beam's end 0 lies within 0.001 of the first
                                // main line, the start extension gets orB1E; otherwise, if end 1
                                // lies within that distance, the end extension does. A beam
                                // touching the line at neither end is skipped without changes.
                                if (Math.Abs(lineA.Project(LineC.GetEndPoint(0)).Distance) < 1E-03) iStart = orB1E;
                                else if (Math.Abs(lineA.Project(LineC.GetEndPoint(1)).Distance) < 1E-03) iEnd = orB1E;
                                else continue;

                                // The same test runs against the second main line; if both main
                                // lines match the same end, orB2E replaces orB1E there and the
                                // other end keeps zero.
                                if (Math.Abs(lineB.Project(LineC.GetEndPoint(0)).Distance) < 1E-03) iStart = orB2E;
                                else if (Math.Abs(lineB.Project(LineC.GetEndPoint(1)).Distance) < 1E-03) iEnd = orB2E;
                                else continue;

                                // Both extensions are written, so an end not matched above is
                                // given zero.
                                SortCopeUtilities.SetStartExtension(oBeam, iStart);
                                SortCopeUtilities.SetEndExtension(oBeam, iEnd);

                                // Copes the secondary beam against each main beam, then sets its
                                // coping distance only if the beam has that parameter.
                                oBeam.AddCoping(oMainBeam1);
                                oBeam.AddCoping(oMainBeam2);
                                Parameter cParameter = ParameterUtils.GetParameter(oBeam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                if (cParameter != null)
                                {
                                    cParameter.Set(copingDistance);
                                }
                            }
                            else
                            {
                                // Cuts are added only when both main beams can cut the secondary
                                // beam; if either check fails, neither cut is added and the
                                // failure reasons are discarded.
                                CutFailureReason cFReason = 0;
                                CutFailureReason cFReason2 = 0;
                                if (SolidSolidCutUtils.CanElementCutElement(oMainBeam1, oBeam, out cFReason) &&
                                    SolidSolidCutUtils.CanElementCutElement(oMainBeam2, oBeam, out cFReason2))
                                {
                                    // The secondary beam is the solid being cut, and each main
                                    // beam is the cutting solid.
                                    SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, oBeam,
                                        oMainBeam1, CutUtils.CutUtils.CUT_SPLIT_FACES);
                                    SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, oBeam,
                                        oMainBeam2, CutUtils.CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same search, extension and coping or cut steps as MakeCoping, but takes the
        /// document from the first main beam instead of _uiApp, so it does not rely on
        /// CopingBetween having set that field.
        /// </summary>
        public static void MakeCopingEPP(FamilyInstance oMainBeam1, FamilyInstance oMainBeam2, double copingDistance, bool useCut = false)
        {
            if (!oMainBeam1.isBeam()) return;
            if (!oMainBeam2.isBeam()) return;
            LocationCurve lCurve1 = oMainBeam1.Location as LocationCurve;
            Line lineA = null;
            LocationCurve lCurve2 = oMainBeam2.Location as LocationCurve;
            Line lineB = null;

            if (lCurve1.Curve is Line)
            {
                lineA = lCurve1.Curve as Line;
                var SpStart = lineA.GetEndPoint(0);
                var SpEnd = lineA.GetEndPoint(1);
            }
            if (lCurve2.Curve is Line)
            {
                lineB = lCurve2.Curve as Line;
                var epStart = lineB.GetEndPoint(0);
                var epEnd = lineB.GetEndPoint(1);
            }

            // Collects from the first main beam's document, which is the only difference from
            // MakeCoping's collector.
            FilteredElementCollector oFilter = new FilteredElementCollector(oMainBeam1.Document);
            var bB1BBox = oMainBeam1.get_BoundingBox(null);
            var bB2BBox = oMainBeam2.get_BoundingBox(null);
            if (bB1BBox != null)
            {
                BoundingBoxIntersectsFilter sB1bbFilter = new BoundingBoxIntersectsFilter(
                    new Outline(bB1BBox.Min, bB1BBox.Max), 1);
                BoundingBoxIntersectsFilter B1bbFilter = new BoundingBoxIntersectsFilter(
                    new Outline(bB2BBox.Min, bB2BBox.Max), 1);
                LogicalAndFilter bbAndFilter = new LogicalAndFilter(sB1bbFilter, B1bbFilter);
                oFilter = oFilter.WherePasses(bbAndFilter).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                oFilter = oFilter.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            var bBeams = oFilter.ToElements();

            foreach (FamilyInstance oBeam in bBeams)
            {
                if (oBeam.isBeam())
                {
                    LocationCurve lCurve3 = oBeam.Location as LocationCurve;
                    if (lCurve3.Curve is Line)
                    {
                        Line LineC = lCurve3.Curve as Line;
                        if (lineA.Intersect(LineC) == SetComparisonResult.Overlap &&
                            lineB.Intersect(LineC) == SetComparisonResult.Overlap)
                        {
                            if (!useCut)
                            {
                                double oSB1R = oMainBeam1.GetBeamBTransformed() / 2;
                                double orB1E = 0;
                                double orAngB1 = oMainBeam1.Angle(oBeam);
                                if (orAngB1 > Math.PI / 2) orAngB1 = Math.PI - orAngB1;
                                double orB1B = oBeam.GetBeamBTransformed();
                                orB1E = oSB1R / Math.Sin(orAngB1) + orB1B / 2 / orAngB1.Tangent();

                                double orB2E = 0;
                                double orAngB2 = oMainBeam2.Angle(oBeam);
                                if (orAngB2 > Math.PI / 2) orAngB2 = Math.PI - orAngB2;
                                double orB2B = oBeam.GetBeamBTransformed();
                                orB2E = oMainBeam2.GetBeamBTransformed() / 2 / Math.Sin(orAngB2) + orB2B / 2 / orAngB2.Tangent();

                                double iStart = 0;
                                double iEnd = 0;

                                // Endpoint matching uses the same 0.001 distance and the same skip
                                // rule as in MakeCoping.
                                if (Math.Abs(lineA.Project(LineC.GetEndPoint(0)).Distance) < 1E-03) iStart = orB1E;
                                else if (Math.Abs(lineA.Project(LineC.GetEndPoint(1)).Distance) < 1E-03) iEnd = orB1E;
                                else continue;

                                if (Math.Abs(lineB.Project(LineC.GetEndPoint(0)).Distance) < 1E-03) iStart = orB2E;
                                else if (Math.Abs(lineB.Project(LineC.GetEndPoint(1)).Distance) < 1E-03) iEnd = orB2E;
                                else continue;

                                SortCopeUtilities.SetStartExtension(oBeam, iStart);
                                SortCopeUtilities.SetEndExtension(oBeam, iEnd);

                                oBeam.AddCoping(oMainBeam1);
                                oBeam.AddCoping(oMainBeam2);
                                Parameter cParameter = ParameterUtils.GetParameter(oBeam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                                if (cParameter != null)
                                {
                                    cParameter.Set(copingDistance);
                                }
                            }
                            else
                            {
                                CutFailureReason cFReason = 0;
                                CutFailureReason cFReason2 = 0;
                                if (SolidSolidCutUtils.CanElementCutElement(oMainBeam1, oBeam, out cFReason) &&
                                    SolidSolidCutUtils.CanElementCutElement(oMainBeam2, oBeam, out cFReason2))
                                {
                                    // The first main beam's document also receives the cuts here.
                                    SolidSolidCutUtils.AddCutBetweenSolids(oMainBeam1.Document, oBeam,
                                        oMainBeam1, CutUtils.CutUtils.CUT_SPLIT_FACES);
                                    SolidSolidCutUtils.AddCutBetweenSolids(oMainBeam1.Document, oBeam,
                                        oMainBeam2, CutUtils.CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
