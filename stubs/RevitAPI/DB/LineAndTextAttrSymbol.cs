// Stand-in for Autodesk.Revit.DB.LineAndTextAttrSymbol (Revit API): a type of annotation drawn with
// lines and text, such as a section head.
namespace Autodesk.Revit.DB
{
    public class LineAndTextAttrSymbol : ElementType
    {
    }
}
