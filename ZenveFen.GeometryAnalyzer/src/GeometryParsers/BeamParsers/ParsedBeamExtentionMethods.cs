using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers
{
    /// <summary>
    /// A parsed beam's centre line read as the exporters read it: its direction from the start
    /// plane to the end plane, its start point, and the beam's width (b) and height (h); and the
    /// CNC part name and number of a parsed element, its id when it has none.
    /// </summary>
    public static class ParsedBeamExtentionMethods
    {
        public static XYZ LoctionLineDirection(this IParsedBeam beam)
        {
            Curve line = beam.LC_by_Solids;
            return (line.GetEndPoint(1) - line.GetEndPoint(0)).Normalize();
        }

        public static XYZ Start_P_by_Solids(this IParsedBeam beam) => beam.LC_by_Solids.GetEndPoint(0);

        public static double b(this IParsedBeam beam) => beam.W_by_Solids;

        public static double h(this IParsedBeam beam) => beam.H_by_Solids;

        public static string BeamCNCPartNameOrId(this IParsedElement element) => CNCElementCollection.GetCNCPartNameOrId(element.E);

        public static string BeamCNCPartNumberOrId(this IParsedElement element) => CNCElementCollection.GetCNCPartNumberOrId(element.E);

        /// <summary>The CNC part number as a whole number; the id when the part has no number or it is not one.</summary>
        public static int BeamCNCPartNumberOrIdInteger(this IParsedElement element) =>
            int.TryParse(element.BeamCNCPartNumberOrId(), out int number) ? number : element.E.Id.IntegerValue;

        /// <summary>The CNC part number as a whole number; 0 when the part has no number or it is not one.</summary>
        public static int BeamCNCPartNumberAsInt(this IParsedElement element) =>
            int.TryParse(CNCElementCollection.GetCNCPartNumber(element.E), out int number) ? number : 0;
    }
}
