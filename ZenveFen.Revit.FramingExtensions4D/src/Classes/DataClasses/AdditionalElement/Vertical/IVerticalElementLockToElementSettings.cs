/*
 * Holds the settings that lock a vertical element to a reference. They give the reference to
 * measure from, the side of a selected stud, an offset, and a distance from the lock.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;

    public interface IVerticalElementLockToElementSettings
    {
        MeasureDirection LockDirectionForm { get; set; }

        InsertDirection DirectionFromSelected { get; set; }

        double Offset { get; set; }

        double DistanceFromLock { get; set; }
    }
}
