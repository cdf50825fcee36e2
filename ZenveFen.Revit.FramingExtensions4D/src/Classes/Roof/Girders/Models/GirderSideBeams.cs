/*
 * Pairs the From and To side-beam groups whose curves define a girder's plane datum and ridge
 * boundary.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

public class GirderSideBeams
{
    public GirderSideBeam FromBeam { get; set; }
    public GirderSideBeam ToBeam { get; set; }
}
