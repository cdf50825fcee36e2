/*
 * Bottom cripple updating, either driven by whether a header frame exists or per side from
 * placement data and a sill Line.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    public interface IBottomCrippleUpdater
    {
        void CreateUpdateBottomCrippleStuds(bool headerFrameExists);
        void CreateUpdateBottomCrippleBySide(CripplePlacementData placementData, Line sillLine, bool updatingJoinedOpening = false);
    }
}
