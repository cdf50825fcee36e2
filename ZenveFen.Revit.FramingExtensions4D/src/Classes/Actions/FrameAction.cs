/*
 * Lists the outcomes a frame host can be given when it is framed or is found already framed.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Actions
{
    public enum FrameAction
    {
        Frame = 0,
        Skip = 1,
        Delete = 2,
        Update = 3,
        ClearAndReFrame = 4,
        DeleteAndReframe = 5,
        UpdateAndReframe = 6,
        SkipAll = 7,
        PromtToSelectAction = 8
    }
}
