// Stand-in for Autodesk.Revit.DB.DimensionStyleType (Revit API); values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum DimensionStyleType
    {
        Linear = 0,
        Angular = 1,
        Radial = 2,
        ArcLength = 3,
        LinearFixed = 4,
        Ordinate = 5,
        SpotElevation = 6,
        SpotCoordinate = 7,
        SpotSlope = 8,
        Diameter = 9,
        AlignmentStationLabel = 10,
    }
}
