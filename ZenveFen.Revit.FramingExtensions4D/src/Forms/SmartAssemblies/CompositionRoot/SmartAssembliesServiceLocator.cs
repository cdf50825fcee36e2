/*
 * Builds the Revit selection filters used when picking assemblies to create or to update smart
 * assemblies.
 */
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils.SelectionFilter;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.ExternalAssemblyToSmartAssembly.Filter;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Selection;
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.CompositionRoot {
  public class SmartAssembliesServiceLocator {
    public static ISelectionFilter GetCreateAssembliesSelectionFilter() {
      // Combines the smart-assembly filter built with false and NotAgaAssemblySelectionFilter
      // through LogicalOrSelectionFilter.
      return new LogicalOrSelectionFilter(new SmartAssemblySelectionFilter(false), new NotAgaAssemblySelectionFilter());
    }

    public static ISelectionFilter GetUpdateAssembliesSelectionFilter() {
      // Updating uses only the smart-assembly filter, built with true.
      return new SmartAssemblySelectionFilter(true);
    }
  }
}
