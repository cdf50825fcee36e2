namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// An extra offset of a frame end: a first and a second value, each of which may be
    /// recalculated for the angle at which the walls meet.
    /// </summary>
    public class SideOffsetBase
    {
        public double OffsetFirst { get; set; }

        public double OffsetSecond { get; set; }

        public bool RecalculateOffsetByConnectionAngle { get; set; }

        public bool RecalculateOffsetByBisectionAngle { get; set; }
    }
}
