/*
 * Provides a settings-tree tab whose caption, side image and inner image are all fixed in the
 * constructor, so the tab looks the same whatever the settings are.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
	public class RebarDimensionCategoriesTabProvider : TreeViewTabProviderBase
	{
		public RebarDimensionCategoriesTabProvider()
		{
			TAG = "RebarReinforcementCategories";
			DisplayName = "Dimensioning";
			TabOutterImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimensioningSide.png";
			TabInnerImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\Dimensioning.png";
		}

		/// <summary>
		/// Left empty, so refreshing never changes the images set in the constructor.
		/// </summary>
		public void RefreshTabImages(SmartAssembliesSettingsVM settings)
		{
		}
	}
}
