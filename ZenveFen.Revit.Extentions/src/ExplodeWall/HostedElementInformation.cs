using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// An element hosted by a wall that makes no opening in it, with the box that it takes in the
    /// model.
    /// </summary>
    public class HostedElementInformation
    {
        public Outline ElementOutline { get; set; }
    }
}
