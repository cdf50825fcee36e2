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
