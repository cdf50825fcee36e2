// Stand-in for Autodesk.Revit.DB.ViewFamily (Revit API): the family of a view type; values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum ViewFamily
    {
        Invalid = 101,
        ThreeDimensional = 102,
        Walkthrough = 103,
        ImageView = 104,
        Schedule = 105,
        CostReport = 106,
        LoadsReport = 107,
        PressureLossReport = 108,
        PanelSchedule = 109,
        GraphicalColumnSchedule = 110,
        StructuralPlan = 111,
        Elevation = 112,
        Section = 113,
        Detail = 114,
        FloorPlan = 115,
        CeilingPlan = 116,
        AreaPlan = 117,
        Drafting = 118,
        Sheet = 119,
        Legend = 120,
    }
}
