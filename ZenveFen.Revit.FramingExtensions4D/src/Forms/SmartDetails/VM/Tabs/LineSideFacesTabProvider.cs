/*
 * Sets up the first side-face tab with a tag and the side-face image; unlike the numbered
 * side-face tabs, it sets no display name here.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	using System;
	using System.Runtime.InteropServices;

	public class LineSideFacesTabProvider : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);

		public LineSideFacesTabProvider()
		{
			// The tag is "LineSideFacesTab" rather than the class name, and it forms the prefix of
			// the numbered side-face tabs' tags.
			base.TAG = "LineSideFacesTab";
			base.TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedSideFacesTree_Tab1_2D_X.png";
		}

		public void RefreshTabImages(SmartDetailsConfiguration settings)
		{
		}
	}
}
