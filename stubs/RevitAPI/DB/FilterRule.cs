// Stand-in for Autodesk.Revit.DB.FilterRule (Revit API): a rule that an element's value passes or fails.
namespace Autodesk.Revit.DB
{
    public abstract class FilterRule
    {
        /// <summary>Stand-in: whether the element passes the rule.</summary>
        internal abstract bool ElementPasses(Element element);
    }
}
