/*
 * Picks the two beams a girder spans between and widens each into its run of collinear beams.
 * GirderSideBeamsProvider takes the current selection, or prompts for exactly two elements, using
 * ConstructSelectionFilter. Each chosen beam goes to InlineBeamsProvider. It gathers structural
 * framing inside a search outline around the beam. It then keeps only the elements that pass the
 * same filter, lie on the beam's line and share its type. The two lists become the from and to
 * sides of a GirderSideBeams.
 */
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Common.ValueProviders.Implementations.Elements;
using ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters;
using ZenveFen.Common.Filtering.Implementations.Filters.ParameterFilters;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.RafterBeamTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using ZenveFen.Common.ValueProviders.Implementations.Parameters;
using ZenveFen.Common.ValueProviders.Implementations.ParameterValues.String;
using ZenveFen.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.SelectionFilters;
using ZenveFen.Utilities;
using Ac.Mui;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams
{
  public class InlineBeamsProvider : IValueProvider<Element, List<Element>>
  {
    private DocumentContainer _docH;
    /// <summary>
    /// The outline comes from InlineSearchBoundigBoxOutlineProvider, built around the given beam,
    /// and bounds the bounding-box query in Provide.
    /// </summary>
    private IValueProvider<Element, Outline> _searchBoundigBoxOutlineProvider;
    public InlineBeamsProvider(DocumentContainer docH)
    {
      _docH = docH;
      _searchBoundigBoxOutlineProvider = new InlineSearchBoundigBoxOutlineProvider(docH);
    }

    public List<Element> Provide(Element item)
    {
      try
      {
        Outline outline = _searchBoundigBoxOutlineProvider.Provide(item);
        BoundingBoxIntersectsFilter bbfilter = new BoundingBoxIntersectsFilter(outline);
        FilteredElementCollector collector = new FilteredElementCollector(_docH.Doc);
        // Collects structural framing instances, not types, whose bounding boxes intersect the
        // outline.
        List<Element> elements = collector.OfCategory(BuiltInCategory.OST_StructuralFraming).WhereElementIsNotElementType().WherePasses(bbfilter).ToList();
        // If the collector finds at most one element, or filtering leaves at most one, control
        // falls through and the method returns a list holding only item.
        if (elements.Count > 1)
        {
          IFilter<Element> allowedBeamsFilter = GirderSideBeamsProvider.ConstructSelectionFilter(_docH);
          elements.RemoveAll(x => allowedBeamsFilter.Belongs(x) == false);
          if (elements.Count > 1)
          {
            Curve lc = item.GetLocationCurveCurve();
            // The location curve is made unbound so that beams continuing beyond this beam's end
            // points can still pass the IsOnCurve test, which uses a 0.001 tolerance.
            lc.MakeUnbound();
            ElementId typeId = item.GetTypeId();
            // Type ids are compared by IntegerValue, so only beams of the same type as item
            // remain.
            elements.RemoveAll(x => ZenveFen.Geometry.Extensions.CurveExtensions.IsOnCurve(x.GetLocationCurveCurve(), lc, 0.001) == false || x.GetTypeId().IntegerValue != typeId.IntegerValue);
            return elements;
          }
        }
      }
      catch
      {
      }
      // Also returned when any step throws, so callers always get at least the item itself.
      return new List<Element> { item };
    }
  }

  /// <summary>
  /// Provide Side beams.
  /// </summary>
  public class GirderSideBeamsProvider : IProvider<Models.GirderSideBeams>
  {
    private DocumentContainer _docH;
    private IValueProvider<Element, List<Element>> _inlineBeamsProvider;

    public GirderSideBeamsProvider(DocumentContainer docH)
    {
      _docH = docH;
      _inlineBeamsProvider = new InlineBeamsProvider(docH);
    }

    /// <summary>
    /// A pre-selection is used only when it holds exactly two qualifying elements; a null or
    /// differently sized selection triggers the prompt instead. beams[0] becomes the from side and
    /// beams[1] the to side.
    /// </summary>
    public Models.GirderSideBeams Provide()
    {
      try
      {
        SelectionFilterWithIFilter selectionFilter = new SelectionFilterWithIFilter(ConstructSelectionFilter(_docH));

        List<Element> beams = SelectionUtils.GetElementsFromSelection(_docH.UiDoc, selectionFilter);
        if (beams?.Count != 2)
          beams = SelectionUtils.PromptUserToSelectInModelMultiEscape(_docH.UiDoc, Autodesk.Revit.UI.Selection.ObjectType.Element,
          selectionFilter,
          Localization.GetString("messageSelectTwoBeamsForGirder", "Select two Hip/Valley/Common beams to instert Girder."),
          false, 2, false);

        // A cancelled prompt, or any count other than two, makes the method return null.
        if (beams?.Count == 2)
        {
          List<Element> fromBeam = _inlineBeamsProvider.Provide(beams[0]);
          List<Element> toBeam = _inlineBeamsProvider.Provide(beams[1]);
          return new Models.GirderSideBeams { FromBeam = new Models.GirderSideBeam { Beams = fromBeam }, ToBeam = new Models.GirderSideBeam { Beams = toBeam }};
        }
      }
      catch
      {
      }
      return null;
    }

    /// <summary>
    /// Utility function to construct selection filter.
    /// </summary>
    public static IFilter<Element> ConstructSelectionFilter(DocumentContainer docH)
    {
      // The family name prefixes come from the provider for the document's display unit system.
      RafterTypesFamilyNames rafterTypes = new RafterTypesFamilyNamesProvider().Provide(docH.DisplayUnitSystem);
      ElementNameStartWithFilter hipAndValleyFilter = new ElementNameStartWithFilter(new List<string> { rafterTypes.FAMILY_HIP_BEAM, rafterTypes.FAMILY_VALLEY_BEAM, rafterTypes.FAMILY_COMMON_RAFTER });
      hipAndValleyFilter.ElementCaster = new ElementAsFamilyProvider();

      IFilter<Element> usageTypeFilter = new ParameterMultiValueFilter()
      {
        Criteria = new List<string> { "Joist", "Hip Rafter", "Valley Rafter" },
        CriteriaComparer = new IsStringEqual<Element, Parameter>(),
        ValueProvider = new StringByParamValueProvider(new ParameterByTypeParameterNameProvider("Usage")),
        CriteriaValueConverterToApi = new ZenveFen.Common.ValueConverter.Implementations.EmptyValueConverter()
      };

      ICompositionFilter<Element> compositeHipAndValleyUsageTypeFilter = new CompositeElementOrFilter<Element>();
      compositeHipAndValleyUsageTypeFilter.Filters.Add(hipAndValleyFilter);
      compositeHipAndValleyUsageTypeFilter.Filters.Add(usageTypeFilter);

      // An element passes only when all three hold: it is a non-empty beam of the tool's material,
      // its ends lie at different heights, and either its family name starts with the hip, valley
      // or common rafter prefix or its type's Usage parameter equals Joist, Hip Rafter or Valley
      // Rafter.
      ICompositionFilter<Element> filter = new CompositeElementAndFilter<Element>();
      filter.Filters.Add(GetStrMaterialFilter());
      filter.Filters.Add(new ElementPredicateFilter(CheckIfElementsEndPointsZDiffer));
      filter.Filters.Add(compositeHipAndValleyUsageTypeFilter);
      return filter;
    }

    public static IFilter<Element> GetStrMaterialFilter()
    {
      // Wood is the default; steel replaces it when GLOBAL_STATE reports the steel tool.
      IFilter<Element> materialFilter = new IsNonEmptyBeam(Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood);
      if (GLOBAL_STATE.IsSteelTool())
        materialFilter = new IsNonEmptyBeam(Autodesk.Revit.DB.Structure.StructuralMaterialType.Steel);
      return materialFilter;
    }

    /// <summary>
    /// This narrower OR filter accepts the common rafter family prefix or the Usage value Joist. It
    /// applies no material or slope check.
    /// </summary>
    public static IFilter<Element> ConstructCommonRafterFilter(DocumentContainer docH)
    {
      RafterTypesFamilyNames rafterTypes = new RafterTypesFamilyNamesProvider().Provide(docH.DisplayUnitSystem);
      ElementNameStartWithFilter hipAndValleyFilter = new ElementNameStartWithFilter(new List<string> { rafterTypes.FAMILY_COMMON_RAFTER });
      hipAndValleyFilter.ElementCaster = new ElementAsFamilyProvider();

      IFilter<Element> usageTypeFilter = new ParameterMultiValueFilter()
      {
        Criteria = new List<string> { "Joist" },
        CriteriaComparer = new IsStringEqual<Element, Parameter>(),
        ValueProvider = new StringByParamValueProvider(new ParameterByTypeParameterNameProvider("Usage")),
        CriteriaValueConverterToApi = new ZenveFen.Common.ValueConverter.Implementations.EmptyValueConverter()
      };

      ICompositionFilter<Element> filter = new CompositeElementOrFilter<Element>();
      filter.Filters.Add(hipAndValleyFilter);
      filter.Filters.Add(usageTypeFilter);
      return filter;
    }


    /// <summary>
    /// Returns true only for elements with a location curve whose end-point Z values differ under
    /// IsDoublesEqual. Level beams, elements without a curve, and any failure return false, which
    /// keeps horizontal framing out of the selection filter.
    /// </summary>
    private static bool CheckIfElementsEndPointsZDiffer(Element obj)
    {
      try
      {
        Curve crv = obj.GetLocationCurveCurve();
        if(crv != null)
        {
          XYZ firstPoint = CurveUtils.GetEndPoint(crv, 0);
          XYZ endPoint = CurveUtils.GetEndPoint(crv, 1);
          return !firstPoint.Z.IsDoublesEqual(endPoint.Z);
        }
      }
      catch
      {
      }
      return false;
    }

  }
}
