using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    /// <summary>
    /// What the number of a layout counts, as the label of its field says.
    /// </summary>
    public enum FixedNumberValue
    {
        [Localized("labelFixedNumber", "Fixed Number")]
        fixednumber,
        [Localized("labelStartFixedNumber", "Start Fixed Number")]
        startfixednumber,
        [Localized("labelEndFixedNumber", "End Fixed Number")]
        endfixednumber,
        [Localized("labelStartAndEndFixedNumbers", "Start And End Fixed Numbers")]
        endandatartfixednumber
    }
}
