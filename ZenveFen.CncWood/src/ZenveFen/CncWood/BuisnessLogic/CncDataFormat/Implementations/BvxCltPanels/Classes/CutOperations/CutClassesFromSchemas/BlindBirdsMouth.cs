namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas {
    /// <summary>
    /// Schema-bound class of the BVX BlindBirdsMouth operation; it carries the frame and number of every
    /// operation, and no attribute of its own is written.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class BlindBirdsMouth : OperationBaseBvx {
    }
}
