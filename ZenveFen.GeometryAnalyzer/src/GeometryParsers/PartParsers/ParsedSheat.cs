using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers
{
    /// <summary>
    /// A sheet part as a layer's parser finds it: its element (and UniqueId), bounding planes,
    /// profile contour, corner points in the frame and cuts. Its sizes are the distances between
    /// its opposite bounding planes: length between Left and Right, width between Front and Back,
    /// height between Top and Bottom; or, along its position vectors, as the sheet lies on the
    /// machine: length between Left and Right, width in its face between Top and Bottom, height
    /// (its thickness) between Front and Back.
    /// </summary>
    public class ParsedSheat : IParsedSheat
    {
        public ParsedSheat(Element e)
        {
            E = e;
            ElementUID = e?.UniqueId;
        }

        public Element E { get; set; }

        public Document Doc => E?.Document;

        public BoundingPlanes BP { get; set; }

        public PositionVectors PV { get; set; }

        public BoundingPlanes BpByElementPv { get; set; }

        public string ElementUID { get; set; }

        public ProfileByVectors ProfileContour { get; set; }

        public BoundaryPointsByFrame CornerPoints { get; set; }

        public List<ICut> Cuts { get; set; } = new List<ICut>();

        public double L_by_Solids => Between(BP.Left, BP.Right);

        public double W_by_Solids => Between(BP.Front, BP.Back);

        public double H_by_Solids => Between(BP.Top, BP.Bottom);

        public double L_by_Solids_PV => Between(BP.FindPlaneByNormal(PV?.Left), BP.FindPlaneByNormal(PV?.Right));

        public double W_by_Solids_PV => Between(BP.FindPlaneByNormal(PV?.Top), BP.FindPlaneByNormal(PV?.Bottom));

        public double H_by_Solids_PV => Between(BP.FindPlaneByNormal(PV?.Front), BP.FindPlaneByNormal(PV?.Back));

        // The distance between two opposite planes; 0 when one is missing.
        private static double Between(Plane side, Plane opposite) =>
            side == null || opposite == null ? 0 : System.Math.Abs((side.Origin - opposite.Origin).DotProduct(side.Normal));
    }
}
