// Stand-in for Autodesk.Revit.DB.Units (Revit API): the display units of a document.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Units
    {
        private readonly Dictionary<UnitType, DisplayUnitType> _units = new Dictionary<UnitType, DisplayUnitType>();

        /// <summary>Stand-in: lengths in millimetres for a metric document, else in decimal feet.</summary>
        public Units(DisplayUnit system)
        {
            _units[UnitType.UT_Length] = system == DisplayUnit.METRIC ? DisplayUnitType.DUT_MILLIMETERS : DisplayUnitType.DUT_DECIMAL_FEET;
        }

        /// <summary>A unit type that was never set shows in no defined unit.</summary>
        public FormatOptions GetFormatOptions(UnitType unitType)
        {
            DisplayUnitType displayUnits;
            return new FormatOptions(_units.TryGetValue(unitType, out displayUnits) ? displayUnits : DisplayUnitType.DUT_UNDEFINED);
        }
    }
}
