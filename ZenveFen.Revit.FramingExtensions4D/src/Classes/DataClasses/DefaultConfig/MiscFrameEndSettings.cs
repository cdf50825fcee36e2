using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Frame end options that belong to no other group of the join settings.
    /// </summary>
    [Serializable]
    public class MiscFrameEndSettings
    {
        /// <summary>
        /// Whether the noggings run on to the outer stud of the frame end.
        /// </summary>
        public bool ConnectNoggingToExternalFrameEndStud { get; set; }
    }
}
