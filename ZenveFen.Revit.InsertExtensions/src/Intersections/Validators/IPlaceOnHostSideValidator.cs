using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Intersections.Validators
{
    /// <summary>
    /// Says on which sides of the host a detail joined to a found element may be placed.
    /// </summary>
    public interface IPlaceOnHostSideValidator
    {
        bool IsAllowedToPlaceOnHostSide(XYZ hostSide);

        XYZ GetConnectedElementFoundOnHostSide();

        XYZ GetVectorToConnectedElement();
    }
}
