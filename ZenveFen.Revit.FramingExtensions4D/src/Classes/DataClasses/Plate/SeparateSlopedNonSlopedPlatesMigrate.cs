using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate
{
    /// <summary>
    /// Settings kept from before sloped plates had settings of their own: where the sloped and the
    /// level plates (or pads, or covers) are set as the same, the sloped ones take a copy of the
    /// level ones.
    /// </summary>
    public static class SeparateSlopedNonSlopedPlatesMigrate
    {
        public static void Migrate(TotalFrame frame)
        {
            Migrate(frame?.DefaultFrameInfo);
        }

        public static void Migrate(DefaultFrameInfo info)
        {
            if (info == null)
            {
                return;
            }

            if (info.SlopedAndNonSlopedBottomPlateAreSymmetrical)
            {
                info.SlopedBottomPlateSettings = ObjectCopier.CloneXML(info.BottomPlateSettings);
            }
            if (info.SlopedAndNonSlopedBottomPadsAreSymmetrical)
            {
                info.SlopedBottomPadSettings = ObjectCopier.CloneXML(info.BottomPadSettings);
            }
            if (info.SlopedAndNonSlopedTopPlateAreSymmetrical)
            {
                info.SlopedTopPlateSettings = ObjectCopier.CloneXML(info.TopPlateSettings);
            }
            if (info.SlopedAndNonSlopedTopCoversAreSymmetrical)
            {
                info.SlopedTopCoverSettings = ObjectCopier.CloneXML(info.TopCoverSettings);
            }
        }
    }
}
