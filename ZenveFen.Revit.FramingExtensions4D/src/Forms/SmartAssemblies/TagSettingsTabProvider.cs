/*
 * Supplies the Tag Settings tab with a fixed tag, caption and side image; it reuses the openings
 * side image.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
	public class TagSettingsTabProvider : TreeViewTabProviderBase
	{
		public TagSettingsTabProvider()
		{
			TAG = "TagSettingsTabProvider";
			DisplayName = "Tag Settings";
			TabOutterImage =
				"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\OpeningsSide.png";
		}

		/// <summary>
		/// Empty, so this tab never sets an inner image on refresh.
		/// </summary>
		public void RefreshTabImages(SmartAssembliesSettingsVM settings)
		{
		}
	}
}
