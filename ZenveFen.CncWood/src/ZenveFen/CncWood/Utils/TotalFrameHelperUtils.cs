using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;

namespace ZenveFen.CncWood.Utils
{
    /// <summary>
    /// What kind of frame member an element is, by its usage, as the framing sorts its members.
    /// </summary>
    public static class TotalFrameHelperUtils
    {
        public static bool IsStudByContainsOrEmptyUsage(this Element element) =>
            BeamAutoParameterFiller.IsStudByContainsOrEmptyUsage(element);

        public static bool IsPlateByContains(this Element element) =>
            BeamAutoParameterFiller.IsPlateByContains(element);

        public static bool IsLog(this Element element) =>
            BeamAutoParameterFiller.IsLog(element);

        /// <summary>
        /// The members of the frames (see TotalFrame.GetAllFrameBeams) of the structural material
        /// that is exported, each once, leaving out those without a solid.
        /// </summary>
        public static List<Element> GetFrameWoodenNonEmptyMembers(Document doc, List<TotalFrame> frames, StructuralMaterialType material) =>
            NonEmptyOfMaterial(frames?.Where(f => f != null).SelectMany(f => f.GetAllFrameBeams(doc)), material);

        /// <summary>The frames' top pads (their top covers), as GetFrameWoodenNonEmptyMembers takes members.</summary>
        public static List<Element> GetFrameTopPadsWoodenNonEmptyMembers(Document doc, List<TotalFrame> frames, StructuralMaterialType material) =>
            NonEmptyOfMaterial(frames?.Where(f => f != null).SelectMany(f => f.GetTopCoverBeamsInRows(doc)).SelectMany(x => x.Item2).SelectMany(x => x), material);

        /// <summary>The frames' bottom pads, as GetFrameWoodenNonEmptyMembers takes members.</summary>
        public static List<Element> GetFrameBottomPadsWoodenNonEmptyMembers(Document doc, List<TotalFrame> frames, StructuralMaterialType material) =>
            NonEmptyOfMaterial(frames?.Where(f => f != null).SelectMany(f => f.GetBottomPadBeamsInRows(doc)).SelectMany(x => x.Item2).SelectMany(x => x), material);

        private static List<Element> NonEmptyOfMaterial(IEnumerable<FamilyInstance> members, StructuralMaterialType material) =>
            (members ?? Enumerable.Empty<FamilyInstance>())
                .Where(x => x != null && x.StructuralMaterialType == material && x.GetSolids().Any())
                .GroupBy(x => x.Id.IntegerValue).Select(g => (Element)g.First()).ToList();

        /// <summary>A wooden detail: a structural connection, as the details' naming and filters take them.</summary>
        public static bool IsDetail(this Element element) =>
            element?.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructConnections;
    }
}
