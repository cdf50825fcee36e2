/*
 * Sets up the second detail-priority tab for side faces, with its own tag, a localized caption
 * ending in "2", and the side-face image instead of the end-face one.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	using System;
	using System.Runtime.InteropServices;
	using Mui = Ac.Mui;

	public class LineSideFacesTab2 : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);

		public LineSideFacesTab2()
		{
			base.TAG = "LineSideFacesTab2";
			// Only the trailing number changes between side-face tabs 2, 3 and 4, and the
			// localized label text in front of it stays the same.
			base.DisplayName = Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
			base.TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedSideFacesTree_Tab1_2D_X.png";
		}

		public void RefreshTabImages(SmartDetailsConfiguration settings)
		{
		}
	}
}
