/*
 * Selects the origin point of an added detail: start, end, on a face, closer to the picked point,
 * or both.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public enum OriginPointType
    {
        StartPoint,

        EndPoint,

        StartPointOnFace,

        EndPointOnFace,

        StartEndPointCloserToPickedPoint,

        StartAndEndPoint,
    }
}
