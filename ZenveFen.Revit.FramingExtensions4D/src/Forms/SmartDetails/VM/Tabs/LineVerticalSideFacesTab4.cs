/*
 * Sets up the fourth detail-priority tab for vertical side faces, giving it a tag ending in 4, the
 * localized priority label followed by " 4", and the shared vertical-side-face image.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	using System;
	using System.Runtime.InteropServices;
	using Mui = Ac.Mui;

	public class LineVerticalSideFacesTab4 : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);

		public LineVerticalSideFacesTab4()
		{
			base.TAG = "LineVerticalSideFacesTab4";
			base.DisplayName = Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
			// Vertical side-face tabs 1 through 4 all point to this same pack URI, so changing the
			// image for one of them means changing the URI in each file.
			base.TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedVerticalSideFaces_Tab1_2D_X.png";
		}

		public void RefreshTabImages(SmartDetailsConfiguration settings)
		{
		}
	}
}
