/*
 * Holds the settings of one arch cut so that XmlSerializer can read and write it, with every
 * property declared here mapped to an XML attribute of the element. Each property only stores to
 * and returns its backing field. Nothing is checked or computed, so any value, including zero or a
 * negative depth, passes through unchanged. Attributes the class does not declare are caught in
 * AnyAttr, so a read followed by a write carries them along.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas {
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ArchCut : OperationBaseBvx {

        /// <summary>
        /// A null Description leaves the attribute out of the output. Any other text, empty text
        /// included, is written as it stands.
        /// </summary>
        private string descriptionField;

        /// <summary>
        /// X, Y and Z, like Depth and Length, are plain decimals with no Specified flag, so they
        /// are always written. A value never set goes out as 0, and a missing attribute reads back
        /// as 0, so absent and zero cannot be told apart.
        /// </summary>
        private decimal xField;

        private decimal yField;

        private decimal zField;

        /// <summary>
        /// Arch and AlignX are enums, which are always written by member name. A value that matches
        /// no member fails the whole read or write.
        /// </summary>
        private ArchCutArch archField;

        private AlignmentType alignXField;

        private decimal depthField;

        private decimal lengthField;

        private XmlAttribute[] anyAttrField;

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
        public ArchCutArch Arch {
            get {
                return this.archField;
            }
            set {
                this.archField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AlignmentType AlignX {
            get {
                return this.alignXField;
            }
            set {
                this.alignXField = value;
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }

        /// <summary>
        /// On read this collects every attribute of the element that matches no declared property,
        /// and on write it emits them again unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
}
