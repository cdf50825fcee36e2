/*
 * Re-links a saved family-type reference to a symbol in the current document. An exact family and
 * type name match is preferred; otherwise the first symbol of the same family is used and marked
 * as not found in the project.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
	public static class HipValleyTypeValidation
	{
		/// <summary>
		/// A null symbol leaves the reference unchanged, keeping any TypeUID it already had.
		/// </summary>
		private static void SetType(SerializedType commonTypeInfo, FamilySymbol foundFs,
			bool foundInCurrentProject = true)
		{
			if (foundFs != null)
			{
				commonTypeInfo.TypeUID = foundFs.UniqueId;
				commonTypeInfo.FoundInCurrentProject = foundInCurrentProject;
			}
		}

		/// <summary>
		/// Returns null and changes nothing when the list is null or empty, or when no symbol
		/// matches both the family name and the type name.
		/// </summary>
		private static FamilySymbol FindAndSetExactType(SerializedType commonTypeInfo, List<FamilySymbol> types)
		{
			FamilySymbol foundFs = null;
			try
			{
				if (types != null && types.Any())
				{
					foundFs = types
						.FirstOrDefault(x => x.Family.Name == commonTypeInfo.TypeFamilyName && x.Name == commonTypeInfo.TypeName);
					SetType(commonTypeInfo, foundFs);
				}
			}
			catch
			{
			}

			return foundFs;
		}

		/// <summary>
		/// Example: a saved type "Beam 2x10" in family "Rafter" that is missing from a document
		/// which has "Rafter : 2x12" gets the UniqueId of "2x12" and FoundInCurrentProject false.
		/// If the family is also missing, it returns null and the reference is unchanged.
		/// </summary>
		public static FamilySymbol FindAndSetType(SerializedType commonTypeInfo, List<FamilySymbol> types)
		{
			FamilySymbol foundFs = null;
			try
			{
				if (types != null)
				{
					foundFs = FindAndSetExactType(commonTypeInfo, types);

					if (foundFs == null)
					{
						foundFs = types
							.FirstOrDefault(x => x.Family.Name == commonTypeInfo.TypeFamilyName);
						SetType(commonTypeInfo, foundFs, false);
					}
				}
			}
			catch
			{
			}

			return foundFs;
		}
	}
}
