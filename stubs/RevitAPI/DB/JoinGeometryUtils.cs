// Stand-in for Autodesk.Revit.DB.JoinGeometryUtils (Revit API): joins of two elements' geometry.
// The stand-in records the pairs that are joined.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class JoinGeometryUtils
    {
        private static readonly HashSet<(Document, int, int)> _joined = new HashSet<(Document, int, int)>();

        /// <summary>
        /// Joins the two elements; joining an element to itself or a pair already joined throws, as
        /// Revit does.
        /// </summary>
        public static void JoinGeometry(Document document, Element firstElement, Element secondElement)
        {
            int a = firstElement.Id.IntegerValue, b = secondElement.Id.IntegerValue;
            if (a == b || !_joined.Add((document, System.Math.Min(a, b), System.Math.Max(a, b))))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The elements cannot be joined.");
            }
        }
    }
}
