using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines
{
    /// <summary>
    /// The provider of nailing lines that a layer's nailing configuration asks for.
    /// </summary>
    public interface INailerProvider : IValueProvider<NailerProviderArgs, IValueProvider<NailingLinesProviderArgs, NailingLinesProviderResult>>
    {
    }
}
