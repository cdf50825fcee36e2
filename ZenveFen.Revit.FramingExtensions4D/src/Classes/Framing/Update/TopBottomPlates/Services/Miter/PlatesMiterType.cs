/*
 * Three plate miter cases: plain end point to end point, and two variants for stepped ridges.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public enum PlatesMiterType
    {
        EndPointToEndPointPlates,
        HigherSegmentInSteppedRidgeConnectsToProfileShorterSegmentToRidge,
        EndPointToEndPointPlatesWithSteppedRidge
    }
}
