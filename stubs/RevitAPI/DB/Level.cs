// Stand-in for Autodesk.Revit.DB.Level (Revit API): a named elevation.
namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        public double Elevation { get; set; }
    }
}
