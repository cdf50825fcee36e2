/*
 * Static filters that split noggings managers into long and short groups for
 * UpdateNoggingsProcessMixupManager's pass order. Each long predicate is the exact negation of its
 * short one, so in each direction every manager falls into exactly one group.
 */
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;

public class NoggingMixupProcessBase
{
    /// <summary>
    /// Counts as short horizontal when UseShortNoggings is set or when bays are used for long
    /// noggings.
    /// </summary>
    public static bool IsUseShortNoggings(NoggingsManager nm)
    {
        return nm.Settings.Settings.UseShortNoggings || LongBayCountManager.UseBaysForLongNoggings(nm.Settings.Settings);
    }
    public static bool IsUseLongNoggings(NoggingsManager nm)
    {
        return !IsUseShortNoggings(nm);
    }
    public static bool IsUseShortNoggingsVertical(NoggingsManager nm)
    {
        return nm.Settings.Settings.UseShortNoggings || nm.Settings.Settings.OtherElementsSplitsThisNogging ;
    }
    public static bool IsUseLongNoggingsVertical(NoggingsManager nm)
    {
        return !IsUseShortNoggingsVertical(nm);
    }
    /// <summary>
    /// Every manager that passes this also passes IsUseShortNoggingsVertical.
    /// </summary>
    public static bool IsOtherElementsSplitMe(NoggingsManager nm)
    {
        return nm.Settings.Settings.OtherElementsSplitsThisNogging;
    }
}
