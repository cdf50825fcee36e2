/*
 * Sets up the second detail-priority tab for end faces, with its own tag, a localized caption
 * ending in its number, and the end-face image shared with the other end-face tabs.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	using System;
	using System.Runtime.InteropServices;
	using Mui = Ac.Mui;

	public class LineEndFacesTab2 : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);

		public LineEndFacesTab2()
		{
			base.TAG = "LineEndFacesTab2";
			// The caption is the localized "labelDetailPriority" text with " 2" added after it, so
			// the numbered tabs differ only by this suffix and by their tag.
			base.DisplayName = Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
			base.TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedEndFacesTree_Tab1_2D_X.png";
		}

		public void RefreshTabImages(SmartDetailsConfiguration settings)
		{
		}
	}
}
