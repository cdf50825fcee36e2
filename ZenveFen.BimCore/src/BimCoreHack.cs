/*
 * Declares an empty public class with no members in this namespace.
 */
namespace ZenveFen.BimCore
{
    public class BimCoreHack
    {
    }
}
