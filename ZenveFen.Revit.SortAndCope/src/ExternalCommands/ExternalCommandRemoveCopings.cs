/*
 * Removes the copings of the selected structural framing members in one transaction, asking the
 * user nothing. It keeps only family instances of the structural framing category. For each one it
 * removes every coping it has, then calls ExternalCommandCopingAlong.UnCope on it. An empty
 * selection shows message006 and changes nothing. Any exception rolls back the whole transaction
 * and is swallowed, so Succeeded is returned in every case.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.SortAndCope.Utilities;

namespace ZenveFen.Revit.SortAndCope.ExternalCommands
{
    /// <summary>
    /// Takes the copings away again: those of each selected structural framing member, and those of
    /// the members that end on its line (what Cope Along added).
    /// </summary>
    public class ExternalCommandRemoveCopings
    {
        public static Result RemoveCopings(UIApplication uiApp)
        {
            Result result = Result.Succeeded;
            if (uiApp == null)
                return result;

            Document doc = uiApp.ActiveUIDocument.Document;
            List<FamilyInstance> selectedBeams = new List<FamilyInstance>();
            foreach (Element element in SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument))
            {
                FamilyInstance familyInstance = element as FamilyInstance;
                if (familyInstance != null && familyInstance.Category != null &&
                    familyInstance.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                    selectedBeams.Add(familyInstance);
            }

            if (selectedBeams.Count == 0)
            {
                UtilitiesSortCope.ShowMessage("message006", Core.Core.FormProgressTitle);
                return result;
            }

            // The transaction is created only after the selection check, since no dialog or early
            // exit comes between creating it and starting it.
            Transaction transaction = new Transaction(doc, Localization.GetString("commandRemoveCopings"));
            try
            {
                transaction.Start();
                foreach (FamilyInstance beam in selectedBeams)
                {
                    // A null result from GetCopings is treated as a beam with no copings.
                    ElementSet copings = ElementInfoUtils.GetCopings(beam);
                    if (copings != null)
                    {
                        foreach (FamilyInstance coping in copings)
                        {
                            beam.RemoveCoping(coping);
                        }
                    }
                    // UnCope runs for every selected beam, including a beam that had no copings of
                    // its own.
                    ExternalCommandCopingAlong.UnCope(doc, beam, 0);
                }
                transaction.Commit();
            }
            catch
            {
                // A failure on any beam undoes the removals made for all beams earlier in the
                // loop.
                if (transaction.GetStatus() == TransactionStatus.Started)
                    transaction.RollBack();
            }
            return result;
        }
    }
}
