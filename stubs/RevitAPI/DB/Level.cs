// Stand-in for Autodesk.Revit.DB.Level (Revit API): a named elevation.
namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        public double Elevation { get; set; }

        /// <summary>Stand-in: the elevation from the project's origin, which the stand-in takes as its base.</summary>
        public double ProjectElevation => Elevation;

        /// <summary>A reference to the level's plane.</summary>
        public Reference GetPlaneReference() => new Reference(Id, ElementReferenceType.REFERENCE_TYPE_SURFACE, null);
    }
}
