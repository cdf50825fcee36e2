/*
 * Carries one placed sleeper instance with its location curve, host split model and index, and
 * derives the placement type from the instance's family.
 */
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Common;
using ZenveFen.SplitExtentions.Models;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.DTO
{
    public class InsertedSleeperData
    {
        public Curve LC { get; set; }

        public FamilyInstance Sleeper { get; set; }


        public int SleeperIndex { get; set; } = 1;

        public HostSplitM HostModel { get; set; }


        public FamilyPlacementType PlacementType
        {
            get
            {
                // If the sleeper, its symbol or its family is null, CurveDrivenStructural is
                // reported, so parameter code then treats the sleeper as not curve-based.
                return this.Sleeper?.Symbol?.Family?.FamilyPlacementType ?? FamilyPlacementType.CurveDrivenStructural;
            }
        }

    }
}
