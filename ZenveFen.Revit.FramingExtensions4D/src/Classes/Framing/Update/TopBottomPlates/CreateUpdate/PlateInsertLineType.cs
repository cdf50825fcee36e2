/*
 * Where a plate's insert line comes from: first beam bottom or last connectable beam center.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public enum PlateInsertLineType
    {
        FirstBeamBottom,
        LastConnectableBeamCenter
    }
}
