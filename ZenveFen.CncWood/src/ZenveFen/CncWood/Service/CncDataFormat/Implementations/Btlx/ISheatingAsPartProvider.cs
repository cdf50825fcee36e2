using BTLxXml;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// A parsed sheet (part) as a BTLx part.
    /// </summary>
    public interface ISheatingAsPartProvider : IValueProvider<SheatingAsPartProviderArgs, PartType>
    {
    }
}
