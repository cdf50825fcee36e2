/*
 * Defines the first two point end faces tabs of the smart-details view model. Each constructor
 * sets the tab's tag and picture, and the second also sets a numbered caption; everything else is
 * inherited from MouseMoveChangeImageTabBase.
 */
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointEndFacesTab: MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Delete Object
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Sets no DisplayName, so this tab keeps whatever caption the base class gives it.
        /// </summary>
        public PointEndFacesTab()
        {
            this.TAG = "PointEndFacesTab";

            TabInnerImage = $"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointEndFacesTree_Tab1_2D_X.png";
        }

    }

    public class PointEndFacesTab2 : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Delete Object
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        public PointEndFacesTab2()
        {
            this.TAG = "PointEndFacesTab2";

            // Appends the tab number to the localized labelDetailPriority text, so the second
            // tab's caption ends in " 2".
            this.DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";

            TabInnerImage = $"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointEndFacesTree_Tab1_2D_X.png";
        }
    }
}
