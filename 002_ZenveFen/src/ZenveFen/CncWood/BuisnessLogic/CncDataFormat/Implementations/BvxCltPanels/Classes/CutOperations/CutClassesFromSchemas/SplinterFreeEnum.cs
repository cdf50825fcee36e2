namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{

    [System.SerializableAttribute()]
    public enum SplinterFreeEnum
    {

        sfNone,

        sfToolPath,

        sfAdditionalOperationInside,

        sfAdditionalOperationOutside,

        sfRegardless,
    }
}
