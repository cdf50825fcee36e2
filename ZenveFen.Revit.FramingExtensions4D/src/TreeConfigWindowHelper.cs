/*
 * Merges a fixed list of XAML resource dictionaries into a window's resources, each one loaded
 * through a pack URI into this add-in's assembly. The method does not check what is already
 * merged, so calling it twice on the same window adds every dictionary again.
 */
using System;
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D
{
    /// <summary>
    /// Gives a tree configuration window the templates that draw the tabs of the add-in's settings
    /// pages.
    /// </summary>
    public static class TreeConfigWindowHelper
    {
        /// <summary>
        /// The paths are relative to the assembly root and are merged in this order; when two
        /// dictionaries define the same key, the one merged later wins.
        /// </summary>
        private static readonly string[] TemplateDictionaries =
        {
            "Forms/SmartDetails/View/TabTemplates.xaml",
            "Forms/PartConfiguration/View/TabTemplates.xaml",
            "Forms/SmartAssemblies/Templates.xaml",
            "Forms/SmartAssemblies/SmartAssemblesToSmartDimensionsTemplates.xaml",
            "Classes/Joins/CustomFramingJoins/ViewModel/CustomJoinVmTabTemplates.xaml",
            "Classes/Mark/NumberingSetup/View/NumberingSetupTabTemplates.xaml",
            "Classes/Roof/HipValley/hipvalleyconfigvmtabtemplates.xaml",
        };

        public static void SetTemplateDictionaries(Window form)
        {
            foreach (var dictionary in TemplateDictionaries)
            {
                // Setting Source loads the dictionary at once, so a path that is not a resource in
                // the ZenveFen.Revit.FramingExtensions4D assembly makes this call throw.
                form.Resources.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source = new Uri("pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/" + dictionary, UriKind.Absolute)
                });
            }
        }
    }
}
