namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The ends of one-layer parts at the outer and at the inner side of a corner.
    /// </summary>
    public class SingleLayerCornerConnectionSet
    {
        public SingleLayerCornerConnectionSettings OuterCorner { get; set; } = new SingleLayerCornerConnectionSettings();

        public SingleLayerCornerConnectionSettings InnerCorner { get; set; } = new SingleLayerCornerConnectionSettings();

        public void InitDisplayAttributes(bool isVConnection)
        {
            OuterCorner.InitDisplayAttributes(isVConnection);
            InnerCorner.InitDisplayAttributes(isVConnection);
        }
    }
}
