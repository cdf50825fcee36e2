/*
 * Holds a split curve, the element that produced it and the division profile for its joint.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.BeamWithDivisionProfile
{
    /// <summary>
    /// A split curve and the division profile that the element it comes from gives its joint.
    /// </summary>
    public class SplitCurveWithDivisionProfileData
    {
        public SplitCurveWithDivisionProfileData(SplittingCurve splittingCurve, DivisionProfileData divisionProfileData)
        {
            // Curve and element are taken from the splitting curve, so a null splittingCurve
            // throws here.
            SplitCurve = splittingCurve.SplitCurve;
            SplitCurveGeneratingElement = splittingCurve.SplitCurveGeneratingElement;
            DivisionProfileData = divisionProfileData;
        }

        public SplitCurveWithDivisionProfileData(SplitCurveWithDivisionProfileData source)
        {
            // The copy takes the same Curve, Element and profile objects as the source; later
            // reassigning a property on one does not change the other.
            SplitCurve = source.SplitCurve;
            SplitCurveGeneratingElement = source.SplitCurveGeneratingElement;
            DivisionProfileData = source.DivisionProfileData;
        }

        public Curve SplitCurve { get; set; }

        public Element SplitCurveGeneratingElement { get; set; }

        public DivisionProfileData DivisionProfileData { get; set; }
    }
}
