using Autodesk.Revit.DB;
using ZenveFen.Revit.InsertExtensions.Model.Base;

namespace ZenveFen.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    /// <summary>
    /// Whether the main element butts, with its end at the connection point, onto another element in a
    /// given way.
    /// </summary>
    public interface IButtConnectionChecker
    {
        bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ connectionPoint, ElementHost host);
    }
}
