/*
 * Decides whether an element faces the view and puts that check into a front-in-view comparer. The
 * reference vector is the normalized cross product of the view's right and up directions. An
 * element counts as in front when the direction provided for it differs from that vector.
 */
using Autodesk.Revit.DB;

using ZenveFen.Common.Model;

using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs;

using ZenveFen.Geometry;

using System;

namespace ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementIsFrontInViewSmartDimensionsFeature
    {
        private readonly ElementDirectionProvider _directionProvider;

        public ElementIsFrontInViewSmartDimensionsFeature(View view)
        {
            _directionProvider = new ElementDirectionProvider(view.RightDirection.CrossProduct(view.UpDirection).Normalize());
        }

        public bool IsElementFrontInView(Element el)
        {
            return !VectorUtils.IsVectorsEqual(_directionProvider._viewDirection, _directionProvider.Provide(el));
        }

        public void InitIfNeeded(DisplayModel<ElementComparerModel> valueProvider)
        {
            // Only a comparer of the front-in-view type gets the delegate. Any other comparer, or
            // a null model at any level, leaves everything unchanged.
            if (valueProvider?.Value?.ElementComparer is ElementIsFrontInViewEqualityComparer)
            {
                (valueProvider.Value.ElementComparer as ElementIsFrontInViewEqualityComparer)
                    .IsElementFrontInView = IsElementFrontInView;
            }
        }
    }
}
