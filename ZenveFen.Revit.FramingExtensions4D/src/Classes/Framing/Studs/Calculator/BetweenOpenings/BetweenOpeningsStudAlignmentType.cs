/*
 * Lists the ways studs between openings can be aligned, each value carrying a localization key for
 * its display text and a type converter for property grids, plus an extension that says which
 * options depend on king studs.
 */
using System.ComponentModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings
{
    [TypeConverter(typeof(BetweenOpeningsStudAlignmentTypeConverter))]
    public enum BetweenOpeningsStudAlignmentType
    {
        [LocalizedDescription("enumStudsBetweenOpeningsAlignmentTypeNew2_None")]
        None,

        [LocalizedDescription("enumStudsBetweenOpeningsAlignmentTypeNew2_AlignWithOpeningLeftSide")]
        AlignWithOpeningLeftSide,

        [LocalizedDescription("enumStudsBetweenOpeningsAlignmentTypeNew2_AlignWithOpeningRightSide")]
        AlignWithOpeningRightSide,

        [LocalizedDescription("enumStudsBetweenOpeningsAlignmentTypeNew2_AlignWithOpeningKingSides")]
        AlignWithOpeningKingSides,

        [LocalizedDescription("enumStudsBetweenOpeningsAlignmentTypeNew2_AlignWithOpeningKinAxis")]
        AlignWithOpeningKinAxis
    }

    public static class BetweenOpeningsStudAlignmentTypeExtensions
    {
        /// <summary>
        /// True only for AlignWithOpeningKingSides and AlignWithOpeningKinAxis. None and the left
        /// or right opening side options return false.
        /// </summary>
        public static bool IsKingsDependant(this BetweenOpeningsStudAlignmentType enu)
        {
            return enu == BetweenOpeningsStudAlignmentType.AlignWithOpeningKinAxis ||
                   enu == BetweenOpeningsStudAlignmentType.AlignWithOpeningKingSides;
        }
    }
}
