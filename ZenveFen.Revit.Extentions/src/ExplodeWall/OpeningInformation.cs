using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// An opening in a wall, with the box that it takes in the model.
    /// </summary>
    public class OpeningInformation
    {
        public Outline OpeningOutline { get; set; }
    }
}
