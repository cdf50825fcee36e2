using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Turns the settings of older files, where a member was added to a side of the frame, into
    /// the settings of a custom join item.
    /// </summary>
    public static class ObsoleteNoggingSettingsMigrator
    {
        /// <summary>
        /// The side the member was added to, as the position of a turned item: the external or
        /// internal side, else the centre (by its external side when it was centred to a side).
        /// </summary>
        public static JoinItemRotatedPositionType GetRotatedPosition(BraceAddPossiton addToSide)
        {
            switch (addToSide)
            {
                case BraceAddPossiton.ToExternalSide:
                    return JoinItemRotatedPositionType.External;
                case BraceAddPossiton.ToInternalSide:
                    return JoinItemRotatedPositionType.Internal;
                case BraceAddPossiton.ToCenterSided:
                    return JoinItemRotatedPositionType.CenterExternal;
                default:
                    return JoinItemRotatedPositionType.Center;
            }
        }
    }
}
