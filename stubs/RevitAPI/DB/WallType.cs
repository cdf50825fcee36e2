// Stand-in for Autodesk.Revit.DB.WallType (Revit API): the type of a wall.
namespace Autodesk.Revit.DB
{
    public class WallType : HostObjAttributes
    {
        /// <summary>Stand-in: the kind of wall (basic, curtain, stacked) that the type makes.</summary>
        public WallKind Kind { get; set; } = WallKind.Basic;

        /// <summary>Stand-in: what walls of the type are for.</summary>
        public WallFunction Function { get; set; } = WallFunction.Interior;
    }
}
