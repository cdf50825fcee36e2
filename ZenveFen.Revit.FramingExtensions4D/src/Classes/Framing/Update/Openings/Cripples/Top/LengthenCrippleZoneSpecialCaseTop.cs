using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// The top cripple zone in the cripple zone special case (a stepped header): it reaches further
    /// at both ends, by as much as the cripples on the steps are lengthened (half a stud and half
    /// the header's last member).
    /// </summary>
    public class LengthenCrippleZoneSpecialCaseTop
    {
        protected readonly TotalFrame _frame;
        protected readonly Document _doc;

        public LengthenCrippleZoneSpecialCaseTop(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>The placement data, its zone lengthened in the special case; as it is otherwise.</summary>
        public CripplePlacementData LengthenTopCrippleZone(CripplePlacementData data, FrameOpening fOpening)
        {
            if (data?.GeomericInfo == null || fOpening == null || !LengthenCrippleZoneSpecialCase.IsSpecialCase(fOpening, _frame))
            {
                return data;
            }
            var distance = SpecialCaseCripplePlacementOnSteepedHeaderSill.GetLengthenDistance(_frame, fOpening, _doc, true);
            var leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
            data.GeomericInfo.CrippleZoneStartPoint = data.GeomericInfo.CrippleZoneStartPoint - leftToRight * distance;
            data.GeomericInfo.CrippleZoneEndPoint = data.GeomericInfo.CrippleZoneEndPoint + leftToRight * distance;
            data.Length += 2 * distance;
            return data;
        }
    }
}
