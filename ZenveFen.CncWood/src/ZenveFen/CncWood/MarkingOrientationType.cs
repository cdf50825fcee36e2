/*
 * Orients a marking by the Element itself or by its Host, each with a localized caption.
 */
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.CncWood
{
    public enum MarkingOrientationType
    {
        [Localized("globalElement", "Element")]
        Element,

        [Localized("globalHost", "Host")]
        Host,
    }
}
