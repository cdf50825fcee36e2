namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    /// <summary>
    /// A host type (wall, floor or roof type) with the configuration of each of its layers.
    /// </summary>
    public class HostObjectAttrbutesAndLayerInfo
    {
    }
}
