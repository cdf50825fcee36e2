/*
 * Feed shape at a chamfer: round, 45 degree or 90 degree.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum ChamferFeed
    {

        FeedRound,

        FeedDegree45,

        FeedDegree90,
    }
}
