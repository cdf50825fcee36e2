/*
 * Copes the members of selected Revit trusses against one another and sets their coping distance.
 * CopingAlong requires a selection made only of trusses, asks for a distance that is remembered in
 * the registry in feet, and hands the trusses to MakeCoping. For each truss, one transaction first
 * processes the chords: every member meeting a chord gets an end extension and is coped to it, and
 * copings between chords are undone afterwards. It then copes web members against crossing web
 * members. Problems such as missing section sizes are collected in a shared logger and shown once
 * after all trusses are done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Events;

using ZenveFen.Geometry;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.UnitUtilities;

using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.Common.EventHandlers;
using ZenveFen.Revit.SortAndCope.Classes;
using ZenveFen.Revit.SortAndCope.Forms;
using ZenveFen.Revit.SortAndCope.Properties;
using ZenveFen.Revit.SortAndCope.Utilities;
using ZenveFen.Revit.SortAndCope.Core;

using Ac.Mui;

namespace ZenveFen.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandCopingTruss
    {
        #region variables

        /// <summary>
        /// Captured once in the constructor; every later lookup and transaction in this class uses
        /// this document rather than re-reading the active one.
        /// </summary>
        Autodesk.Revit.UI.UIApplication _uiApp;
        Autodesk.Revit.DB.Document _document;

        /// <summary>
        /// Set by CopingAlong from the document's units and used to convert the distance between
        /// feet and the dialog's units.
        /// </summary>
        string UnitSystem;

        #endregion variables

        #region external method

        public ExternalCommandCopingTruss(Autodesk.Revit.UI.UIApplication uiApp)
        {
            this._uiApp = uiApp;
            this._document = uiApp.ActiveUIDocument.Document;
        }

        public Result CopingAlong()
        {
            Result copingTruss = Result.Succeeded;

            UnitSystem = ZenveFen.Revit.UnitUtilities.MyUnit.GetUnitSystem(this._uiApp.ActiveUIDocument.Document);

            Dictionary<string, object> parameters = new Dictionary<string, object>();

            List<Truss> selectedTrusses = new List<Truss>();

            List<Element> elements = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);

            // A single non-truss element in the selection aborts the whole command with a message,
            // before any dialog is shown.
            foreach (Element element in elements)
            {
                if (element is Truss)
                {
                    selectedTrusses.Add(element as Truss);
                }
                else
                {
                    UtilitiesSortCope.ShowMessage("message001", Core.Core.FormProgressTitle);
                    return Result.Failed;
                }
            }

            // An empty selection goes to the else branch and fails with a message.
            if (selectedTrusses.Count > 0)
            {
                // The last saved distance is kept in feet and shown in the document's units; when
                // none is saved, it defaults to 0.
                parameters["CopingDistanceTo"] = ZenveFen.Revit.UnitUtilities.MyUnit.FeetToUserUnits(Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", MyUnit.MetersToFeet(0).ToString())), UnitSystem);

                GetCopingDistanceForm form = new GetCopingDistanceForm(UnitSystem, ref parameters);

                form.ShowDialog();

                parameters = form.m_params;

                if (form.DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                    return Result.Failed;
                }

                // The entered distance is converted to feet, the unit the coping parameter is set
                // in, and is saved as the next default before any model change.
                parameters["CopingDistanceTo"] = ZenveFen.Revit.UnitUtilities.MyUnit.UserUnitsToFeet(Convert.ToDouble(parameters["CopingDistanceTo"]), UnitSystem);

                RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(parameters["CopingDistanceTo"]));

                MakeCoping(selectedTrusses, (double)parameters["CopingDistanceTo"]);
            }
            else
            {
                UtilitiesSortCope.ShowMessage("message002", CurrentComponent.Component.DisplayName);
                return Result.Failed;
            }

            return copingTruss;
        }

        public void MakeCoping(List<Truss> selectedTrusses, double copingDistance)
        {
            // The logger is set up once for all trusses, so warnings from every truss accumulate
            // and are shown together at the end.
            ZenveFen.Revit.Extentions.Common.Logger.Init(true, false, false);

            foreach (var truss in selectedTrusses)
            {
                // search main beams in selected truss:
                List<FamilyInstance> allBeams = new List<FamilyInstance>();

                foreach (var memberId in truss.Members)
                {
                    var beam = CollectorUtils.GetElement(_document, memberId) as FamilyInstance;

                    // Members that are not beams, or that look like zero-volume stubs, are left
                    // out of both the chord pass and the web pass.
                    if (Core.Core.isBeam(beam) && !IsElementVolumeZero(beam))
                        allBeams.Add(beam);
                }

                // Chords are the members whose structural usage is TrussChord. They stay in
                // allBeams as well, where the web pass skips them by usage.
                List<FamilyInstance> chords = allBeams.Where(item => item.StructuralUsage == StructuralInstanceUsage.TrussChord).ToList();

                // Each truss gets its own transaction, whose failures go through
                // FailuresPreprocessor and are cleared after a rollback. The sub-transactions
                // opened later require this transaction to be started.
                Transaction transaction = new Transaction(_document);
                FailureHandlingOptions failOpt = transaction.GetFailureHandlingOptions();
                failOpt.SetFailuresPreprocessor(new Classes.FailuresPreprocessor());
                failOpt.SetClearAfterRollback(true);
                transaction.SetFailureHandlingOptions(failOpt);
                transaction.Start(Localization.GetString("commandCopeTrusses"));

                // здесь находим главную плоскость:
                Plane trussLocationLinePlane = TrussUtils.GetTrussLocationLinePlane(truss);

                // Chords are handled before webs: the chord pass sets end extensions and copings
                // on members meeting each chord, and the web pass then copes crossing webs with
                // the same distance.
                MakeCopingCords(chords, allBeams, copingDistance);

                MakeCopingMambers(allBeams, copingDistance, trussLocationLinePlane);

                // Committed per truss, so each truss's changes are kept independently of the
                // trusses processed after it.
                transaction.Commit();
            }

            if (Logger.HasEntries())
            {
                // The log window is widened by 150 before it is shown, and the logger is disposed
                // afterwards.
                Logger.BeforeShow = (x) => x.Width += 150;

                Logger.ShowLoggerWithElementSelection("Warnings", DataGridViewSelectionChangedEvents.LoggerDataGrid_SelectionChanged);
                Logger.Dispose();
            }
        }

        /// <summary>
        /// Returns true only when the beam is short and its computed volume parameter either has no
        /// value or is exactly zero. Short means the location curve is at most 1.2 times the beam
        /// height long. Example: a height of 0.5 ft gives a limit of 0.6 ft, so a 0.55 ft beam with
        /// zero volume counts and a 0.7 ft one does not. Any exception yields false, so that beam
        /// is kept.
        /// </summary>
        public static bool IsElementVolumeZero(Element element)
        {
            // Beam's computed volume cannot be trusted to be unequal zero.
            // Check if beam's volume parameter is zero or the beam is shorter than two widths:

            bool signsOfVolumeZero = false;

            try
            {
                var volume = ParameterUtils.GetParameter(element, BuiltInParameter.HOST_VOLUME_COMPUTED);

                if (volume != null)
                {
                    var height = BeamUtils.GetBeamH(element);

                    var isShortBeam = LocationUtils.GetLocationCurveCurve(element).ApproximateLength <= 1.2 * height;

                    if (!volume.HasValue && isShortBeam)
                    {
                        signsOfVolumeZero = true;
                    }
                    else if (volume.AsDouble() == 0 && isShortBeam)
                    {
                        signsOfVolumeZero = true;
                    }
                }
            }
            catch
            {
            }

            return signsOfVolumeZero;
        }

        public void MakeCopingMambers(List<FamilyInstance> allBeams, double copingDistance, Plane trussLocationLinePlane)
        {
            foreach (var beam in allBeams)
            {
                // Each beam runs in its own sub-transaction committed into the truss transaction
                // opened by MakeCoping.
                SubTransaction trans = new SubTransaction(_document);
                trans.Start();

                MakeCoping4Selected(beam, copingDistance, allBeams, trussLocationLinePlane);

                trans.Commit();
            }

            _document.Regenerate();
            _uiApp.ActiveUIDocument.RefreshActiveView();
        }

        /// <summary>
        /// Copes a web member against every other web member whose location line overlaps it, and
        /// sets its coping distance. Chords and non-beams are ignored. A web whose angle from the
        /// truss plane, as AngleUtils measures it, is within 0.001 of π/2 is not coped at all.
        /// </summary>
        void MakeCoping4Selected(FamilyInstance oBeam, double copingDistance, List<FamilyInstance> lstBeams, Plane trussLocationLinePlane)
        {
            if (!Core.Core.isBeam(oBeam))
            {
                return;
            }

            if (oBeam.StructuralUsage != StructuralInstanceUsage.TrussWeb)
            {
                return;
            }

            // если не нужно копить свой член, расположенный в той же плоскости
            double angleWithPlain = AngleUtils.GetAngleWithPlain(oBeam, trussLocationLinePlane);

            if ((System.Math.Abs(System.Math.PI / 2 - angleWithPlain)) < 0.001)
            {
                return;
            }

            LocationCurve lCurve = oBeam.Location as LocationCurve;

            Line oLine = null;

            if (lCurve.Curve is Line)
            {
                oLine = lCurve.Curve as Line;
                CurveUtils.GetEndPoint(oLine, 0);
                CurveUtils.GetEndPoint(oLine, 1);
            }

            foreach (FamilyInstance lBeam in lstBeams)
            {
                // Each pair is tried separately; any exception for one pair is swallowed and the
                // loop moves on to the next member.
                try
                {
                    if (!Core.Core.isBeam(lBeam))
                    {
                        continue;
                    }

                    if (lBeam.StructuralUsage != StructuralInstanceUsage.TrussWeb)
                    {
                        continue;
                    }

                    LocationCurve lCurve2 = lBeam.Location as LocationCurve;
                    if (lCurve2.Curve is Line)
                    {
                        if ((lCurve2.Curve as Line).Intersect(oLine) == SetComparisonResult.Overlap)
                        {
                            // Of two overlapping webs, the one with the larger plane angle is
                            // skipped here, so the web with the smaller angle is the one coped by
                            // the other. With equal angles, each web is coped by the other.
                            double angleWithPlain2 = AngleUtils.GetAngleWithPlain(lBeam, trussLocationLinePlane);

                            // коим нужно оставить, если меньше
                            if (angleWithPlain > angleWithPlain2)
                            {
                                continue;
                            }

                            double w = BeamUtils.GetBeamBTransformed(lBeam) / 2.0;
                            double angle = ZenveFen.ElementUtils.BeamUtils.Angle(lBeam, oBeam);
                            // Applies only to webs not perpendicular within 0.001 rad; an obtuse
                            // angle is folded to its acute supplement, e.g. 2.0 rad becomes about
                            // 1.14 rad.
                            if (System.Math.Abs(angle - (System.Math.PI / 2)) > 0.001)
                            {
                                if (angle > System.Math.PI / 2) angle = System.Math.PI - angle;
                                double t = BeamUtils.GetBeamBTransformed(oBeam);

                                // A zero transformed width is logged as missing B or missing H
                                // depending on GetBeamTransformedWay, naming the family and type
                                // of the member.
                                if (t == 0)
                                {
                                    if (BeamUtils.GetBeamTransformedWay(oBeam))
                                    {
                                        Logger.WriteLine(string.Format(Localization.GetString("messageNoB"), ElementInfoUtils.GetFamilyAndTypeName(oBeam)), oBeam);
                                    }
                                    else
                                    {
                                        Logger.WriteLine(string.Format(Localization.GetString("messageNoH"), ElementInfoUtils.GetFamilyAndTypeName(oBeam)), oBeam);
                                    }
                                }

                                double e = w / System.Math.Sin(angle);
                                double l = (t / 2.0) / Core.Core.Tangent(angle);
                            }

                            // The coping is added whether or not the angle branch ran, and every
                            // coped web gets the same coping distance where the parameter exists.
                            oBeam.AddCoping(lBeam);
                            var parameter = ParameterUtils.GetParameter(oBeam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                            if (parameter != null)
                            {
                                parameter.Set(copingDistance);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Runs MakeCopingTrussChord for each chord in its own sub-transaction. After a regenerate,
        /// each recorded chord-to-chord coping is removed. After another regenerate, each recorded
        /// original extension entry is passed, with that beam's height, to
        /// SortCopeUtilities.SetValue.
        /// </summary>
        public void MakeCopingCords(List<FamilyInstance> cords, List<FamilyInstance> allBeams, double copingDistance)
        {
            // Both lists are filled by MakeCopingTrussChord through ref, and are read only after
            // every chord has been processed.
            List<CopingInfo> copings2Remove = new List<CopingInfo>();
            ParameterInfoList removeParameterInfoList = new ParameterInfoList();

            foreach (var selectedBeam in cords)
            {
                SubTransaction trans = new SubTransaction(_document);
                trans.Start();

                MakeCopingTrussChord(selectedBeam, allBeams, copingDistance, ref copings2Remove, ref removeParameterInfoList);

                trans.Commit();
            }

            _document.Regenerate();

            // Copings between chords must be removed
            foreach (var copingInfo in copings2Remove)
            {
                copingInfo.CutBeam.RemoveCoping(copingInfo.MainBeam);
            }
            _document.Regenerate();

            if (removeParameterInfoList != null && removeParameterInfoList.Parameters != null)
            {
                foreach (ParameterInfo paramValueInfo in removeParameterInfoList.Parameters)
                {
                    double beamH = BeamUtils.GetBeamH(paramValueInfo.Element);
                    SortCopeUtilities.SetValue(paramValueInfo, beamH);
                }
            }
            _document.Regenerate();
        }

        /// <param name="oMainBeam">Main beam (chord)</param>
        /// <param name="allBeams">All the other beams</param>
        public void MakeCopingTrussChord(FamilyInstance oMainBeam, List<FamilyInstance> allBeams, double copingDistance, ref List<CopingInfo> copings2Remove, ref ParameterInfoList removeParameterInfoList)
        {
            // A main beam that fails isBeam is left untouched, together with every member meeting
            // it.
            if (!Core.Core.isBeam(oMainBeam))
            {
                return;
            }

            LocationCurve lCurve = oMainBeam.Location as LocationCurve;

            // selected main beam
            Line oLine = null;
            // Half the chord's transformed width is the base distance. The end of each overlapping
            // member that lies on the chord receives an extension derived from it, and the member
            // is then coped to the chord.
            double w = BeamUtils.GetBeamBTransformed(oMainBeam) / 2.0;
            if (lCurve.Curve is Line)
            {
                oLine = lCurve.Curve as Line;
                CurveUtils.GetEndPoint(oLine, 0);
                CurveUtils.GetEndPoint(oLine, 1);
            }

            // allBeams still contains this chord and the other chords. Chords meeting this one are
            // extended and coped like webs, but they are recorded so MakeCopingCords can undo the
            // coping and restore their extensions.
            foreach (FamilyInstance lBeam in allBeams)
            {
                try
                {
                    if (!Core.Core.isBeam(lBeam))
                    {
                        continue;
                    }

                    if (!(lBeam.Location is LocationCurve))
                    {
                        continue;
                    }

                    LocationCurve lCurve2 = lBeam.Location as LocationCurve;
                    if (lCurve2.Curve is Line)
                    {
                        Line oLine2 = lCurve2.Curve as Line;

                        if (oLine.Intersect(oLine2) == SetComparisonResult.Overlap)
                        {
                            // The member's current start and end extension settings are read
                            // before any change, so they can be written back if the member proves
                            // to be a chord.
                            string startEtensionTypeName = null;
                            double startEtensionDistance = 0;
                            SortCopeUtilities.GetStartExtension(lBeam, ref startEtensionTypeName, ref startEtensionDistance);
                            string endEtensionTypeName = null;
                            double endEtensionDistance = 0;
                            SortCopeUtilities.GetEndExtension(lBeam, ref endEtensionTypeName, ref endEtensionDistance);

                            double angleAdjustment = 0;
                            double angle = ZenveFen.ElementUtils.BeamUtils.Angle(oMainBeam, lBeam);
                            // For a non-perpendicular member, the extension is e + l, where e = w
                            // / sin(angle), l = (t / 2) / Tangent(angle) and t is the member's
                            // transformed width. Example: w = 0.25 ft at 30° (0.5236 rad) gives e
                            // = 0.25 / 0.5 = 0.5 ft, to which l is added. A perpendicular member
                            // simply gets w.
                            if (System.Math.Abs(angle - (System.Math.PI / 2)) > 0.001)
                            {
                                if (angle > System.Math.PI / 2) angle = System.Math.PI - angle;
                                double t = BeamUtils.GetBeamBTransformed(lBeam);

                                if (t == 0)
                                {
                                    if (BeamUtils.GetBeamTransformedWay(lBeam))
                                    {
                                        Logger.WriteLine(string.Format(Localization.GetString("messageNoB"), ElementInfoUtils.GetFamilyAndTypeName(lBeam)), lBeam);
                                    }
                                    else
                                    {
                                        Logger.WriteLine(string.Format(Localization.GetString("messageNoH"), ElementInfoUtils.GetFamilyAndTypeName(lBeam)), lBeam);
                                    }
                                }

                                double e = w / System.Math.Sin(angle);
                                double l = (t / 2.0) / Core.Core.Tangent(angle);

                                angleAdjustment = e + l;
                            }
                            else
                            {
                                angleAdjustment = w;
                            }

                            // The extension goes to the end whose point projects onto the chord's
                            // curve at a distance under 0.001 ft. If neither end touches the
                            // chord, the member is skipped without coping or a distance change.
                            if (System.Math.Abs((lCurve.Curve.Project(CurveUtils.GetEndPoint(oLine2, 0)).Distance)) < 0.001)
                            {
                                SortCopeUtilities.SetStartExtension(lBeam, angleAdjustment);
                            }
                            else if (System.Math.Abs(lCurve.Curve.Project(CurveUtils.GetEndPoint(oLine2, 1)).Distance) < 0.001)
                            {
                                SortCopeUtilities.SetEndExtension(lBeam, angleAdjustment);
                            }
                            else
                            {
                                continue;
                            }

                            lBeam.AddCoping(oMainBeam);

                            // Copings between chords must be removed later
                            if (lBeam.StructuralUsage == StructuralInstanceUsage.TrussChord)
                            {
                                copings2Remove.Add(new CopingInfo(lBeam, oMainBeam));

                                removeParameterInfoList.AddParameter(lBeam, startEtensionTypeName, startEtensionDistance);
                                removeParameterInfoList.AddParameter(lBeam, endEtensionTypeName, endEtensionDistance);
                            }

                            // The coping distance is set on every member coped to this chord,
                            // including other chords.
                            var parameter = ParameterUtils.GetParameter(lBeam, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);
                            if (parameter != null)
                            {
                                parameter.Set(copingDistance);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion external method
    }
}
