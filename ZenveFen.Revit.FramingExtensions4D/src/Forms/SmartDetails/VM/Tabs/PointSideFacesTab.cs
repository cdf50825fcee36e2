/*
 * Defines the first two point side faces tabs, set up the same way as the end faces pair. Each
 * constructor sets the tab's tag and the side faces picture, and the second also sets a numbered
 * caption; everything else is left to MouseMoveChangeImageTabBase.
 */
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /// <summary>
    /// Declares its own gdi32 DeleteObject import, the Win32 call that releases a GDI handle such
    /// as a bitmap and returns false for an invalid handle.
    /// </summary>
    public class PointSideFacesTab : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Delete Object
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        public PointSideFacesTab()
        {
            this.TAG = "PointSideFacesTab";

            TabInnerImage = $"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointSideFacesTree_Tab1_2D_X.png";
        }
    }

    public class PointSideFacesTab2 : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Delete Object
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        public PointSideFacesTab2()
        {
            this.TAG = "PointSideFacesTab2";

            this.DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";

            TabInnerImage = $"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointSideFacesTree_Tab1_2D_X.png";
        }
    }
}
