/*
 * Holds a settable insert Line and yields an IInsertLineData for a given Revit Transform.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    public interface IInsertLineData
    {
        Line InsertLine { get; set; }
        IInsertLineData Transform(Transform t);
    }
}
