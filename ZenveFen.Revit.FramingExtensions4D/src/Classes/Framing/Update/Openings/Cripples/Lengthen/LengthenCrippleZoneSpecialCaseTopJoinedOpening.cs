using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen
{
    /// <summary>The top cripple zone of a joined opening's header, lengthened as a single opening's is, by the biggest opening under it.</summary>
    public class LengthenCrippleZoneSpecialCaseTopJoinedOpening : LengthenCrippleZoneSpecialCaseTop
    {
        public LengthenCrippleZoneSpecialCaseTopJoinedOpening(TotalFrame frame, Document doc) : base(frame, doc)
        {
        }

        public CripplePlacementData LengthenTopCrippleZone(TopCripleCreationData topCrippleData, CripplePlacementData data,
            JoinedFrameOpening jOpening, WallFramingManager frameManager)
        {
            return LengthenTopCrippleZone(data, topCrippleData?.BiggestOpeningInThisVirtualJoin);
        }
    }
}
