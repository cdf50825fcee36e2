// Stand-in for Autodesk.Revit.DB.Wall (Revit API): a wall along its location line; its geometry is
// a box of its width, centred on the line, rising the stand-in's Height from the line.
namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
        /// <summary>Stand-in: the wall's thickness, which Revit takes from its type.</summary>
        public double Width { get; set; }

        /// <summary>Stand-in: how high the wall rises from its location line.</summary>
        public double Height { get; set; }

        /// <summary>
        /// The direction the wall's exterior faces: square to its location curve at the curve's middle,
        /// on the left of the curve's run (walls drawn clockwise face outwards), the right when Flipped; null
        /// without a curve.
        /// </summary>
        public XYZ Orientation
        {
            get
            {
                Curve curve = (Location as LocationCurve)?.Curve;
                if (curve == null) return null;
                XYZ exterior = XYZ.BasisZ.CrossProduct(curve.ComputeDerivatives(0.5, true).BasisX).Normalize();
                return Flipped ? exterior.Negate() : exterior;
            }
        }

        /// <summary>True when the wall's exterior has been turned to the other side of its curve.</summary>
        public bool Flipped { get; set; }

        /// <summary>The curtain grid of a curtain wall; null for other walls.</summary>
        public CurtainGrid CurtainGrid { get; set; }

        public WallType WallType => Document?.GetElement(GetTypeId()) as WallType;

        public override GeometryElement get_Geometry(Options options)
        {
            Line line = (Location as LocationCurve)?.Curve as Line;
            if (line == null || Width <= 0 || Height <= 0) return base.get_Geometry(options);
            XYZ start = line.GetEndPoint(0);
            Transform transform = Transform.Identity;
            transform.Origin = start;
            transform.BasisX = line.Direction;
            transform.BasisY = XYZ.BasisZ.CrossProduct(line.Direction).Normalize();
            transform.BasisZ = XYZ.BasisZ;
            Solid box = Solid.CreateBox(new XYZ(0, -Width / 2, 0), new XYZ(line.Length, Width / 2, Height), transform);
            if (options != null && options.ComputeReferences) box.WithReferences(this);
            return new GeometryElement(new GeometryObject[] { box });
        }
    }
}
