/*
 * Analysis result for one host frame: the source CncFrame, its bounding planes, frame vectors,
 * corner points and bounding sizes, a transform to XYZ, and its parsed layers.
 */
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public interface IParsedHost
    {
        DocumentContainer DocH { get; set; }

        CncFrame Frame { get; set; }

        BoundingPlanes BP { get; set; }

        FrameVectors FrameVectors { get; set; }

        List<XYZ> CornerPoints { get; set; }
        /// <summary>
        /// Length, height and thickness of the bounding box, each stored as a double.
        /// </summary>
        double BoundingL { get; set; }
        double BoundingH { get; set; }
        double BoundingThickness { get; set; }

        Transform RotationToXYZTransform { get; set; }

        List<IParsedLayer> ParsedLayers { get; set; }
    }
}
