/*
 * Orders splitting curves by passing their SplitCurve values to a CurveByDirectionComparer built
 * with the given direction and false; a null SplittingCurve is passed on as a null curve.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.Comparers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplittingCurvesByDirectionComparer : IComparer<SplittingCurve>
    {
        private readonly CurveByDirectionComparer _innerComparer;

        public SplittingCurvesByDirectionComparer(XYZ direction)
        {
            _innerComparer = new CurveByDirectionComparer(direction, false);
        }

        public int Compare(SplittingCurve x, SplittingCurve y)
        {
            return _innerComparer.Compare(x?.SplitCurve, y?.SplitCurve);
        }
    }
}
