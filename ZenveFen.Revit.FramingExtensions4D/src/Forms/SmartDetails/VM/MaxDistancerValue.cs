using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    /// <summary>
    /// What the distance of a layout is, as the label of its field says.
    /// </summary>
    public enum MaxDistancerValue
    {
        [Localized("labelFixedDistance", "Fixed Distance")]
        fixeddistance,
        [Localized("labelFixedMaximalDistance", "Fixed Maximal Distance")]
        fixedmaximaldistance
    }
}
