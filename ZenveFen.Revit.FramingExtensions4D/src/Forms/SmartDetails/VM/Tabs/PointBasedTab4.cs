/*
 * Builds the fourth detail-priority tab of the point-based group. The constructor fills in a tag,
 * a numbered localized label and the shared point-based image.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointBasedTab4 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(System.IntPtr hObject);

        public PointBasedTab4()
        {
            TAG = "PointBasedTab4";
            // The " 4" suffix separates this label from the point tabs 2 and 3, which otherwise
            // show the same text.
            DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
            Bitmap BI = null;
            TabInnerImage = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\SmartDetails\Resources\Images\Tabs\PointTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }
}
