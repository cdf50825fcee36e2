using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations
{
    /// <summary>
    /// The planes that bound a view on its four sides (left, right, bottom, top), each facing out of
    /// the view; a side may have none.
    /// </summary>
    public class ViewDimensionBoundary
    {
        public Plane LeftPlane { get; set; }

        public Plane RightPlane { get; set; }

        public Plane BottomPlane { get; set; }

        public Plane TopPlane { get; set; }

        public bool IsAnyPlanePresent() => LeftPlane != null || RightPlane != null || BottomPlane != null || TopPlane != null;

        /// <summary>The sides of the view's crop box; no planes for a view without one.</summary>
        public static ViewDimensionBoundary GetViewBoundaryPlanes(View view) => GetCropBoxPlanes(view, 0);

        /// <summary>The sides of the view's crop box moved inwards by the distance given; null for a view without one.</summary>
        internal static ViewDimensionBoundary GetCropBoxPlanes(View view, double inset)
        {
            var boundary = new ViewDimensionBoundary();
            BoundingBoxXYZ crop = view?.CropBox;
            if (crop == null) return boundary;
            Transform t = crop.Transform;
            XYZ middle = t.OfPoint((crop.Min + crop.Max) / 2);
            double halfWidth = (crop.Max.X - crop.Min.X) / 2 - inset, halfHeight = (crop.Max.Y - crop.Min.Y) / 2 - inset;
            boundary.LeftPlane = Plane.CreateByNormalAndOrigin(t.BasisX.Negate(), middle - t.BasisX * halfWidth);
            boundary.RightPlane = Plane.CreateByNormalAndOrigin(t.BasisX, middle + t.BasisX * halfWidth);
            boundary.BottomPlane = Plane.CreateByNormalAndOrigin(t.BasisY.Negate(), middle - t.BasisY * halfHeight);
            boundary.TopPlane = Plane.CreateByNormalAndOrigin(t.BasisY, middle + t.BasisY * halfHeight);
            return boundary;
        }

        /// <summary>
        /// Takes the sides of the other boundary: those that lie further in than its own (all the
        /// other has, when told to overwrite).
        /// </summary>
        public void Apply(ViewDimensionBoundary other, View view, bool overwrite = false)
        {
            if (other == null) return;
            LeftPlane = Pick(LeftPlane, other.LeftPlane, overwrite);
            RightPlane = Pick(RightPlane, other.RightPlane, overwrite);
            BottomPlane = Pick(BottomPlane, other.BottomPlane, overwrite);
            TopPlane = Pick(TopPlane, other.TopPlane, overwrite);
        }

        private static Plane Pick(Plane own, Plane other, bool overwrite)
        {
            if (other == null) return own;
            if (own == null || overwrite) return other;
            // Facing out of the view, the plane further in lies behind the other along its normal.
            return (other.Origin - own.Origin).DotProduct(own.Normal) < 0 ? other : own;
        }
    }
}
