using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection
{
    /// <summary>
    /// What an adjuster turns a member's position vectors by: the frame's directions and bounding
    /// planes, the member, and its position vectors.
    /// </summary>
    public class PositionVectorsByFrameAdjusterArgs
    {
        public PositionVectorsByFrameAdjusterArgs(FrameVectorBase frameVectors, BoundingPlanes frameBp, Element e, PositionVectors pv)
        {
            FrameVectors = frameVectors;
            FrameBP = frameBp;
            E = e;
            PV = pv;
        }

        public FrameVectorBase FrameVectors { get; }

        public BoundingPlanes FrameBP { get; }

        public Element E { get; }

        public PositionVectors PV { get; }
    }
}
