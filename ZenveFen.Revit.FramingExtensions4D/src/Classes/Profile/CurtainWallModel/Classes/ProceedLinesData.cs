using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    /// <summary>
    /// Sorts lines into continuous chains, each line starting where the one before it ends.
    /// </summary>
    public class ProceedLinesData
    {
        private readonly List<Line> _lines;

        public ProceedLinesData(List<Line> lines)
        {
            _lines = lines;
        }

        /// <summary>
        /// The chains, each in order from its first line: a chain grows at its end by a line that
        /// starts where it ends, and at its start by a line that ends where it starts. Every line
        /// stands in one chain.
        /// </summary>
        public List<List<Curve>> GetLinesContinuos()
        {
            var left = new List<Line>(_lines);
            var chains = new List<List<Curve>>();
            while (left.Count > 0)
            {
                var chain = new List<Curve> { left[0] };
                left.RemoveAt(0);
                bool grown = true;
                while (grown)
                {
                    grown = false;
                    XYZ start = chain[0].GetEndPoint(0);
                    XYZ end = chain[chain.Count - 1].GetEndPoint(1);
                    for (int i = 0; i < left.Count; i++)
                    {
                        if (left[i].GetEndPoint(0).IsAlmostEqualTo(end))
                        {
                            chain.Add(left[i]);
                        }
                        else if (left[i].GetEndPoint(1).IsAlmostEqualTo(start))
                        {
                            chain.Insert(0, left[i]);
                        }
                        else
                        {
                            continue;
                        }
                        left.RemoveAt(i);
                        grown = true;
                        break;
                    }
                }
                chains.Add(chain);
            }
            return chains;
        }
    }
}
