// Stand-in for Autodesk.Revit.DB.DimensionSegment (Revit API): one segment of a dimension with several references: its measured value, the value's text and the middle of its stretch.
namespace Autodesk.Revit.DB
{
    public class DimensionSegment
    {
        internal DimensionSegment(double value, string valueString, XYZ origin)
        {
            Value = value;
            ValueString = valueString;
            Origin = origin;
        }

        public double? Value { get; }

        public string ValueString { get; }

        public XYZ Origin { get; }

        /// <summary>The text shown instead of the value; null shows the value.</summary>
        public string ValueOverride { get; set; }
    }
}
