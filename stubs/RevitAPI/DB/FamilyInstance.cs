// Stand-in for Autodesk.Revit.DB.FamilyInstance (Revit API): a placed family symbol. Its geometry
// is a box of the stand-in's BoxSize, placed along its location curve or at its location point.
using System.Collections.Generic;
using System.Linq;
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

        private readonly System.Collections.Generic.List<System.Tuple<Reference, FamilyInstanceReferenceType, string>> _familyReferences =
            new System.Collections.Generic.List<System.Tuple<Reference, FamilyInstanceReferenceType, string>>();

        /// <summary>What the reference stands for in the family; NotAReference when the family does not mark it.</summary>
        public FamilyInstanceReferenceType GetReferenceType(Reference reference) =>
            _familyReferences.Find(r => r.Item1 == reference)?.Item2 ?? FamilyInstanceReferenceType.NotAReference;

        /// <summary>The name of the reference in the family; empty when the family does not name it.</summary>
        public string GetReferenceName(Reference reference) =>
            _familyReferences.Find(r => r.Item1 == reference)?.Item3 ?? string.Empty;

        /// <summary>The references that the family marks with the type.</summary>
        public System.Collections.Generic.IList<Reference> GetReferences(FamilyInstanceReferenceType referenceType) =>
            _familyReferences.FindAll(r => r.Item2 == referenceType).ConvertAll(r => r.Item1);

        /// <summary>Stand-in: whether the instance's work plane can be flipped (a face-based family), as the host set it.</summary>
        public bool CanFlipWorkPlane { get; set; }

        /// <summary>Whether the instance's work plane is flipped.</summary>
        public bool IsWorkPlaneFlipped { get; set; }

        public Element Host { get; set; }

        /// <summary>The face of the host that a face-based instance stands on; null for others.</summary>
        public Reference HostFace { get; set; }

        /// <summary>The instance this one is nested in, as the host set it; null for one placed on its own.</summary>
        public Element SuperComponent { get; set; }

        /// <summary>The ids of the instances nested in this one (those whose SuperComponent it is).</summary>
        public ICollection<ElementId> GetSubComponentIds() =>
            Document == null
                ? new List<ElementId>()
                : Document.Elements.OfType<FamilyInstance>().Where(x => x.SuperComponent?.Id == Id).Select(x => x.Id).ToList();

        /// <summary>Stand-in: the room the instance stands in, as the host set it.</summary>
        public Architecture.Room Room { get; set; }

        /// <summary>Stand-in: the room a door or window leads from, as the host set it.</summary>
        public Architecture.Room FromRoom { get; set; }

        /// <summary>Stand-in: the room a door or window leads to, as the host set it.</summary>
        public Architecture.Room ToRoom { get; set; }

        public Structure.StructuralMaterialType StructuralMaterialType { get; set; }

        /// <summary>The material the instance is made of, or an invalid id.</summary>
        public ElementId StructuralMaterialId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in: the MEP space the instance stands in, as the host set it.</summary>
        public Mechanical.Space Space { get; set; }

        public override ElementId GetTypeId() => Symbol?.Id ?? base.GetTypeId();

        public override ElementId ChangeTypeId(ElementId typeId)
        {
            if (Document?.GetElement(typeId) is FamilySymbol symbol) Symbol = symbol;
            return base.ChangeTypeId(typeId);
        }

        public StructuralType StructuralType { get; set; } = StructuralType.NonStructural;

        public StructuralInstanceUsage StructuralUsage { get; set; } = StructuralInstanceUsage.Automatic;

        private readonly List<ElementId> _copingIds = new List<ElementId>();

        /// <summary>The members that cope this one.</summary>
        public ICollection<ElementId> GetCopingIds() => _copingIds.ToList();

        /// <summary>
        /// Copes this member with the cutting member; false when it copes it already. As in Revit, a
        /// member can't cope itself, and the change needs a transaction.
        /// </summary>
        public bool AddCoping(FamilyInstance cuttingInstance)
        {
            if (cuttingInstance == null) throw new System.ArgumentNullException(nameof(cuttingInstance));
            if (cuttingInstance.Id == Id || cuttingInstance.Document != Document)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The member can't cope itself or a member of another document.");
            Document?.EnsureModifiable();
            if (_copingIds.Contains(cuttingInstance.Id)) return false;
            Document?.RecordChange(() => _copingIds.Remove(cuttingInstance.Id));
            _copingIds.Add(cuttingInstance.Id);
            return true;
        }

        /// <summary>Takes the coping by the cutting member away; false when there was none.</summary>
        public bool RemoveCoping(FamilyInstance cuttingInstance)
        {
            if (cuttingInstance == null) throw new System.ArgumentNullException(nameof(cuttingInstance));
            if (!_copingIds.Contains(cuttingInstance.Id)) return false;
            Document?.RecordChange(() => _copingIds.Add(cuttingInstance.Id));
            _copingIds.Remove(cuttingInstance.Id);
            return true;
        }

        private Extension _extension;

        /// <summary>How the ends of a structural member on a location line extend; null for other instances.</summary>
        public IExtension ExtensionUtility =>
            StructuralType != StructuralType.NonStructural && Location is LocationCurve ? (_extension ?? (_extension = new Extension(this))) : null;

        private class Extension : IExtension
        {
            private readonly FamilyInstance _owner;
            private readonly bool[] _extended = new bool[2];

            public Extension(FamilyInstance owner)
            {
                _owner = owner;
            }

            public bool get_Extended(int end) => _extended[end];

            public void set_Extended(int end, bool extended)
            {
                bool before = _extended[end];
                _owner.Document?.RecordChange(() => _extended[end] = before);
                _extended[end] = extended;
            }
        }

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
                // A member's join cutbacks shorten it at its ends; a negative cutback lengthens it.
                double length = locationCurve.Curve.Length;
                double startCutback = get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_START_EXTENSION_ACTUAL)?.AsDouble() ?? 0;
                double endCutback = get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_END_EXTENSION_ACTUAL)?.AsDouble() ?? 0;
                min = new XYZ(startCutback, -BoxSize.Y / 2, -BoxSize.Z / 2);
                max = new XYZ(length - endCutback, BoxSize.Y / 2, BoxSize.Z / 2);
            }
            else
            {
                min = new XYZ(-BoxSize.X / 2, -BoxSize.Y / 2, 0);
                max = new XYZ(BoxSize.X / 2, BoxSize.Y / 2, BoxSize.Z);
            }
            Solid box = Solid.CreateBox(min, max, Transform.Identity);
            if (options != null && options.ComputeReferences) box.WithReferences(this);
            var symbolGeometry = new GeometryElement(new GeometryObject[] { box });
            return new GeometryElement(new GeometryObject[] { new GeometryInstance(symbolGeometry, GetTransform()) });
        }
    }
}
