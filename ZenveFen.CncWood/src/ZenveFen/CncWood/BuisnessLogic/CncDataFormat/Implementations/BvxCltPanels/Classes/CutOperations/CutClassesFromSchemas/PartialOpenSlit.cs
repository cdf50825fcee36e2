/*
 * Holds a partial open slit operation with the same attribute set as OpenSlit: position X, Y, Z,
 * three rotations, AlignDimensionY, DimensionY and Depth, plus Description and the AnyAttr
 * catch-all. XmlSerializer writes each public property as an attribute of the one element, through
 * a private backing field with no logic. Decimals and the alignment enum are always written, 0 or
 * their default when unset, while a null Description or AnyAttr is left out.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// The root element is named PartialOpenSlit in no namespace, and IsNullable false keeps a null
    /// object from being written as xsi:nil.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Serializable()]
    public class PartialOpenSlit : OperationBaseBvx {
        
        private string descriptionField;
        
        /// <summary>
        /// X, Y and Z are decimals, so an absent attribute and an explicit 0 both read back as 0.
        /// </summary>
        private decimal xField;
        
        private decimal yField;
        
        private decimal zField;
        
        private decimal rotationXField;
        
        private decimal rotationYField;
        
        private decimal rotationZField;
        
        /// <summary>
        /// Always written as an enum value; if it was never assigned, the enum's default value is
        /// used.
        /// </summary>
        private AlignmentType alignDimensionYField;
        
        /// <summary>
        /// DimensionY and Depth are stored as given with no range or sign check, and both are
        /// written even when 0.
        /// </summary>
        private decimal dimensionYField;
        
        private decimal depthField;
        
        private System.Xml.XmlAttribute[] anyAttrField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal X {
            get {
                return this.xField;
            }
            set {
                this.xField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Y {
            get {
                return this.yField;
            }
            set {
                this.yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Z {
            get {
                return this.zField;
            }
            set {
                this.zField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationX {
            get {
                return this.rotationXField;
            }
            set {
                this.rotationXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationY {
            get {
                return this.rotationYField;
            }
            set {
                this.rotationYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationZ {
            get {
                return this.rotationZField;
            }
            set {
                this.rotationZField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AlignmentType AlignDimensionY {
            get {
                return this.alignDimensionYField;
            }
            set {
                this.alignDimensionYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal DimensionY {
            get {
                return this.dimensionYField;
            }
            set {
                this.dimensionYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
        /// <summary>
        /// Attributes of the element that no property matches are gathered here on reading and
        /// written back on writing; null adds none.
        /// </summary>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
}
