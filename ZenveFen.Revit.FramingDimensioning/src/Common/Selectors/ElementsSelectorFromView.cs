/*
 * Collects the non-type elements that have a category from the view supplied by the view provider,
 * optionally dropping elements with zero volume. Get and Provide return the same lazy sequence.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils; 

using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.Common.Selectors
{
    public class ElementsSelectorFromView : ISelector<IEnumerable<Element>>
    {
        private IProvider<View> _viewProvider;
        public static bool IsTrussTool = false;

        public ElementsSelectorFromView(IProvider<View> viewProvider)
        {
            _viewProvider = viewProvider;
        }

        public IEnumerable<Element> Get()
        {
            View view = _viewProvider.Provide();
            // Collecting with the view's id keeps only elements visible in that view, and elements
            // without a category are dropped.
            IEnumerable<Element> elements = new FilteredElementCollector(view.Document, view.Id)
                                          .WhereElementIsNotElementType()
                                          .Where(e => e.Category != null);

            // Filter by volume only for TrussTool
            if (ZenveFen.Utilities.AppDomainUtils.ConfigAppDomain.GetValue("IsTrussTool", "false") == "true")
                elements = elements.Where(x => VolumeUtils.IsNonZeroVolume(x));
            
            // The setting is compared with the exact text "true", and a missing value reads as
            // "false". Nothing is collected until the caller enumerates the result.
            return elements;

        }

        public IEnumerable<Element> Provide()
        {
            return Get();
        }
    }
}
