/*
 * Defines the third point side faces priority tab, which differs from the second only in its tag
 * and caption number.
 */
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointSideFacesTab3: MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Delete Object
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        public PointSideFacesTab3()
        {
            this.TAG = "PointSideFacesTab3";

            this.DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";

            // Uses the same side faces picture as the other point side faces tabs, so these tabs
            // differ only in tag and caption.
            TabInnerImage = $"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointSideFacesTree_Tab1_2D_X.png";
        }
    }
}
