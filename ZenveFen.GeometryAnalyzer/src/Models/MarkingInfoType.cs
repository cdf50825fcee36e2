/*
 * Five marking info kinds; Beam, being zero, is the default.
 */
namespace ZenveFen.GeometryAnalyzer.Models
{
    public enum MarkingInfoType
    {
        Beam,
        Dummy,
        EndMark,
        Stud,
        StudPosition
    }
}
