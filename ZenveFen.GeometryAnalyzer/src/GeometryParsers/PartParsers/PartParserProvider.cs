using System;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers
{
    /// <summary>
    /// Gives the part parser of a machine: the start plane it measures from, how it finds the
    /// possible cuts and works them out, and (with applyTransform) the transform it parses in.
    /// </summary>
    public class PartParserProvider : IProvider<IPartParser>
    {
        private readonly DocumentContainer _docH;
        private readonly Action<BoundingPlanes> _setStartPlane;
        private readonly ICutsPrecollector _cutsPrecollector;
        private readonly ChainedCutsParser _cutsParser;
        private readonly IPositionVectorsAppliedTransformCalculator _transformCalculator;
        private readonly bool _applyTransform;

        public PartParserProvider(DocumentContainer docH, Action<BoundingPlanes> setStartPlane, ICutsPrecollector cutsPrecollector,
            ChainedCutsParser cutsParser, IPositionVectorsAppliedTransformCalculator transformCalculator, bool applyTransform)
        {
            _docH = docH;
            _setStartPlane = setStartPlane;
            _cutsPrecollector = cutsPrecollector;
            _cutsParser = cutsParser;
            _transformCalculator = transformCalculator;
            _applyTransform = applyTransform;
        }

        public IPartParser Provide() =>
            new PartParser(_setStartPlane, _cutsPrecollector, _cutsParser, _applyTransform ? _transformCalculator : null);
    }
}
