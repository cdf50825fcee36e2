/*
 * Layout marking symbol; None is zero, and the eight other members are written to XML by name.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum LayoutLayoutType
    {

        None,

        X,

        XSide,

        Arrow,

        ArrowSide,

        Line,

        Diagonal,

        DiagonalSide,

        X2,
    }
}
