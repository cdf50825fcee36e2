/*
 * Gives a truss the same kind of local coordinates as the wall frame class. The origin is the
 * start of the truss location curve, and points are shifted so it sits at zero. They are then
 * transformed with X along the curve, Z perpendicular upward and Y as X crossed with Z.
 * GetWebChord labels only top and bottom chord members as Chord.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using AC = ZenveFen;
using EI = ZenveFen.ElementUtils;
using GA = ZenveFen.Geometry;
using OC = ZenveFen.CncUtils.OrcaCnc.Model;

namespace ZenveFen.CncUtils.ScottsdaleCnc.Model
{
	public class ScottsdaleTrussCncFrame : IScottsdaleCncFrame
	{
		#region Constructors

		public ScottsdaleTrussCncFrame(Autodesk.Revit.DB.Document doc, Truss truss)
		{
			this._truss = truss;
			this._doc = doc;
			// Computed once, so a later move of the truss is not reflected.
			this.Origin = GetOrigin();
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

			return trXY.OfPoint(trz.OfPoint(p));
		}

		#endregion

		#region Private and internal Members

		private XYZ GetOrigin()
		{
			return _truss.GetLocationCurveCurve().GetEndPoint(0);
		}

		private Transform GetTransformToXY()
		{
			var vecXInXY = _truss.GetVectorOfElementLocationCurve();
			var vecZInXYAccroadingToTruss = _truss.GetLocationCurveLine().GetPerpendicularVectorToCurveUp();
			var vecYInXY = vecXInXY.CrossProduct(vecZInXYAccroadingToTruss);
			// The up vector is passed second and the cross product third, matching the wall frame,
			// which passes BottomToTop second and Normal third.
			return GA.TransformUtils.GetTransformToXYZPlane(vecXInXY, vecZInXYAccroadingToTruss, vecYInXY);
		}

		private Transform GetTransformToZero()
		{
			return Transform.CreateTranslation(-Origin);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Get Wood of Web from user perspective
		/// </summary>
		public string GetWebChord(Element beam)
		{
			var tmt = _truss.GetTrussMemberType(beam as FamilyInstance);

			// Webs and any other member type give Web.
			if(tmt == TrussMemberType.BottomChord || tmt == TrussMemberType.TopChord)
				return "Chord";

			return "Web";
		}

		#endregion

		#region Fields

		private readonly XYZ Origin;
		private Autodesk.Revit.DB.Document _doc;
		private readonly Autodesk.Revit.DB.Structure.Truss _truss;

		#endregion
	}
}
