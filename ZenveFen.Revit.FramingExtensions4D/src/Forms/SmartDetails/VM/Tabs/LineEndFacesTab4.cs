/*
 * Sets up the fourth detail-priority tab for end faces; its tag ends in 4, its caption is the
 * localized priority label plus " 4", and its image is the shared end-face picture.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	using System;
	using System.Runtime.InteropServices;
	using Mui = Ac.Mui;

	public class LineEndFacesTab4 : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);

		public LineEndFacesTab4()
		{
			base.TAG = "LineEndFacesTab4";
			// The tag set above and the caption suffix set here both carry the number 4, which
			// keeps this tab apart from the other end-face priority tabs.
			base.DisplayName = Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
			base.TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedEndFacesTree_Tab1_2D_X.png";
		}

		public void RefreshTabImages(SmartDetailsConfiguration settings)
		{
		}
	}
}
