// Stand-in for Autodesk.Revit.DB.Dimension (Revit API): a dimension in a view, holding its line,
// its references and its type.
namespace Autodesk.Revit.DB
{
    public class Dimension : Element
    {
        public Dimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            View = view;
            Curve = line;
            References = references;
            DimensionType = dimensionType;
            OwnerViewId = view?.Id ?? ElementId.InvalidElementId;
            Category = new Category(BuiltInCategory.OST_Dimensions);
            if (dimensionType != null)
            {
                TypeId = dimensionType.Id;
            }
        }

        public View View { get; }

        public Curve Curve { get; internal set; }

        public ReferenceArray References { get; }

        public DimensionType DimensionType { get; set; }

        /// <summary>
        /// Stand-in: the segments between the references, in order along the line, when there are
        /// more than two references (Revit gives none for a one-segment dimension). A segment's
        /// value is the distance between the points of its two references along the line (their
        /// global points; references without one take no part); its text is in millimetres for a
        /// metric document, in feet otherwise.
        /// </summary>
        private DimensionSegmentArray _segments;

        public DimensionSegmentArray Segments
        {
            get
            {
                var segments = new System.Collections.Generic.List<DimensionSegment>();
                var line = Curve as Line;
                var points = new System.Collections.Generic.List<XYZ>();
                foreach (Reference reference in References)
                    if (reference?.GlobalPoint != null) points.Add(reference.GlobalPoint);
                if (line != null && References.Size > 2)
                {
                    XYZ start = line.GetEndPoint(0);
                    points.Sort((a, b) => (a - start).DotProduct(line.Direction).CompareTo((b - start).DotProduct(line.Direction)));
                    bool metric = Document?.DisplayUnitSystem != DisplayUnit.IMPERIAL;
                    for (int i = 0; i + 1 < points.Count; i++)
                    {
                        double value = (points[i + 1] - points[i]).DotProduct(line.Direction);
                        string text = metric
                            ? System.Math.Round(value * 304.8).ToString(System.Globalization.CultureInfo.InvariantCulture)
                            : System.Math.Round(value, 4).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        segments.Add(new DimensionSegment(value, text, (points[i] + points[i + 1]) / 2));
                    }
                }
                return _segments ?? (_segments = new DimensionSegmentArray(segments)); // measured once, kept with their overrides
            }
        }
    }
}
