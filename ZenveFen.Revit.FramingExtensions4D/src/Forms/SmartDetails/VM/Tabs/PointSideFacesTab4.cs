/*
 * Defines the fourth point side faces priority tab, tagged and captioned with the number 4.
 */
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointSideFacesTab4 : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Delete Object
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        public PointSideFacesTab4()
        {
            this.TAG = "PointSideFacesTab4";

            // Reads "Detail Priority 4" when the lookup returns the English text given as its
            // second argument.
            this.DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";

            TabInnerImage = $"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointSideFacesTree_Tab1_2D_X.png";
        }
    }
}
