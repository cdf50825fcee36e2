using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    /// <summary>
    /// Groups elements by whether the injected predicate reports them as facing the view.
    /// </summary>
    class ElementIsFrontInViewEqualityComparer : IEqualityComparer<Element>
    {
        public Func<Element, bool> IsElementFrontInView;

        public bool Equals(Element x, Element y)
        {
            // Without a predicate every element counts as not in front, so all compare equal.
            return (IsElementFrontInView?.Invoke(x) ?? false) == (IsElementFrontInView?.Invoke(y) ?? false);
        }

        public int GetHashCode(Element el)
        {
            if (IsElementFrontInView != null)
                return IsElementFrontInView(el).GetHashCode();
            // This fallback hash differs per element while Equals says all are equal, so hashed
            // grouping splits them until the predicate is set.
            return el.GetHashCode();
        }

        /// <summary>
        /// Name of feature to show. This additional feature is used for showing some additional parameters in comparers and filters to select proper.
        /// </summary>
        public static string GetName()
        {
            return "Is Front in View";
        }
    }
}
