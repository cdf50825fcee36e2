using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark
{
    #region FLOOR CONFIG

    /// <summary>
    /// Makes the floor mark settings consistent by copying the marking parameters of one stud type
    /// onto its paired type.
    /// </summary>
    public static class FloorMarkConfigValidator
    {
        public static void Validate(MarkConfig config)
        {
            try
            {
                //TOP_TRIMMERS
                CopyValuesFromTo(StudType.TopTrimmerStud, StudType.BottomTrimmerStud, config);

                //TOP_CRIPPLE
                CopyValuesFromTo(StudType.TopCrippleStud, StudType.BottomCripleStud, config);

                // Batting configurations also take the wall-end L-end settings from the F-end
                // settings.
                if (config.FrameConfigurationType == DataClasses.DefaultConfig.Config.ConfigurationType.Batting)
                {
                    CopyValuesFromTo(StudType.WallEndFEnd, StudType.WallEndLEnd, config);
                    CopyValuesFromTo(StudType.WallEndFEnd, StudType.WallEndFEnd, config);
                }
            }
            catch { }
        }

        /// <summary>
        /// This method copies marks from beam with one beam type to beam with another beam type
        /// It is said it copyies Marking parameters for examle for top trimmers into bottom trimers
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="config"></param>
        private static void CopyValuesFromTo(StudType from, StudType to, MarkConfig config)
        {
            try
            {
                // First throws when no entry has the type, which the empty catch turns into
                // skipping this copy.
                StudMarkParameters smp = config.StudsMarkParameters.First(x => x.StudsType == from);

                if (smp != null)
                {
                    StudMarkParameters smpTo = config.StudsMarkParameters.First(x => x.StudsType == to);

                    if (smpTo != null)
                    {
                        smp.CopyValuesTo(smpTo);
                    }
                }
            }
            catch { }
        }
    }

    #endregion FLOOR CONFIG
}
