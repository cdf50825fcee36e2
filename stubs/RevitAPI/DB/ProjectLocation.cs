// Stand-in for Autodesk.Revit.DB.ProjectLocation (Revit API): a named placement of the project in
// shared coordinates.
namespace Autodesk.Revit.DB
{
    public class ProjectLocation : Element
    {
        /// <summary>Stand-in: the transform from project to shared coordinates, as the host set it.</summary>
        public Transform SharedTransform { get; set; } = Transform.Identity;

        public Transform GetTotalTransform() => new Transform(SharedTransform);
    }
}
