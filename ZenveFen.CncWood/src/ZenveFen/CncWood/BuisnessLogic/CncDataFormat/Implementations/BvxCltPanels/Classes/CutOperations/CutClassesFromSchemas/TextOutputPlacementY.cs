/*
 * Vertical text placement, with the same pmMin, pmCenter and pmMax members as the X axis.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum TextOutputPlacementY
    {

        pmMin,

        pmCenter,

        pmMax,
    }
}
