// Stand-in for Autodesk.Revit.DB.AssemblyViewUtils (Revit API): makes the views, schedules and sheet of an
// assembly. Each view belongs to the assembly; a section or elevation looks at the box of the assembly's
// members from the side that its orientation names, in the assembly's own axes.
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class AssemblyViewUtils
    {
        public static ViewSection CreateDetailSection(Document document, ElementId assemblyInstanceId, AssemblyDetailViewOrientation direction)
        {
            AssemblyInstance assembly = GetAssembly(document, assemblyInstanceId);
            Transform axes = assembly.GetTransform();
            XYZ x = axes.BasisX, y = axes.BasisY, z = axes.BasisZ;
            XYZ right, up, towardsViewer;
            switch (direction)
            {
                case AssemblyDetailViewOrientation.ElevationTop:
                case AssemblyDetailViewOrientation.HorizontalDetail:
                    right = x; up = y; towardsViewer = z; break;
                case AssemblyDetailViewOrientation.ElevationBottom:
                    right = x; up = y.Negate(); towardsViewer = z.Negate(); break;
                case AssemblyDetailViewOrientation.ElevationLeft:
                    right = y.Negate(); up = z; towardsViewer = x.Negate(); break;
                case AssemblyDetailViewOrientation.ElevationRight:
                case AssemblyDetailViewOrientation.DetailSectionB:
                    right = y; up = z; towardsViewer = x; break;
                case AssemblyDetailViewOrientation.ElevationBack:
                    right = x.Negate(); up = z; towardsViewer = y; break;
                default: // ElevationFront, DetailSectionA
                    right = x; up = z; towardsViewer = y.Negate(); break;
            }
            var view = new ViewSection
            {
                ViewType = direction <= AssemblyDetailViewOrientation.ElevationBack ? ViewType.Elevation : ViewType.Detail,
            };
            view.SetBox(BoxAround(assembly, right, up, towardsViewer));
            return Add(document, view, assembly, direction.ToString());
        }

        public static View3D Create3DOrthographic(Document document, ElementId assemblyInstanceId)
        {
            AssemblyInstance assembly = GetAssembly(document, assemblyInstanceId);
            return Add(document, new View3D(), assembly, "3D Ortho");
        }

        public static ViewSchedule CreatePartList(Document document, ElementId assemblyInstanceId) =>
            Add(document, new ViewSchedule(), GetAssembly(document, assemblyInstanceId), "Part List");

        public static ViewSchedule CreateMaterialTakeoff(Document document, ElementId assemblyInstanceId) =>
            Add(document, new ViewSchedule(), GetAssembly(document, assemblyInstanceId), "Material Takeoff");

        /// <summary>A schedule of the assembly's members of the one category.</summary>
        public static ViewSchedule CreateSingleCategorySchedule(Document document, ElementId assemblyInstanceId, ElementId scheduleCategoryId) =>
            Add(document, new ViewSchedule(), GetAssembly(document, assemblyInstanceId),
                (Category.GetCategory(document, (BuiltInCategory)scheduleCategoryId.IntegerValue)?.Name ?? "Category") + " Schedule");

        public static ViewSheet CreateSheet(Document document, ElementId assemblyInstanceId, ElementId titleBlockId)
        {
            AssemblyInstance assembly = GetAssembly(document, assemblyInstanceId);
            ViewSheet sheet = ViewSheet.Create(document, titleBlockId);
            sheet.AssociatedAssemblyInstanceId = assembly.Id;
            sheet.Name = assembly.Name;
            return sheet;
        }

        private static AssemblyInstance GetAssembly(Document document, ElementId assemblyInstanceId) =>
            document.GetElement(assemblyInstanceId) as AssemblyInstance
            ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The id is not that of an assembly.");

        private static T Add<T>(Document document, T view, AssemblyInstance assembly, string name) where T : View
        {
            document.EnsureModifiable();
            view.AssociatedAssemblyInstanceId = assembly.Id;
            document.AddElement(view);
            view.Name = name;
            return view;
        }

        /// <summary>The box of the members' boxes in the view's axes, centred on them.</summary>
        private static BoundingBoxXYZ BoxAround(AssemblyInstance assembly, XYZ right, XYZ up, XYZ towardsViewer)
        {
            var corners = assembly.GetMemberIds()
                .Select(id => assembly.Document.GetElement(id)?.get_BoundingBox(null))
                .Where(b => b != null)
                .SelectMany(b => new[] { b.Min, b.Max, new XYZ(b.Min.X, b.Min.Y, b.Max.Z), new XYZ(b.Min.X, b.Max.Y, b.Min.Z),
                    new XYZ(b.Max.X, b.Min.Y, b.Min.Z), new XYZ(b.Max.X, b.Max.Y, b.Min.Z), new XYZ(b.Max.X, b.Min.Y, b.Max.Z), new XYZ(b.Min.X, b.Max.Y, b.Max.Z) })
                .ToList();
            if (corners.Count == 0) corners.Add(assembly.GetTransform().Origin);
            double Min(XYZ axis) => corners.Min(c => c.DotProduct(axis));
            double Max(XYZ axis) => corners.Max(c => c.DotProduct(axis));
            XYZ centre = right.Multiply((Min(right) + Max(right)) / 2)
                .Add(up.Multiply((Min(up) + Max(up)) / 2))
                .Add(towardsViewer.Multiply((Min(towardsViewer) + Max(towardsViewer)) / 2));
            double halfX = (Max(right) - Min(right)) / 2, halfY = (Max(up) - Min(up)) / 2, halfZ = (Max(towardsViewer) - Min(towardsViewer)) / 2;
            Transform transform = Transform.Identity;
            transform.Origin = centre;
            transform.BasisX = right;
            transform.BasisY = up;
            transform.BasisZ = towardsViewer;
            return new BoundingBoxXYZ
            {
                Transform = transform,
                Min = new XYZ(-halfX, -halfY, -halfZ),
                Max = new XYZ(halfX, halfY, halfZ),
            };
        }
    }
}
