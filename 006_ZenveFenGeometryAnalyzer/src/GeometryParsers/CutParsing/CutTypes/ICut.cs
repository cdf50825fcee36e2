namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A cut worked out on a parsed element.
    /// </summary>
    public interface ICut
    {
    }
}
