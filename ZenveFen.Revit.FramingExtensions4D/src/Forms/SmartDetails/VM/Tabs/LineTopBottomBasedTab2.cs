/*
 * Builds the second detail-priority tab of the line-based top/bottom group. Its constructor fixes
 * the tab's tag, numbered label and embedded image, so every instance looks the same.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class LineTopBottomBasedTab2 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(System.IntPtr hObject);

        public LineTopBottomBasedTab2()
        {
            TAG = "LineTopBottomBasedTab2";
            // The label is the localized priority text with " 2" appended, shown in English as
            // "Detail Priority 2".
            DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
            Bitmap BI = null;
            TabInnerImage = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\SmartDetails\Resources\Images\Tabs\LineBasedTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }
}
