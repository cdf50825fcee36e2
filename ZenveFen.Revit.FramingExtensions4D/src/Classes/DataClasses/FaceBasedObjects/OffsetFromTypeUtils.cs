/*
 * Chooses localized captions for each OffsetFromType and decides which offset references may be
 * offered for a given stud type and tool. The wood-or-steel global tool mode changes both: wood
 * tools swap left and right captions for DetailsOnStud, and steel tools change flange captions and
 * the validity rules. FixOpenClosed uses IsValid with DetailsOnHorizontal to replace a rejected
 * OffsetFrom in VerticalHolesInfo settings.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    public static class OffsetFromTypeUtils
    {
        /// <summary>
        /// Maps the enum to a caption through Ac.Mui.Localization. For example, FromRight with a
        /// wood tool and StudType.DetailsOnStud yields the "left" caption. Values not listed in the
        /// switch fall through to an empty caption.
        /// </summary>
        public static string GetCaption(OffsetFromType enu, StudType studType)
        {
            // Left and right are mirrored only in this combination. Any other stud type, or a
            // non-wood tool, keeps the literal side.
            bool itIsReverseStud = GLOBAL_STATE.IsWoodTool() && studType == StudType.DetailsOnStud;
            switch (enu)
            {
                case OffsetFromType.FromRight:
                    if (itIsReverseStud)
                    {
                        return Ac.Mui.Localization.GetString("globalCaptionHoleOffsetLeft");
                    }
                    return Ac.Mui.Localization.GetString("globalCaptionHoleOffsetRight");

                case OffsetFromType.FromCenter:
                    return Ac.Mui.Localization.GetString("globalCaptionHoleOffsetCenter");
                case OffsetFromType.FromLeft:
                    if (itIsReverseStud)
                    {
                        return Ac.Mui.Localization.GetString("globalCaptionHoleOffsetRight");
                    }
                    return Ac.Mui.Localization.GetString("globalCaptionHoleOffsetLeft");
                case OffsetFromType.FromLeftAndRight:
                    return Ac.Mui.Localization.GetString("globalCaptionHoleOffsetLeftAndRight");
                case OffsetFromType.FromClosedFace:
                    return Ac.Mui.Localization.GetString("globalCaptionClosedFace");
                case OffsetFromType.FromOpenFace:
                    return Ac.Mui.Localization.GetString("globalCaptionOpenFace");
                // The steel tool labels the two outer references as flanges, and every other tool
                // labels them as faces.
                case OffsetFromType.FromExternalFlange:
                    if (GLOBAL_STATE.IsSteelTool())
                        return Ac.Mui.Localization.GetString("globalCaptionExernalFlange");
                    return Ac.Mui.Localization.GetString("globalCaptionExernalFace");
                case OffsetFromType.FromInternalFlange:
                    if (GLOBAL_STATE.IsSteelTool())
                        return Ac.Mui.Localization.GetString("globalCaptionInternalFlange");
                    return Ac.Mui.Localization.GetString("globalCaptionInternalFace");
                case OffsetFromType.FromFrameLeft:
                    return Ac.Mui.Localization.GetString("globalCaptionLeftSide");
                case OffsetFromType.FromFrameRight:
                    return Ac.Mui.Localization.GetString("globalCaptionRightSide");
            }
            return "";
        }
        /// <summary>
        /// Returns true when the reference can be used for the given stud type under the current
        /// tool.
        /// </summary>
        public static bool IsValid(OffsetFromType enu, StudType st)
        {
            // These four references are rejected whatever the tool or stud type.
            if (enu == OffsetFromType.FromExternalFlange || enu == OffsetFromType.FromInternalFlange || enu == OffsetFromType.FromFrameLeft || enu == OffsetFromType.FromFrameRight)
            {
                return false;
            }
            if (GLOBAL_STATE.IsSteelTool())
            {
                // With the steel tool, every remaining reference is accepted except FromCenter on
                // DetailsOnStud.
                return !(st == StudType.DetailsOnStud && enu == OffsetFromType.FromCenter);
            }
            // For other tools, open and closed faces are the only remaining references rejected.
            // For example, FromOpenFace returns false.
            return !IsOpenClosedFace(enu);
        }

        public static bool IsOpenClosedFace(OffsetFromType enu)
        {
            return enu == OffsetFromType.FromOpenFace || enu == OffsetFromType.FromClosedFace;
        }

        /// <summary>
        /// Validates the reference as if the holes were on horizontal members. When it is rejected,
        /// OffsetFrom is overwritten with FromOpenFace. A null settings object throws on property
        /// access, and the empty catch swallows that exception, so the call does nothing.
        /// </summary>
        public static void FixOpenClosed(FaceBasedObjects.VerticalHolesInfo settings)
        {
            try
            {
                if (!OffsetFromTypeUtils.IsValid(settings.OffsetFrom, StudType.DetailsOnHorizontal))
                {
                    settings.OffsetFrom = OffsetFromType.FromOpenFace;
                }
            }
            catch { }
        }

    }
}
