/*
 * Carries a parsed beam and the view it is measured in, the argument shape the bounding-info
 * provider matches on.
 */
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.MeasurementBoundings
{
    public class ParsedBeamMeasurementBoundingLinesArgs : IMeasurementBoundingLinesArgs
    {
        public IParsedBeam B { get; set; }
        public View V { get; set; } = null;
    }
}
