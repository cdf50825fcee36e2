/*
 * Howick version 2 exporter built on the base exporter. It adds a VERSION,2.0 header line and,
 * after each member's component fields, the section sizes, the material grade, and the member's
 * bottom-left and bottom-right points in frame coordinates. A frame or truss coordinate provider
 * is chosen in the constructor, and each member's lengthened line is turned into a beam model that
 * the provider maps into those coordinates.
 */
using Autodesk.Revit.DB;
using ZenveFen.CncUtils.OrcaCnc.Model;
using ZenveFen.CncUtils.ScottsdaleCnc.Model;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.IO;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using Autodesk.Revit.DB.Structure;
using ZenveFen.ElementUtils.StorageClasses;

namespace ZenveFen.CncUtils.HowickV2
{
	public class HowickExporterV2 : HowickExporter
	{

		/// <summary>
		/// Set by either constructor and used for every member line.
		/// </summary>
		private readonly IScottsdaleCncFrame _scottsdaleCncFrame;

		public HowickExporterV2(CNCElementCollection cncElementCollection, Document doc, TotalFrame frame, bool isInverseLabels, bool isInverseCommands) : base(cncElementCollection, isInverseLabels, isInverseCommands)
		{
			_scottsdaleCncFrame = new ScottsdaleCncFrame(doc, frame, WallFramingManager.GetFrameManager(frame.CommonWallFrameInfo.GetFrameHost(doc), frame));
		}
		public HowickExporterV2(CNCElementCollection cncElementCollection,
					   Truss truss, bool isInverseLabels, bool isInverseCommands) : base(cncElementCollection, isInverseLabels, isInverseCommands)
		{
			_scottsdaleCncFrame = new ScottsdaleTrussCncFrame(truss.Document, truss);
		}

		protected override void AfterComponentLineBeforeCommands(TextWriter writer, CNCElement member)
		{
			var h_rounded = ToOutupUnitsRoundedAsString(((FamilyInstanceCurve)member).InstanceElement.GetH());
			var b_rounded = ToOutupUnitsRoundedAsString(((FamilyInstanceCurve)member).InstanceElement.GetB());
			var tf_rounded = ToOutupUnitsRoundedAsString(((FamilyInstanceCurve)member).InstanceElement.GetTF());

			// Appends profile type C, then H, B and TF in export units, and the material grade, as
			// ,C,h,b,tf,grade.
			writer.Write(Separator + "C" + Separator + h_rounded + Separator + b_rounded + Separator + tf_rounded + Separator + new HowickV2GradeProvider().GetGrade(member));
			var memberBeamModel = new BeamModel (member.LenghtenedLine.GetEndPoint(0), member.LenghtenedLine.GetEndPoint(0),
														member.LenghtenedLine.GetEndPoint(1), member.LenghtenedLine.GetEndPoint(1));
			var trassCordCncModel = _scottsdaleCncFrame.PrepareBeamModelCoordinates(memberBeamModel);


			var botLeftX =GetCoord(trassCordCncModel.BottomLeft.X);
			var botLeftY = GetCoord(trassCordCncModel.BottomLeft.Y);
			var botRightX = GetCoord(trassCordCncModel.BottomRight.X);
			var botRightY = GetCoord(trassCordCncModel.BottomRight.Y);

			// Uses a literal comma rather than Separator, so a custom separator does not apply to
			// these four values.
			writer.Write($",{To3DigitsDecimalPlace(botLeftX)},{To3DigitsDecimalPlace(botLeftY)},{To3DigitsDecimalPlace(botRightX)},{To3DigitsDecimalPlace(botRightY)}");
		}

		/// <summary>
		/// Imperial documents take the type's "FM Mils" text as it is; others take "FM BMT"
		/// converted and rounded like a length.
		/// </summary>
		private string GetGrade(CNCElement member)
		{

			if (_cncElementCollection._docHolder.CurrentProjectDocument.GetDocumentDisplayUnits() == DisplayUnit.IMPERIAL)
			{
				return (((FamilyInstanceCurve)member).InstanceElement.Symbol.GetParameterValueString("FM Mils"));
			}

			return ToOutupUnitsRoundedAsString(((FamilyInstanceCurve)member).InstanceElement.Symbol.GetParameterValueAsDoubleNotNullable("FM BMT"));
		}


		protected override void AfterUnitsHeader(TextWriter writer)
		{
			writer.WriteLine("VERSION,2.0");
		}

		private double GetCoord(double coord2d)
		{
			// Revit's internal length unit is the foot, so 1.0 in millimetres gives 304.8, written
			// as 304.80.
			return Math.Round(UnitUtils.ConvertFromInternalUnits(coord2d, _dutForExport), _numberOfDigitsAfterSeparator);
		}
	}
}
