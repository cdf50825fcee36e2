// Stand-in for Autodesk.Revit.DB.LabelUtils (Revit API): the labels that Revit shows for its enumerations.
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public static class LabelUtils
    {
        /// <summary>
        /// "Other" for INVALID, as Revit shows it; else the group's name without its "PG_" prefix, in
        /// words: PG_IDENTITY_DATA gives "Identity Data".
        /// </summary>
        public static string GetLabelFor(BuiltInParameterGroup parameterGroup)
        {
            if (parameterGroup == BuiltInParameterGroup.INVALID) return "Other";
            string name = parameterGroup.ToString();
            if (name.StartsWith("PG_")) name = name.Substring(3);
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(name.Replace('_', ' ').ToLowerInvariant());
        }
    }
}
