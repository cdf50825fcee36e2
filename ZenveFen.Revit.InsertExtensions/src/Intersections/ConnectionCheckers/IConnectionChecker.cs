using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    /// <summary>
    /// Whether another element's location line joins the main one in a given way (an end of the other
    /// line on the main line).
    /// </summary>
    public interface IConnectionChecker
    {
        bool HasConnection(Line mainLine, Line otherLine);

        /// <summary>
        /// The same check for an element that does not touch the main one: the caller has lengthened the
        /// other line to meet the main line.
        /// </summary>
        bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element other);
    }
}
