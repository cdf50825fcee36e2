/*
 * Curve connection kinds; None, being zero, is the default value.
 */
namespace ZenveFen.GeometryAnalyzer.Models
{
    public enum CurvesConnectionType
    {
        None,
        AreEqual,
        Common
    }
}
