using System.Collections.Generic;
using ZenveFen.CncWood.ExporterConfiguration.CutsNaming;
using ZenveFen.CncWood.Service.CncDataFormat.Interfaces;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btl.CutNamings
{
    /// <summary>
    /// The cut namings of a BTL file: the namings of the export configuration and the kind of
    /// name (default, DDX or custom) that the file uses.
    /// </summary>
    public class CutTypeNameByCodeProviderBTL : ICutTypeNameByCodeProvider
    {
        private readonly List<CutTypeNaming> _cutNamings;
        private readonly CutTypeNamingType _cutTypeNamingType;

        public CutTypeNameByCodeProviderBTL(List<CutTypeNaming> cutNamings, CutTypeNamingType cutTypeNamingType)
        {
            _cutNamings = cutNamings;
            _cutTypeNamingType = cutTypeNamingType;
        }
    }
}
