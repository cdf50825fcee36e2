// Stand-in for Autodesk.Revit.DB.BuiltInCategory (Revit API); the values are Revit's category ids.
namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Windows = -2000014,
        OST_Doors = -2000023,
        OST_Floors = -2000032,
        OST_Roofs = -2000035,
        OST_Ceilings = -2000038,
        OST_Columns = -2000100,
        OST_GenericModel = -2000151,
        OST_Grids = -2000220,
        OST_Levels = -2000240,
        OST_Dimensions = -2000260,
        OST_Parts = -2000269,
        OST_Views = -2000279,
        OST_TextNotes = -2000300,
        OST_Materials = -2000700,
        OST_Sheets = -2003100,
        OST_StructuralFoundation = -2001300,
        OST_StructuralFraming = -2001320,
        OST_StructuralColumns = -2001330,
        OST_StructuralFramingTags = -2005015,
        OST_DuctCurves = -2008000,
        OST_DuctFitting = -2008010,
        OST_PipeCurves = -2008044,
        OST_PipeFitting = -2008049,
        OST_CableTrayFitting = -2008126,
        OST_ConduitFitting = -2008128,
        OST_CableTray = -2008130,
        OST_Conduit = -2008132,
        OST_Rebar = -2009000,
        OST_StructConnections = -2009030,
    }
}
