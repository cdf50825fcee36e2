using ZenveFen.BimCore.Models.Parameters;

namespace ZenveFen.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// A value and the parameter that it is to be written to (its provider reads and writes it).
    /// </summary>
    public class ValueAndParamInfo
    {
        public ParamInfo P { get; set; }

        public object Value { get; set; }
    }
}
