/*
 * Reads the "Material Grade" parameter from the structural material, or the first material, of a
 * member's instance element, and returns "none" when that text is empty or whitespace. The result
 * is written as the last section field of each V2 component line.
 */
using Autodesk.Revit.DB;
using ZenveFen.CncUtils.OrcaCnc.Model;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.MaterialUtils;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.CncUtils.Shared;

namespace ZenveFen.CncUtils.HowickV2
{
	public class HowickV2GradeProvider
	{
		public string GetGrade(CNCElement member)
		{
			var grade = (member != null ? ((FamilyInstanceCurve)member).InstanceElement : null).GetStructuralOrFirstElementMaterial().GetParameterValueString("Material Grade");
			if (string.IsNullOrWhiteSpace(grade))
			{
				grade = "none";
			}
			return grade;
		}
	}
}
