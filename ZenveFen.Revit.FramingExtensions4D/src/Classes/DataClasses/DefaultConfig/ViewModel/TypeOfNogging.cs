/*
 * Kinds of nogging, from short and long to vertical, free, cut-opening and additional horizontal.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum TypeOfNogging
    {
        ShortNogging,

        LongNogging,

        VerticalNogging,

        VerticalFreeNogging,

        CutOpeningsNogging,

        HorizontalAdditionalNogging,
    }
}
