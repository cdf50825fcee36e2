using System.Collections.Generic;
using ZenveFen.CncWood.ExporterConfiguration.CutsNaming;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btl.CutNamings
{
    /// <summary>
    /// The built-in cut namings of BTL files, that a configuration without namings of its own
    /// gets. No file of the project holds the BTL cut codes and their names, so there are none.
    /// </summary>
    public class CutTypeNamingsDefaultProviderBTL
    {
        public List<CutTypeNaming> Provide()
        {
            return new List<CutTypeNaming>();
        }
    }
}
