/*
 * Picks one structural element from the current selection or by prompting the user, and returns it
 * as a single-item list, or as an empty list when nothing is chosen. The selection filter accepts
 * elements in the structural framing, column or connection categories that are either direct
 * shapes or have non-zero volume and the structural material given to the constructor.
 */
using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.SelectionFilters;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;

using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    public class SelectedBeamDataProvider : ICncFrameDataProvider<Element>
    {
        private StructuralMaterialType _material = StructuralMaterialType.Wood;

        public SelectedBeamDataProvider(StructuralMaterialType materialType)
        {
            _material = materialType;
        }
        public List<Element> Provide(DocumentContainer docH)
        {
            List<Element> result = new List<Element>();
            ISelectionFilter selectionFilter = new SelectionFilterWithIFilter(ConstructSelectionFilter(docH));
            Element beamElement = SelectionUtils.GetElementFromSelectionOrPrompt(docH.Doc, selectionFilter, Ac.Mui.Localization.GetString("messagePleaseSelectStructuralFramingElement"), true);
            // A null result leaves the list empty rather than holding a null entry.
            if (beamElement != null)
            {
                result.Add(beamElement);
            }
            return result;
        }

        private IFilter<Element> ConstructSelectionFilter(DocumentContainer docH)
        {
            CompositeElementOrFilter<Element> orFilter = new CompositeElementOrFilter<Element>();
            ElementsCategoryFilter generalFilter = new ElementsCategoryFilter(new List<int>
            { (int) BuiltInCategory.OST_StructuralFraming
              , (int) BuiltInCategory.OST_StructuralColumns
              , (int) BuiltInCategory.OST_StructConnections
            });

            // Direct shapes in these categories pass through this branch with no volume or
            // material check.
            ElementPredicateFilter directShapeFilter = new ElementPredicateFilter(delegate (Element x)
            {
                return x is DirectShape;
            });

            ICompositionFilter<Element> orAndFilter = new CompositeElementAndFilter<Element>();
            orAndFilter.Filters.Add(generalFilter);
            orAndFilter.Filters.Add(directShapeFilter);

            // The second branch is the same category filter plus the 0.0001 volume check and the
            // material chosen at construction, e.g. Wood.
            ICompositionFilter<Element> checkZeroVolumeAndMaterialFilter = new CompositeElementAndFilter<Element>();
            IsNonZeroVolumeFilter notZeroVolumeFilter = new IsNonZeroVolumeFilter(0.0001);
            FamilyInstanceStructuralMaterialFilter materialFilter = new FamilyInstanceStructuralMaterialFilter(_material);

            checkZeroVolumeAndMaterialFilter.Filters.Add(generalFilter);
            checkZeroVolumeAndMaterialFilter.Filters.Add(notZeroVolumeFilter);
            checkZeroVolumeAndMaterialFilter.Filters.Add(materialFilter);

            // The two AND branches are joined by OR, so an element passes if either one holds;
            // generalFilter is shared by both.
            orFilter.Filters.Add(orAndFilter);
            orFilter.Filters.Add(checkZeroVolumeAndMaterialFilter);

            return orFilter;
        }
    }
}
