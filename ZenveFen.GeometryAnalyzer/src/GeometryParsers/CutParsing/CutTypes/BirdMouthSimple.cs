namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A bird's mouth: a notch of two faces across the beam, opening onto one side. Inclination1
    /// and Inclination2 are the angles (radians) between that side and the notch's first and second
    /// face along the beam; the connection edge, where the faces meet, lies
    /// DepthOfConnectionEdgeToCutPositionSide deep.
    /// </summary>
    public class BirdMouthSimple : MachineOperation
    {
        public double DepthOfConnectionEdgeToCutPositionSide { get; set; }

        public double Inclination1 { get; set; }

        public double Inclination2 { get; set; }
    }
}
