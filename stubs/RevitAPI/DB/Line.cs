// Stand-in for Autodesk.Revit.DB.Line (RevitAPI.dll): a bound straight segment.
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        // Revit refuses curves shorter than its short curve tolerance (1/256 ft, about 1.2 mm).
        private const double ShortCurveTolerance = 1.0 / 256;

        private readonly XYZ _start;
        private readonly XYZ _end;

        private Line(XYZ start, XYZ end)
        {
            _start = start;
            _end = end;
        }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1.DistanceTo(endpoint2) < ShortCurveTolerance)
                throw new ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            return new Line(endpoint1, endpoint2);
        }

        public XYZ Origin => _start;

        public XYZ Direction => (_end - _start).Normalize();

        public override double Length => _start.DistanceTo(_end);

        public override XYZ GetEndPoint(int index)
        {
            if (index == 0) return _start;
            if (index == 1) return _end;
            throw new System.ArgumentOutOfRangeException(nameof(index));
        }
    }
}
