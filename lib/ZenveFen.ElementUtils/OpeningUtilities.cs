using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// The size of a door, window or other opening family instance.
    /// </summary>
    public static class OpeningUtilities
    {
        /// <summary>
        /// The opening's width and height, from the instance's width and height parameters, else
        /// its type's; a value that neither holds is left as it was.
        /// </summary>
        public static void GetWidthAndHeight(FamilyInstance opening, ref double width, ref double height)
        {
            if (opening == null)
            {
                return;
            }

            width = GetValue(opening, BuiltInParameter.FAMILY_WIDTH_PARAM) ?? width;
            height = GetValue(opening, BuiltInParameter.FAMILY_HEIGHT_PARAM) ?? height;
        }

        private static double? GetValue(FamilyInstance opening, BuiltInParameter parameter)
        {
            Parameter value = opening.get_Parameter(parameter) ?? opening.Symbol?.get_Parameter(parameter);
            return value != null && value.HasValue ? value.AsDouble() : (double?)null;
        }
    }
}
