/*
 * Wraps each curve of one profile side in a PartEdgeInfo tagged with the given position; a null
 * curve list throws inside the try and leaves Edges empty.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public class PartSideInfo
    {
        public List<PartEdgeInfo> Edges = new List<PartEdgeInfo>();
        public PartSideInfo(List<Curve> bottomCurves, EdgePosition position)
        {
            try
            {
                foreach (var curve in bottomCurves)
                {
                    Edges.Add(new PartEdgeInfo(curve, position));
                }
            }
            catch { }
        }
    }
}
