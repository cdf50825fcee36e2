// Stand-in for Autodesk.Revit.DB.FamilyInstance (Revit API): a placed family symbol. Its geometry
// is a box of the stand-in's BoxSize, placed along its location curve or at its location point.
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Instance
    {
        private Transform _orientation = Transform.Identity;

        public FamilyInstance(FamilySymbol symbol)
        {
            Symbol = symbol;
        }

        public FamilySymbol Symbol { get; set; }

        public Element Host { get; set; }

        /// <summary>Stand-in: the room the instance stands in, as the host set it.</summary>
        public Architecture.Room Room { get; set; }

        /// <summary>Stand-in: the room a door or window leads from, as the host set it.</summary>
        public Architecture.Room FromRoom { get; set; }

        /// <summary>Stand-in: the room a door or window leads to, as the host set it.</summary>
        public Architecture.Room ToRoom { get; set; }

        public Structure.StructuralMaterialType StructuralMaterialType { get; set; }

        /// <summary>Stand-in: the MEP space the instance stands in, as the host set it.</summary>
        public Mechanical.Space Space { get; set; }

        public override ElementId GetTypeId() => Symbol?.Id ?? base.GetTypeId();

        public override ElementId ChangeTypeId(ElementId typeId)
        {
            if (Document?.GetElement(typeId) is FamilySymbol symbol) Symbol = symbol;
            return base.ChangeTypeId(typeId);
        }

        public StructuralType StructuralType { get; set; } = StructuralType.NonStructural;

        /// <summary>The MEP connectors of a fitting or equipment; null for other families.</summary>
        public MEPModel MEPModel { get; set; }

        /// <summary>
        /// Stand-in: the size of the box that the instance's geometry fills. On a location curve, Y
        /// is the width and Z the height about the curve, whose length gives X; at a location point,
        /// X by Y are centred on the point and Z rises from it. Null: no geometry.
        /// </summary>
        public XYZ BoxSize { get; set; }

        /// <summary>
        /// Stand-in: the directions of the instance's X, Y and Z at a location point (a face-based
        /// instance has Z along the face normal); the origin is not used.
        /// </summary>
        public Transform Orientation
        {
            get => new Transform(_orientation);
            set => _orientation = new Transform(value) { Origin = XYZ.Zero };
        }

        public bool FacingFlipped { get; private set; }
        public bool HandFlipped { get; private set; }
        public bool CanFlipFacing { get; set; } = true;
        public bool CanFlipHand { get; set; } = true;

        public XYZ FacingOrientation => FacingFlipped ? GetTransform().BasisY.Negate() : GetTransform().BasisY;
        public XYZ HandOrientation => HandFlipped ? GetTransform().BasisX.Negate() : GetTransform().BasisX;

        public bool flipFacing()
        {
            if (!CanFlipFacing) return false;
            FacingFlipped = !FacingFlipped;
            return true;
        }

        public bool flipHand()
        {
            if (!CanFlipHand) return false;
            HandFlipped = !HandFlipped;
            return true;
        }

        /// <summary>
        /// On a location curve: from its start, X along it, Z up (or Y, for a vertical curve). At a
        /// location point: the point with the orientation.
        /// </summary>
        public override Transform GetTransform()
        {
            if (Location is LocationCurve locationCurve)
            {
                XYZ start = locationCurve.Curve.GetEndPoint(0);
                XYZ x = (locationCurve.Curve.GetEndPoint(1) - start).Normalize();
                XYZ up = x.CrossProduct(XYZ.BasisZ).IsZeroLength() ? XYZ.BasisY : XYZ.BasisZ;
                XYZ y = up.CrossProduct(x).Normalize();
                Transform transform = Transform.Identity;
                transform.Origin = start;
                transform.BasisX = x;
                transform.BasisY = y;
                transform.BasisZ = x.CrossProduct(y);
                return transform;
            }
            Transform placed = new Transform(_orientation);
            placed.Origin = (Location as LocationPoint)?.Point ?? XYZ.Zero;
            return placed;
        }

        public override GeometryElement get_Geometry(Options options)
        {
            if (BoxSize == null) return base.get_Geometry(options);
            XYZ min, max;
            if (Location is LocationCurve locationCurve)
            {
                double length = locationCurve.Curve.Length;
                min = new XYZ(0, -BoxSize.Y / 2, -BoxSize.Z / 2);
                max = new XYZ(length, BoxSize.Y / 2, BoxSize.Z / 2);
            }
            else
            {
                min = new XYZ(-BoxSize.X / 2, -BoxSize.Y / 2, 0);
                max = new XYZ(BoxSize.X / 2, BoxSize.Y / 2, BoxSize.Z);
            }
            var symbolGeometry = new GeometryElement(new GeometryObject[] { Solid.CreateBox(min, max, Transform.Identity) });
            return new GeometryElement(new GeometryObject[] { new GeometryInstance(symbolGeometry, GetTransform()) });
        }
    }
}
