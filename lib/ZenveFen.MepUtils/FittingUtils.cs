using Autodesk.Revit.DB;

namespace ZenveFen.MepUtils
{
    /// <summary>
    /// Creating MEP fittings.
    /// </summary>
    public static class FittingUtils
    {
        /// <summary>
        /// Joins two connectors that face each other on a straight run with a union fitting.
        /// </summary>
        public static FamilyInstance NewUnionFitting(this Document document, Connector first, Connector second, XYZ direction)
        {
            return document.Create.NewUnionFitting(first, second);
        }
    }
}
