/*
 * Location of a blind birds mouth; Right comes first, so it is the zero value.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum BlindBirdsMouthLocation
    {

        Right,

        Left,
    }
}
