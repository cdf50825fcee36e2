using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Draws geometry as model lines, to see it in the model.
    /// </summary>
    public static class DrawUtils
    {
        /// <summary>
        /// Draws a one-foot square on the plane around its origin, and the normal from the origin.
        /// A missing plane draws nothing.
        /// </summary>
        public static void DrawPlane(Document doc, Plane plane)
        {
            if (plane == null)
                return;

            var sketchPlane = SketchPlane.Create(doc, plane);
            var corners = new[]
            {
                plane.Origin + (plane.XVec + plane.YVec) * 0.5,
                plane.Origin + (plane.YVec - plane.XVec) * 0.5,
                plane.Origin - (plane.XVec + plane.YVec) * 0.5,
                plane.Origin + (plane.XVec - plane.YVec) * 0.5
            };
            for (int i = 0; i < corners.Length; i++)
                doc.Create.NewModelCurve(LineUtils.NewLineBound(corners[i], corners[(i + 1) % corners.Length]), sketchPlane);

            var normalPlane = SketchPlane.Create(doc, Plane.CreateByNormalAndOrigin(plane.XVec, plane.Origin));
            doc.Create.NewModelCurve(LineUtils.NewLineBound(plane.Origin, plane.Origin + plane.Normal), normalPlane);
        }

        /// <summary>
        /// Draws the line as a model line, on a sketch plane that holds it.
        /// </summary>
        public static ModelLine DrawLine(this Document doc, Line line)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ direction = line.Direction;
            XYZ across = direction.CrossProduct(XYZ.BasisZ);
            if (across.GetLength() < 1e-9)
                across = direction.CrossProduct(XYZ.BasisX);
            var sketchPlane = SketchPlane.Create(doc, Plane.CreateByNormalAndOrigin(across.Normalize(), start));
            return (ModelLine)doc.Create.NewModelCurve(line, sketchPlane);
        }

        /// <summary>Draws the line between the points as a model line.</summary>
        public static ModelLine DrawLine(this Document doc, XYZ start, XYZ end)
        {
            return doc.DrawLine(LineUtils.NewLineBound(start, end));
        }

        /// <summary>
        /// Draws the vector as a model line from the point: at the given length along it, or, at
        /// length 0, to its tip.
        /// </summary>
        public static ModelLine DrawVector(Document doc, XYZ point, XYZ vector, double length = 0)
        {
            return doc.DrawLine(point, point + (length == 0 ? vector : vector.Normalize() * length));
        }

        /// <summary>The document that the drawing of the current job goes into, as last loaded.</summary>
        public static Document Document { get; private set; }

        /// <summary>Loads the document that the drawing of the current job goes into.</summary>
        public static void LoadDocument(Document doc)
        {
            Document = doc;
        }

        /// <summary>Draws the twelve edges of the box (its transform applied) as model lines.</summary>
        public static void DrawBoundingBox(this Document doc, BoundingBoxXYZ box)
        {
            Transform t = box.Transform ?? Transform.Identity;
            var corners = new XYZ[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = t.OfPoint(new XYZ((i & 1) == 0 ? box.Min.X : box.Max.X, (i & 2) == 0 ? box.Min.Y : box.Max.Y, (i & 4) == 0 ? box.Min.Z : box.Max.Z));
            }
            for (int i = 0; i < 8; i++)
            {
                foreach (int bit in new[] { 1, 2, 4 })
                {
                    int j = i | bit;
                    if (j != i && !corners[i].IsAlmostEqualTo(corners[j]))
                    {
                        doc.DrawLine(corners[i], corners[j]);
                    }
                }
            }
        }

        /// <summary>Draws the curve to be seen in the view: as model lines (see DrawCurve).</summary>
        public static void DrawCurveInView(View view, Curve curve)
        {
            DrawCurve(view.Document, curve);
        }

        /// <summary>
        /// Draws the curve as model lines: a line as it is, another curve by the lines between its
        /// tessellated points.
        /// </summary>
        public static void DrawCurve(Document doc, Curve curve)
        {
            if (curve is Line line)
            {
                doc.DrawLine(line);
                return;
            }
            var points = curve.Tessellate();
            for (int i = 1; i < points.Count; i++)
            {
                doc.DrawLine(LineUtils.NewLineBound(points[i - 1], points[i]));
            }
        }

        /// <summary>Draws each of the curves as DrawCurve does.</summary>
        public static void DrawCurveArray(Document doc, List<Curve> curves)
        {
            curves?.ForEach(c => DrawCurve(doc, c));
        }

        /// <summary>
        /// Draws a small cross of three lines along X, Y and Z through the point.
        /// </summary>
        public static void DrawPoint(Document doc, XYZ point)
        {
            const double half = 0.1;
            foreach (var axis in new[] { XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ })
            {
                doc.DrawLine(LineUtils.NewLineBound(point - axis * half, point + axis * half));
            }
        }
    }
}
