/*
 * Describes a step-shaped machining operation as a flat set of XML attributes on its own root
 * element, for XmlSerializer to read and write. Every numeric value is a decimal with no Specified
 * flag, so each one is always written, including 0. String attributes are left out while null.
 * AnyAttr collects any attribute on the element that matches no property, so unrecognised
 * attributes survive a read-write round trip.
 */
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas {
    /// <summary>
    /// XmlRoot with an empty namespace makes Step a root element with no namespace. IsNullable
    /// false means no xsi:nil form is produced for it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Step : OperationBaseBvx {
        private string descriptionField;

        /// <summary>
        /// Position, the three rotations, the two shear angles and the depth are decimals, so
        /// values read as text are kept in decimal form rather than rounded into binary floating
        /// point.
        /// </summary>
        private decimal xField;

        private decimal yField;

        private decimal zField;

        private decimal rotationXField;

        private decimal rotationYField;  

        private decimal rotationZField;

        private decimal shearAngleXZField;

        private decimal shearAngleZXField;

        /// <summary>
        /// Infinite is a string here, not an enum or a bool, so the serializer accepts any text for
        /// it and writes it back exactly as read.
        /// </summary>
        private string infiniteField;

        private decimal depthField;

        /// <summary>
        /// Holds unmatched attributes for AnyAttr. It stays null when nothing unmatched was read,
        /// and then nothing extra is written.
        /// </summary>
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
        public decimal ShearAngleXZ {
            get {
                return this.shearAngleXZField;
            }
            set {
                this.shearAngleXZField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ShearAngleZX {
            get {
                return this.shearAngleZXField;
            }
            set {
                this.shearAngleZXField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Infinite {
            get {
                return this.infiniteField;
            }
            set {
                this.infiniteField = value;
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
        /// XmlAnyAttribute routes every input attribute that no property claims into this array. On
        /// output, each entry is written back onto the same element next to the named attributes.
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
