using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// A member that meets a beam, and where: at the beam's Start or End, or along it (None).
    /// </summary>
    public class ConnectedBeamInfo
    {
        public IParsedBeam Beam { get; set; }

        public CutPosition Position { get; set; }
    }
}
