using Autodesk.Revit.DB;

namespace ZenveFen.CncUtils.OrcaCnc.Model
{
	/// <summary>
	/// A member as the four corners of its outline, given around it: bottom left, top left, top
	/// right, bottom right. The bottom edge runs from the member's start to its end.
	/// </summary>
	public class BeamModel
	{
		public BeamModel(XYZ bottomLeft, XYZ topLeft, XYZ topRight, XYZ bottomRight)
		{
			BottomLeft = bottomLeft;
			TopLeft = topLeft;
			TopRight = topRight;
			BottomRight = bottomRight;
		}

		public XYZ BottomLeft { get; }

		public XYZ TopLeft { get; }

		public XYZ TopRight { get; }

		public XYZ BottomRight { get; }

		/// <summary>
		/// The same member with every corner moved by the transform.
		/// </summary>
		public BeamModel TransformTo(Transform transform)
		{
			return new BeamModel(transform.OfPoint(BottomLeft), transform.OfPoint(TopLeft), transform.OfPoint(TopRight), transform.OfPoint(BottomRight));
		}
	}
}
