using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Category ids as numbers.
    /// </summary>
    public static class GlobalConstantsCategories
    {
        public const int StructuralFraming = (int)BuiltInCategory.OST_StructuralFraming;
    }
}
