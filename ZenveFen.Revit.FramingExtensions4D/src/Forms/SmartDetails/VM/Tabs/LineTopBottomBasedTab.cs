/*
 * Sets up a mouse-move image tab for top and bottom faces, giving it a fixed tag and the
 * top/bottom-face image from this assembly's resources; it sets no display name here.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	using System;
	using System.Runtime.InteropServices;

	public class LineTopBottomBasedTab : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);

		public LineTopBottomBasedTab()
		{
			base.TAG = "LineTopBottomBasedTab";
			// This image is the top/bottom-face picture, which is different from the end-face and
			// side-face images used by the other tabs.
			base.TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedTopBottomFacesTree_Tab1_2D_X.png";
		}

		public void RefreshTabImages(SmartDetailsConfiguration settings)
		{
		}
	}
}
