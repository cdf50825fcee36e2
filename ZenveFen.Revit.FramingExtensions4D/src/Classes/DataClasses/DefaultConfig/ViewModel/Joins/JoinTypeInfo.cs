namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// Which settings a frame end join takes: side stud offsets (a first and a second), the
    /// offsets of a V join, and blocking.
    /// </summary>
    public class JoinTypeInfo
    {
        public bool IsDistance { get; set; }

        public bool IsDistanceSecond { get; set; }

        public bool IsVJoin { get; set; }

        public bool IsBlocking { get; set; }

        public bool IsBlockingLength { get; set; }

        public bool IsBlockingOffset { get; set; }
    }
}
