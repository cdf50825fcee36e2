/*
 * Groups four Revit planes named Top, Bottom, Left and Right so the position strategies can pick
 * one per side; Draw hands each plane, in that order, to DrawUtils.DrawPlane for the given
 * document.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.WorkshopDrawings.Model
{
	public class FourBoundingPlanes
	{
		public Plane Top { get; set; }
		public Plane Bottom { get; set; }
		public Plane Left { get; set; }
		public Plane Right { get; set; }

		public FourBoundingPlanes(Plane top, Plane bottom, Plane left, Plane right)
		{
			Top = top;
			Bottom = bottom;
			Left = left;
			Right = right;
		}

		public void Draw(Document doc)
		{
			DrawUtils.DrawPlane(doc, Top);
			DrawUtils.DrawPlane(doc, Bottom);
			DrawUtils.DrawPlane(doc, Left);
			DrawUtils.DrawPlane(doc, Right);
		}
	}
}
