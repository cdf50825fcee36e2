/*
 * Pairs marking info with the member it marks, one entry per stud marking.
 */
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public class PositionMarking
    {
        public MarkingInfo Marking { get; set; }
        public MemberM MarkedMember { get; set; }
    }
}
