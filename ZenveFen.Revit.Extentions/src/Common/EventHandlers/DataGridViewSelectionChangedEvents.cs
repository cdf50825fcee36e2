using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.Extentions.Common.EventHandlers
{
    /// <summary>
    /// Handlers for the lists that show elements (e.g. the log of Logger.ShowLoggerWithElementSelection).
    /// </summary>
    public static class DataGridViewSelectionChangedEvents
    {
        /// <summary>
        /// Selects in Revit the elements of the selected rows (each row holds its element in Tag).
        /// </summary>
        public static void LoggerDataGrid_SelectionChanged(object sender, EventArgs e)
        {
            var grid = sender as DataGridView;
            if (grid == null)
                return;

            var elements = grid.SelectedRows.Cast<DataGridViewRow>()
                .Select(row => row.Tag as Element)
                .Where(element => element != null && element.Document != null)
                .ToList();
            foreach (var byDocument in elements.GroupBy(element => element.Document))
            {
                new UIDocument(byDocument.Key).Selection.SetElementIds(byDocument.Select(element => element.Id).ToList());
            }
        }
    }
}
