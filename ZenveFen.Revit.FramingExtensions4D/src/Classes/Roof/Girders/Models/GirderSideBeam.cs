/*
 * Collects the beams on one side of a girder and exposes their combined location curve.
 */
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

public class GirderSideBeam
{
    public List<Element> Beams { get; set; } = new List<Element>();

    private Curve _lc;
    public Curve LC
    {
        get
        {
            // Computed on the first read with a non-empty Beams by joining all beams' curves into
            // one line through their most distant points, then cached; later Beams changes take
            // effect only after LC is set back to null.
            if (_lc == null && !Beams.IsNullOrEmptyIList())
            {
                List<Curve> lcs = new List<Curve>();
                Beams.ForEach(b => { lcs.Add(b.GetLocationCurveCurve()); });
                _lc = lcs.ConnectToOneLineByMostDistantPoints();
            }
            return _lc;
        }
        set { _lc = value; }
    }

}
