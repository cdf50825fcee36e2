/*
 * Registers four text shared parameters on the view and sheet categories of a Revit document. The
 * definitions come from a parameter file in the component library folder and are placed under the
 * group "Assembly Views".
 */
using Autodesk.Revit.DB;

using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities.AppDomainUtils;

using System.Collections.Generic;
using System.IO;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
	class AssemblyViewSharedParameters
	{
		public static void Create(Document doc)
		{
			string parameterName1 = "Assembly View Type";

			// Both categories go into one set, so each definition below binds to views and sheets
			// alike. Each category is looked up through the document's own settings.
			var categorySetParams = new CategorySet();
			categorySetParams.Insert(doc.Settings.Categories.get_Item(BuiltInCategory.OST_Views));
			categorySetParams.Insert(doc.Settings.Categories.get_Item(BuiltInCategory.OST_Sheets));

			// Each key matches its definition's name. The first entry reuses parameterName1 for
			// both, so they cannot drift apart. Because the indexer initializer assigns rather
			// than adds, a repeated key would overwrite the earlier entry instead of throwing.
			var definitions = new Dictionary<string, SharedParameters.Definition>
			{
				[parameterName1] = new SharedParameters.Definition(parameterName1, ParameterType.Text, categorySetParams, BuiltInParameterGroup.INVALID, false, false),
				["AssemblyDimensions"] = new SharedParameters.Definition("AssemblyDimensions", ParameterType.Text, categorySetParams, BuiltInParameterGroup.INVALID, false, false),
				["AssemblyTags"] = new SharedParameters.Definition("AssemblyTags", ParameterType.Text, categorySetParams, BuiltInParameterGroup.INVALID, false, false),
				["AssemblyViewInfo"] = new SharedParameters.Definition("AssemblyViewInfo", ParameterType.Text, categorySetParams, BuiltInParameterGroup.INVALID, false, false)
			};

			string myPath = ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial();
			// The definitions file is resolved inside the library folder returned above, not from
			// a fixed location.
			string fullName = Path.Combine(myPath, "WallFrameSharedParameters.txt");

			// Creation points the application at this library file; restoreSharedParametersFile
			// puts the user's shared parameter file back afterwards, even if creation throws.
			SharedParameters.CreateSharedParametersNew(doc, fullName, "Assembly Views", definitions, false, false, true, false, false, true);
		}
	}
}
