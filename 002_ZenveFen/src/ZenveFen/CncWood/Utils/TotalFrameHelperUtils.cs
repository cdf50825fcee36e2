using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.ElementUtils;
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

        /// <summary>A wooden detail: a structural connection, as the details' naming and filters take them.</summary>
        public static bool IsDetail(this Element element) =>
            element?.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructConnections;
    
        /// <summary>The members of the frames of the material that have a volume, each once.</summary>
        public static List<Element> GetFrameWoodenNonEmptyMembers(Document doc, List<TotalFrame> frames, StructuralMaterialType material) =>
            NonEmptyOfMaterial(frames.SelectMany(f => f.GetAllFrameBeams(doc, true)), material);

        /// <summary>The top pads (the covers over the top plates) of the frames, as GetFrameWoodenNonEmptyMembers takes them.</summary>
        public static List<Element> GetFrameTopPadsWoodenNonEmptyMembers(Document doc, List<TotalFrame> frames, StructuralMaterialType material) =>
            NonEmptyOfMaterial(frames.SelectMany(f => f.GetTopCoverBeamsInRows(doc).SelectMany(x => x.Item2).SelectMany(x => x)), material);

        /// <summary>The bottom pads (under the bottom plates) of the frames, as GetFrameWoodenNonEmptyMembers takes them.</summary>
        public static List<Element> GetFrameBottomPadsWoodenNonEmptyMembers(Document doc, List<TotalFrame> frames, StructuralMaterialType material) =>
            NonEmptyOfMaterial(frames.SelectMany(f => f.GetBottomPadBeamsInRows(doc).SelectMany(x => x.Item2).SelectMany(x => x)), material);

        private static List<Element> NonEmptyOfMaterial(IEnumerable<FamilyInstance> members, StructuralMaterialType material) =>
            members.Where(x => x != null && x.StructuralMaterialType == material && x.IsNonZeroVolume())
                .GroupBy(x => x.Id.IntegerValue).Select(g => (Element)g.First()).ToList();
    }
}
