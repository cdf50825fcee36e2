/*
 * Builds the point-based tab on the same base class as the priority tabs. It sets only a tag and
 * the point top/bottom image.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointBasedTabProvider : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(System.IntPtr hObject);

        public PointBasedTabProvider()
        {
            // The tag is "PointBased", not the class name. No DisplayName is assigned here, so the
            // label keeps whatever value the base class gives it.
            TAG = "PointBased";
            Bitmap BI = null;
            TabInnerImage = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\SmartDetails\Resources\Images\Tabs\PointTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }
}
