using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// The MEP part type of family types.
    /// </summary>
    public static class PartTypeUtils
    {
        /// <summary>
        /// The part type that the type's family is made as; Undefined when it names none.
        /// </summary>
        public static PartType GetPartType(FamilySymbol symbol)
        {
            var parameter = symbol?.Family?.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE);
            return parameter == null ? PartType.Undefined : (PartType)parameter.AsInteger();
        }
    }
}
