/*
 * Shows one grid row per element, with its name and the values of the parameters that the
 * controller names, and writes edited values back through the controller on OK. Only the
 * ShowDialog overload that takes a controller fills the grid, so that overload must be the one
 * called. Each value cell's Tag keeps the value it was filled with, and buttonOK_Click compares
 * against it to find edits. The form's bounds are saved on every close and restored on the next
 * show.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.Extentions.UValue
{
    /// <summary>
    /// Lists elements, one a row, with the values of the parameters that the controller names, and
    /// writes the values the user changed back through the controller when OK is pressed. The
    /// form keeps its size and place in its settings file.
    /// </summary>
    public class ModifyForm : System.Windows.Forms.Form
    {
        private readonly string _settingsFileName;
        private readonly DataGridView gridElements = new DataGridView
        {
            Name = "gridElements", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells
        };
        private readonly Button buttonExportToExcel = new Button { Name = "buttonExportToExcel", Text = "Export to Excel", Dock = DockStyle.Left, AutoSize = true };
        private readonly Button buttonOK = new Button { Name = "buttonOK", Text = "OK", Dock = DockStyle.Right };
        private readonly Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
        private List<ElementInfoCS> _items = new List<ElementInfoCS>();
        private HashSet<ElementInfoCS> _selected = new HashSet<ElementInfoCS>();
        private ElementBrowserInh.UValueElementInfoControlerTruss _controller;

        public ModifyForm(UIApplication uiApp, List<Document> documents, List<ElementInfoCS> items, HashSet<ElementInfoCS> selected, string settingsFileName)
        {
            _settingsFileName = settingsFileName;
            _items = items;
            _selected = selected;
            var bottom = new System.Windows.Forms.Panel { Dock = DockStyle.Bottom, Height = 30 };
            bottom.Controls.Add(buttonExportToExcel);
            // Both buttons dock right, and the one added later sits at the edge, so Cancel ends up
            // rightmost with OK to its left.
            bottom.Controls.Add(buttonOK);
            bottom.Controls.Add(buttonCancel);
            // Docking places the last added control first, so the panel takes the bottom 30 pixels
            // and the filling grid gets what is left.
            Controls.Add(gridElements);
            Controls.Add(bottom);
            // Escape presses Cancel, and Cancel's DialogResult closes the dialog; OK has no
            // DialogResult, so only its handler can close the form with OK.
            CancelButton = buttonCancel;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(800, 500);
            buttonOK.Click += buttonOK_Click;
            // Selection is set once the form is on screen, and SelectRows clears first, so a row
            // that the grid selects by itself on display does not stay selected.
            Shown += (s, e) => SelectRows();
            // This runs on every close, OK or Cancel, so the next ShowDialog can restore the last
            // size and place.
            FormClosed += (s, e) => Serializer.SerializeXml(Bounds, ApplicationData.GetFileName(_settingsFileName, false));
        }

        public void HideExportoExcelButton()
        {
            buttonExportToExcel.Visible = false;
        }

        /// <summary>
        /// Shows the items of the category, those of selected selected; with allowEdit false the
        /// values can only be read.
        /// </summary>
        public DialogResult ShowDialog(UIApplication uiApp, List<Document> documents, List<ElementInfoCS> items, HashSet<ElementInfoCS> selected,
            ElementBrowserInh.UValueElementInfoControlerTruss controller, BuiltInCategory category, bool allowEdit)
        {
            _items = items;
            _selected = selected;
            _controller = controller;
            Text = Category.GetCategory(uiApp.ActiveUIDocument.Document, category)?.Name;
            string boundsFile = ApplicationData.GetFileName(_settingsFileName, false);
            // Without the file, or when it does not hold a Rectangle, the form keeps CenterScreen
            // at 800 by 500; Manual is needed, or the stored location is replaced on show.
            if (File.Exists(boundsFile) && Serializer.DeserializeXml(typeof(Rectangle), boundsFile, true, true) is Rectangle bounds)
            {
                StartPosition = FormStartPosition.Manual;
                Bounds = bounds;
            }
            // This is set before filling; while the grid is read-only, no cell can be edited,
            // whatever FillGrid sets on each cell.
            gridElements.ReadOnly = !allowEdit;
            FillGrid();
            return ShowDialog();
        }

        /// <summary>
        /// One row an item: its name, then a column a parameter; the value that a row starts with
        /// stands in the cell's tag. A parameter that the element lacks can't be edited.
        /// </summary>
        private void FillGrid()
        {
            gridElements.Columns.Clear();
            gridElements.Columns.Add("Name", "Name");
            gridElements.Columns["Name"].ReadOnly = true;
            // The names are asked for across all items at once, so each row gets the same columns
            // in the same order: cell i+1 holds names[i], and column 0 is Name.
            List<string> names = _controller.GetParameterNames(_items.Select(i => i.Element));
            foreach (string name in names)
            {
                gridElements.Columns.Add(name, name);
            }
            foreach (ElementInfoCS item in _items)
            {
                DataGridViewRow row = gridElements.Rows[gridElements.Rows.Add()];
                row.Tag = item;
                row.Cells[0].Value = item.Element.Name;
                for (int i = 0; i < names.Count; i++)
                {
                    string value = _controller.GetValue(item.Element, names[i]);
                    DataGridViewCell cell = row.Cells[i + 1];
                    cell.Value = value;
                    cell.Tag = value;
                    // Example: GetValue returns null for a parameter, so that cell is read-only
                    // with a null Tag and buttonOK_Click never writes it; an empty string stays
                    // editable.
                    cell.ReadOnly = value == null;
                }
            }
        }

        private void SelectRows()
        {
            gridElements.ClearSelection();
            foreach (DataGridViewRow row in gridElements.Rows)
            {
                // Rows are matched to the set by ElementInfoCS's own equality, so selected must
                // hold items that equal those in items.
                row.Selected = _selected.Contains((ElementInfoCS)row.Tag);
            }
        }

        /// <summary>
        /// Writes the changed values; when some can't be written, the user is told which and the
        /// form stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            gridElements.EndEdit();
            var failed = new List<string>();
            foreach (DataGridViewRow row in gridElements.Rows)
            {
                Element element = ((ElementInfoCS)row.Tag).Element;
                foreach (DataGridViewCell cell in row.Cells.Cast<DataGridViewCell>().Skip(1).Where(c => !c.ReadOnly))
                {
                    // Convert.ToString turns a null Value into "", so clearing a cell that started
                    // with text counts as a change to "".
                    string value = Convert.ToString(cell.Value);
                    if (value == (string)cell.Tag) continue;
                    string name = gridElements.Columns[cell.ColumnIndex].Name;
                    // Tag is updated only on success, so after a failure the next OK retries only
                    // what is still unwritten. Example: 0.25 edited to 0.30 is written, and 0.40
                    // fails; on the second press 0.30 equals its Tag and is skipped.
                    if (_controller.SetValue(element, name, value)) cell.Tag = value;
                    else failed.Add(element.Name + ": " + name);
                }
            }
            if (failed.Count > 0)
            {
                MessageBoxUtilities.ShowMessage("These values could not be written:\n" + string.Join("\n", failed), MessageBoxIcon.Warning);
                // Returning keeps the dialog open with the edits still in the grid; values already
                // written stay written.
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
