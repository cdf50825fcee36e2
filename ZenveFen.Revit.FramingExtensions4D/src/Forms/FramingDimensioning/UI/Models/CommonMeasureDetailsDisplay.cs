/*
 * Pairs a display name with a CommonMeasureDetailsWrapper for listing in the UI. Both are fixed in
 * the constructor, and the class raises no change notification of its own.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models
{
    public class CommonMeasureDetailsDisplay
    {
        #region Constructors
        
        public CommonMeasureDetailsDisplay(string name ,CommonMeasureDetailsWrapper commonMeasureDetails)
        {
            Name = name;
            CommonMeasureDetails = commonMeasureDetails;
        }
        
        public string Name { get; private set; }

        public CommonMeasureDetailsWrapper CommonMeasureDetails { get; private set; }

        #endregion Constructors    
    }
}
