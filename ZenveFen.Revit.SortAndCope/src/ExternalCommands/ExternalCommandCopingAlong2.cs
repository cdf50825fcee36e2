/*
 * Copes or cuts structural framing beams against the beams that meet a chosen main beam.
 * CopingAlong2 is the interactive entry: it needs exactly one framing instance selected, asks for
 * a cope distance unless solid cuts are requested, remembers that distance, and runs MakeCoping2
 * in one transaction. Each MakeCoping variant gathers candidate beams, keeps those hit by the main
 * beam's edge lines, then has each hit cope or cut the main beam, or the reverse, and writes the
 * cope distance. Variants without a Document argument read the static _uiApp, so it must be set
 * first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.SortAndCope.Forms;
using ZenveFen.Revit.SortAndCope.Utilities;
using ZenveFen.Revit.UnitUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZenveFen.Revit.SortAndCope.Core;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.SortAndCope.Properties;
using ZenveFen.ElementUtils.CutUtils;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.SortAndCope.ExternalCommands
{
    /// <summary>
    /// Holds static state and methods only, so every call shares the same _uiApp and UnitSystem
    /// values.
    /// </summary>
    public class ExternalCommandCopingAlong2
    { 
        /// <summary>
        /// Shared application handle used by MakeCoping2 and MakeCoping3 to reach the document and
        /// the geometry factory; it is set by CopingAlong2 on every run, and by the list overloads
        /// only while it is still null.
        /// </summary>
        public static UIApplication _uiApp;
        /// <summary>
        /// Unit system of the active document, read at the start of CopingAlong2 and used to
        /// convert the cope distance between feet and the value shown in the dialog.
        /// </summary>
        public static String UnitSystem;

        /// <summary>
        /// Returns Succeeded on every path, including cancel, wrong selection and caught
        /// exceptions, so callers cannot tell from the result whether any coping happened. When
        /// UseCut is true no dialog is shown and solid cuts replace copes.
        /// </summary>
        public static Result CopingAlong2(bool copeMain, UIApplication uiApp, bool UseCut = false, string transactionName = "")
        {
            Result ret = Result.Succeeded;
            // With a null application nothing runs and Succeeded is returned at once.
            if (!(uiApp is null))
            {
                // An empty or whitespace-only name is replaced by the localized command name, so
                // the transaction always has a readable label in the undo list.
                if (string.IsNullOrWhiteSpace(transactionName))
                {
                    transactionName = Ac.Mui.Localization.GetString("commandCopeAlong2");
                }
                // The transaction is only created here; it is not started until the selection has
                // passed both checks, so the early returns leave nothing to roll back.
                Transaction trans = new Transaction(uiApp.ActiveUIDocument.Document, transactionName);

                try
                {
                    _uiApp = uiApp;
                    // Must run before the dialog, because the conversions below pass UnitSystem as
                    // the target system.
                    UnitSystem = ZenveFen.Revit.UnitUtilities.MyUnit.GetUnitSystem(uiApp.ActiveUIDocument.Document);

                    Dictionary<string, object> inputUserParams = new Dictionary<string, object>();
                    List<FamilyInstance> elems = new List<FamilyInstance>();

                    // Only family instances are collected; other selected elements are skipped, so
                    // a beam selected together with, say, a grid still counts as a single beam.
                    foreach (var element in _uiApp.ActiveUIDocument.GetSelectionElements())
                    {
                        if (element is FamilyInstance)
                            elems.Add(element as FamilyInstance);
                    }
                    // Zero, two or more selected family instances all fall to the same message as
                    // a non-framing instance.
                    if (elems.Count == 1)
                    {
                        if (elems[0].Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                        {
                            // Started before the dialog opens, so the cancel branch must roll it
                            // back.
                            trans.Start();

                            if (!UseCut)
                            {
                                // The stored value is in feet; with nothing stored the default is
                                // MetersToFeet(0), that is zero, and it is converted to user units
                                // only for display in the dialog.
                                inputUserParams["CopingDistanceTo"] = MyUnit.FeetToUserUnits(Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName,
                                    "SetDefaultCopingDistanceTo", MyUnit.MetersToFeet(0).ToString())), UnitSystem);

                                // The form receives the dictionary by ref and exposes the edited
                                // copy in m_params, which is read back after the dialog closes.
                                GetCopingDistanceForm cd = new GetCopingDistanceForm(UnitSystem, ref inputUserParams);
                                cd.ShowDialog();
                                inputUserParams = cd.m_params;

                                // Any result other than OK, including closing the window, discards
                                // the started transaction and returns without changes.
                                if (cd.DialogResult != System.Windows.Forms.DialogResult.OK)
                                {
                                    if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                                        trans.RollBack();

                                    return ret;
                                }
                                else
                                {
                                    // The entered value is turned back into feet in place, so both
                                    // the registry and MakeCoping2 get internal units; for example
                                    // 150 mm becomes about 0.492 ft.
                                    inputUserParams["CopingDistanceTo"] = MyUnit.UserUnitsToFeet(Convert.ToDouble(inputUserParams["CopingDistanceTo"]), UnitSystem);
                                    RegistryConfig.SaveLastValue(Resources.SoftwareName,
                                        "SetDefaultCopingDistanceTo", Convert.ToString(inputUserParams["CopingDistanceTo"]));

                                    MakeCoping2(elems[0], Convert.ToDouble(inputUserParams["CopingDistanceTo"]), copeMain);
                                }
                            }
                            else
                            {
                                // In cut mode the distance is passed as 0, and MakeCoping2 only
                                // writes the distance in the non-cut branches.
                                MakeCoping2(elems[0], 0, copeMain, UseCut);
                            }
                             
                            // Commit is reached only when MakeCoping2 returns normally; an
                            // exception from it goes to the catch below and the transaction is
                            // rolled back.
                            trans.Commit();
                        }
                        else
                        {
                            // Same message as the selection-count failure; the transaction has not
                            // been started on this path.
                            UtilitiesSortCope.ShowMessage("message008", Core.Core.FormProgressTitle);
                            return ret;
                        }
                    }
                    else
                    {
                        UtilitiesSortCope.ShowMessage("message008", Core.Core.FormProgressTitle);
                        return ret;
                    }
                }
                catch
                {
                    // Exceptions are swallowed here; the started transaction is rolled back and
                    // the method continues to return Succeeded.
                    if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                        trans.RollBack();
                }
            }
            return ret;
        }

        /// <summary>
        /// Uses _uiApp, so CopingAlong2 must have set it. Candidates come from the document:
        /// framing whose bounding box meets the main beam's box, or every framing instance when the
        /// main beam has no box. With copeMain true each intersecting beam copes or cuts the main
        /// beam; otherwise the main beam copes or cuts each of them.
        /// </summary>
        public static void MakeCoping2(FamilyInstance oMainBeam, double copingDistance, bool copeMain, bool useCut = false)
        {
            // A main element that Core.isBeam rejects returns silently with no changes.
            if (!Core.Core.isBeam(oMainBeam))
                return;

           // These edge lines are the probes: a candidate counts as intersecting only if
           // FindIntersection reports a hit for at least one of them.
           List<Line> lines = BeamUtils.GetBeamEdges(_uiApp.Application.Create, oMainBeam);
            List<FamilyInstance> beams = new List<FamilyInstance>();

            FilteredElementCollector filteredElementCollector =
                    new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);

            // Passing null asks for the model bounding box rather than one tied to a view.
            BoundingBoxXYZ bb = oMainBeam.get_BoundingBox(null);

            if (!(bb is null))
            {
                // The 1.0 tolerance is in Revit internal units (feet), so beams up to about one
                // foot outside the main beam's box still pass the filter.
                BoundingBoxIntersectsFilter boundingBoxFilter = new BoundingBoxIntersectsFilter(new Outline(bb.Min, bb.Max), 1.0);

                filteredElementCollector = filteredElementCollector
                        .WherePasses(boundingBoxFilter)
                        .OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
                filteredElementCollector = filteredElementCollector.OfClass(typeof(FamilyInstance))
                        .OfCategory(BuiltInCategory.OST_StructuralFraming);


            foreach (FamilyInstance oBeam in filteredElementCollector.ToElements())
            {
                // A candidate that throws during the checks is skipped and scanning continues with
                // the next one.
                try
                {
                    if (!Core.Core.isBeam(oBeam))
                        continue;

                    // The main beam is also inside its own bounding box, so it is excluded by
                    // comparing element ids.
                    if (oMainBeam.Id.IntegerValue != oBeam.Id.IntegerValue)
                    {
                        foreach (Line line in lines)
                        {
                            if (BeamUtils.FindIntersection(_uiApp.Application.Create, line, oBeam))
                            {
                                beams.Add(oBeam);
                                // One hit is enough; the break keeps a beam from being added once
                                // per intersecting edge.
                                break;
                            }


                        }
                    }
                }
                catch (Exception) { }
            }

            foreach (FamilyInstance oCopeedBeam in beams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        // The main beam receives the cope, with the other beam as the coping
                        // element.
                        oMainBeam.AddCoping(oCopeedBeam);
                    }
                    else
                    {
                        CutFailureReason failureReason = new CutFailureReason();
                        // CanElementCutElement takes the cutting element first, so this checks
                        // whether the other beam may cut the main beam; when it may not, the pair
                        // is left unchanged.
                        if (SolidSolidCutUtils.CanElementCutElement(oCopeedBeam, oMainBeam, out failureReason))
                        {
                            // AddCutBetweenSolids takes the element to be cut before the cutting
                            // element, matching the check above.
                            SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, oMainBeam, oCopeedBeam, CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
                else
                {
                    if (!useCut)
                    {
                        oCopeedBeam.AddCoping(oMainBeam);
                        // After each neighbour is coped by the main beam, the distance is written
                        // onto that neighbour; a beam without the parameter just keeps its
                        // default.
                        Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oCopeedBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                        if (!(p is null))
                            p.Set(copingDistance);
                    }
                    else
                    {
                        CutFailureReason failureReason = new CutFailureReason();
                        if (SolidSolidCutUtils.CanElementCutElement(oMainBeam, oCopeedBeam, out failureReason))
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(_uiApp.ActiveUIDocument.Document, oCopeedBeam, oMainBeam, CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
            }

            // The main beam's distance is written once after the loop, only for copes, because in
            // this mode the main beam is the only coped element.
            if (copeMain)
            {
                if (!useCut)
                {
                    Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oMainBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                    if (!(p is null))
                        p.Set(copingDistance);
                }
            }
        }

        /// <summary>
        /// Works like the document-scanning MakeCoping2, but candidates are the supplied otherBeams
        /// and are not run through Core.isBeam. _uiApp is taken from uiApp only when still null,
        /// while the cut branches always use the uiApp argument's document.
        /// </summary>
        public static void MakeCoping2(FamilyInstance oMainBeam, List<FamilyInstance> otherBeams, double copingDistance, bool copeMain, UIApplication uiApp, bool useCut = false)
        {
            if (_uiApp is null)
            {
                _uiApp = uiApp;
            }

            List<Line> lines = BeamUtils.GetBeamEdges(_uiApp.Application.Create, oMainBeam);
            List<FamilyInstance> beams = new List<FamilyInstance>();

            foreach (FamilyInstance oBeam in otherBeams)
            {
                try
                {
                    // Guards against the main beam appearing in otherBeams; otherwise it would
                    // test as intersecting itself.
                    if (oMainBeam.Id.IntegerValue != oBeam.Id.IntegerValue)
                    {
                        foreach (Line line in lines)
                        {
                            if (BeamUtils.FindIntersection(_uiApp.Application.Create, line, oBeam))
                            {
                                beams.Add(oBeam);
                                break;
                            }
                        }
                    }
                }
                catch(Exception) { }
            }

            foreach (FamilyInstance oCopeedBeam in beams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        oMainBeam.AddCoping(oCopeedBeam);
                    }
                    else
                    {
                        CutFailureReason failureReason = new CutFailureReason();
                        // Unlike the document-scanning overload, this branch also needs
                        // IsAllowedForSolidCut on the cutting beam before a cut is added.
                        if (SolidSolidCutUtils.CanElementCutElement(oCopeedBeam, oMainBeam, out failureReason) &&
                            SolidSolidCutUtils.IsAllowedForSolidCut(oCopeedBeam))
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document, 
                                oMainBeam, 
                                oCopeedBeam, CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
                else
                {
                    if (!useCut)
                    {
                        oCopeedBeam.AddCoping(oMainBeam);
                        Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oCopeedBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                        if (!(p is null))
                            p.Set(copingDistance);
                    }
                    else
                    {
                        CutFailureReason failureReason = new CutFailureReason();
                        // In the reverse direction only CanElementCutElement is checked, with the
                        // main beam as the cutter.
                        if (SolidSolidCutUtils.CanElementCutElement(oMainBeam, oCopeedBeam, out failureReason))
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document, oCopeedBeam,
                                oMainBeam, CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
            }

            // As in the other overloads, the main beam's distance is set only when it was the
            // coped element.
            if (copeMain)
            {
                if (!useCut)
                {
                    Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oMainBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                    if (!(p is null))
                        p.Set(copingDistance);
                }
            }
        }

        /// <summary>
        /// Same intersection filtering as the list overload of MakeCoping2; it differs only in the
        /// cut branch where copeMain is true, where the way the two center lines meet decides which
        /// beam cuts the other.
        /// </summary>
        public static void MakeCoping3(FamilyInstance oMainBeam, List<FamilyInstance> otherBeams, double copingDistance, bool copeMain, UIApplication uiApp, Document doc, bool useCut = false)
        {
            if (_uiApp is null)
            {
                _uiApp = uiApp;
            }

            List<Line> lines = BeamUtils.GetBeamEdges(_uiApp.Application.Create, oMainBeam);
            List<FamilyInstance> beams = new List<FamilyInstance>();

            foreach (FamilyInstance oBeam in otherBeams)
            {
                try
                {
                    if (oMainBeam.Id.IntegerValue != oBeam.Id.IntegerValue)
                    {
                        foreach (Line line in lines)
                        {
                            if (BeamUtils.FindIntersection(_uiApp.Application.Create, line, oBeam))
                            {
                                beams.Add(oBeam);
                                break;
                            }
                        }
                    }
                }
                catch (Exception) { }
            }

            // The main beam's center line is cast to a straight line; the cut branch below depends
            // on both beams having straight location lines.
            Line oMainBeam_centerLine = (oMainBeam.Location as LocationCurve).Curve as Line;

            foreach (FamilyInstance oCopeedBeam in beams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        oMainBeam.AddCoping(oCopeedBeam);
                    }
                    else
                    {
                        Line oCopeedBeam_CenterLine = (oCopeedBeam.Location as LocationCurve).Curve as Line;
                        // Intersect on two bounded lines returns Disjoint when the segments do not
                        // meet, even if the lines would meet when extended.
                        SetComparisonResult result = oMainBeam_centerLine.Intersect(oCopeedBeam_CenterLine);

                        // Any result other than Disjoint, such as Overlap, skips the extension
                        // test and lets the other beam cut the main beam.
                        if (result == SetComparisonResult.Disjoint)
                        {
                            // For disjoint segments the main line is made unbounded and
                            // intersected with the other center line; when that yields a point,
                            // the other beam cuts the main beam, as at a beam end that stops short
                            // of a crossing member.
                            if (!(oMainBeam_centerLine.MakeLineUnbound().GetLinesIntersectionPoint(oCopeedBeam_CenterLine) is null))
                            {

                                CutFailureReason failureReason = new CutFailureReason();
                                if (SolidSolidCutUtils.CanElementCutElement(oCopeedBeam, oMainBeam, out failureReason) &&
                                    SolidSolidCutUtils.IsAllowedForSolidCut(oCopeedBeam))
                                {
                                    SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document,
                                    oMainBeam,
                                    oCopeedBeam, CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                            else
                            {

                                // When no intersection point exists, the roles swap and the main
                                // beam cuts the other one, still needing IsAllowedForSolidCut on
                                // the other beam.
                                CutFailureReason failureReason = new CutFailureReason();
                                if (SolidSolidCutUtils.CanElementCutElement(oMainBeam, oCopeedBeam, out failureReason) &&
                                    SolidSolidCutUtils.IsAllowedForSolidCut(oCopeedBeam))
                                {
                                    SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document,
                                    oCopeedBeam,
                                    oMainBeam, CutUtils.CUT_SPLIT_FACES);
                                }
                            }
                        }
                        else
                        {
                            CutFailureReason failureReason = new CutFailureReason();
                            if (SolidSolidCutUtils.CanElementCutElement(oCopeedBeam, oMainBeam, out failureReason) &&
                                SolidSolidCutUtils.IsAllowedForSolidCut(oCopeedBeam))
                            {
                                SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document,
                                oMainBeam,
                                oCopeedBeam, CutUtils.CUT_SPLIT_FACES);
                            }
                        }
                    }
                }
                else
                {
                    // The branch where copeMain is false behaves exactly as in MakeCoping2 and
                    // ignores the center-line test.
                    if (!useCut)
                    {
                        oCopeedBeam.AddCoping(oMainBeam);
                        Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oCopeedBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                        if (!(p is null))
                            p.Set(copingDistance);
                    }
                    else
                    {
                        CutFailureReason failureReason = new CutFailureReason();
                        if (SolidSolidCutUtils.CanElementCutElement(oMainBeam, oCopeedBeam, out failureReason))
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(uiApp.ActiveUIDocument.Document, oCopeedBeam,
                                oMainBeam, CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
            }

            if (copeMain)
            {
                if (!useCut)
                {
                    Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oMainBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                    if (!(p is null))
                        p.Set(copingDistance);
                }
            }
        }


        /// <summary>
        /// Returns the angle, in radians, between the X axis and the last beam in oListBeams whose
        /// direction lies strictly between 0.1 and 90 degrees; if none does, the result is 0.
        /// Directions over 90 degrees are reversed first, so (-1, 1, 0) gives 135 degrees, is
        /// flipped to (1, -1, 0) and yields 45 degrees, about 0.785. Beams without a location curve
        /// are skipped.
        /// </summary>
        private static double FindAngleForTopLineEnd(List<FamilyInstance> oListBeams)
        {
            double angle_p = 0;
            foreach (FamilyInstance oListBeam in oListBeams)
            {
                LocationCurve lc = oListBeam.Location as LocationCurve;
                if (!(lc is null))
                {
                    // The location curve is cast to a line, so an arc or other curve makes kurba
                    // null and the following Direction access throws.
                    var kurba = lc.Curve as Line;
                    var direction = kurba.Direction;

                    Autodesk.Revit.DB.XYZ BasisX = Autodesk.Revit.DB.XYZ.BasisX;
                    // AngleTo returns an unsigned angle in the range 0 to pi, so directions above
                    // and below the X axis at the same tilt give the same value.
                    double angleRadians = direction.AngleTo(BasisX);

                    double angleDegrees = angleRadians * 180 / Math.PI;

                    if (angleDegrees > 90)
                    {
                        angleRadians = (-direction).AngleTo(BasisX);
                        angleDegrees = angleRadians * 180 / Math.PI;
                    }
                    if (Math.Abs(angleDegrees - 180) < 0.0001)
                        angle_p = 0;

                    // Angles of 0.1 degrees or less and exactly 90 degrees leave angle_p
                    // unchanged, so one near-horizontal beam does not reset a value set by an
                    // earlier beam.
                    if (angleDegrees > 0.1 && angleDegrees < 90)
                        angle_p = angleRadians;
                }
            }

            return angle_p;
        }


        /// <summary>
        /// Same search and coping as the first MakeCoping2, but everything is reached through the
        /// doc argument, so it does not depend on _uiApp and can run without CopingAlong2. The
        /// caller must have an open transaction on doc, since the method changes elements directly.
        /// </summary>
        public static void MakeCoping2EPP(Document doc, FamilyInstance oMainBeam, double copingDistance, bool copeMain, bool useCut = false)
        {
            if (!Core.Core.isBeam(oMainBeam))
                return;

            List<Line> lines = BeamUtils.GetBeamEdges(doc.Application.Create, oMainBeam);
            List<FamilyInstance> beams = new List<FamilyInstance>();

            FilteredElementCollector filteredElementCollector =
                    new FilteredElementCollector(doc);

            BoundingBoxXYZ bb = oMainBeam.get_BoundingBox(null);

            if (!(bb is null))
            {
                // Same one-foot tolerance as in MakeCoping2, giving the same candidate set for the
                // same model.
                BoundingBoxIntersectsFilter boundingBoxFilter = new BoundingBoxIntersectsFilter(new Outline(bb.Min, bb.Max), 1.0);

                filteredElementCollector = filteredElementCollector
                        .WherePasses(boundingBoxFilter)
                        .OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
                filteredElementCollector = filteredElementCollector.OfClass(typeof(FamilyInstance))
                        .OfCategory(BuiltInCategory.OST_StructuralFraming);


            foreach (FamilyInstance oBeam in filteredElementCollector.ToElements())
            {
                try
                {
                    if (!Core.Core.isBeam(oBeam))
                        continue;

                    // The main beam passes its own bounding-box filter, so it is removed here by
                    // id.
                    if (oMainBeam.Id.IntegerValue != oBeam.Id.IntegerValue)
                    {
                        foreach (Line line in lines)
                        {
                            if (BeamUtils.FindIntersection(doc.Application.Create, line, oBeam))
                            {
                                beams.Add(oBeam);
                                break;
                            }


                        }
                    }
                }
                catch (Exception) { }
            }

            foreach (FamilyInstance oCopeedBeam in beams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        oMainBeam.AddCoping(oCopeedBeam);
                    }
                    else
                    {
                        CutFailureReason failureReason = new CutFailureReason();
                        // The other beam must be able to cut the main beam; if not, that pair is
                        // skipped.
                        if (SolidSolidCutUtils.CanElementCutElement(oCopeedBeam, oMainBeam, out failureReason))
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(doc, oMainBeam, oCopeedBeam, CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
                else
                {
                    if (!useCut)
                    {
                        oCopeedBeam.AddCoping(oMainBeam);
                        Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oCopeedBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                        if (!(p is null))
                            p.Set(copingDistance);
                    }
                    else
                    {
                        CutFailureReason failureReason = new CutFailureReason();
                        if (SolidSolidCutUtils.CanElementCutElement(oMainBeam, oCopeedBeam, out failureReason))
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(doc, oCopeedBeam, oMainBeam, CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
            }

            // The main beam's distance is set once after the loop, only in cope mode.
            if (copeMain)
            {
                if (!useCut)
                {
                    Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oMainBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                    if (!(p is null))
                        p.Set(copingDistance);
                }
            }
        }

        /// <summary>
        /// Like MakeCoping2EPP, but the candidates are only the supplied itersectingElements
        /// instead of a document search. Each is still checked with Core.isBeam and against the
        /// main beam's edge lines, so a listed beam that does not meet them is ignored.
        /// </summary>
        public static void MakeCoping2EPP_OnlySpecifiedIntersecting(Document doc, FamilyInstance oMainBeam, List<FamilyInstance> itersectingElements, double copingDistance, bool copeMain, bool useCut = false)
        {
            if (!Core.Core.isBeam(oMainBeam))
                return;

            List<Line> lines = BeamUtils.GetBeamEdges(doc.Application.Create, oMainBeam);
            List<FamilyInstance> beams = new List<FamilyInstance>();

            foreach (FamilyInstance oBeam in itersectingElements)
            {
                try
                {
                    // Non-beams in the supplied list are dropped, as in the document-scanning
                    // version.
                    if (!Core.Core.isBeam(oBeam))
                        continue;

                    if (oMainBeam.Id.IntegerValue != oBeam.Id.IntegerValue)
                    {
                        foreach (Line line in lines)
                        {
                            if (BeamUtils.FindIntersection(doc.Application.Create, line, oBeam))
                            {
                                beams.Add(oBeam);
                                break;
                            }


                        }
                    }
                }
                catch (Exception) { }
            }

            foreach (FamilyInstance oCopeedBeam in beams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        oMainBeam.AddCoping(oCopeedBeam);
                    }
                    else
                    {
                        CutFailureReason failureReason = new CutFailureReason();
                        if (SolidSolidCutUtils.CanElementCutElement(oCopeedBeam, oMainBeam, out failureReason))
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(doc, oMainBeam, oCopeedBeam, CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
                else
                {
                    if (!useCut)
                    {
                        oCopeedBeam.AddCoping(oMainBeam);
                        Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oCopeedBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                        if (!(p is null))
                            p.Set(copingDistance);
                    }
                    else
                    {
                        CutFailureReason failureReason = new CutFailureReason();
                        if (SolidSolidCutUtils.CanElementCutElement(oMainBeam, oCopeedBeam, out failureReason))
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(doc, oCopeedBeam, oMainBeam, CutUtils.CUT_SPLIT_FACES);
                        }
                    }
                }
            }

            if (copeMain)
            {
                if (!useCut)
                {
                    Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oMainBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                    if (!(p is null))
                        p.Set(copingDistance);
                }
            }
        }

        /// <summary>
        /// Applies copes or cuts between the main beam and each beam in oListBeams. With copeMain
        /// true every listed beam is used with no intersection test; otherwise each beam is tested
        /// against the main beam's edges and center line unless checkForIntersection is false. In
        /// cut mode a void cut is tried first and a solid cut follows unless onlyCutWithVoid is
        /// set.
        /// </summary>
        public static void MakeCoping2EPP3(Document doc, FamilyInstance oMainBeam, List<FamilyInstance> oListBeams,
            bool onlyCutWithVoid, double copingDistance, bool copeMain, bool useCut = false, bool checkForIntersection = true)
        {
            if (!Core.Core.isBeam(oMainBeam))
                return;

            List<Line> lines = BeamUtils.GetBeamEdges(doc.Application.Create, oMainBeam);

            //Add center lines too...
            var center_l_CrvElem = LocationUtils.GetLocationCurveCurve(oMainBeam) as Line;
            // Only a straight center line is added; for a curved one the cast gives null and only
            // the edge lines are used as probes.
            if (center_l_CrvElem != null)
                lines.Add(center_l_CrvElem);

            // Unlike the other variants, no isBeam or id check is made on the listed beams, so the
            // caller decides which beams take part.
            foreach (FamilyInstance oBeam in oListBeams)
            {
                if (copeMain)
                {
                    if (!useCut)
                    {
                        oMainBeam.AddCoping(oBeam);
                    }
                    else
                    {
                        // The void cut has the listed beam cut the main beam; a failure from
                        // AddInstanceVoidCut is swallowed, so the solid cut below can still run.
                        if (BeamUtils.CanCutVoids(oMainBeam, oBeam))
                        {
                            try
                            {
                                InstanceVoidCutUtils.AddInstanceVoidCut(doc, oMainBeam, oBeam);
                            }
                            catch
                            {

                            }
                        }

                        // With onlyCutWithVoid false a solid cut is also added whenever
                        // CanCutSolids allows it, even after a void cut succeeded.
                        if (!(onlyCutWithVoid))
                        {
                            if (BeamUtils.CanCutSolids(oMainBeam, oBeam))
                            {
                                SolidSolidCutUtils.AddCutBetweenSolids(doc, oMainBeam, oBeam, CutUtils.CUT_SPLIT_FACES);
                            }
                        }

                    }
                }
                else
                {
                    bool intersect = false;
                    // With checkForIntersection false every listed beam is treated as
                    // intersecting, which skips the edge-line tests for callers that have already
                    // filtered the list.
                    if (checkForIntersection)
                    {
                        foreach (Line line in lines)
                        {
                            if (BeamUtils.FindIntersection(doc.Application.Create, line, oBeam))
                            {
                                intersect = true;
                                // The first hit among the edges and the center line is enough, so
                                // the remaining lines are not tested.
                                break;
                            }
                        }
                    }
                    else
                        intersect = true;

                    if (intersect)
                    {
                        if (!useCut)
                        {
                            oBeam.AddCoping(oMainBeam);
                            Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                            if (!(p is null))
                                p.Set(copingDistance);
                        }
                        else
                        {
                            // In void-only mode the main beam's void cuts the listed beam and no
                            // solid cut is tried.
                            if (onlyCutWithVoid)
                            {
                                if (BeamUtils.CanCutVoids(oBeam, oMainBeam))
                                {
                                    try
                                    {
                                        InstanceVoidCutUtils.AddInstanceVoidCut(doc, oBeam, oMainBeam);
                                    }
                                    catch
                                    {

                                    }
                                }

                            }
                            else
                            {
                                if (BeamUtils.CanCutVoids(oBeam, oMainBeam))
                                {
                                    try
                                    {
                                        InstanceVoidCutUtils.AddInstanceVoidCut(doc, oBeam, oMainBeam);
                                    }
                                    catch
                                    {

                                    }
                                }
                                // Both cut kinds may be applied to the same pair; each is guarded
                                // by its own CanCut check, and only the void cut has its failures
                                // swallowed.
                                if (BeamUtils.CanCutSolids(oBeam, oMainBeam))
                                {
                                    SolidSolidCutUtils.AddCutBetweenSolids(doc, oBeam, oMainBeam, CutUtils.CUT_SPLIT_FACES);
                                }

                            }

                        }
                    }

                }
            }

            // The main beam's distance is written once after all beams are processed, only when it
            // was the coped element.
            if (copeMain)
            {
                if (!useCut)
                {
                    Autodesk.Revit.DB.Parameter p = ZenveFen.ElementUtils.ParameterUtils.GetParameter(oMainBeam, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE);
                    if (!(p is null))
                        p.Set(copingDistance);
                }
            }
        }

    }
}
