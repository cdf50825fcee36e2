using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Interfaces
{
    /// <summary>
    /// A parsed member as a part of the machine's file format T.
    /// </summary>
    public interface IBeamAsPartProvider<out T> : IValueProvider<BeamAsPartProviderArgs, T>
    {
    }
}
