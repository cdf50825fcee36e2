namespace ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings
{
    /// <summary>How the members of custom blocks are fetched.</summary>
    public class FetchCustomBlockSettings
    {
        /// <summary>A block of vertical noggings comes as one line, its centre axis, not as its members.</summary>
        public bool VerticalNoggingGetBlockCenterAxis = false;
    }
}
