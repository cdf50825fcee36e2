/*
 * Changes the structural coping distance on beams and truss members of the open Revit document. It
 * looks at the current selection to learn whether beams, trusses or both are involved. It then
 * shows a dialog prefilled with the last-used values from the registry, converts the entered
 * distances to feet and saves them back. Next it gathers either every matching element in the
 * project or the current selection. Inside one transaction, each beam and each member of each
 * truss whose coping distance equals the "from" value gets the "to" value; when the all option is
 * set, every one of them does.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;

using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.Extentions.Common;
using ZenveFen.Revit.Extentions.Common.Controls;
using ZenveFen.Utilities;
using ZenveFen.Revit.SortAndCope.Properties;
using ZenveFen.Revit.SortAndCope.Utilities;
using ZenveFen.Revit.SortAndCope.Core;

using Ac.Mui;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.SortAndCope.ExternalCommands
{
    public class ExternalCommandChangeCopingDistance
    {
        #region variables

        /// <summary>
        /// Holds "Beam" and/or "Truss" depending on the kinds found in the selection, and decides
        /// which categories are collected project-wide. It lives on the instance and is never
        /// cleared, so repeated calls on one instance keep the kinds found earlier.
        /// </summary>
        HashSet<string> _copingDistanceTypes = new HashSet<string>();

        #endregion variables

        #region external metods

        public Result ChangeCopingDistance(Dictionary<string, object> config, UIApplication uiApp)
        {
            // Returned on every path, including dialog cancellation, an empty work list and a
            // swallowed exception, so this method reports success in all those cases.
            Result copingTruss = Result.Succeeded;

            string UnitSystem = (string)config["Unit System"];

            // Fallback "from" distance in feet, offered when the registry has no saved value: 20
            // metres for "metric", 1 inch for "imperial", and 0 for any other unit system string.
            double h = 0;

            switch (UnitSystem)
            {
                case "metric":
                    h = ZenveFen.Revit.UnitUtilities.MyUnit.MetersToFeet(20);
                    break;
                case "imperial":
                    h = ZenveFen.Revit.UnitUtilities.MyUnit.InchesToFeet(1);
                    break;
                default:
                    break;
            }

            Dictionary<string, object> parameters = new Dictionary<string, object>();

            List<Element> elements = new List<Element>();

            // Only structural framing family instances and truss elements from the selection are
            // kept; anything else is ignored here.
            foreach (Element element in SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument))
            {
                FamilyInstance familyInstance = element as FamilyInstance;

                if (familyInstance != null)
                {
                    if (familyInstance.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                    {
                        elements.Add(familyInstance);
                    }
                }
                else
                {
                    Autodesk.Revit.DB.Structure.Truss trusselement = element as Autodesk.Revit.DB.Structure.Truss;

                    if (trusselement != null)
                    {
                        elements.Add(trusselement);
                    }
                }
            }

            // With nothing usable selected, the user is told and the command ends without opening
            // the dialog.
            if (elements.Count == 0)
            {
                UtilitiesSortCope.ShowMessage("message007", Core.Core.FormProgressTitle);
                return Result.Succeeded;
            }

            foreach (Element element in elements)
            {
                if (element is FamilyInstance)
                {
                    _copingDistanceTypes.Add("Beam");
                }
                else if (element is Truss)
                {
                    _copingDistanceTypes.Add("Truss");
                }
            }

            // The From and To distances are stored in feet as strings and converted to user units
            // for the dialog. The three option flags are stored as boolean strings and default to
            // all-project on and the other two off.
            parameters["CopingDistanceFrom"] = ZenveFen.Revit.UnitUtilities.MyUnit.FeetToUserUnits(Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceFrom", h.ToString())), (string)config["Unit System"]);
            parameters["CopingDistanceTo"] = ZenveFen.Revit.UnitUtilities.MyUnit.FeetToUserUnits(Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", MyUnit.MetersToFeet(0).ToString())), (string)config["Unit System"]);
            parameters["CopingDistanceAll"] = RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceAll", false.ToString());
            parameters["CopingInAllProject"] = RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingInAllProject", true.ToString());
            parameters["CopingInSelectedElements"] = RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingInSelectedElements", false.ToString());

            ChangeCopingDistanceForm form = new ChangeCopingDistanceForm(parameters, config);

            form.ShowDialog();

            // The form's own parameter dictionary replaces the local one, so the values read below
            // are the ones the user edited.
            parameters = form.m_params;

            // A cancelled dialog leaves both the model and the remembered registry values
            // untouched.
            if (form.DialogResult != System.Windows.Forms.DialogResult.OK)
            {
                return copingTruss;
            }

            // Distances go back to feet before anything is saved or compared, because the registry
            // keeps feet and the coping parameter is compared and set in feet.
            parameters["CopingDistanceFrom"] = ZenveFen.Revit.UnitUtilities.MyUnit.UserUnitsToFeet(Convert.ToDouble(parameters["CopingDistanceFrom"]), Convert.ToString(config["Unit System"]));
            parameters["CopingDistanceTo"] = ZenveFen.Revit.UnitUtilities.MyUnit.UserUnitsToFeet(Convert.ToDouble(parameters["CopingDistanceTo"]), Convert.ToString(config["Unit System"]));

            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceFrom", Convert.ToString(parameters["CopingDistanceFrom"]));
            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(parameters["CopingDistanceTo"]));

            bool bAll = Convert.ToBoolean(parameters["CopingDistanceAll"]);
            bool executeOnAll = Convert.ToBoolean(parameters["CopingInAllProject"]);
            bool executeOnlyOnSelected = Convert.ToBoolean(parameters["CopingInSelectedElements"]);

            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceAll", bAll.ToString());
            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingInAllProject", executeOnAll.ToString());
            RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingInSelectedElements", executeOnlyOnSelected.ToString());

            List<Element> elements2Change = new List<Element>();

            // All-project takes precedence over selected-only when both flags are true. When
            // neither is true, the list stays empty and the command ends at the empty check below.
            if (executeOnAll)
            {
                if (_copingDistanceTypes.Contains("Beam"))
                {
                    foreach (Element element in new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralFraming).ToElements())
                    {
                        FamilyInstance beam = element as FamilyInstance;
                        // Beams hosted by a truss are skipped here; those members are reached
                        // through their truss instead, when trusses are in scope.
                        if (beam != null && beam.Host != null && beam.Host is Truss)
                        {
                            continue;
                        }

                        elements2Change.Add(element);
                    }
                }

                if (_copingDistanceTypes.Contains("Truss"))
                {
                    foreach (Element item in (new FilteredElementCollector(uiApp.ActiveUIDocument.Document)).OfClass(typeof(Autodesk.Revit.DB.Structure.Truss)).WhereElementIsNotElementType().ToElements())
                    {
                        elements2Change.Add(item);
                    }
                }
            }
            else if (executeOnlyOnSelected)
            {
                // The selection is read again and used as is, with no category filter. Elements
                // lacking the coping parameter are passed over later in ChangeDistance, and
                // non-truss elements that are not family instances are skipped in the loop below.
                List<Element> selectedElements = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

                if (selectedElements.Count > 0)
                {
                    elements2Change = new List<Element>();
                }

                foreach (var item in selectedElements)
                {
                    elements2Change.Add(item);
                }
            }

            if (CollectionUtils.IsNullOrEmptyIList(elements2Change))
            {
                return copingTruss;
            }

            // One transaction covers every change, so an exception anywhere rolls back all edits
            // made in this run.
            Transaction trans = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("commandChangeCopingDistance"));

            try
            {
                trans.Start();

                foreach (Element element in elements2Change)
                {
                    if (element is FamilyInstance)
                    {
                        ChangeDistance(element, bAll, parameters);
                    }
                    else
                    {
                        Autodesk.Revit.DB.Structure.Truss truss = element as Autodesk.Revit.DB.Structure.Truss;

                        if (truss != null)
                        {
                            // The truss itself is not changed. Each member id is resolved to its
                            // element and passed to ChangeDistance individually.
                            foreach (var memberId in truss.Members)
                            {
                                Element truessmemberElement = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, memberId);

                                ChangeDistance(truessmemberElement, bAll, parameters);
                            }
                        }
                    }
                }

                trans.Commit();
            }
            catch
            {
                // The exception is swallowed after a started transaction is rolled back; the user
                // gets no message and the method still returns success.
                if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                    trans.RollBack();
            }

            return copingTruss;
        }

        /// <summary>
        /// Sets the coping distance parameter to the "to" value when bAll is true or when the
        /// current value matches "from" within 0.0001 ft. Example: with from = 0.0656 ft, a current
        /// 0.06565 ft differs by 0.00005 and is replaced, while a current 0.07 ft differs by 0.0044
        /// and is kept unless bAll is set. Elements without the parameter are left unchanged.
        /// </summary>
        private static void ChangeDistance(Element element, bool bAll, Dictionary<string, object> paramsDictionary)
        {
            Parameter parameter = ParameterUtils.GetParameter(element, BuiltInParameter.STRUCTURAL_COPING_DISTANCE);

            if (parameter != null)
            {
                if (bAll || Math.Abs(parameter.AsDouble() - Convert.ToDouble(paramsDictionary["CopingDistanceFrom"])) < 0.0001)
                {
                    parameter.Set(Convert.ToDouble(paramsDictionary["CopingDistanceTo"]));
                }
            }
        }

        #endregion external metods
    }
}
