/*
 * Compares Revit lines by their Direction vectors alone, ignoring position and length, by handing
 * both Equals and GetHashCode to a ParallelVectorEqualityComparer.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ParallelLinesDirectionEqualityComparer :
        IEqualityComparer<Line>
    {
        IEqualityComparer<XYZ> _parallelVectorEqualityComparer;

        public ParallelLinesDirectionEqualityComparer()
        {
            // Must run before Equals or GetHashCode, which use the comparer field without a null
            // check.
            Initialize();
        }

        public void Initialize()
        {
            _parallelVectorEqualityComparer = new ParallelVectorEqualityComparer();
        }

        public bool Equals(Line line1, Line line2)
        {
            return _parallelVectorEqualityComparer.Equals(line1.Direction,
                line2.Direction);
        }

        /// <summary>
        /// Hashes the same Direction through the same comparer so that lines Equals treats as
        /// matching get equal hash codes.
        /// </summary>
        public int GetHashCode(Line line)
        {
            return _parallelVectorEqualityComparer.GetHashCode(line.Direction);
        }
    }
}
