/*
 * Single-method contract whose implementers set Z deltas for sloped roofs, taking no input.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ
{
    public interface ISetZDeltas
    {
        void SetZDeltas();
    }
}
