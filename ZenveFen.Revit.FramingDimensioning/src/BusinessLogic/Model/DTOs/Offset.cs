/*
 * Holds a direction vector and a flag for offsetting separately; both are set only in the
 * constructor because the setters are private.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class Offset
    {
        public Offset(XYZ direction, bool offsetSeparately)
        {
            Direction = direction;
            OffsetSeparately = offsetSeparately;
        }

        public XYZ Direction { get; private set; }
        public bool OffsetSeparately { get; private set; }
    }
}
