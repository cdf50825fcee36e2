// Stand-in for Autodesk.Revit.DB.FormatOptions (Revit API): how values of a unit type are shown.
namespace Autodesk.Revit.DB
{
    public class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits)
        {
            DisplayUnits = displayUnits;
        }

        public DisplayUnitType DisplayUnits { get; set; }
    }
}
