// Stand-in for Autodesk.Revit.DB.GeometryCreationUtilities (RevitAPI.dll): solids made from profiles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class GeometryCreationUtilities
    {
        /// <summary>
        /// Sweeps the planar profile loops (closed, as Revit needs them) along the direction, a positive distance: a bottom face, a top face and one flat
        /// side face for each line of the loops. The loop enclosing the largest area is the outer
        /// loop; the others are holes through the solid. A curved side is made flat, segment by segment.
        /// </summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            if (extrusionDist <= 0) throw new Autodesk.Revit.Exceptions.ArgumentException("The given value for extrusionDist must be greater than 0.");
            if (profileLoops.Any(loop => !loop.First().GetEndPoint(0).IsAlmostEqualTo(loop.Last().GetEndPoint(1), Line.ShortCurveTolerance)))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The input curve loops cannot compose a valid boundary.");
            XYZ direction = extrusionDir.Normalize();
            List<CurveLoop> loops = profileLoops.Select(loop => CurveLoop.Create(loop.ToList())).ToList();
            CurveLoop outer = loops.OrderByDescending(loop => Math.Abs(new PlanarFace(direction, new[] { loop }).Area)).First();
            foreach (CurveLoop loop in loops)
            {
                if (loop.IsCounterclockwise(direction) != (loop == outer)) loop.Flip();
            }

            var faces = new List<Face>();
            Transform offset = Transform.CreateTranslation(direction.Multiply(extrusionDist));
            faces.Add(new PlanarFace(direction, loops.Select(loop => CurveLoop.Create(loop.Select(c => c.CreateTransformed(offset)).ToList()))));
            faces.Add(new PlanarFace(direction.Negate(), loops.Select(loop =>
            {
                CurveLoop flipped = CurveLoop.Create(loop.ToList());
                flipped.Flip();
                return flipped;
            })));
            // A curved side is made of flat faces, one for each segment of the curve's tessellation.
            foreach (var segment in loops.SelectMany(loop => loop).SelectMany(c => c.Tessellate().Zip(c.Tessellate().Skip(1), (p, q) => new { p, q })))
            {
                XYZ a = segment.p, b = segment.q;
                XYZ normal = b.Subtract(a).CrossProduct(direction).Normalize();
                faces.Add(new PlanarFace(normal, new[]
                {
                    CurveLoop.Create(new List<Curve>
                    {
                        Line.CreateBound(a, b),
                        Line.CreateBound(b, offset.OfPoint(b)),
                        Line.CreateBound(offset.OfPoint(b), offset.OfPoint(a)),
                        Line.CreateBound(offset.OfPoint(a), a)
                    })
                }));
            }
            return new Solid(faces);
        }
    }
}
