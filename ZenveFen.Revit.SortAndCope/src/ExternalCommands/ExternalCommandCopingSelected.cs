/*
 * Copes the selected structural framing members against one another inside one transaction. It
 * first keeps only family instances of the structural framing category. Unless cutting is asked
 * for, it then gets a coping distance through GetCopingDistanceForm and saves it as the next
 * default. Finally it calls NewCopingUtilities.MakeCoping4SelectedAutomatic for each member,
 * passing the full member list. Distances are held in feet in code and in the registry, and in the
 * user's units only inside the form.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.SortAndCope.Forms;
using ZenveFen.Revit.SortAndCope.Properties;
using ZenveFen.Revit.SortAndCope.Utilities;
using ZenveFen.Revit.UnitUtilities;

namespace ZenveFen.Revit.SortAndCope.ExternalCommands
{
    /// <summary>
    /// Copes the selected structural framing members with one another: each member whose end lies on
    /// another selected member's line is extended to it and coped by it.
    /// </summary>
    public class ExternalCommandCopingSelected
    {
        /// <summary>
        /// Both statics are overwritten on every run, so between commands they keep the values of
        /// the last run.
        /// </summary>
        public static UIApplication _uiApp;
        public static string UnitSystem;

        /// <summary>
        /// Needs at least two structural framing members in the selection; asks for the coping distance
        /// unless UseCut, in which case the members are cut instead. Returns Succeeded, also on cancel.
        /// </summary>
        public static Result CopingSelected(UIApplication uiApp, bool UseCut = false)
        {
            Result result = Result.Succeeded;
            if (uiApp == null)
                return result;

            Document doc = uiApp.ActiveUIDocument.Document;
            // The transaction is made before the try, so the catch can reach it. It is started
            // only after the dialog, so cancelling leaves nothing open.
            Transaction transaction = new Transaction(doc, Localization.GetString("commandCopingSelected"));
            try
            {
                _uiApp = uiApp;
                UnitSystem = MyUnit.GetUnitSystem(doc);

                List<FamilyInstance> selectedBeams = new List<FamilyInstance>();
                foreach (Element element in SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument))
                {
                    FamilyInstance familyInstance = element as FamilyInstance;
                    if (familyInstance != null && familyInstance.Category != null &&
                        familyInstance.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                        selectedBeams.Add(familyInstance);
                }

                // With fewer than two members there is nothing to cope against, so message005 is
                // shown and the model is left unchanged.
                if (selectedBeams.Count < 2)
                {
                    UtilitiesSortCope.ShowMessage("message005", Core.Core.FormProgressTitle);
                    return result;
                }

                // When UseCut is set, no dialog is shown and the distance stays 0.
                double copingDistance = 0;
                if (!UseCut)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    // The saved default is read as text in feet, with zero as the fallback, and is
                    // converted to the user's units for display.
                    parameters["CopingDistanceTo"] = MyUnit.FeetToUserUnits(Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName,
                        "SetDefaultCopingDistanceTo", MyUnit.MetersToFeet(0).ToString())), UnitSystem);

                    GetCopingDistanceForm form = new GetCopingDistanceForm(UnitSystem, ref parameters);
                    form.ShowDialog();
                    // The form keeps the very dictionary it was given, so this assignment gets
                    // back the same object, now holding the entered value.
                    parameters = form.m_params;
                    if (form.DialogResult != System.Windows.Forms.DialogResult.OK)
                        return result;

                    // The entered value goes back to feet before it is used and saved, which
                    // matches the feet that the load above expects.
                    copingDistance = MyUnit.UserUnitsToFeet(Convert.ToDouble(parameters["CopingDistanceTo"]), UnitSystem);
                    RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(copingDistance));
                }

                transaction.Start();
                // Each call gets selectedBeams by ref while this loop iterates it, so the callee
                // must not add or remove items, or the foreach throws and every coping made so far
                // is rolled back.
                foreach (FamilyInstance beam in selectedBeams)
                {
                    NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, beam, false, copingDistance, ref selectedBeams, UseCut, false, true);
                }
                transaction.Commit();
            }
            catch
            {
                // Any failure undoes every coping made in this run; no error is shown and
                // Succeeded is still returned.
                if (transaction.GetStatus() == TransactionStatus.Started)
                    transaction.RollBack();
            }
            return result;
        }
    }
}
