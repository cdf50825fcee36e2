using ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
using System.CodeDom.Compiler;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute]
    public enum FontSizeEnumerationType
    {
        [Localized("globalCaptionDefault", "Default")] FSDefault,
        [Localized("globalCaptionVerySmall", "Very Small")] VerySmall,
        [Localized("globalCaptionSmall", "Small")] Small, 
        [Localized("globalCaptionMedium","Medium")] Medium, 
        [Localized("globalCaptionLarge", "Large")] Large,
        [Localized("globalCaptionLarger","Larger")] FS24, 
        [Localized("globalCaptionVeryLarge","Very Large")] FS32
    }
}
