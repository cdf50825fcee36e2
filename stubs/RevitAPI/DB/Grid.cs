// Stand-in for Autodesk.Revit.DB.Grid (Revit API): a grid line of the project.
namespace Autodesk.Revit.DB
{
    public class Grid : Element
    {
        private readonly Line _line;

        /// <summary>Stand-in: a grid along the line.</summary>
        public Grid(Line line)
        {
            _line = line;
        }

        /// <summary>The grid's line; once the grid is in a document, the line refers to the grid.</summary>
        public Curve Curve
        {
            get
            {
                if (_line.Reference == null && Document != null) _line.Reference = new Reference(this);
                return _line;
            }
        }
    }
}
