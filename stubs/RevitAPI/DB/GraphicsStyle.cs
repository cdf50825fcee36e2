// Stand-in for Autodesk.Revit.DB.GraphicsStyle (Revit API): a style of lines or of cuts and projections,
// such as the line styles of model lines.
namespace Autodesk.Revit.DB
{
    public class GraphicsStyle : Element
    {
    }
}
