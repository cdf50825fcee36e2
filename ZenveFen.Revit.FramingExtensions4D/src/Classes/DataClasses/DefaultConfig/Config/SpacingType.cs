/*
 * Spacing modes: use for first, last or both, free for both, from the first selected, middle,
 * maximal spacing, from middle, or by middle and array. Each mode has Description text. The values
 * are implicit and start at 0 in declaration order, so reordering the members changes their
 * numbers.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    using System.ComponentModel;

    public enum SpacingType
    {
        [Description("Use for First")]
        Start,

        [Description("Use for Last")]
        End,

        [Description("Use for Both")]
        Both,

        [Description("Use Free for Both")]
        FreeBoth,

        [Description("From First Selected")]
        FromSelected,

        [Description("Middle")]
        Middle,

        [Description("Maximal Spacing")]
        MaximalSpacing,

        [Description("From Middle")]
        ArrayFromMiddle,

        [Description("By Middle and Array")]
        ByMiddleAndArray
    }
}
