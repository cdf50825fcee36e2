using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// Parses a beam that has no frame around it (on a schedule or in a family) in its own axes:
    /// the beam is first parsed where it stands, then again moved so that its length runs along X,
    /// its width (Back to Front) along Y and its height (Bottom to Top) along Z, with the start of
    /// its centre line at the origin.
    /// </summary>
    public class BeamParserWithTransformToXYZBaseAndLeftPointOnZero : BeamParser
    {
        public BeamParserWithTransformToXYZBaseAndLeftPointOnZero() : base(new PositionVectorsAdjusterEmpty())
        {
        }

        public override IParsedBeam Parse(Element e, Transform transform)
        {
            IParsedBeam inPlace = base.Parse(e, transform);
            if (inPlace == null)
            {
                return null;
            }
            Transform beamAxes = Transform.Identity;
            beamAxes.BasisX = inPlace.PV.Right;
            beamAxes.BasisY = inPlace.PV.Front;
            beamAxes.BasisZ = inPlace.PV.Top;
            beamAxes.Origin = inPlace.LC_by_Solids.GetEndPoint(0);
            return base.Parse(e, beamAxes.Inverse.Multiply(transform ?? Transform.Identity));
        }
    }
}
