/*
 * Chooses the Howick exporter for a frame or a truss. HowickV2 gets HowickExporterV2, built with
 * the document and frame, or the truss, that it needs for member coordinates. Any other CNC type
 * gets the base HowickExporter, which ignores those extra arguments.
 */
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace ZenveFen.CncUtils.HowickV2
{
	public static class HowickExporterFactory
	{

		public static ICncExporter Create(CNCElementCollection cncFrame, CncType cncType,Document doc, TotalFrame frame, bool isInverseLabels, bool isInverseCommands)
		{

			if (cncType == CncType.HowickV2)
			{
				return new HowickExporterV2(cncFrame, doc, frame, isInverseLabels, isInverseCommands);
			}
			else
			{
				return new HowickExporter(cncFrame, isInverseLabels, isInverseCommands);
			}
		}
		/// <summary>
		/// In the truss overload, the V2 exporter takes its document from the truss itself.
		/// </summary>
		public static ICncExporter Create(CNCElementCollection cncFrame, CncType cncType, Truss truss, bool isInverseLabels, bool isInverseCommands)
		{


			if (cncType == CncType.HowickV2)
			{
				return new HowickExporterV2(cncFrame, truss, isInverseLabels, isInverseCommands);
			}
			else
			{
				return new HowickExporter(cncFrame, isInverseLabels, isInverseCommands);
			}
		}
	}
}
