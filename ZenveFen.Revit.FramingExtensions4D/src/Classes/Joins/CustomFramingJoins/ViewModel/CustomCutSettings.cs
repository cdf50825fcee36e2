/*
 * Holds the two BridgingCutType choices for a join item's cuts: CutType and CutEndsType.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomCutSettings
    {
        public BridgingCutType CutType
        {
            get;
            set;
        }

        public BridgingCutType CutEndsType
        {
            get;
            set;
        }
        
        /// <summary>
        /// Leaves both values at the BridgingCutType default, which is how the
        /// ItemInJoinVm.CutSettings initializer creates it.
        /// </summary>
        public CustomCutSettings()
        {
        }
        
        public CustomCutSettings(BridgingCutType cutType, BridgingCutType cutEndsType)
        {
            CutType = cutType;
            CutEndsType = cutEndsType;
        }
        
    }
}
