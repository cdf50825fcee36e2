using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// An added stud that supports a member (a sill or header it is set under, a curtain wall it
    /// carries), placed along a curve that its updater works out.
    /// </summary>
    public class AdditionalVerticalAdditionalStudCreateData : AdditionalVerticalCreateData
    {
        public AdditionalVerticalAdditionalStudCreateData()
        {
        }

        public AdditionalVerticalAdditionalStudCreateData(AdditionalVerticalInfo settings) : base(settings)
        {
        }

        /// <summary>
        /// Gives the stud its segment, the first time, and lays the segment along the curve.
        /// </summary>
        public void InitAndSetCurve(Curve curve)
        {
            if (CreatedSegment == null)
            {
                CreatedSegment = new VerticalFrameSegment(curve);
            }
            else if (CreatedSegment.ProfileCurve == null)
            {
                CreatedSegment.ProfileCurve = new ProfileCurve(curve);
            }
            else
            {
                CreatedSegment.ProfileCurve.SetCurve(curve);
            }
        }

        /// <summary>
        /// A support stud stands under the member it carries, so it may cross an opening's box.
        /// </summary>
        public static bool IsAllowedToCrossOpenings(bool isSupportStud)
        {
            return isSupportStud;
        }
    }
}
