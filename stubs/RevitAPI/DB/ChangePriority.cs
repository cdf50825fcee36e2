// Stand-in for Autodesk.Revit.DB.ChangePriority (Revit API): the group in which an updater runs.
namespace Autodesk.Revit.DB
{
    public enum ChangePriority
    {
        GridsLevelsReferencePlanes = 0,
        Annotations = 1,
        MEPAccessoriesFittingsSegmentsWires = 2,
        MEPFixtures = 3,
        MEPSystems = 4,
        Rooms = 5,
        RoofsSlabs = 6,
        FloorsRoofsStructuralWalls = 7,
        DoorsOpeningsWindows = 8,
        FreeStandingComponents = 9,
        Structure = 10,
        RebarsAndAHybrids = 11,
        Views = 12,
    }
}
