/*
 * Creates the exporter for a CNC element collection, either from a document and total frame or
 * from a truss. Both overloads return a new RoyalAmsXL206Exporter, and cncType plays no part in
 * the result.
 */
using ZenveFen.CncUtils.HowickV2;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using AC = ZenveFen;
using EI = ZenveFen.ElementUtils;
using GA = ZenveFen.Geometry;

namespace ZenveFen.CncUtils.Royal_AMS_XL206
{
	public static class RoyalAmsXL206ExporterFactory
	{
		#region Public Members

		/// <summary>
		/// Create
		/// </summary>
		/// <param name="cncFrame"></param>
		/// <param name="doc"></param>
		public static ICncExporter Create(CNCElementCollection cncFrame, ElementExtentions.StorageClasses.CNC.DataClasses.CncType cncType,
			Document doc, Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame)
		{
			return new RoyalAmsXL206Exporter(cncFrame, doc, frame);
		}

		public static ICncExporter Create(CNCElementCollection cncFrame, ElementExtentions.StorageClasses.CNC.DataClasses.CncType cncType,
			Truss truss)
		{
			// The truss overload passes no document to the exporter.
			return new RoyalAmsXL206Exporter(cncFrame, truss);
		}

		#endregion
	}
}
