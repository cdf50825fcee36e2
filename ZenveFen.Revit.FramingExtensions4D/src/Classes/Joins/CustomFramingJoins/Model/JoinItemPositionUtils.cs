using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Where the items of a custom join stand: at an inner or outer side (1 or 2), at a side by
    /// the centre, or at the centre; and what the positions are called for ridges, studs,
    /// noggings and the bottom trimmers of joined openings.
    /// </summary>
    public static class JoinItemPositionUtils
    {
        public static bool IsExternalInternalSide(JoinItemPossition position)
        {
            return position == JoinItemPossition.InternalSide1 || position == JoinItemPossition.InternalSide2
                   || position == JoinItemPossition.ExternalSide1 || position == JoinItemPossition.ExternalSide2;
        }

        /// <summary>The items of the outer side are drawn from left to right; those of the inner side the other way.</summary>
        public static bool BeamDrawDirectionIsToRight(JoinItemPossition position)
        {
            return position == JoinItemPossition.ExternalSide1 || position == JoinItemPossition.ExternalSide2;
        }

        /// <summary>A position by the centre, where no spacing applies.</summary>
        public static bool IsCenter(JoinItemPossition position)
        {
            return position == JoinItemPossition.Center || position == JoinItemPossition.CenterSide1 || position == JoinItemPossition.CenterSide2;
        }

        /// <summary>On a ridge, side 1 is the side of the higher segment.</summary>
        public static bool IsRidgeHigherSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.InternalSide1 || position == JoinItemPossition.ExternalSide1 || position == JoinItemPossition.CenterSide1;
        }

        public static bool IsRidgeLowerSide(JoinItemPossition position)
        {
            return position == JoinItemPossition.InternalSide2 || position == JoinItemPossition.ExternalSide2 || position == JoinItemPossition.CenterSide2;
        }

        /// <summary>Side 1: the left side of a stud, the higher side of a simple ridge.</summary>
        public static bool IsLeftSideStudOrSimpleRidge(this JoinItemPossition position)
        {
            return IsRidgeHigherSide(position);
        }

        /// <summary>Side 2: the right side of a stud, the lower side of a simple ridge.</summary>
        public static bool IsRightSideStudOrSimpleRidge(this JoinItemPossition position)
        {
            return IsRidgeLowerSide(position);
        }

        /// <summary>
        /// In the bottom trimmer block of a joined opening, side 1 (the left block) is the window
        /// side and side 2 (the right block) the door side.
        /// </summary>
        public static bool IsJoinedBottomTrimmerWindowSide(this JoinItemPossition position)
        {
            return IsRidgeHigherSide(position);
        }

        public static bool IsJoinedBottomTrimmerDoorSide(this JoinItemPossition position)
        {
            return IsRidgeLowerSide(position);
        }

        public static string GetRidgeTranslation(JoinItemPossition position)
        {
            return Translate(position, "Ridge", "Higher Side", "Lower Side");
        }

        public static string GetStudTranslation(JoinItemPossition position)
        {
            return Translate(position, "Stud", "Left Side", "Right Side");
        }

        public static string GetNoggingTranslation(JoinItemPossition position)
        {
            return Translate(position, "Nogging", "Bottom Side", "Top Side");
        }

        public static string GetJoinedBottomTrimmerTranslation(JoinItemPossition position)
        {
            return Translate(position, "JoinedBottomTrimmer", "Left Opening", "Right Opening");
        }

        public static string GetJoinedBottomTrimmerWindowWindowTranslation(JoinItemPossition position)
        {
            return Translate(position, "JoinedBottomTrimmerWindowWindow", "Left Window", "Right Window");
        }

        /// <summary>The name of the position in the terms of the member: its sides 1 and 2 named side1 and side2.</summary>
        private static string Translate(JoinItemPossition position, string member, string side1, string side2)
        {
            string key = "globalCaption" + member + position;
            switch (position)
            {
                case JoinItemPossition.InternalSide1:
                    return FramingLocalizationUtils.GetString(key, side1 + " Inner");
                case JoinItemPossition.InternalSide2:
                    return FramingLocalizationUtils.GetString(key, side2 + " Inner");
                case JoinItemPossition.ExternalSide1:
                    return FramingLocalizationUtils.GetString(key, side1 + " Outer");
                case JoinItemPossition.ExternalSide2:
                    return FramingLocalizationUtils.GetString(key, side2 + " Outer");
                case JoinItemPossition.CenterSide1:
                    return FramingLocalizationUtils.GetString(key, side1 + " by Center");
                case JoinItemPossition.CenterSide2:
                    return FramingLocalizationUtils.GetString(key, side2 + " by Center");
                default:
                    return FramingLocalizationUtils.GetString(key, position.ToString());
            }
        }
    }
}
