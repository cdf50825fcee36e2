// Stand-in for Autodesk.Revit.DB.ElementIntersectsElementFilter (Revit API): passes elements whose solid
// geometry meets that of the given element.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementIntersectsElementFilter : ElementFilter
    {
        private readonly Element _element;

        public ElementIntersectsElementFilter(Element element)
        {
            _element = element;
        }

        public ElementIntersectsElementFilter(Element element, bool inverted) : this(element)
        {
            Inverted = inverted;
        }

        public Element GetElement() => _element;

        /// <summary>As in Revit, the element itself does not pass.</summary>
        internal override bool Passes(Element element) =>
            element.Id != _element.Id
            && ElementIntersectsSolidFilter.SolidsOf(element).Any(s => ElementIntersectsSolidFilter.SolidsOf(_element).Any(o => ElementIntersectsSolidFilter.Intersect(s, o)));
    }
}
