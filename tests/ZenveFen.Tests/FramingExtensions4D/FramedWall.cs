using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>
    /// A wall 10 ft long of one 0.5 ft structure layer, with a frame kept on it for that layer as
    /// the framing keeps one: a stud 8 ft high at 2 ft, a bottom plate along the wall and a brace
    /// from the wall's start up to (4, 0, 8), all 45x145.
    /// A sheathing layer, when given, lies on the structure's interior side; a top plate, when asked
    /// for, lies along the wall's top (its line at 8 ft).
    /// The frame is put together here, not framed: a framing configuration, and the wall ends,
    /// openings and T joins of a frame, hold FramingExtensions4D's WPF-typed join items, which can't be loaded
    /// under Mono; the frame has none of them.
    /// </summary>
    internal static class FramedWall
    {
        public static Wall Create(Document doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace, CompoundStructureLayer sheathing = null, bool topPlate = false)
        {
            var type = new WallType();
            var layers = new List<CompoundStructureLayer> { new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) };
            if (sheathing != null) layers.Add(sheathing);
            type.SetCompoundStructure(new Autodesk.Revit.DB.CompoundStructure(layers, 0, 0));
            doc.AddElement(type);
            var wall = new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))), Width = layers.Sum(l => l.Width), Height = 8 };
            wall.ChangeTypeId(type.Id);
            doc.AddElement(wall);
            Frame(doc, wall, Layer(wall), Transform.Identity, out stud, out plate, out brace, topPlate);
            return wall;
        }

        /// <summary>
        /// Keeps on the host, for the layer, the frame that Create keeps on its wall, the members and
        /// segments placed by the transform from the wall's plane (x along it, z upwards).
        /// </summary>
        public static void Frame(Document doc, HostObject host, CompoundStructureLayerInfo layer, Transform toHost, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace, bool topPlate = false)
        {
            XYZ At(XYZ point) => toHost.OfPoint(point);
            FamilySymbol timber = StandInFraming.FramingType(doc, 45, 145);
            stud = StandInFraming.Member(doc, timber, At(new XYZ(2, 0, 0)), At(new XYZ(2, 0, 8)));
            plate = StandInFraming.Member(doc, timber, At(XYZ.Zero), At(new XYZ(10, 0, 0)));
            brace = StandInFraming.Member(doc, timber, At(XYZ.Zero), At(new XYZ(4, 0, 8)));
            var frame = new TotalFrame { CommonWallFrameInfo = new CommonFrameInfo { WallUID = host.UniqueId }, SideSegments = null, FrameOpenings = null, TJoinsManger = null };
            var studs = new VerticalFrameSegmentGroup(FrameSide.Left);
            studs.Segments.Add(new VerticalFrameSegment(Line.CreateBound(At(new XYZ(2, 0, 0)), At(new XYZ(2, 0, 8)))));
            studs.Segments[0].ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(stud));
            frame.VerticalSegmentGroups.Add(studs);
            var bottom = new BottomProfileSegment(Line.CreateBound(At(XYZ.Zero), At(new XYZ(10, 0, 0))), 0, FrameSide.Left);
            bottom.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(plate));
            frame.BottomLeftProfileSegmentGroup.Segments.Add(bottom);
            FamilyInstance top = null;
            if (topPlate)
            {
                top = StandInFraming.Member(doc, timber, At(new XYZ(0, 0, 8)), At(new XYZ(10, 0, 8)));
                var topSegment = new TopProfileSegment(Line.CreateBound(At(new XYZ(0, 0, 8)), At(new XYZ(10, 0, 8))), 0, FrameSide.Left);
                topSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(top));
                frame.TopLeftProfileSegmentGroup.Segments.Add(topSegment);
            }
            var diagonal = new DiagonalFrameSegment(Line.CreateBound(At(XYZ.Zero), At(new XYZ(4, 0, 8))), 0, FrameSide.Left, BraceAddPossiton.ToExternalSide, false, null);
            diagonal.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(brace));
            frame.BracingManager = new BracingManager();
            frame.BracingManager.Braces.Add(diagonal);
            using (var t = new Transaction(doc, "frame"))
            {
                t.Start();
                StudInfo.PersistOn(stud, host.UniqueId);
                StudInfo.PersistOn(plate, host.UniqueId);
                StudInfo.PersistOn(brace, host.UniqueId);
                if (top != null) StudInfo.PersistOn(top, host.UniqueId);
                frame.PersistOn(new FramingHost(host), layer);
                t.Commit();
            }
        }

        /// <summary>The wall's layer that the frame is kept for.</summary>
        public static CompoundStructureLayerInfo Layer(Wall wall) => HostObjectProfileUtilities.GetAllLayers(wall)[0];
    }
}
