// Stand-in for Autodesk.Revit.DB.DimensionStyleType (Revit API); values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum DimensionStyleType
    {
        Linear = 0,
        Angular = 1,
        Radial = 2,
        ArcLength = 3,
        SpotElevation = 4,
        SpotCoordinate = 5,
        SpotSlope = 6,
        Diameter = 7,
        LinearFixed = 8,
        DiameterLinked = 9,
        AlignmentStationLabel = 10,
    }
}
