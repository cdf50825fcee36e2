using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// The planes that bound an end slot: its left side plane, its end plane (ESP) and the line where
    /// the left face meets the end face (LfcplToEnd).
    /// </summary>
    public class SlotBoundig
    {
        public Plane LeftPlane { get; set; }

        public SlotBoundigMainInfo SlotBoundigMainInfo { get; set; }

        public FacesPlanesInterectiosnInfo FacesPlanesInterectiosnInfo { get; set; }
    }

    public class SlotBoundigMainInfo
    {
        /// <summary>The slot's end plane, where the cut enters.</summary>
        public Plane ESP { get; set; }
    }

    public class FacesPlanesInterectiosnInfo
    {
        /// <summary>The intersection line of the left face plane with the end plane.</summary>
        public Line LfcplToEnd { get; set; }
    }
}
