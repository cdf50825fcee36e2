/*
 * Sets up the first vertical side-face tab with a tag and the vertical-side-face image, and sets
 * no display name here.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	using System;
	using System.Runtime.InteropServices;

	public class LineVerticalSideFacesTab : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);

		public LineVerticalSideFacesTab()
		{
			base.TAG = "LineVerticalSideFacesTab";
			// The file name here has "VerticalSideFaces_Tab1" with no "Tree" in it, unlike the
			// end-face, side-face and top/bottom image names.
			base.TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedVerticalSideFaces_Tab1_2D_X.png";
		}

		public void RefreshTabImages(SmartDetailsConfiguration settings)
		{
		}
	}
}
