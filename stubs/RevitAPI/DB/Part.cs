// Stand-in for Autodesk.Revit.DB.Part (Revit API): a part divided from an element.
namespace Autodesk.Revit.DB
{
    public class Part : Element
    {
    }
}
