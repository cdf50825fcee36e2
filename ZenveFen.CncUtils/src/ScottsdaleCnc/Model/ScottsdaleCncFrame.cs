/*
 * Maps wall-frame geometry into a local coordinate system. The constructor computes the origin
 * once, from the frame's start point for vertical stud placement, shifted along LeftToRight by the
 * left side offset. Points and beam models are translated so that origin sits at zero, then passed
 * through an axis transform built from the frame's LeftToRight, BottomToTop and Normal vectors.
 * GetWebChord labels a beam Chord or Web from the stud type of the frame segment that holds it.
 */
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using System.Linq;
using AC = ZenveFen;
using EI = ZenveFen.ElementUtils;
using GA = ZenveFen.Geometry;
using OC = ZenveFen.CncUtils.OrcaCnc.Model;

namespace ZenveFen.CncUtils.ScottsdaleCnc.Model
{
	public class ScottsdaleCncFrame : IScottsdaleCncFrame
	{
		#region Constructors

		public ScottsdaleCncFrame(
			Autodesk.Revit.DB.Document doc,
			TotalFrame frame,
			WallFramingManager frameManager)
		{
			this._wallFramingManager = frameManager;
			this._frame = frame;
			this._doc = doc;

			// Fixed at construction, so later changes to the frame's position or offsets are not
			// picked up.
			_origin = GetOrigin();
		}

		#endregion

		#region Public Members


		/// <summary>
		/// Prepare beam to use scottsdale coordinates
		/// </summary>
		public OC.BeamModel PrepareBeamModelCoordinates(OC.BeamModel beamModel)
		{
			//deal with every point separately
			var trz = GetTransformToZero();
			var trXY = GetTransformToXY();

			return beamModel.TransformTo(trz).TransformTo(trXY);
		}

		public XYZ ApplyTransformToXY(XYZ p)
		{
			var trz = GetTransformToZero();
			var trXY = GetTransformToXY();

			// The shift to zero comes first, so the axis transform works on points already
			// relative to the origin.
			return trXY.OfPoint(trz.OfPoint(p));
		}

		#endregion

		#region Private and internal Members

		private XYZ GetOrigin()
		{
			//Get origin
			XYZ p1 = null;
			XYZ p2 = null;

			//Wall left to right
			_wallFramingManager.GetStartEndPointsForVerticalStudPlacement(
					_frame,
					_frame.CommonWallFrameInfo.FrameV.LeftToRight,
					ref p1,
					ref p2);

			//move origin to FrameOffsetLeft (pull model with offset as origin)
			p1 = p1 + _frame.CommonWallFrameInfo.FrameV.LeftToRight * _frame.GetSideOffset(Revit.FramingExtensions4D.Frame.FrameSide.FrameOffsetLeft);

			// For example, a left offset of 0.5 moves the origin 0.5 along LeftToRight from the
			// placement start point.
			return p1;
		}

		private Transform GetTransformToXY()
		{
			return GA.TransformUtils.GetTransformToXYZPlane(
					_frame.CommonWallFrameInfo.FrameV.LeftToRight,
					_frame.CommonWallFrameInfo.FrameV.BottomToTop,
					_frame.CommonWallFrameInfo.FrameV.Normal);
		}

		private Transform GetTransformToZero()
		{
			return Transform.CreateTranslation(-_origin);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Get Wood of Web from user perspective
		/// </summary>
		public string GetWebChord(Element beam)
		{
			StudType type;

			//get segment associated with beam
			var segment = _frame.FindAnySegmentByBeamUid(beam.UniqueId, out type);
			// If no segment is found the result is Web; for a found segment, the Chord, Top and
			// Bottom stud types count as Chord.
			if (segment != null) {
				//Functional element
				//Define wood of web
				if (type == StudType.Chord
					|| type == StudType.Top
					|| type == StudType.Bottom) {
					return "Chord";
				}
			}
			return "Web";
		}
		#endregion

		#region Fields

		private readonly XYZ _origin;
		private Autodesk.Revit.DB.Document _doc;
		private readonly Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame _frame;
		private readonly Revit.FramingExtensions4D.Classes.Framing.WallFramingManager _wallFramingManager;

		#endregion
	}
}
