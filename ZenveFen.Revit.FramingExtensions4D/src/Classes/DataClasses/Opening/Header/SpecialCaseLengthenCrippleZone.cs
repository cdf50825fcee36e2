using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    /// <summary>
    /// The curve that bounds the cripples on a header or sill frame member that is not the high
    /// step of a stepped header: the member's own line, and the elements placed there are not
    /// kept from the opening's protection boxes.
    /// </summary>
    public class SpecialCaseLengthenCrippleZone
    {
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly List<BottomProfileSegment> _allSegments;

        public SpecialCaseLengthenCrippleZone(FrameOpening fOpening, TotalFrame frame, Document doc, List<BottomProfileSegment> allSegments)
        {
            _fOpening = fOpening;
            _frame = frame;
            _doc = doc;
            _allSegments = allSegments;
        }

        public Curve GetCrippleBoundCurveFromBeam(FamilyInstance beam, BottomProfileSegment currentSegment,
            out bool doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes)
        {
            doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = false;
            return beam.GetLocationCurveLineAsCopy();
        }
    }
}
