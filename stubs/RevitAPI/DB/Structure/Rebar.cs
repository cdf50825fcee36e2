// Stand-in for Autodesk.Revit.DB.Structure.Rebar (Revit API): reinforcement bars in a host.
namespace Autodesk.Revit.DB.Structure
{
    public class Rebar : Element
    {
    }
}
