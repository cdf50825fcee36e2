/*
 * Bundles a parsed host frame, a parsed layer and a parsed beam with its cuts into one argument
 * object. The constructor stores all three, and all three stay settable afterwards.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Interfaces
{
    public class BeamAsPartProviderArgs
    {
        public IParsedHost Frame { get; set; }
        public IParsedLayer Layer { get; set; }
        public IParsedBeamWithCuts Beam { get; set; }

        public BeamAsPartProviderArgs(IParsedHost frame, IParsedLayer layer, IParsedBeamWithCuts beam)
        {
            Frame = frame;
            Layer = layer;
            Beam = beam;
        }
    }
}
