namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>Whether the frame's details are made again when the frame is updated.</summary>
    public class FrameDetailsIdentity
    {
        public FrameDetailsIdentity()
        {
        }

        public bool UpdateDetailsWithFrameUpdate { get; set; }
    }
}
