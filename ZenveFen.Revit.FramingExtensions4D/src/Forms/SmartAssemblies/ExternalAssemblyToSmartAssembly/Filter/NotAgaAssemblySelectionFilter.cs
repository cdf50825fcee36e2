/*
 * Selection filter for assembly elements, built from three conditions: the element is in the
 * assemblies category, the framing-assembly filter rejects it, and the smart-assembly filter
 * rejects it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.SelectionFilter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.ExternalAssemblyToSmartAssembly.Filter {
  public class NotAgaAssemblySelectionFilter : NestedSelectionFilter {
    readonly ISelectionFilter _frameAssemblySelectionFilter = new FramingAssemblySelectionFilter(false);
    readonly ISelectionFilter _smartAssembliesSelectionFilter=new Selection.SmartAssemblySelectionFilter(false);

    public NotAgaAssemblySelectionFilter() {
      // Field initializers run before the constructor body, and the lambdas read these fields when
      // the filter is evaluated, so both filters are set by then.
      var criterias = new List<System.Predicate<Element>> {
        e => CategoryUtils.IsElementOfCategory(e, BuiltInCategory.OST_Assemblies),
        e => ! _frameAssemblySelectionFilter.AllowElement(e),
        e => ! _smartAssembliesSelectionFilter.AllowElement(e)
      };
      Filter = new PredicatesSelectionFilter(criterias);
    }
  }
}
