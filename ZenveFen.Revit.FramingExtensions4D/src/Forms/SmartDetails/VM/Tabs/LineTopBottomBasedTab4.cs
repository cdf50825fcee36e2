/*
 * Builds the fourth detail-priority tab of the line-based top/bottom group. Like its siblings, the
 * constructor sets a class-named tag, a numbered localized label and a fixed tab image.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class LineTopBottomBasedTab4 : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// This imports the Win32 GDI call that frees a GDI object handle, such as an HBITMAP. It
        /// returns false if the handle is invalid or still selected into a device context.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(System.IntPtr hObject);

        public LineTopBottomBasedTab4()
        {
            TAG = "LineTopBottomBasedTab4";
            DisplayName = Ac.Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
            Bitmap BI = null;
            TabInnerImage = @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\SmartDetails\Resources\Images\Tabs\LineBasedTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }
}
