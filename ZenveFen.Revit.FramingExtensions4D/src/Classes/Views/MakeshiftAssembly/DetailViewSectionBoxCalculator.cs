using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// The section boxes of the free detail views of a frame host, laid as an assembly's detail
    /// views are: in the host's directions (along it, across it, up it), turned for the kind of
    /// view, around the host.
    /// </summary>
    public static class DetailViewSectionBoxCalculator
    {
        /// <summary>
        /// The box of the item's view of the host: in the host's directions (seen from the other
        /// face when the configuration reverses front and back views), turned for the item's kind
        /// of view, around the host's bounding box. With aroundCentre its origin is the host's
        /// centre, and its corners half the host's extents either way; else its origin is the
        /// host's origin and its corners the host's extents from there.
        /// </summary>
        public static BoundingBoxXYZ GetViewSectionBox(AssemblyViewConfig assemblyConfig, AssemblyViewConfigItem item, FramingHost frameHost, bool aroundCentre)
        {
            var axes = assemblyConfig.GetReverseFrontBackViews(frameHost) ? frameHost.Fv.ToFlipedFrontViewTransform() : frameHost.Fv.ToTransform();
            var transform = GetNeededViewDirections(axes, item);
            var box = frameHost.DirectFrameHost.get_BoundingBox(null);
            var corners = new[] { box.Min, box.Max }
                .SelectMany(a => new[] { box.Min, box.Max }.SelectMany(b => new[] { box.Min, box.Max }.Select(c => new XYZ(a.X, b.Y, c.Z))))
                .Select(box.Transform.OfPoint).ToList();
            XYZ Lowest() => new XYZ(corners.Min(p => p.DotProduct(transform.BasisX)), corners.Min(p => p.DotProduct(transform.BasisY)), corners.Min(p => p.DotProduct(transform.BasisZ)));
            XYZ Highest() => new XYZ(corners.Max(p => p.DotProduct(transform.BasisX)), corners.Max(p => p.DotProduct(transform.BasisY)), corners.Max(p => p.DotProduct(transform.BasisZ)));
            XYZ low = Lowest(), high = Highest();
            if (aroundCentre)
            {
                var half = (high - low) / 2;
                var centre = (low + high) / 2;
                transform.Origin = transform.BasisX * centre.X + transform.BasisY * centre.Y + transform.BasisZ * centre.Z;
                return new BoundingBoxXYZ { Transform = transform, Min = half.Negate(), Max = half };
            }
            transform.Origin = frameHost.ParentHost.GetHostObjectOrigin();
            var origin = new XYZ(transform.Origin.DotProduct(transform.BasisX), transform.Origin.DotProduct(transform.BasisY), transform.Origin.DotProduct(transform.BasisZ));
            return new BoundingBoxXYZ { Transform = transform, Min = low - origin, Max = high - origin };
        }

        /// <summary>
        /// The directions of a floor or roof read as a wall's: the transform taken as that of a
        /// floor's or roof's assembly (see FrameVectorBase.FromTransform), given back as a wall's
        /// (along, across, up).
        /// </summary>
        public static Transform GetFloorRoofVectorsAsWall(Transform transform)
        {
            var wall = FrameVectorBase.FromTransform(transform, true).ToTransform();
            wall.Origin = transform.Origin;
            return wall;
        }

        /// <summary>
        /// The box axes of the item's kind of view, from the host's axes (X along it, Y across it,
        /// Z up it): X to the right on the view, Y up on it, Z towards the viewer; as an assembly's
        /// detail views of that kind are laid.
        /// </summary>
        public static Transform GetNeededViewDirections(Transform axes, AssemblyViewConfigItem item)
        {
            XYZ x = axes.BasisX, y = axes.BasisY, z = axes.BasisZ;
            XYZ right, up, towardsViewer;
            switch (item?.AssemblieViewType)
            {
                case RevitAssemblyViewType.ElevationTop:
                case RevitAssemblyViewType.PlanDetail:
                    right = x; up = y; towardsViewer = z; break;
                case RevitAssemblyViewType.ElevationBottom:
                case RevitAssemblyViewType.PlanDetailUp:
                    right = x; up = y.Negate(); towardsViewer = z.Negate(); break;
                case RevitAssemblyViewType.ElevationLeft:
                case RevitAssemblyViewType.DetailSectionBRight:
                    right = y.Negate(); up = z; towardsViewer = x.Negate(); break;
                case RevitAssemblyViewType.ElevationRight:
                case RevitAssemblyViewType.DetailSectionB:
                    right = y; up = z; towardsViewer = x; break;
                case RevitAssemblyViewType.ElevationBack:
                case RevitAssemblyViewType.DetailSectionABack:
                    right = x.Negate(); up = z; towardsViewer = y; break;
                default:
                    right = x; up = z; towardsViewer = y.Negate(); break;
            }
            var transform = Transform.Identity;
            transform.Origin = axes.Origin;
            transform.BasisX = right;
            transform.BasisY = up;
            transform.BasisZ = towardsViewer;
            return transform;
        }
    }
}
