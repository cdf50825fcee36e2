using System;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class Ridge
    {
        /// <summary>
        /// The box that the ridge's members take in the frame: their extent along direction
        /// (widened to width when thinner), boxFacing deep across the frame; null without members.
        /// </summary>
        public OrientedXYZBox GetOpeningBox(Document doc, XYZ direction, double width, XYZ boxFacing, FramingHost frameHost)
        {
            var boxes = GetAllBeams(doc).Select(x => x.get_BoundingBox(null)).Where(x => x != null).ToList();
            if (boxes.Count == 0)
            {
                return null;
            }
            XYZ min = new XYZ(boxes.Min(x => x.Min.X), boxes.Min(x => x.Min.Y), boxes.Min(x => x.Min.Z));
            XYZ max = new XYZ(boxes.Max(x => x.Max.X), boxes.Max(x => x.Max.Y), boxes.Max(x => x.Max.Z));
            double along = (max - min).DotProduct(direction);
            if (Math.Abs(along) < width)
            {
                XYZ grow = direction * ((width - Math.Abs(along)) / 2);
                min -= grow;
                max += grow;
            }
            return new OrientedXYZBox(min, max, min, max, boxFacing, direction, false) { ElemenUid = UID };
        }
    }
}
