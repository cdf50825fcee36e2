/*
 * Cuts one beam against the beams in its bounding box, generic over Element subtypes, returning a
 * bool.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    using System.Collections.Generic;

    public interface ICutBeamsWithBeamEndCutter
    {
        bool Cut<T>(T beam, IEnumerable<T> beamsInBBox) where T : Element;
    }
}
