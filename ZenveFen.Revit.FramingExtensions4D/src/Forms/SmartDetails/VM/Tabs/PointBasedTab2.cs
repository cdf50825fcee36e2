/*
 * Builds the second detail-priority tab of the point-based group. It uses the point top/bottom
 * image rather than the line-based one, and fixes its tag and label at construction.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointBasedTab2 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(System.IntPtr hObject);

        public PointBasedTab2()
        {
            // The tag is set to the exact class name, which gives each tab class its own
            // identifier even where labels match across groups.
            TAG = "PointBasedTab2";
            DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
            Bitmap BI = null;
            TabInnerImage = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\SmartDetails\Resources\Images\Tabs\PointTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }
}
