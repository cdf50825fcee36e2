/*
 * Holds one curve used to split a part, with its tag, the curve it was derived from, flags for
 * crossing the outer profile or being an inner split, and the generating element. Both
 * constructors and both copy paths assign references, so every copy shares the same Curve and
 * Element objects.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplittingCurve
    {
        /// <summary>
        /// SplittingCurveComparer judges equality by this curve alone, ignoring every other
        /// property.
        /// </summary>
        public Curve SplitCurve { get; set; }
        public string Tag { get; set; }

        public Curve OriginalCurve { get; set; }
        public bool IntersectsOuterProfile { get;  set; }
        public bool IsInnerSplittingCurve { get;  set; }

        /// <summary>
        /// The element whose geometry produced this curve, or null.
        /// </summary>
        public Element SplitCurveGeneratingElement { get; set; }

        /// <summary>
        /// IsInnerSplittingCurve is never set here, so it stays false.
        /// </summary>
        public SplittingCurve(Curve intersectionLine, Curve originalCurve, string tag = null,bool intersectsOuterProfile = false,Element splitCurveGeneratingElement = null)
        {
            SplitCurve = intersectionLine;
            OriginalCurve = originalCurve;
            Tag = tag;
            IntersectsOuterProfile = intersectsOuterProfile;
            SplitCurveGeneratingElement = splitCurveGeneratingElement;
        }

        /// <summary>
        /// This overload leaves OriginalCurve null.
        /// </summary>
        public SplittingCurve(Curve intersectionLine, string tag = null, bool intersectsOuterProfile = false, bool isInnerSplittingCurve = false,Element splitCurveGeneratingElement = null)
        {
            SplitCurve = intersectionLine;
            Tag = tag;
            IntersectsOuterProfile = intersectsOuterProfile;
            IsInnerSplittingCurve = isInnerSplittingCurve;
            SplitCurveGeneratingElement = splitCurveGeneratingElement;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public SplittingCurve(SplittingCurve baseCurve)
        {
            SplitCurve = baseCurve.SplitCurve;
            Tag = baseCurve.Tag;
            OriginalCurve = baseCurve.OriginalCurve;
            IntersectsOuterProfile = baseCurve.IntersectsOuterProfile;
            // A property added to the class must be copied here by hand, or copies silently get
            // its default value.
            SplitCurveGeneratingElement = baseCurve.SplitCurveGeneratingElement;
        }

        /// <summary>
        /// Shallow copy: unlike the copy constructor, it keeps IsInnerSplittingCurve.
        /// </summary>
        public SplittingCurve CloneSplittingCurve()
        {
            // MemberwiseClone copies every field, including ones added later, without edits here.
            return (SplittingCurve)MemberwiseClone();
        }
    }
}
