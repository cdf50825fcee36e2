using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Common.Serializations.RuleParameters;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace ZenveFen.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// Inserts elements by rules beside the related elements, which are listed one per row of a
    /// table, each in its "ElementObject" cell.
    /// </summary>
    public class ElementInserRules
    {
        protected UIApplication _uiApp;
        protected DataTable _relatedElements;
        protected bool _relatedElementsParametersChanged;
        protected Plintus MyBid = new Plintus();

        public ElementInserRules()
        {
            _relatedElements = new DataTable();
            _relatedElements.Columns.Add("ElementObject", typeof(object));
        }

        /// <summary>
        /// Lists the elements that the rules insert beside, one row each, in the application
        /// whose active document receives the inserted elements.
        /// </summary>
        public void SetRelatedElements(UIApplication uiApp, IEnumerable<Element> elements)
        {
            _uiApp = uiApp;
            _relatedElements.Rows.Clear();
            foreach (Element element in elements) _relatedElements.Rows.Add(element);
        }

        /// <summary>
        /// The rows of the related elements, or null when there are none.
        /// </summary>
        protected List<DataRow> GetRows()
        {
            if (_relatedElements == null || _relatedElements.Rows.Count == 0) return null;
            return _relatedElements.Rows.Cast<DataRow>().ToList();
        }

        /// <summary>
        /// The element of a row; null when the cell holds none, or, with activeDocumentOnly, when
        /// the element belongs to another document than the active one.
        /// </summary>
        protected Element GetElement(UIApplication uiApp, DataRow row, bool activeDocumentOnly)
        {
            Element element = row["ElementObject"] as Element;
            if (element == null) return null;
            if (activeDocumentOnly && !DocumentUtils.IsActiveUIDocument(uiApp, element.Document)) return null;
            return element;
        }

        /// <summary>
        /// Points along the curve, kept offset from both ends and raised by elevation. By count,
        /// the span is cut into countOrStep equal steps and the inner step ends are returned; by
        /// length, a point falls every step from the start, the end or both sides of the middle,
        /// as the justification says. startDistance and endDistance receive the span used. Null
        /// when the span or the step leaves no point.
        /// </summary>
        protected List<XYZ> GetPointsOnLineByRuleParameters(Element element, Curve curve, double offset, double elevation,
            bool byCount, int countOrStep, double step, Justification justification,
            ref double startDistance, ref double endDistance)
        {
            double length = curve.Length;
            startDistance = offset;
            endDistance = length - offset;
            double span = endDistance - startDistance;
            if (span <= 0) return null;

            var distances = new List<double>();
            if (byCount)
            {
                if (countOrStep < 2) return null;
                for (int i = 1; i < countOrStep; i++) distances.Add(startDistance + span * i / countOrStep);
            }
            else
            {
                if (step <= 0) return null;
                if (justification == Justification.Middle)
                {
                    double middle = (startDistance + endDistance) / 2;
                    distances.Add(middle);
                    for (double d = step; d < span / 2; d += step)
                    {
                        distances.Add(middle - d);
                        distances.Add(middle + d);
                    }
                }
                else
                {
                    for (double d = step; d < span; d += step)
                        distances.Add(justification == Justification.End ? endDistance - d : startDistance + d);
                }
            }
            if (distances.Count == 0) return null;

            XYZ start = curve.GetEndPoint(0);
            XYZ direction = (curve.GetEndPoint(1) - start).Normalize();
            return distances.OrderBy(d => d).Select(d => start + direction * d + XYZ.BasisZ * elevation).ToList();
        }

        /// <summary>
        /// Reads the width and height of a door or window, from the instance and else from its
        /// type; a value that neither holds is left as it was.
        /// </summary>
        protected void GetWidthAndHeight(FamilyInstance instance, ref double width, ref double height)
        {
            Parameter w = instance.get_Parameter(BuiltInParameter.FAMILY_WIDTH_PARAM) ?? instance.Symbol?.get_Parameter(BuiltInParameter.FAMILY_WIDTH_PARAM);
            Parameter h = instance.get_Parameter(BuiltInParameter.FAMILY_HEIGHT_PARAM) ?? instance.Symbol?.get_Parameter(BuiltInParameter.FAMILY_HEIGHT_PARAM);
            if (w != null) width = w.AsDouble();
            if (h != null) height = h.AsDouble();
        }

        /// <summary>
        /// Places a face-based instance on the side face of the wall that looks into the room, at
        /// the point projected on that face and at elevation above the room's level, along the
        /// boundary line. Leaves newElement null when no side face looks into the room.
        /// </summary>
        protected void InsetElementFace(UIApplication uiApp, FamilySymbol symbol, Wall wall, XYZ point, SpatialElement room,
            double elevation, Line boundaryLine, ref FamilyInstance newElement)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            XYZ wallDirection = boundaryLine.Direction;
            double levelElevation = room.Level()?.Elevation ?? 0;
            foreach (PlanarFace face in GetSolidFaces(wall).OfType<PlanarFace>())
            {
                XYZ normal = face.FaceNormal;
                if (Math.Abs(normal.Z) > 1e-6 || Math.Abs(normal.DotProduct(wallDirection)) > 1e-6) continue;
                XYZ onFace = point - normal * normal.DotProduct(point - face.Origin);
                if (!SpatialElementUtils.IsPointInSpatialElement(room, onFace + normal * 0.01, true)) continue;
                XYZ location = new XYZ(onFace.X, onFace.Y, levelElevation + elevation);
                newElement = doc.Create.NewFamilyInstance(face, location, wallDirection, symbol);
                return;
            }
        }

        /// <summary>
        /// Places a face-based instance on the face at the point moved by offset, its reference
        /// direction along the face's X; null when there is no face.
        /// </summary>
        protected FamilyInstance InsetElementFace(UIApplication uiApp, XYZ point, XYZ offset, Face face, FamilySymbol symbol)
        {
            PlanarFace planarFace = face as PlanarFace;
            if (planarFace == null) return null;
            return uiApp.ActiveUIDocument.Document.Create.NewFamilyInstance(planarFace, point + offset, planarFace.XVector, symbol);
        }

        /// <summary>
        /// Turns a detail about an axis through the point.
        /// </summary>
        protected void Rotate(UIApplication uiApp, FamilyInstance detail, XYZ point, double angle, Line axis)
        {
            Line through = Line.CreateUnbound(point, axis.Direction);
            ElementTransformUtils.RotateElement(uiApp.ActiveUIDocument.Document, detail.Id, through, angle);
        }

        /// <summary>
        /// Turns a detail placed on a face about the face normal so that its facing points up, as
        /// near to the project's Z as the face allows. A face that looks up or down has no up
        /// within it, so the detail is left as placed.
        /// </summary>
        protected void RotateZ1(UIApplication uiApp, ref FamilyInstance detail, Line hostLine, XYZ point, PlanarFace face, Element host)
        {
            XYZ up = GetUpInFace(face.FaceNormal);
            if (up == null) return;
            double angle = detail.FacingOrientation.AngleOnPlaneTo(up, face.FaceNormal);
            if (Math.Abs(angle) < 1e-9 || Math.Abs(angle - 2 * Math.PI) < 1e-9) return;
            Rotate(uiApp, detail, point, angle, Line.CreateUnbound(point, face.FaceNormal));
        }

        /// <summary>
        /// True when the detail's facing points up within its face, as RotateZ1 leaves it, or
        /// when the face has no up.
        /// </summary>
        protected bool Check4RotateZ1(FamilyInstance detail, Element host)
        {
            XYZ normal = detail.HandOrientation.CrossProduct(detail.FacingOrientation);
            XYZ up = GetUpInFace(normal);
            if (up == null) return true;
            return detail.FacingOrientation.IsAlmostEqualTo(up, 1e-6);
        }

        private static XYZ GetUpInFace(XYZ normal)
        {
            XYZ up = XYZ.BasisZ - normal * normal.DotProduct(XYZ.BasisZ);
            return up.GetLength() < 1e-6 ? null : up.Normalize();
        }

        /// <summary>
        /// Flips a wall-hosted item whose facing does not look into the room from the wall face.
        /// </summary>
        protected void FlipIfNeeded(FamilyInstance instance, SpatialElement room, double wallWidth)
        {
            XYZ point = LocationUtils.GetLocationPointPoint(instance);
            if (point == null) return;
            XYZ probe = point + instance.FacingOrientation * (wallWidth / 2 + 0.01);
            if (!SpatialElementUtils.IsPointInSpatialElement(room, probe, true)) instance.flipFacing();
        }

        /// <summary>
        /// Sets the "Distance" parameter of an inserted fitting to the height from it up to the
        /// nearest element of the category whose id the rule holds in "Connect2Category"; with no
        /// category, or nothing above it, the fitting is left as it is.
        /// </summary>
        protected void ProceedConnect2Category(ref FamilyInstance inserted, RuleParameterSet ruleParameterSet, Curve hostCurve)
        {
            int categoryId;
            if (!int.TryParse(ruleParameterSet.GetValueString("Connect2Category"), out categoryId)) return;
            XYZ point = LocationUtils.GetLocationPointPoint(inserted);
            if (point == null) return;
            double? nearest = null;
            foreach (Element element in new FilteredElementCollector(inserted.Document).WhereElementIsNotElementType())
            {
                if (element.Category == null || element.Category.Id.IntegerValue != categoryId || element.Id == inserted.Id) continue;
                BoundingBoxXYZ box = element.get_BoundingBox(null);
                if (box == null || point.X < box.Min.X || point.X > box.Max.X || point.Y < box.Min.Y || point.Y > box.Max.Y) continue;
                double distance = box.Min.Z - point.Z;
                if (distance >= 0 && (nearest == null || distance < nearest)) nearest = distance;
            }
            if (nearest != null) inserted.LookupParameter("Distance")?.Set(nearest.Value);
        }

        private static IEnumerable<Face> GetSolidFaces(Element element)
        {
            GeometryElement geometry = element.get_Geometry(new Options());
            if (geometry == null) yield break;
            foreach (GeometryObject obj in geometry)
            {
                Solid solid = obj as Solid;
                if (solid == null) continue;
                foreach (Face face in solid.Faces) yield return face;
            }
        }

        /// <summary>
        /// Gives the inserted instance the slope of the host curve: its "Slope" parameter takes the
        /// curve's angle from level (radians), when the instance has that parameter.
        /// </summary>
        public static void CopySlopeFromHost(FamilyInstance instance, Element host, Curve hostCurve)
        {
            Line line = hostCurve as Line;
            Parameter slope = instance.LookupParameter("Slope");
            if (line == null || slope == null || slope.IsReadOnly)
            {
                return;
            }

            slope.Set(Math.Asin(Math.Max(-1, Math.Min(1, line.Direction.Z))));
        }

        /// <summary>
        /// Cuts the connected element with the instance's voids, where it can be cut.
        /// </summary>
        public static void CutConnected(Element connected, FamilyInstance instance)
        {
            if (InstanceVoidCutUtils.CanBeCutWithVoid(connected) && InstanceVoidCutUtils.IsVoidInstanceCuttingElement(instance))
            {
                InstanceVoidCutUtils.AddInstanceVoidCut(connected.Document, connected, instance);
            }
        }
    }
}
