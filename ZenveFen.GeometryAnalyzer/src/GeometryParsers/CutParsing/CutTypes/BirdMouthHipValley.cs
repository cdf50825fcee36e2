using ZenveFen.Geometry;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A bird's mouth of a hip or valley rafter, or a sloping one, seated on purlins at both sides.
    /// </summary>
    public class BirdMouthHipValley : CutBase
    {
        public double AngleLeft { get; set; }

        public double AngleRight { get; set; }

        public double BMPlumbDepth { get; set; }

        public double Bevel { get; set; }

        public double CutCenterDistanceFromRightSide { get; set; }

        public bool OneSided { get; set; }

        public VectorDirection Orientation { get; set; }

        public double PurlinLeft { get; set; }

        public double PurlinRight { get; set; }

        public double RidgeHeight { get; set; }
    }
}
