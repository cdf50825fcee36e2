using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Picks a framing member outside the frame that lines up with it: a structural framing
    /// element whose line runs along the given direction and lies square to the frame's normal.
    /// </summary>
    public static class ExternalElementSelectionFilter
    {
        public static ISelectionFilter GetFilter(XYZ direction, XYZ normal)
        {
            return new Filter(direction, normal);
        }

        private class Filter : ISelectionFilter
        {
            private const double Tolerance = 1e-6;
            private readonly XYZ _direction;
            private readonly XYZ _normal;

            public Filter(XYZ direction, XYZ normal)
            {
                _direction = direction?.Normalize();
                _normal = normal?.Normalize();
            }

            public bool AllowElement(Element element)
            {
                if (!(element is FamilyInstance instance) || instance.Category?.Id.IntegerValue != (int)BuiltInCategory.OST_StructuralFraming
                    || !((instance.Location as LocationCurve)?.Curve is Line line))
                {
                    return false;
                }

                return (_direction == null || line.Direction.CrossProduct(_direction).GetLength() < Tolerance)
                       && (_normal == null || System.Math.Abs(line.Direction.DotProduct(_normal)) < Tolerance);
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
    }
}
