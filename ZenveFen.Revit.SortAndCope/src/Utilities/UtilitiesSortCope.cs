/*
 * Shows a warning message box with an OK button, its text looked up by code through
 * Localization.GetString.
 */
using System.Windows.Forms;

using Autodesk.Revit.DB;

using Ac.Mui;

namespace ZenveFen.Revit.SortAndCope.Utilities
{

    class UtilitiesSortCope
    {
        public static void ShowMessage(string messageCode, string caption)
        {
            System.Windows.Forms.MessageBox.Show(Localization.GetString(messageCode), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
