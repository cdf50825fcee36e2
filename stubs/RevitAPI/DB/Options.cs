// Stand-in for Autodesk.Revit.DB.Options (Revit API): what geometry to get from an element.
namespace Autodesk.Revit.DB
{
    public class Options
    {
        public bool ComputeReferences { get; set; }

        public bool IncludeNonVisibleObjects { get; set; }

        public View View { get; set; }

        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
    }
}
