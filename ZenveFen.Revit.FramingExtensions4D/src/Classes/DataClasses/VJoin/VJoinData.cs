namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VJoin
{
    /// <summary>
    /// How a frame end meets the frame of another wall at an angle (a V join).
    /// </summary>
    public class VJoinData
    {
        public VJoinData()
        {
        }

        public VJoinData(FrameJoinMiterType miterType)
        {
            MiterType = miterType;
        }

        public FrameJoinMiterType MiterType { get; set; } = FrameJoinMiterType.NonMiter;

        public bool IsVJoinAndMittered() => MiterType == FrameJoinMiterType.Miter;
    }
}
