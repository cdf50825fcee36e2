namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>
    /// How plates are split or shortened at the ends of a frame where it joins another.
    /// </summary>
    public class FrameJoinSplitData
    {
    }
}
