using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets an element through when the solids of its geometry hold more than the minimum volume (in
    /// cubic feet).
    /// </summary>
    public class IsNonZeroVolumeFilter : IFilter<Element>
    {
        private readonly double _minimumVolume;

        public IsNonZeroVolumeFilter(double minimumVolume)
        {
            _minimumVolume = minimumVolume;
        }

        public string Name { get; set; }

        public string Guid { get; set; }

        public bool Belongs(Element item)
        {
            GeometryElement geometry = item?.get_Geometry(new Options());
            if (geometry == null)
                return false;
            double volume = geometry.OfType<Solid>().Sum(s => s.Volume)
                            + geometry.OfType<GeometryInstance>().SelectMany(i => i.GetInstanceGeometry().OfType<Solid>()).Sum(s => s.Volume);
            return volume > _minimumVolume;
        }

        public void Reset()
        {
        }
    }
}
