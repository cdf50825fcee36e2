using Autodesk.Revit.DB;

using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers
{
    /// <summary>
    /// A parsed sheet part: besides the element contract it carries its profile contour, the frame
    /// corner points and the cuts found on it, and its element's UniqueId, by which the element is
    /// found again after the document changes. All are settable, so parsers can fill them after
    /// construction.
    /// </summary>
    public interface IParsedSheat : IParsedElement
    {
        string ElementUID { get; set; }

        ProfileByVectors ProfileContour { get; set; }

        BoundaryPointsByFrame CornerPoints { get; set; }

        List<ICut> Cuts { get; set; }

        /// <summary>The sheet's length, width and height as its solids give them.</summary>
        double L_by_Solids { get; }

        double W_by_Solids { get; }

        double H_by_Solids { get; }

        /// <summary>The same along the sheet's position vectors, as it lies on the machine: the width in its face, the height its thickness.</summary>
        double L_by_Solids_PV { get; }

        double W_by_Solids_PV { get; }

        double H_by_Solids_PV { get; }
    }
}
