/*
 * Defines the third point end faces priority tab. It differs from the second only in its tag and
 * caption number, and it uses the same picture.
 */
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointEndFacesTab3: MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Delete Object
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        public PointEndFacesTab3()
        {
            this.TAG = "PointEndFacesTab3";

            // Reads "Detail Priority 3" when the lookup returns the English text given as its
            // second argument.
            this.DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";

            TabInnerImage = $"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointEndFacesTree_Tab1_2D_X.png";
        }
    }
}
