using Ac.Mui;
using ZenveFen.Revit.Extentions.Utilities;

namespace ZenveFen.Revit.Extentions.VB
{
    /// <summary>
    /// Messages to the user.
    /// </summary>
    public static class UtilitiesVB
    {
        /// <summary>
        /// Shows the text of the message key in the tools' message box.
        /// </summary>
        public static void ShowMessage(string key)
        {
            MessageBoxUtilities.ShowMessage(Localization.GetString(key));
        }
    }
}
