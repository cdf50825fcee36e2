using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines
{
    /// <summary>
    /// The nailing lines of a sheeting layer of a host.
    /// </summary>
    public interface INailingLinesProvider : IValueProvider<NailingLinesProviderArgs, NailingLinesProviderResult>
    {
    }
}
