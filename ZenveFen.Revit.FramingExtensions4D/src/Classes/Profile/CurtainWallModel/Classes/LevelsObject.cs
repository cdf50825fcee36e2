/*
 * Declares an empty class, LevelsObject, with no members.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    public class LevelsObject
    {
    }
}
