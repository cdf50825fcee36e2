namespace ZenveFen.Common.ValueProviders.Implementations.Parameters
{
    public class ValueAndParamInfo
    {
    }
}
