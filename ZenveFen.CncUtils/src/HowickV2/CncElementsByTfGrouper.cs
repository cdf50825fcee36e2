using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.UnitUtilities;

namespace ZenveFen.CncUtils.HowickV2
{
	/// <summary>
	/// Groups members by the flange thickness (tf) of their sections, each machine file holding one
	/// thickness. The thickness is given in the units of the export: millimetres, or inches in an
	/// imperial document. Example: 0.75 mm and 1 mm members give the groups "0.75" and "1.0".
	/// </summary>
	public class CncElementsByTfGrouper
	{
		public List<(string TfTextRepresentation, List<T> CncElements)> Group<T>(List<T> cncElements) where T : CNCElement
		{
			return cncElements
				.GroupBy(GetTfTextRepresentation)
				.Select(g => (g.Key, g.ToList()))
				.ToList();
		}

		private static string GetTfTextRepresentation(CNCElement cncElement)
		{
			var instance = cncElement.InstanceElement;
			var unit = instance?.Document?.DisplayUnitSystem == DisplayUnit.IMPERIAL ? DisplayUnitType.DUT_DECIMAL_INCHES : DisplayUnitType.DUT_MILLIMETERS;
			var tf = instance == null ? 0 : MyUnit.CovertFromAPI(unit, BeamUtils.GetTF(instance));
			return tf.ToString("0.0##", CultureInfo.InvariantCulture);
		}
	}
}
