namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>
    /// Whether a split plate is lengthened or shortened by the width of the layer it connects to.
    /// </summary>
    public enum LengthenShortenByConnectedLayerWidth
    {
        Off,
        Lengthen,
        Shorten,
    }
}
