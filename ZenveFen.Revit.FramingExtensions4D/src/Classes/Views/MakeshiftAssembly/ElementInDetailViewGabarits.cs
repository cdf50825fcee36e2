/*
 * Plain data holder for an element's extents in a detail view: length, height, thickness, a
 * separate real thickness, and an origin.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class ElementInDetailViewGabarits
    {
        public double Length { get; set; }
        public double Height { get; set; }
        public double Thickness { get; set; }
        public double RealThickness { get; set; }
        public XYZ Origin { get; set; }
    }
}
