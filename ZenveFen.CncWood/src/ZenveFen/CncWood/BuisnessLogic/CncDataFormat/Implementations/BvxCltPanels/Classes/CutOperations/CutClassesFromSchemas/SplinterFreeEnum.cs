/*
 * Splinter-free choices for cuts, serialized by member name except the two numeric-named members.
 */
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

        /// <summary>
        /// XmlSerializer writes this member as "0" and maps "0" back to it.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        _0,

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        _1,
    }
}
