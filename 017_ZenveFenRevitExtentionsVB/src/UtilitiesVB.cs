using System.Windows.Forms;
using Ac.Mui;

namespace ZenveFen.Revit.Extentions.VB
{
    /// <summary>
    /// Messages to the user.
    /// </summary>
    public static class UtilitiesVB
    {
        /// <summary>
        /// Shows the text of the message key.
        /// </summary>
        public static void ShowMessage(string key)
        {
            MessageBox.Show(Localization.GetString(key));
        }
    }
}
