// Stand-in for Autodesk.Revit.DB.ElementParameterFilter (Revit API): passes the elements whose parameters pass the rule.
namespace Autodesk.Revit.DB
{
    public class ElementParameterFilter : ElementFilter
    {
        private readonly FilterRule _rule;

        public ElementParameterFilter(FilterRule rule) : this(rule, false) { }

        public ElementParameterFilter(FilterRule rule, bool inverted)
        {
            _rule = rule;
            Inverted = inverted;
        }

        internal override bool Passes(Element element) => _rule.ElementPasses(element);
    }
}
