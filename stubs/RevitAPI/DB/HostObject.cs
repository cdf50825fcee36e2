// Stand-in for Autodesk.Revit.DB.HostObject (Revit API): an element that hosts others, as walls do.
namespace Autodesk.Revit.DB
{
    public class HostObject : Element
    {
    }
}
