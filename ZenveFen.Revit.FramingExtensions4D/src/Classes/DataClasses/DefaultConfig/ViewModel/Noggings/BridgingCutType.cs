/*
 * Decides which element is cut where bridging or nogging crosses other framing: no cut, the
 * bridging cuts the other elements, or the other elements cut the bridging. Each member has both a
 * Description and a localization key.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    using System.ComponentModel;
    using ZenveFen.Revit.WPFStyles.Attributes;

    public enum BridgingCutType
    {
        [Description("Don't Cut")]
        [LocalizationKey("globalCaptionNone", "None")]
        None,

        [Description("Cut Studs")]
        [LocalizationKey("globalCaptionCutStuds", "Cut Studs")]
        BridgingElementCutsOtherElements,

        [Description("Cut Bridging/Nogging")]
        [LocalizationKey("globalCaptionCutNogging", "Cut Bridging/Nogging")]
        OtherElementsCutsBridgingElement
    }

    /// <summary>
    /// A separate enum listing the element kinds a cut setting can apply to, beginning with
    /// Default.
    /// </summary>
    public enum BridgingCutTypeSubTypes
    {
        Default,

        BracingVertical,

        BracingNogging,

        VerticalFreeNogging,

        VerticalNogging,

        VerticalSupportStud,

        PlateWithStuds
    }
}
