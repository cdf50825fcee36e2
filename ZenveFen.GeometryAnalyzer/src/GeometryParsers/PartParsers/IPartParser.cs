using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers
{
    /// <summary>
    /// Parses a part into a sheet: its bounding planes, profile contour and cuts; null when the
    /// part can't be parsed.
    /// </summary>
    public interface IPartParser : IValueProvider<PartParserArgs, IParsedSheat>
    {
    }
}
