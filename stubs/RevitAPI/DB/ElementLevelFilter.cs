// Stand-in for Autodesk.Revit.DB.ElementLevelFilter (Revit API): passes the elements on the given level.
namespace Autodesk.Revit.DB
{
    public class ElementLevelFilter : ElementFilter
    {
        private readonly ElementId _levelId;

        public ElementLevelFilter(ElementId levelId) : this(levelId, false) { }

        public ElementLevelFilter(ElementId levelId, bool inverted)
        {
            _levelId = levelId;
            Inverted = inverted;
        }

        internal override bool Passes(Element element) => element.LevelId == _levelId;
    }
}
