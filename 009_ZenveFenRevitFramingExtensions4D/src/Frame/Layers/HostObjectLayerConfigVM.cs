namespace ZenveFen.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// The configuration of one layer of a host type: its kind, and the framing, part or sheathing configuration it uses.
    /// </summary>
    public class HostObjectLayerConfigVM
    {
    }
}
