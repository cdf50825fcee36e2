using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Marks the plate ends that meet a perpendicular (vertical) profile segment as ends, as a
    /// wall's left and right ends are.
    /// </summary>
    public interface ILeftRightSetter
    {
        /// <summary>current is perpendicular: next's start meets it.</summary>
        void CurrentIsPerpendicularSetNext(ProfileSegment current, ProfileSegment next);

        /// <summary>next is perpendicular: current's end meets it.</summary>
        void NextIsPerpendicularSetCurrent(ProfileSegment current, ProfileSegment next);
    }
}
