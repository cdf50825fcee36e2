/*
 * Tells which plates the on-face-plane rotation applies to: the bottom, the top, both, or none.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

    public enum TopBottomPlateOnFacePlaneRotation
    {
        [Localized("x", "Bottom")]
        BottomPlate,

        [Localized("x", "Top")]
        TopPlate,

        [Localized("x", "Top and Bottom")]
        TopAndBottomPlate,

        [Localized("x", "None")]
        None,
    }
}
