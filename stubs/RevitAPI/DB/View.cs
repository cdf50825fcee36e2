// Stand-in for Autodesk.Revit.DB.View (Revit API): a view with its directions and scale.
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        public XYZ RightDirection { get; set; } = XYZ.BasisX;

        public XYZ UpDirection { get; set; } = XYZ.BasisY;

        /// <summary>Points from the screen towards the viewer.</summary>
        public XYZ ViewDirection { get; set; } = XYZ.BasisZ;

        public XYZ Origin { get; set; } = XYZ.Zero;

        public int Scale { get; set; } = 100;

        public bool IsTemplate { get; set; }

        public ViewType ViewType { get; set; } = ViewType.FloorPlan;

        public BoundingBoxXYZ CropBox { get; set; }

        public bool CropBoxActive { get; set; }

        /// <summary>The assembly whose view this is; invalid for a view of the project.</summary>
        public ElementId AssociatedAssemblyInstanceId { get; internal set; } = ElementId.InvalidElementId;

        public bool IsAssemblyView => AssociatedAssemblyInstanceId != ElementId.InvalidElementId;
    }
}
