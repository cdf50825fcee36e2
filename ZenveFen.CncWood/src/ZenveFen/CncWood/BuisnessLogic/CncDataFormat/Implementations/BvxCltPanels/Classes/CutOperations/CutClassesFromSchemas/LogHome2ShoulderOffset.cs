/*
 * Shoulder offset direction, Backward, Centered or Forward, with the same members as
 * LogHomeShoulderOffset.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum LogHome2ShoulderOffset
    {

        Backward,

        Centered,

        Forward,
    }
}
