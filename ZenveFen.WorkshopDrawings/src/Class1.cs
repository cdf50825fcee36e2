/*
 * Declares an empty public class with no members or behavior.
 */
namespace ZenveFen.WorkshopDrawings
{
    public class Class1
    {
    }
}
