using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Geometry;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Structural framing beams.
    /// </summary>
    public static class BeamUtils
    {
        /// <summary>
        /// Whether the beam is of an I-section type: its type has the chord height ("FM tf") and
        /// web width ("tw") that an I-section is described by.
        /// </summary>
        public static bool IsIBeam(FamilyInstance beam)
        {
            return beam?.Symbol?.LookupParameter("FM tf") != null && beam.Symbol.LookupParameter("tw") != null;
        }

        /// <summary>Turns the beam's facing over where its family allows; true when it did.</summary>
        public static bool FlipFacing(this FamilyInstance beam)
        {
            return beam.CanFlipFacing && beam.flipFacing();
        }

        /// <summary>
        /// The structural framing types of the document that beams can be made of, by the material
        /// of their family: steel, wood, and the others (those of no or another material) each as asked.
        /// </summary>
        public static List<FamilySymbol> GetValidBeamTypes(Document doc, bool includeSteel, bool includeWood, bool includeOtherMaterials)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_StructuralFraming)
                .Cast<FamilySymbol>()
                .Where(x =>
                {
                    StructuralMaterialType material = x.Family?.StructuralMaterialType ?? StructuralMaterialType.Undefined;
                    return material == StructuralMaterialType.Steel ? includeSteel
                        : material == StructuralMaterialType.Wood ? includeWood
                        : includeOtherMaterials;
                })
                .ToList();
        }

        /// <summary>
        /// True for a framing instance placed as a beam on a location curve.
        /// </summary>
        public static bool isBeam(FamilyInstance instance)
        {
            return instance.StructuralType == StructuralType.Beam && instance.Location is LocationCurve;
        }

        /// <summary>
        /// True for a structural framing member whose location line rises: neither level nor, with
        /// excludeVertical, plumb.
        /// </summary>
        public static bool IsStructuralFramingAndSloped(Element element, bool excludeVertical)
        {
            if (!(element is FamilyInstance instance) || instance.Category == null ||
                instance.Category.Id != new ElementId(BuiltInCategory.OST_StructuralFraming))
                return false;
            if (!((instance.Location as LocationCurve)?.Curve is Line line))
                return false;
            double rise = Math.Abs(line.Direction.Z);
            return rise > 1e-9 && !(excludeVertical && Math.Abs(rise - 1) < 1e-9);
        }

        /// <summary>
        /// The beam's location line raised to the top of the beam, as its bounding box gives it;
        /// null when the beam has no straight location line or no box.
        /// </summary>
        public static Curve GetTopBoundLine(Application application, FamilyInstance beam)
        {
            Line line = (beam.Location as LocationCurve)?.Curve as Line;
            BoundingBoxXYZ box = beam.get_BoundingBox(null);
            if (line == null || box == null) return null;
            XYZ start = line.GetEndPoint(0), end = line.GetEndPoint(1);
            return Line.CreateBound(new XYZ(start.X, start.Y, box.Max.Z), new XYZ(end.X, end.Y, box.Max.Z));
        }

        /// <summary>
        /// The width of the member's section: its type's "b", or the flange width "bf" of a steel
        /// section; 0 for a type with neither. A type may be given in place of the member.
        /// </summary>
        public static double GetBeamB(this Element beam)
        {
            return Convert.ToDouble(TypeOf(beam)?.GetValue("b", "bf") ?? 0.0);
        }

        /// <summary>
        /// The height of the member's section: its type's "h", or the depth "d" of a steel section;
        /// 0 for a type with neither.
        /// </summary>
        public static double GetBeamH(this Element beam)
        {
            return Convert.ToDouble(TypeOf(beam)?.GetValue("h", "d") ?? 0.0);
        }

        /// <summary>
        /// The depth of the member's section: its type's "d", or its height "h"; 0 for a type with
        /// neither.
        /// </summary>
        public static double GetBeamD(Element beam)
        {
            return Convert.ToDouble(TypeOf(beam)?.GetValue("d", "h") ?? 0.0);
        }

        /// <summary>
        /// The width of the member's section (see <see cref="GetBeamB"/>).
        /// </summary>
        public static double GetB(Element beam)
        {
            return GetB(beam, out _);
        }

        /// <summary>
        /// The width of the member's section; success says whether its type has a width parameter.
        /// </summary>
        public static double GetB(Element beam, out bool success)
        {
            object value = TypeOf(beam)?.GetValue("b", "bf");
            success = value != null;
            return Convert.ToDouble(value ?? 0.0);
        }

        /// <summary>
        /// The height of the member's section (see <see cref="GetBeamH"/>).
        /// </summary>
        public static double GetH(Element beam)
        {
            return GetH(beam, out _);
        }

        /// <summary>
        /// The height of the member's section; success says whether its type has a height parameter.
        /// </summary>
        public static double GetH(Element beam, out bool success)
        {
            object value = TypeOf(beam)?.GetValue("h", "d");
            success = value != null;
            return Convert.ToDouble(value ?? 0.0);
        }

        /// <summary>
        /// The flange thickness of a steel section ("tf"); 0 for a type without one.
        /// </summary>
        public static double GetTF(Element beam)
        {
            return Convert.ToDouble(TypeOf(beam)?.GetValue("tf") ?? 0.0);
        }

        /// <summary>
        /// The type's width parameter ("b", else "bf"); null when it has neither.
        /// </summary>
        public static Parameter GetBParameter(Element beam)
        {
            var type = TypeOf(beam);
            return type?.LookupParameter("b") ?? type?.LookupParameter("bf");
        }

        /// <summary>
        /// The type's height parameter ("h", else "d"); null when it has neither.
        /// </summary>
        public static Parameter GetHParameter(Element beam)
        {
            var type = TypeOf(beam);
            return type?.LookupParameter("h") ?? type?.LookupParameter("d");
        }

        /// <summary>
        /// Writes the width to the type's width parameter, when it has one that can be written.
        /// </summary>
        public static void SetBeamB(Element beam, double value)
        {
            var parameter = GetBParameter(beam);
            if (parameter != null && !parameter.IsReadOnly)
            {
                parameter.Set(value);
            }
        }

        /// <summary>
        /// Writes the height to the type's height parameter, when it has one that can be written.
        /// </summary>
        public static void SetBeamH(Element beam, double value)
        {
            var parameter = GetHParameter(beam);
            if (parameter != null && !parameter.IsReadOnly)
            {
                parameter.Set(value);
            }
        }

        private static Element TypeOf(Element beam)
        {
            return beam is FamilyInstance instance ? (Element)instance.Symbol : beam;
        }

        /// <summary>
        /// True when the member's section stands as its type has it, false when its cross-section
        /// rotation turns it across (nearer 90 or 270 degrees than 0 or 180), so that its width
        /// and height change places.
        /// </summary>
        public static bool GetBeamTransformedWay(this Element beam)
        {
            Parameter rotation = beam.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
            double angle = rotation != null ? rotation.AsDouble() : 0;
            return Math.Abs(Math.Cos(angle)) >= Math.Abs(Math.Sin(angle));
        }

        /// <summary>The member's width as it stands: its section's height when turned across.</summary>
        public static double GetBeamBTransformed(this Element beam)
        {
            return GetBeamTransformedWay(beam) ? GetBeamB(beam) : GetBeamH(beam);
        }

        /// <summary>The member's height as it stands: its section's width when turned across.</summary>
        public static double GetBeamHTransformed(this Element beam)
        {
            return GetBeamTransformedWay(beam) ? GetBeamH(beam) : GetBeamB(beam);
        }

        /// <summary>
        /// The angle between the two members' location lines, from 0 to pi.
        /// </summary>
        public static double Angle(this FamilyInstance beam1, FamilyInstance beam2)
        {
            return AngleUtils.CurveAngle(beam1.GetLocationCurveLine(), beam2.GetLocationCurveLine());
        }

        /// <summary>
        /// True when the cutting member's voids can cut the member and do not cut it yet.
        /// </summary>
        public static bool CanCutVoids(this Element beam, Element cuttingBeam)
        {
            return InstanceVoidCutUtils.CanBeCutWithVoid(beam)
                && InstanceVoidCutUtils.IsVoidInstanceCuttingElement(cuttingBeam)
                && !InstanceVoidCutUtils.InstanceVoidCutExists(beam, cuttingBeam);
        }

        /// <summary>
        /// True when the cutting member's solid can cut the member's.
        /// </summary>
        public static bool CanCutSolids(this Element beam, Element cuttingBeam)
        {
            CutFailureReason reason;
            return SolidSolidCutUtils.CanElementCutElement(cuttingBeam, beam, out reason);
        }

        /// <summary>
        /// The straight edges of the member's solids, each once.
        /// </summary>
        public static List<Line> GetBeamEdges(Autodesk.Revit.Creation.Application application, FamilyInstance beam)
        {
            List<Line> edges = new List<Line>();
            foreach (Solid solid in GetSolids(beam))
            {
                foreach (Face face in solid.Faces)
                {
                    foreach (EdgeArray loop in face.EdgeLoops)
                    {
                        foreach (Edge edge in loop)
                        {
                            Line line = edge.AsCurve() as Line;
                            if (line != null && !edges.Any(e => LineUtils.AreLinesEqual(e, line)))
                                edges.Add(line);
                        }
                    }
                }
            }
            return edges;
        }

        /// <summary>
        /// True when the line crosses or touches a face of the member's solids.
        /// </summary>
        public static bool FindIntersection(Autodesk.Revit.Creation.Application application, Line line, FamilyInstance beam)
        {
            return GetSolids(beam).Any(solid => solid.Faces.Cast<Face>().Any(face => face.Intersect(line) == SetComparisonResult.Overlap));
        }

        /// <summary>
        /// The solids of the element's geometry, placed in the project.
        /// </summary>
        private static IEnumerable<Solid> GetSolids(Element element)
        {
            GeometryElement geometry = element.get_Geometry(new Options());
            if (geometry == null) yield break;
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Solid solid)
                    yield return solid;
                else if (geometryObject is GeometryInstance instance)
                    foreach (Solid instanceSolid in instance.GetInstanceGeometry().OfType<Solid>())
                        yield return instanceSolid;
            }
        }

        /// <summary>
        /// How much of the height the location line lies below the member's top (Z justification): Top 0,
        /// Center and Origin 0.5, Bottom 1.
        /// </summary>
        public static double GetBeamTopZDirectionMoveCoef(Element beam)
        {
            return JustificationCoefficient(beam.GetParameterValueAsInteger(BuiltInParameter.Z_JUSTIFICATION, 0));
        }

        /// <summary>
        /// How much of the width the location line lies from the member's left side (Y justification):
        /// Left 0, Center and Origin 0.5, Right 1.
        /// </summary>
        public static double GetBeamSideMoveCoef(this Element beam)
        {
            return JustificationCoefficient(beam.GetParameterValueAsInteger(BuiltInParameter.Y_JUSTIFICATION, 0));
        }

        private static double JustificationCoefficient(int justification)
        {
            return justification == 0 ? 0 : justification == 1 || justification == 2 ? 0.5 : 1;
        }

        /// <summary>
        /// The point of the location line moved by the justification to the member's top edge, along its
        /// cross-section axes.
        /// </summary>
        public static XYZ RecalculateBeamPoint(Element beam, XYZ point)
        {
            XYZ side = null, top = null;
            VectorUtils.GetVectorsOfElementCrossSection(beam, ref side, ref top);
            return side == null ? point : RecalculateBeamPoint(beam, point, side, top);
        }

        /// <summary>
        /// The point moved by the justification offsets along the given side and top directions.
        /// </summary>
        public static XYZ RecalculateBeamPoint(Element beam, XYZ point, XYZ side, XYZ top)
        {
            return point + side * (GetB(beam) * GetBeamSideMoveCoef(beam)) + top * (GetH(beam) * GetBeamTopZDirectionMoveCoef(beam));
        }
    }
}
