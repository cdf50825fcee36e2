/*
 * Sets up the third detail-priority tab for end faces, with its own tag, a localized caption
 * ending in "3", and the same end-face image used by every end-face tab shown.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	using System;
	using System.Runtime.InteropServices;
	using Mui = Ac.Mui;

	public class LineEndFacesTab3 : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);

		public LineEndFacesTab3()
		{
			base.TAG = "LineEndFacesTab3";
			// A space and the number go after the localized label, so this tab's caption becomes
			// for example "Detail Priority 3" when the label resolves to that English text.
			base.DisplayName = Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";
			base.TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedEndFacesTree_Tab1_2D_X.png";
		}

		public void RefreshTabImages(SmartDetailsConfiguration settings)
		{
		}
	}
}
