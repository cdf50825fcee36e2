namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// The shape of a tenon's or mortise's corners, as the cut parsers read it from the detail or
    /// the cut's outline.
    /// </summary>
    public enum TenonShape
    {
        NoType,
        Square,
        Rectangular,
        Round,
        Rounded,
        Radius,
        UserDefined,
        CircularMortise,
        RectangularMortise
    }
}
