/*
 * Applies beam copings at beam-to-column junctions in the active Revit document, or in cut mode
 * joins each column to the beam with a solid-solid cut. MakeCoping starts from selected structural
 * columns and looks for nearby framing, while MakeCoping2Columns starts from selected framing and
 * looks for nearby columns; both then use the same geometric test. A beam end is treated as
 * meeting a column when its end point lies within 0.001 of the column axis line; that end then
 * gets an extension from Core.CalculateDelta, a coping to the column, and the cope distance. Each
 * entry point accepts a selection only if every element is of the expected category. It then reads
 * the last distance from the registry in feet and converts it to user units for the dialog. After
 * the dialog it converts back to feet, saves the value, and applies all changes in one
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ZenveFen.Revit.UnitUtilities;
using Ac.Mui;
using ZenveFen.Revit.SortAndCope.Core;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.SortAndCope.Utilities;
using ZenveFen.Geometry;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.SortAndCope.Forms;
using ZenveFen.Revit.SortAndCope.Properties;
using ZenveFen.Revit.Extentions;


namespace ZenveFen.Revit.SortAndCope.ExternalCommands
{
    /// <summary>
    /// Every method reads the document again through _uiApp.ActiveUIDocument, so the document that
    /// is active when a method runs is the one that gets changed.
    /// </summary>
    public class ExternalCommandCopingColumns
    {
        UIApplication _uiApp;
        Document _document;
        /// <summary>
        /// Set at the start of each entry method from the active document; used to convert the cope
        /// distance between internal feet and the units the dialog shows.
        /// </summary>
        string UnitSystem;

        public CutTypeEnum CutType;

        //0-undefined
        //1-Column

        public ExternalCommandCopingColumns(UIApplication uiApp)
        {
            _uiApp = uiApp;
            // An active UI document must exist here, because its Document is read directly.
            _document = uiApp.ActiveUIDocument.Document;
        }
        /// <summary>
        /// Column-driven entry point. It validates the selection, asks for the cope distance, then
        /// copes every framing member that meets a selected column, all in a single transaction.
        /// </summary>
        public Result MakeCoping()
        {
            Result result = Result.Succeeded;
            UnitSystem = MyUnit.GetUnitSystem(this._uiApp.ActiveUIDocument.Document);

            //get params
            Dictionary<string, object> myParams = new Dictionary<string, object>();

            //get objects
            List<FamilyInstance> selectedColumns = new List<FamilyInstance>();
            // The category id is compared as an integer, so the built-in category is cast once
            // before the loop.
            int iColumns = (int)BuiltInCategory.OST_StructuralColumns;
            // A single element that is not a structural column ends the command with message004,
            // even if the others qualify. An empty selection falls through to message003.
            foreach (Element element in SelectionUtils.GetSelectionElements(this._uiApp.ActiveUIDocument))
            {
                bool bFound = false;
                if (element is FamilyInstance)
                {
                    if (element.Category.Id.IntegerValue == iColumns)
                    {
                        selectedColumns.Add(element as FamilyInstance);
                        bFound = true;
                    }
                }
                if (!bFound)
                {
                    UtilitiesSortCope.ShowMessage("message004", Core.Core.FormProgressTitle);
                    return Result.Cancelled;
                }
            }

            if (selectedColumns.Count > 0)
            {
                // The registry holds the distance in feet as text, and the default is
                // MetersToFeet(0), so a first run shows zero. The value is converted to user units
                // before it goes into the dialog.
                myParams["CopingDistanceTo"] = MyUnit.FeetToUserUnits(Convert.ToDouble(Extentions.Utilities.RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", MyUnit.MetersToFeet(0).ToString())), UnitSystem);


                //show form
                Forms.GetCopingDistanceForm getCopingDistanceForm = new Forms.GetCopingDistanceForm(UnitSystem,ref myParams);
                // The dialog is modal, and its edited values are read back from m_params only
                // after it closes.
                getCopingDistanceForm.ShowDialog();
                myParams = getCopingDistanceForm.m_params;

                // If the dialog is closed without OK, nothing is saved and the model is not
                // touched.
                if (getCopingDistanceForm.DialogResult != DialogResult.OK)
                {
                    return Result.Cancelled;
                }

                // The value is stored back as a boxed double in feet, which the (double) cast in
                // the transaction below depends on.
                myParams["CopingDistanceTo"] = MyUnit.UserUnitsToFeet(Convert.ToDouble(myParams["CopingDistanceTo"]), UnitSystem);

                //save default value
                Extentions.Utilities.RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(myParams["CopingDistanceTo"]));

                //call function
                using (Autodesk.Revit.DB.Transaction myTransaction = new Autodesk.Revit.DB.Transaction(_uiApp.ActiveUIDocument.Document, Localization.GetString("commandCopeColumns")))
                {
                    // If MakeCoping throws outside its per-beam catch, Commit is skipped and the
                    // using block disposes the transaction uncommitted.
                    myTransaction.Start();
                    MakeCoping(selectedColumns, (double)myParams["CopingDistanceTo"]);
                    myTransaction.Commit();
                }
            }
            else
            {
                UtilitiesSortCope.ShowMessage("message003", Core.Core.FormProgressTitle);
                return Result.Cancelled;
            }


            return result;
        }

        /// <summary>
        /// Beam-driven entry point. With useCut false it prompts for a distance and copes beams at
        /// columns; with useCut true it skips the dialog and adds solid cuts instead.
        /// </summary>
        public Result MakeCoping2Columns(bool useCut= false)
        {
            Result result = Result.Succeeded;
            if (_uiApp != null && _uiApp is UIApplication)
            {
                // The transaction is created up front so both the dialog-cancel path and the outer
                // catch can roll it back. It is started only after valid beams are found.
                Autodesk.Revit.DB.Transaction myTransaction = new Autodesk.Revit.DB.Transaction(_uiApp.ActiveUIDocument.Document, Localization.GetString("commandCope2Columns"));
                try
                {
                    UnitSystem = MyUnit.GetUnitSystem(this._uiApp.ActiveUIDocument.Document);

                    //get params
                    Dictionary<string, object> myParams = new Dictionary<string, object>();

                    List<FamilyInstance> selectedBeams = new List<FamilyInstance>();
                    int iBeams = (int)BuiltInCategory.OST_StructuralFraming;
                    // Same selection rule as the column command: any element that is not
                    // structural framing cancels the command with message009.
                    foreach (Element element in SelectionUtils.GetSelectionElements(this._uiApp.ActiveUIDocument))
                    {
                        bool bFound = false;
                        if (element is FamilyInstance)
                        {
                            if (element.Category.Id.IntegerValue == iBeams)
                            {
                                selectedBeams.Add(element as FamilyInstance);
                                bFound = true;
                            }
                        }
                        if (!bFound)
                        {
                            UtilitiesSortCope.ShowMessage("message009", Core.Core.FormProgressTitle);
                            return Result.Cancelled;
                        }
                    }

                    if (selectedBeams.Count > 0)
                    {
                        try
                        {
                            // A failure to start is swallowed. The later status checks mean that
                            // after a failed start, neither commit nor rollback happens.
                            myTransaction.Start();
                        }
                        catch
                        {

                        }

                        if (!useCut)
                        {

                            // Same registry read and unit conversion as in MakeCoping.
                            myParams["CopingDistanceTo"] = MyUnit.FeetToUserUnits(Convert.ToDouble(Extentions.Utilities.RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", MyUnit.MetersToFeet(0).ToString())), UnitSystem);

                            //show form
                            Forms.GetCopingDistanceForm getCopingDistanceForm = new Forms.GetCopingDistanceForm(UnitSystem, ref myParams);
                            getCopingDistanceForm.ShowDialog();
                            myParams = getCopingDistanceForm.m_params;

                            if (getCopingDistanceForm.DialogResult != DialogResult.OK)
                            {
                                // The transaction was already started before the dialog opened, so
                                // cancelling has to roll it back explicitly.
                                if(myTransaction!=null)
                                    if(myTransaction.GetStatus()== TransactionStatus.Started)
                                        myTransaction.RollBack();

                                return Result.Cancelled;
                            }

                            // Converted back to feet as a boxed double for the cast in the
                            // MakeCopingBeam call.
                            myParams["CopingDistanceTo"] = MyUnit.UserUnitsToFeet(Convert.ToDouble(myParams["CopingDistanceTo"]), UnitSystem);

                            //save default value
                            Extentions.Utilities.RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(myParams["CopingDistanceTo"]));

                            //call function
                            MakeCopingBeam(selectedBeams, (double)myParams["CopingDistanceTo"]);
                        }
                        else
                        {
                            // The distance of 0 has no effect here, because the cut branch of
                            // MakeCopingBeam never reads it.
                            MakeCopingBeam(selectedBeams, 0, useCut);

                        }
                        try
                        {
                            // Commit errors are swallowed, and the method still reports Succeeded.
                            if (myTransaction != null)
                                if (myTransaction.GetStatus() == TransactionStatus.Started)
                                    myTransaction.Commit();

                        }
                        catch
                        {

                        }

                    }
                    else
                    {
                        // Reached only when the selection is empty.
                        UtilitiesSortCope.ShowMessage("message006", Core.Core.FormProgressTitle);
                        return Result.Cancelled;
                    }
                }
                catch
                {
                    // Any exception in the workflow is rolled back here. Because result is never
                    // changed, the method still returns Succeeded.
                    if (myTransaction != null)
                        if (myTransaction.GetStatus() == TransactionStatus.Started)
                            myTransaction.RollBack();

                }

            }


            return result;
        }

        /// <summary>
        /// Runs inside the caller's transaction, one column at a time.
        /// </summary>
        public void MakeCoping(List<FamilyInstance> selectedColumns, double copingDistance)
        {
            foreach (FamilyInstance column in selectedColumns)
            {
                MakeCoping(column, copingDistance);
            }
        }
        public void MakeCoping(FamilyInstance column, double copingDistance)
        {
            FilteredElementCollector collector = new FilteredElementCollector(this._uiApp.ActiveUIDocument.Document);

            // The model bounding box (no view) is used both to limit the beam search and to give
            // the column line its top height.
            BoundingBoxXYZ bbox = column.get_BoundingBox(null);

            if (bbox != null)
            {
                Outline myOutLn = new Outline(bbox.Min, bbox.Max);

                // The column's outline is widened by a tolerance of 1.0 internal unit (feet), so
                // beams that end just short of the column's box are still found.
                BoundingBoxIntersectsFilter bbxInstsflter = new BoundingBoxIntersectsFilter(myOutLn, 1.0);

                collector.WherePasses(bbxInstsflter).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }
            else
            {
                // Without a bounding box, every framing instance in the document is checked.
                collector.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming);
            }

            IList<Element> myBeams = collector.ToElements();

            Line selectedColumnLine = null;
            // For a point-based column, the axis runs vertically from its location point up to the
            // top of its bounding box. Slanted columns fall back to their location curve.
            XYZ ColumnLocation = LocationUtils.GetLocationPointPoint(column);
            if (ColumnLocation != null)
            {
                XYZ topPoint = new XYZ(ColumnLocation.X, ColumnLocation.Y, bbox.Max.Z);

                selectedColumnLine = LineUtils.NewLineBound(ColumnLocation, topPoint);

            }
            else
            {
                selectedColumnLine = LocationUtils.GetLocationCurveCurve(column) as Line;
            }

            // A column with neither a usable point nor a straight curve is skipped.
            if (selectedColumnLine == null)
            {
                return;
            }

           
            // Half of the column's B dimension is passed to CalculateDelta to size the end
            // extension.
            double dColumn = BeamUtils.GetBeamB(column) / 2;

            foreach (FamilyInstance beam in myBeams)
            {
                try
                {
                    //check if this is a beam
                    if (!Core.Core.isBeam(beam))
                    {
                        continue;
                    }

                    // Only beams with a straight location line can be tested against the column
                    // axis.
                    if (beam.Location is LocationCurve)
                    {
                        LocationCurve curve = beam.Location as LocationCurve;

                        if (curve.Curve is Line)
                        {
                            Line beamLine = curve.Curve as Line;

                            // Overlap means the column axis and the beam line cross.
                            if (selectedColumnLine.Intersect(beamLine) == SetComparisonResult.Overlap)
                            {
                                double dDelta = Core.Core.CalculateDelta(selectedColumnLine, beamLine, dColumn, beam);



                                //check if cope is at the start or end of beam
                                if (Math.Abs(selectedColumnLine.Project(beamLine.GetEndPoint(0)).Distance) < 0.001)
                                {

                                    Utilities.SortCopeUtilities.SetStartExtension(beam, dDelta);

                                }
                                else if (Math.Abs(selectedColumnLine.Project(beamLine.GetEndPoint(1)).Distance) < 0.001)
                                {
                                    Utilities.SortCopeUtilities.SetEndExtension(beam, dDelta);

                                }
                                else
                                {
                                    //column intersects at the middle of beam
                                    continue;
                                }
                                // The coping is added only after the matching end extension has
                                // been set.
                                beam.AddCoping(column);

                                // The cope distance is written in feet, and only when the beam
                                // exposes the parameter.
                                Parameter copingParamater = ParameterUtils.GetParameter(beam, BuiltInParameter.STRUCTURAL_SECTION_COPE_DISTANCE);
                                if (copingParamater != null)
                                {

                                    copingParamater.Set(copingDistance);
                                }

                            }
                        }
                    }
                }
                catch (Exception ex) {

                }

            }

        }


        /// <summary>
        /// Applies MakeCopingBeam to each selected beam within the caller's transaction.
        /// </summary>
        public void MakeCopingBeam(List<FamilyInstance> selectedBeams, double copingDistance, bool useCut = false)
        {
            foreach (FamilyInstance beam in selectedBeams)
            {
                if (!useCut)
                {
                    MakeCopingBeam(beam, copingDistance, false);
                }
                else
                {
                    MakeCopingBeam(beam, copingDistance, useCut);
                }

            }
        }
        /// <summary>
        /// Mirror of the column-driven MakeCoping: the beam's straight line is tested against every
        /// nearby column's axis from GetColumnLine.
        /// </summary>
        public void MakeCopingBeam(FamilyInstance beam, double copingDistance, bool useCut = false)
        {
            FilteredElementCollector collector = new FilteredElementCollector(this._uiApp.ActiveUIDocument.Document);


            Line selectedBeamLine = null;

            if (beam.Location is LocationCurve)
            {
                LocationCurve curveBeam = beam.Location as LocationCurve;

                if (curveBeam.Curve is Line)
                {
                    selectedBeamLine = curveBeam.Curve as Line;


                }
            }
            // Curved or non-curve-based beams are skipped.
            if (selectedBeamLine == null)
            {
                return;
            }

            BoundingBoxXYZ bbox = beam.get_BoundingBox(null);

            if (bbox != null)
            {
                Outline myOutLn = new Outline(bbox.Min, bbox.Max);

                // Same 1.0 foot widening as in the column search, here around the beam's box.
                BoundingBoxIntersectsFilter bbxInstsflter = new BoundingBoxIntersectsFilter(myOutLn, 1.0);

                collector.WherePasses(bbxInstsflter).OfCategory(BuiltInCategory.OST_StructuralColumns);
            }
            else
            {
                // Without a bounding box, every structural column in the document is checked.
                collector.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralColumns);
            }


            IList<Element> myColumns = collector.ToElements();

            foreach (FamilyInstance column in myColumns)
            {
                try
                {

                    //check if this is a column
                    if (!Core.Core.isStructuralColumn(column))
                    {
                        continue;
                    }

                    Line selectedColumnLine = GetColumnLine(column);
                    if (selectedColumnLine == null)
                    {
                        continue;
                    }


                    // Both the coping path and the cut path need the beam line to cross the column
                    // axis.
                    if (selectedColumnLine.Intersect(selectedBeamLine) == SetComparisonResult.Overlap)
                    {
                        if (!useCut)
                        {
                            double dColumn = BeamUtils.GetBeamB(column) / 2;


                            double dDelta = Core.Core.CalculateDelta(selectedColumnLine, selectedBeamLine, dColumn, beam);



                            //check if cope is at the start or end of beam
                            if (Math.Abs(selectedColumnLine.Project(selectedBeamLine.GetEndPoint(0)).Distance) < 0.001)
                            {

                                Utilities.SortCopeUtilities.SetStartExtension(beam, dDelta);

                            }
                            else if (Math.Abs(selectedColumnLine.Project(selectedBeamLine.GetEndPoint(1)).Distance) < 0.001)
                            {
                                Utilities.SortCopeUtilities.SetEndExtension(beam, dDelta);

                            }
                            else
                            {
                                //beam intersects at the middle of column
                                continue;
                            }
                            beam.AddCoping(column);

                            Parameter copingParamater = ParameterUtils.GetParameter(beam, BuiltInParameter.STRUCTURAL_SECTION_COPE_DISTANCE);
                            if (copingParamater != null)
                            {

                                // Value in feet, as converted by the caller.
                                copingParamater.Set(copingDistance);
                            }
                        }
                        else
                        {
                            // The cut path has no end-position check, so a column crossing the
                            // middle of a beam is also cut. The column is the cutting solid and
                            // the beam is the one being cut.
                            CutFailureReason myCutFailureReason = CutFailureReason.None;
                            if (SolidSolidCutUtils.CanElementCutElement(column, beam, out myCutFailureReason))
                            {
                                // The cut is added only when Revit reports that the column can cut
                                // the beam. Otherwise the failure reason is discarded.
                                SolidSolidCutUtils.AddCutBetweenSolids(this._uiApp.ActiveUIDocument.Document, beam, column, ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                            }
                        }
                    }


                }
                catch (Exception ex) {

                }

            }


        }
        /// <summary>
        /// Builds a vertical axis from the location point to the top of the bounding box. If the
        /// point already sits at the top, the bottom is used instead so the line has length; for
        /// example, a point at z=10 with a box from 0 to 10 gives a line from z=10 down to z=0.
        /// </summary>
        private Line GetColumnLine(FamilyInstance column)
        {
            Line selectedColumnLine = null;

            BoundingBoxXYZ bbox = column.get_BoundingBox(null);
            XYZ ColumnLocation = LocationUtils.GetLocationPointPoint(column);
            if (ColumnLocation != null)
            {
                XYZ topPoint = new XYZ(ColumnLocation.X, ColumnLocation.Y, bbox.Max.Z);

                if (topPoint.IsAlmostEqualTo(ColumnLocation))
                {
                    topPoint = new XYZ(ColumnLocation.X, ColumnLocation.Y, bbox.Min.Z);
                }

                selectedColumnLine = LineUtils.NewLineBound(ColumnLocation, topPoint);


            }
            else
            {
                // Columns without a location point use their location curve when it is a straight
                // line, and otherwise return null.
                selectedColumnLine = LocationUtils.GetLocationCurveCurve(column) as Line;
            }

            return selectedColumnLine;
        }
        /// <summary>
        /// Values match the codes noted beside the CutType field.
        /// </summary>
        public enum CutTypeEnum
        {
            Undefined = 0,
            Column = 1,


        }

    }


}
