/*
 * Sets up a mouse-move image tab for end faces by giving it a fixed tag and an image embedded in
 * the assembly.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
	using System;
	using System.Runtime.InteropServices;

	public class LineEndFacesTab : MouseMoveChangeImageTabBase
	{
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);

		public LineEndFacesTab()
		{
			base.TAG = "LineEndFacesTab";
			// This pack URI points into this assembly's resources, and the numbered end-face tabs
			// use the same image.
			base.TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedEndFacesTree_Tab1_2D_X.png";
		}

		public void RefreshTabImages(SmartDetailsConfiguration settings)
		{
		}
	}
}
