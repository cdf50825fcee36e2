/*
 * Creates one fabrication hanger interactively. The user picks a fabrication duct, the first
 * hanger button across all loaded services is chosen, and a hanger is created on the duct's
 * primary connector. SmartDetailsTransaction, imported statically from DetailSettings, is then
 * committed. Any exception in that sequence is swallowed, so nothing is reported to the user. The
 * remaining static helpers list hanger buttons and pick a connector by primary or secondary role
 * or by distance to a point.
 */
using ZenveFen.ElementUtils;
using static ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.DetailSettings;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.InsertExtensions.Insertion.Fabrication
{
    public static class TestFabrication
    {
        public static void Test(UIDocument uiDoc)
        {
            try
            {
                FabricationPart fp = SelectionUtils.PromptUserToSelectInModel(uiDoc,
                    Autodesk.Revit.UI.Selection.ObjectType.Element,
                    new ZenveFen.ElementUtils.SelectionFilter.ElementCategoryFilter(BuiltInCategory.OST_FabricationDuctwork),
                    "Select Duct", true) as FabricationPart;

                ZenveFen.ElementUtils.CollectorUtils.GetElementTypesOfCategory(uiDoc.Document, BuiltInCategory.OST_FabricationHangers);
                
                // The first button in service load order, then group index, then button index
                // within the group. It is null when no loaded service has a hanger button.
                FabricationServiceButton firstButton = GetHangerButtons(uiDoc.Document).FirstOrDefault();
                // With no selection fp is null, so the connector lookup dereferences a null
                // manager and throws. The empty catch absorbs this and no hanger is created.
                Connector connector = GetPrimaryConnector(fp?.ConnectorManager);
                double length = 1;

                // The hanger is hosted on the selected duct's id at its primary connector, with
                // the length and flag passed as given.
                FabricationPart hanger = FabricationPart.CreateHanger(uiDoc.Document, firstButton, fp.Id, connector, length, true);
                // Reached only when creation did not throw.
                SmartDetailsTransaction.Commit();
            }
            catch
            {
            }
        }

        public static List<FabricationServiceButton> GetHangerButtons(Document doc)
        {
            // Flattens the hanger buttons of every loaded service into one list, so the caller's
            // FirstOrDefault sees them in load order.
            return FabricationConfiguration.GetFabricationConfiguration(doc).GetAllLoadedServices().SelectMany(GetHangersInService).ToList();
        }

        /// <summary>
        /// Walks every group and every button index within it, skipping null buttons and those that
        /// are not hangers. A null service yields nothing.
        /// </summary>
        public static IEnumerable<FabricationServiceButton> GetHangersInService(FabricationService service)
        {
            if (service != null)
            {
                for (int g = 0; g < service.GroupCount; g++)
                {
                    for (int i = 0; i < service.GetButtonCount(g); i++)
                    {
                        var button = service.GetButton(g, i);
                        if (button != null && button.IsAHanger)
                        {
                            yield return button;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first connector whose MEP info marks it primary, or null if none does.
        /// </summary>
        public static Connector GetPrimaryConnector(ConnectorManager cm)
        {
            foreach (Connector con in cm.Connectors)
            {
                Autodesk.Revit.DB.MEPConnectorInfo info = con.GetMEPConnectorInfo();
                if (info.IsPrimary)
                    return con;
            }

            return null;
        }

        /// <summary>
        /// Same scan as the primary lookup, but for the connector flagged secondary.
        /// </summary>
        public static Connector GetSecondaryConnector(ConnectorManager cm)
        {
            foreach (Connector con in cm.Connectors)
            {
                Autodesk.Revit.DB.MEPConnectorInfo info = con.GetMEPConnectorInfo();
                if (info.IsSecondary)
                    return con;
            }

            return null;
        }

        /// <summary>
        /// Any exception from the nearest-connector search, including one from a null manager, is
        /// turned into a null result.
        /// </summary>
        public static Connector GetConnectorClosestToPoint(ConnectorManager cm, XYZ point)
        {
            try
            {
                return ZenveFen.MepUtils.ConnectorUtils.GetConnectorNearest(cm.Connectors.Cast<Connector>(), point);
            }
            catch { }
            return null;
        }
    }
}
