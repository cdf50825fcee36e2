using System.Collections.Generic;

using ZenveFen.BimCore.Models.Parameters;

namespace ZenveFen.BimCore.Services.Parameters
{
    /// <summary>
    /// Gives parameters that are known beforehand rather than read from an element.
    /// </summary>
    public interface IPredefinedParametersProvider
    {
        IEnumerable<ParamInfo> Provide();
    }
}
