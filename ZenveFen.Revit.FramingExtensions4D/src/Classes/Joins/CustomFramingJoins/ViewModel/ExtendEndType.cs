/*
 * When a join end is extended: never, in L connections, in T connections, or in either; each
 * member carries a localization key and caption.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public enum ExtendEndType
    {
        [LocalizationKeyAttribute("globalCaptionNone", "None")]
        None,

        [LocalizationKeyAttribute("globalCaptionInLConnections", "in \"L\" Connection")]
        ExtendWhenLConnection,

        [LocalizationKeyAttribute("globalCaptionInTConnections", "in \"T\" Connection")]
        ExtendWhenTConnection,

        [LocalizationKeyAttribute("globalCaptionInLOrTConnections", "in \"L\" or \"T\" Connection")]
        ExtendWhenAnyConnection
    }
}
