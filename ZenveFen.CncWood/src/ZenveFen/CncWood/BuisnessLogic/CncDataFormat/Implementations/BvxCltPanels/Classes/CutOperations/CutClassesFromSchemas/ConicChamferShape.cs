/*
 * Shape of a conic chamfer, Round (the zero default) or Square.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum ConicChamferShape
    {

        Round,

        Square,
    }
}
