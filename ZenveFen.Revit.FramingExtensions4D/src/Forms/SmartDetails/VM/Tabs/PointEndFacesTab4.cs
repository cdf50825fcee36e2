/*
 * Defines the fourth point end faces priority tab. It is set up like the second and third but
 * tagged and numbered 4, with the same picture.
 */
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointEndFacesTab4 : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Delete Object
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        public PointEndFacesTab4()
        {
            this.TAG = "PointEndFacesTab4";

            this.DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";

            // The pack URI names a resource built into the ZenveFen.Revit.FramingExtensions4D
            // assembly, not a file on disk.
            TabInnerImage = $"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointEndFacesTree_Tab1_2D_X.png";
        }
    }
}
