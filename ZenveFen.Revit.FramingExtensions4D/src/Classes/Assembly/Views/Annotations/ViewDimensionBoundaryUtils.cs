using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations
{
    public static class ViewDimensionBoundaryUtils
    {
        /// <summary>
        /// The boundary that dimensions and annotations of the view keep within: the sides of its
        /// crop box moved inwards by the distance given; null when the view is not cropped.
        /// </summary>
        public static ViewDimensionBoundary GetViewDimensionsBoundary(Document doc, View view, double inset) =>
            view?.CropBox != null && view.CropBoxActive ? ViewDimensionBoundary.GetCropBoxPlanes(view, inset) : null;
    }
}
