/*
 * Plunge mode for a slit; UseStrategyPlungeType is zero, otherwise None or a plunge along X, Y, XY
 * or Z.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum SlitPlungeType
    {

        UseStrategyPlungeType,

        None,

        DirectionX,

        DirectionY,

        DirectionXY,

        DirectionZ,
    }
}
