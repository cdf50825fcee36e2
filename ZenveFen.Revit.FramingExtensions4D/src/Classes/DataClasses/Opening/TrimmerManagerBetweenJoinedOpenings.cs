/*
 * Adds nothing to MainTrimmerStudManager, so it behaves just like the base class, but code can
 * tell its instances apart by their type.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class TrimmerManagerBetweenJoinedOpenings : MainTrimmerStudManager
    {
    }
}
