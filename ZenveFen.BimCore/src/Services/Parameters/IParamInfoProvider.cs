using ZenveFen.BimCore.Models.Parameters;

namespace ZenveFen.BimCore.Services.Parameters
{
    /// <summary>
    /// Makes the ParamInfo of a parameter read from the given source.
    /// </summary>
    public interface IParamInfoProvider
    {
        ParamInfo Provide(ParamInfoProviderArgs args);
    }
}
