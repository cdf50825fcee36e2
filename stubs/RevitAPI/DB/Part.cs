// Stand-in for Autodesk.Revit.DB.Part (Revit API): a part made from an element (a host, or another part),
// which it keeps as its source. A part divided from another part takes the part of its source's geometry
// on its side of each division line, standing back from the line by half the division gap.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Part : Element
    {
        private readonly List<ElementId> _sourceIds = new List<ElementId>();

        /// <summary>Stand-in: a part that the host made with no source.</summary>
        public Part() { }

        /// <summary>Stand-in: a part made from the elements of the given ids.</summary>
        public Part(IEnumerable<ElementId> sourceIds)
        {
            _sourceIds.AddRange(sourceIds);
        }

        /// <summary>The part maker that made the part.</summary>
        public PartMaker PartMaker { get; internal set; }

        /// <summary>The category of the element the part was first made from.</summary>
        public ElementId OriginalCategoryId => get_Parameter(BuiltInParameter.DPART_ORIGINAL_CATEGORY_ID)?.AsElementId() ?? ElementId.InvalidElementId;

        private readonly Dictionary<string, double> _faceOffsets = new Dictionary<string, double>();

        /// <summary>Stand-in: a planar face of the part is known by its normal and its distance from the origin along it.</summary>
        private static string FaceKey(Face face)
        {
            var planar = face as PlanarFace;
            if (planar == null) return null;
            return planar.FaceNormal.ToString() + "|" + System.Math.Round(planar.Origin.DotProduct(planar.FaceNormal), 9);
        }

        /// <summary>Stand-in: the planar faces of the part can be offset.</summary>
        public bool CanOffsetFace(Face face) => FaceKey(face) != null;

        /// <summary>Stand-in: the offset set for the face is kept; the part's geometry is not moved by it.</summary>
        public void SetFaceOffset(Face face, double offset)
        {
            if (!CanOffsetFace(face)) throw new Autodesk.Revit.Exceptions.ArgumentException("The face can't be offset.");
            _faceOffsets[FaceKey(face)] = offset;
        }

        public double GetFaceOffset(Face face)
        {
            double offset;
            string key = FaceKey(face);
            return key != null && _faceOffsets.TryGetValue(key, out offset) ? offset : 0;
        }

        public ICollection<LinkElementId> GetSourceElementIds() => _sourceIds.Select(id => new LinkElementId(id)).ToList();

        /// <summary>Stand-in: for a divided part, the part it was divided from.</summary>
        internal Part DividedFrom { get; set; }

        /// <summary>Stand-in: for a divided part, the sides of the division lines it keeps (normal·x at most the offset).</summary>
        internal List<KeyValuePair<XYZ, double>> DivisionSides { get; set; }

        public override GeometryElement get_Geometry(Options options)
        {
            if (DividedFrom == null) return base.get_Geometry(options);
            double halfGap = (PartMaker?.DivideMethod?.DivisionGap ?? 0) / 2;
            var solids = new List<GeometryObject>();
            foreach (Solid solid in DividedFrom.get_Geometry(options).OfType<Solid>())
            {
                Solid piece = solid;
                foreach (var side in DivisionSides)
                {
                    piece = piece?.ClipByPlane(side.Key, side.Value - halfGap);
                }
                if (piece != null) solids.Add(piece);
            }
            return new GeometryElement(solids);
        }
    }
}
