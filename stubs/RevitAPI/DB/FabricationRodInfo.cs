// Stand-in for Autodesk.Revit.DB.FabricationRodInfo (Revit API): the rods of a fabrication hanger.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationRodInfo
    {
        private readonly List<XYZ> _rodEnds = new List<XYZ>();
        private readonly List<double> _rodLengths = new List<double>();

        public int RodCount => _rodEnds.Count;

        /// <summary>Stand-in: the host adds a rod that ends at the point and has the length.</summary>
        public void AddRod(XYZ endPosition, double length)
        {
            _rodEnds.Add(endPosition);
            _rodLengths.Add(length);
        }

        public double GetRodLength(int rodIndex) => _rodLengths[rodIndex];

        public XYZ GetRodEndPosition(int rodIndex) => _rodEnds[rodIndex];
    }
}
