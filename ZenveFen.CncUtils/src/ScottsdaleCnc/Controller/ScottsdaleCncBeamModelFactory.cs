using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using System;
using AC = ZenveFen;
using AS = ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using EI = ZenveFen.ElementUtils;
using GA = ZenveFen.Geometry;
using OC = ZenveFen.CncUtils.OrcaCnc.Model;

namespace ZenveFen.CncUtils.ScottsdaleCnc.Controller
{
	/// <summary>
	/// Builds four-corner beam models from framing instances, offset to either side of the location
	/// line.
	/// </summary>
	public class ScottsdaleCncBeamModelFactory
	{
		#region Constructors

		public ScottsdaleCncBeamModelFactory()
		{
		}

		#endregion

		#region Overrides

		public OC.BeamModel BeamToBeamModel(FamilyInstance beam)
		{
			// Any failure, such as a missing location line or a failed cast, makes the method
			// return null, so callers must check for null.
			try {
				var lseBeamUnextended = AC.Geometry.LocationUtils.GetLocationCurveLine(beam);
				double offsetOverride;//override default open web face (in Scottsdale generator) to new value defined by user 
				double offsetOverride2;
				//overrides default open web face (hardcoded in generator by Scottsdale) with the value set up by user (Sh_Dn_Overhang)
				AS.BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out offsetOverride, out offsetOverride2);

				// The extension is the absolute B_START plus Sh_Start and Start tf; only the B
				// parameter is made non-negative, so a negative Sh or tf value shortens the line.
				var lengtheningStart = CalculateLengthenStart(beam);
				var lengtheningEnd = CalculateLengthenEnd(beam);
				var lenthenLine = GA.LineUtils.LengthenLine(lseBeamUnextended, lengtheningStart, lengtheningEnd);

				var offsetFacetBack = GetBeamFacingOrientation(beam);

				// The back line moves along the facing direction by the first override and the
				// front line moves against it by the second, so the width is their sum.
				var backLine = lenthenLine.CreateTransformed(Transform.CreateTranslation(offsetFacetBack * offsetOverride)) as Line;
				var frontLine = lenthenLine.CreateTransformed(Transform.CreateTranslation(offsetFacetBack.Negate() * offsetOverride2)) as Line;

				// Corner order is back-start, front-start, front-end, back-end; the exporters read
				// BottomLeft and BottomRight from this order.
				return new OC.BeamModel(backLine.GetEndPoint(0), frontLine.GetEndPoint(0), frontLine.GetEndPoint(1), backLine.GetEndPoint(1));

			} catch {
			}

			return null;
		}

		private double CalculateLengthenStart(FamilyInstance beam)
		{
			return Math.Abs(beam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.B_START))
					+ beam.GetParameterValueAsDoubleNotNullable("Sh_Start")
					+ beam.GetParameterValueAsDoubleNotNullable("Start tf");
		}

		private double CalculateLengthenEnd(FamilyInstance beam)
		{
			return Math.Abs(beam.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.B_END))
					+ beam.GetParameterValueAsDoubleNotNullable("Sh_End")
					+ beam.GetParameterValueAsDoubleNotNullable("End tf");
		}

		/// <summary>
		/// Closed side of beam. Side where other stud sit
		/// Left is close sid in LHS coordinates. But we work in RHS coordinates
		/// </summary>
		public static Line GetFaceLine(
					FamilyInstance beam)
		{
			double offsetOverride;//override default open web face (in Scottsdale generator) to new value defined by user 
			double offsetOverride2;
			//overrides default open web face (hardcoded in generator by Scottsdale) with the value set up by user (Sh_Dn_Overhang)
			AS.BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out offsetOverride, out offsetOverride2);

			// This uses the unextended location line, unlike BeamToBeamModel, so its ends do not
			// include the start and end lengthening.
			var faceLine = AC.Geometry.LocationUtils.GetLocationCurveLine(beam).CreateTransformed(
				Transform.CreateTranslation(GetBeamFacingOrientation(beam) * offsetOverride)) as Line;

			return faceLine;
		}

		//Since in LHS orientation of studs is reversed. We need to Negate
		private static XYZ GetBeamFacingOrientation(
					FamilyInstance beam)
		{
			//LHS block
			//Facing orientation depends on coordinates (RHS or LHS)
			//We need reverse orientation in LHS doc
			if (!EI.ParameterUtils.GetParameterValueAsBooleanNotNullable(beam, "Left") && EI.ParameterUtils.GetParameterValueAsBooleanNotNullable(beam, "Right")
												&& beam.GetVectorOfElementLocationCurve().IsVectorsEqual(XYZ.BasisZ)) {
				return beam.FacingOrientation.Negate();
			}

			return beam.FacingOrientation;
		}

		public static OC.BeamModel FromFaceLineToBeamModel(FamilyInstance beam, Line lineOnFace)
		{
			try {
				var beamWidth = AS.FramingBeamUtils.GetB(beam);
				// The beam is extruded from the face line against the facing direction by its
				// width B.
				var backLine = lineOnFace.CreateTransformed(Transform.CreateTranslation(GetBeamFacingOrientation(beam).Negate() * beamWidth)) as Line;
				return new OC.BeamModel(lineOnFace.GetEndPoint(0), backLine.GetEndPoint(0), backLine.GetEndPoint(1), lineOnFace.GetEndPoint(1));

			} catch {
			}

			return null;
		}

		#endregion
	}
}
