/*
 * Sets up the fourth detail-priority tab for side faces, giving it a numbered tag, a caption made
 * of the localized priority label plus " 4", and the shared side-face image.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	using System;
	using System.Runtime.InteropServices;
	using Mui = Ac.Mui;

	public class LineSideFacesTab4 : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);

		public LineSideFacesTab4()
		{
			base.TAG = "LineSideFacesTab4";
			base.DisplayName = Mui.Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
			// This is the same side-face pack URI as in the other side-face tabs, so the numbered
			// tabs show one picture and differ only by tag and caption.
			base.TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedSideFacesTree_Tab1_2D_X.png";
		}

		public void RefreshTabImages(SmartDetailsConfiguration settings)
		{
		}
	}
}
