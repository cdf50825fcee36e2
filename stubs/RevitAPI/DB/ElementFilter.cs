// Stand-in for Autodesk.Revit.DB.ElementFilter (Revit API): a test that elements pass or fail.
namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter
    {
        public bool Inverted { get; protected set; }

        public bool PassesFilter(Element element) => Passes(element) != Inverted;

        public bool PassesFilter(Document document, ElementId id)
        {
            Element element = document.GetElement(id);
            return element != null && PassesFilter(element);
        }

        /// <summary>Stand-in: the test itself, before any inversion.</summary>
        internal abstract bool Passes(Element element);
    }
}
