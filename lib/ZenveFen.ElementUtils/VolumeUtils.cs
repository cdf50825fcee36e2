using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Volumes of elements' geometry.
    /// </summary>
    public static class VolumeUtils
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// True when the solids of the element's geometry, its family's included, enclose a volume.
        /// </summary>
        public static bool IsNonZeroVolume(this Element element)
        {
            return GetVolume(element?.get_Geometry(new Options())) > Tolerance;
        }

        /// <summary>The volume that the solids of the element's geometry, its family's included, enclose.</summary>
        public static double GetElementVolume(this Element element)
        {
            return GetVolume(element?.get_Geometry(new Options()));
        }

        /// <summary>The volume that the solids of the elements' geometry enclose, summed.</summary>
        public static double CalculateElementsVolume(System.Collections.Generic.IEnumerable<Element> elements)
        {
            return elements.Where(e => e != null).Sum(e => GetVolume(e.get_Geometry(new Options())));
        }

        private static double GetVolume(GeometryElement geometry)
        {
            if (geometry == null)
            {
                return 0;
            }

            return geometry.OfType<Solid>().Sum(s => s.Volume) +
                   geometry.OfType<GeometryInstance>().Sum(i => GetVolume(i.GetInstanceGeometry()));
        }
    }
}
