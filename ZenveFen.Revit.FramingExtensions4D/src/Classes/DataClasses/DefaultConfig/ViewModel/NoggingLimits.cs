using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Where a row of noggings may be placed: the kind of limit, the lengths between which a
    /// nogging is placed, and how close openings must be to be treated as one.
    /// </summary>
    public class NoggingLimits
    {
        public NoggingPlacementLimits PlacementLimits { get; set; }

        public double AllowedLengthFrom { get; set; }

        public double AllowedLengthTo { get; set; }

        public double JoinOpeningsIfDistanceLessThan { get; set; }
    }
}
