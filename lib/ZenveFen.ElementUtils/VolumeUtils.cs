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
