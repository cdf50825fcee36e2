/*
 * Holds process-wide settings for the smart details tool. These are the active tool mode, the
 * categories searched for connections and intersections, and the mapping between repository folder
 * names and category display names. AdditionalPointBasedConnetionCategories is a shared, mutable
 * static list. Both category getters append it, because
 * FindConnectionsAllowPointBasedStrConnections returns true, so changes to the list show up in
 * their later results. The category getters build a new collection on each call, while the
 * swap-end array and hash are shared instances.
 */
using Autodesk.Revit.DB;
using Ac.Mui;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model {
	public enum SmartDetailsToolType {
		SmartDetails,
		MepHangers
	}
	public static class SmartDetailsToolTypeExtensions {
		public static bool IsMepHanges(this SmartDetailsToolType enu) {
			return enu == SmartDetailsToolType.MepHangers;
		}
		public static bool IsSmartDetails(this SmartDetailsToolType enu) {
			return enu == SmartDetailsToolType.SmartDetails;
		}
	}

	static public class SmartDetailsGlobalSettings {
		static public SmartDetailsToolType SmartDetailsToolType = SmartDetailsToolType.SmartDetails;
		static public bool EnableConnectToCheckingWithIntersectingFaces = true;

		/// <summary>
		/// Static initializers run in the order they appear, so this array exists before the hash
		/// set below is built from it. Being empty, both report no swappable category names.
		/// </summary>
		static readonly string[] SwapEndTopCategoryNames = new string[] { };
		private static readonly HashSet<string> SwapableCategoryNamesHash = new HashSet<string>(SwapEndTopCategoryNames);

		public static List<BuiltInCategory> AdditionalPointBasedConnetionCategories = new List<BuiltInCategory>() {
			BuiltInCategory.OST_StructConnections,
			BuiltInCategory.OST_ElectricalFixtures,
			BuiltInCategory.OST_LightingFixtures,
			BuiltInCategory.OST_PlumbingFixtures,
		};

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ConvertFromRepositoryFolderNameToCategoryDisplayName(string repositoryFolder) {
			if(repositoryFolder == Localization.GetString("globalCaptionGenericModel")) {
				return Localization.GetString("globalCaptionLineBasedGenericModel");
			}
			return repositoryFolder;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ConvertFromCategoryDisplayNameToRepositoryFolderName(this string categoryDisplayName) {
			if(categoryDisplayName == Localization.GetString("globalCaptionLineBasedGenericModel")) {
				return Localization.GetString("globalCaptionGenericModel");
			}
			return categoryDisplayName;
		}

		public static string[] GetSwapEndTopCategoryNames() {
			return SwapEndTopCategoryNames;
		}

		public static HashSet<string> GetSwapEndTopCategoryNamesHash() {
			return SwapableCategoryNamesHash;
		}
		public static bool FindConnectionsAllowPointBasedStrConnections() {
			return true;
		}

		/// <summary>
		/// Returns category ids as ints so they can be matched against an ElementId's IntegerValue.
		/// </summary>
		public static HashSet<int> GetAllowedPointBasedElementsInConnectionIntersectionSearch() {
			HashSet<int> hs = new HashSet<int>() {
				(int)BuiltInCategory.OST_StructuralColumns,
				(int)BuiltInCategory.OST_StructuralFraming,
				(int)BuiltInCategory.OST_StructConnections,
				(int)BuiltInCategory.OST_Floors,
				(int)BuiltInCategory.OST_Roofs
				};
			AdditionalPointBasedConnetionCategories.ForEach(x =>     hs.Add((int)x));
			return hs;
		}
		/// <summary>
		/// Return categories that like line based categories
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public static bool IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(Element element) {
			// True only for structural framing or one of the additional point-based categories,
			// and only when the element also has a location point.
			var bic = element.Category.GetBuiltInCategory();
			return  (AdditionalPointBasedConnetionCategories.Any(x=>x==bic) || bic == BuiltInCategory.OST_StructuralFraming)
					&& element.GetLocationPointPoint() !=null;
		}

		public static List<BuiltInCategory> GetSmartDetailsConnectionCategories() {
			List<BuiltInCategory> ret = new List<BuiltInCategory> {
				BuiltInCategory.OST_StructuralFraming,
				BuiltInCategory.OST_PipeCurves,
				BuiltInCategory.OST_DuctCurves,
				BuiltInCategory.OST_CableTray,
				BuiltInCategory.OST_StructuralColumns,
				BuiltInCategory.OST_Conduit,
				BuiltInCategory.OST_Floors,
				BuiltInCategory.OST_Roofs,
				BuiltInCategory.OST_Walls,
				BuiltInCategory.OST_Parts
			};
			if(FindConnectionsAllowPointBasedStrConnections()) {
				ret.AddRange(AdditionalPointBasedConnetionCategories);
			}
			return ret;
		}
		public static List<BuiltInCategory> GetSmartDetailsIntersectionCategories() {
			List<BuiltInCategory> ret = new List<BuiltInCategory>() {
				BuiltInCategory.OST_StructuralFraming
			};
			if(FindConnectionsAllowPointBasedStrConnections()) {
				ret.AddRange(AdditionalPointBasedConnetionCategories);
			}
			return ret;
		}
		
		#region special semi-workaround methods
		internal static bool IsFamilyInstanceCategorie(ElementId categoryId) {
			// A null categoryId makes both comparisons false, so the method returns false.
			return categoryId?.IntegerValue == -2001320 /*StructuralFraming*/
				|| categoryId?.IntegerValue == -2009030 /*StructConnections*/;
		}

		#endregion
	}
}
