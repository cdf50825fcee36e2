/*
 * How a top plate support component is labelled, as LS or as EBT, with localized captions.
 */
using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace ZenveFen.CncWood
{
    public enum TopPlateSupportComponentTypeEnum
    {
        [Localized("globalElementAsLS", "Element as \"LS\"")]
        LS,

        [Localized("globalElementAsEBT", "Element as \"EBT\"")]
        EBT
    }
}
