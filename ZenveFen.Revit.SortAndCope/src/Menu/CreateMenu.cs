/*
 * Puts the add-in's commands on the Revit ribbon using the UIControlledApplication handed to
 * startup. It makes the product tab or reuses an existing one, adds one panel, and adds one push
 * button per command class. Each button's caption comes from localized text. Each button records
 * this assembly's file and the command's full type name, which is how Revit later finds and runs
 * the command.
 */
using System.Reflection;
using Autodesk.Revit.UI;
using Ac.Mui;
using ZenveFen.Revit.SortAndCope.Commands;
using ZenveFen.Revit.SortAndCope.Properties;

namespace ZenveFen.Revit.SortAndCope.Menu
{
    /// <summary>
    /// Builds the Sort and Cope panel: one button for each Core action, each running its c* command
    /// from this assembly.
    /// </summary>
    class CreateMenu
    {
        public static void Create(UIControlledApplication application)
        {
            // The tab is found by its caption, so any add-in using the same resource text lands on
            // the same tab.
            string tabName = Resources.ApplicationData_ProductC6;
            try
            {
                // Revit throws ArgumentException when a tab with this name already exists, and
                // catching it lets the panel go onto that tab instead of failing startup.
                application.CreateRibbonTab(tabName);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // Another add-in of the product made the tab already.
            }
            RibbonPanel panel = application.CreateRibbonPanel(tabName, Localization.GetString("PanelName"));

            // Every button points at this file, so each command class listed below must be
            // compiled into this same assembly.
            string path = Assembly.GetExecutingAssembly().Location;

            // Buttons appear on the panel in the order they are added here, and the key picks each
            // button's localized caption.
            AddButton(panel, path, typeof(cCopingAlong), "commandCopeAlong");
            AddButton(panel, path, typeof(cCopingAlong1), "commandCopeAlong2");
            AddButton(panel, path, typeof(cCopingAlong2), "commandCopeAlong3");
            AddButton(panel, path, typeof(cCopingBetween), "commandCopingBetween");
            AddButton(panel, path, typeof(cCopingSelected), "commandCopingSelected");
            AddButton(panel, path, typeof(cCope), "commandCope");
            AddButton(panel, path, typeof(cChangeCopingDistance), "commandChangeCopingDistance");
            AddButton(panel, path, typeof(cRemoveCopings), "commandRemoveCopings");
            AddButton(panel, path, typeof(cCopingTruss), "commandCopeTrusses");
            AddButton(panel, path, typeof(cCopingColumns), "commandCopeColumns");
            AddButton(panel, path, typeof(cCoping2Columns), "commandCope2Columns");
            AddButton(panel, path, typeof(cCopingColumns2Beams), "commandCopeColumns2Beams");
        }

        private static void AddButton(RibbonPanel panel, string path, System.Type command, string textKey)
        {
            // The full type name is both the button's name, which must be unique within the panel,
            // and the class Revit creates, so one command type cannot back two buttons.
            panel.AddItem(new PushButtonData(command.FullName, Localization.GetString(textKey), path, command.FullName));
        }
    }
}
