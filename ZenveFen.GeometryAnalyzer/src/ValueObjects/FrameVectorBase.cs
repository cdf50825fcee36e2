using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The three directions of a frame: its normal, and the left-to-right and bottom-to-top axes
    /// of its plane.
    /// </summary>
    public class FrameVectorBase
    {
        public FrameVectorBase()
        {
        }

        public FrameVectorBase(FrameVectorBase source)
        {
            Normal = source.Normal;
            LeftToRight = source.LeftToRight;
            BottomToTop = source.BottomToTop;
        }

        /// <summary>
        /// The directions of a host. A wall faces its exterior, rises upwards and runs left to right
        /// as seen from its exterior. A floor or roof faces up from its largest top face (of its bottom
        /// faces too, where the tool settings allow bottom faces), rises up its slope (along Y when it
        /// is flat) and runs left to right across the slope.
        /// </summary>
        public FrameVectorBase(HostObject host)
        {
            if (host is Wall wall)
            {
                LeftToRight = wall.GetHostObjectStartToEndDirectionFraming();
                BottomToTop = XYZ.BasisZ;
                Normal = wall.Orientation;
                return;
            }
            PlanarFace top = host.get_Geometry(new Options()).OfType<Solid>()
                .SelectMany(s => s.Faces.OfType<PlanarFace>())
                .Where(f => f.FaceNormal.Z > 1e-9 || (HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations && f.FaceNormal.Z < -1e-9))
                .OrderByDescending(f => f.Area)
                .FirstOrDefault();
            Normal = top == null ? XYZ.BasisZ : (top.FaceNormal.Z < 0 ? top.FaceNormal.Negate() : top.FaceNormal);
            XYZ uphill = XYZ.BasisZ.Subtract(Normal.Multiply(Normal.Z));
            BottomToTop = uphill.GetLength() < 1e-9 ? XYZ.BasisY : uphill.Normalize();
            LeftToRight = BottomToTop.CrossProduct(Normal).Normalize();
        }

        public XYZ Normal { get; set; }

        public XYZ LeftToRight { get; set; }

        public XYZ BottomToTop { get; set; }

        /// <summary>
        /// The vectors given; null when one is missing or they do not stand square to each other.
        /// </summary>
        public static FrameVectorBase Create(XYZ n, XYZ leftToRight, XYZ bottomToTop)
        {
            if (n == null || leftToRight == null || bottomToTop == null) return null;
            if (System.Math.Abs(n.DotProduct(leftToRight)) > 1e-6 || System.Math.Abs(n.DotProduct(bottomToTop)) > 1e-6
                || System.Math.Abs(leftToRight.DotProduct(bottomToTop)) > 1e-6)
                return null;
            return new FrameVectorBase { Normal = n, LeftToRight = leftToRight, BottomToTop = bottomToTop };
        }

        /// <summary>
        /// The directions of a host, or of the host that a part was divided from; null for other
        /// elements.
        /// </summary>
        public static FrameVectorBase Get(Element element)
        {
            Element current = element;
            while (current is Part part)
            {
                var source = part.GetSourceElementIds().FirstOrDefault();
                current = source == null ? null : part.Document?.GetElement(source.HostElementId);
            }
            return current is HostObject host ? new FrameVectorBase(host) : null;
        }

        /// <summary>
        /// The directions of an assembly from its transform. A wall's assembly runs along BasisX,
        /// faces against BasisY (FrameAssemblyUpdater turns its -Y onto the frame's normal) and rises
        /// along BasisZ; a floor's or roof's assembly lies with BasisX from top to bottom, BasisY from
        /// left to right and BasisZ along its normal.
        /// </summary>
        public static FrameVectorBase FromTransform(Transform transform, bool isFloorRoof = false)
        {
            if (isFloorRoof)
            {
                return new FrameVectorBase { LeftToRight = transform.BasisY, BottomToTop = transform.BasisX.Negate(), Normal = transform.BasisZ };
            }

            return new FrameVectorBase { LeftToRight = transform.BasisX, BottomToTop = transform.BasisZ, Normal = transform.BasisY.Negate() };
        }

        /// <summary>
        /// The wall's directions as a transform at the origin, as FromTransform reads them: BasisX
        /// along LeftToRight, BasisY against the normal, BasisZ along BottomToTop.
        /// </summary>
        public Transform ToTransform()
        {
            var transform = Transform.Identity;
            transform.BasisX = LeftToRight;
            transform.BasisY = Normal.Negate();
            transform.BasisZ = BottomToTop;
            return transform;
        }

        /// <summary>
        /// The transform of ToTransform seen from the other face: its BasisX and BasisY turned back,
        /// BottomToTop kept.
        /// </summary>
        public Transform ToFlipedFrontViewTransform()
        {
            var transform = ToTransform();
            transform.BasisX = LeftToRight.Negate();
            transform.BasisY = Normal;
            return transform;
        }
    }
}
