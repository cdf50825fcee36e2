using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// An opening made by a family instance (a door, a window or another family), with its category.
    /// </summary>
    public class FamilyInstanceInformation : OpeningInformation
    {
        public Category Category { get; set; }
    }
}
