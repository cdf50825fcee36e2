/*
 * Holds the attribute values of one plane machining element for XML output and input through
 * XmlSerializer, with no logic of its own. Each property is a plain get/set over a private backing
 * field and maps to an XML attribute of the same name. Numeric values are decimals, flag-like and
 * free-text values are strings, and two values use the PlaneArea and PlaneChamferType enums.
 * Attributes the class does not declare are kept in AnyAttr, so a read-then-write round trip does
 * not drop them.
 */
using System;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// With an empty namespace and IsNullable false, the class serializes as its own root element
    /// with no namespace, named after the class.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class PlaneBvx : OperationBaseBvx
    {
        /// <summary>
        /// XmlSerializer reads and writes the public properties, not these fields, so renaming a
        /// field leaves the XML unchanged while renaming a property changes the attribute name.
        /// </summary>
        private string descriptionField;
        private decimal xField;
        private PlaneArea areaField;
        private string lengthInfiniteField;
        private decimal lengthField;
        private decimal planeFrame1Field;
        private decimal planeFrame2Field;
        private decimal planeFrame3Field;
        private decimal planeFrame4Field;
        private string timberSizingField;
        private PlaneChamferType chamferTypeField;
        private string chamferEdge12Field;
        private string chamferEdge23Field;
        private string chamferEdge34Field;
        private string chamferEdge41Field;
        private System.Xml.XmlAttribute[] anyAttrField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <summary>
        /// Decimal attributes are written culture-independently, so a point is always the decimal
        /// separator. Value-type attributes like this one are always emitted, even when left at 0.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal X
        {
            get
            {
                return this.xField;
            }
            set
            {
                this.xField = value;
            }
        }

        /// <summary>
        /// XmlSerializer writes an enum attribute as the member name, and reading a name not
        /// defined in PlaneArea makes deserialization throw.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PlaneArea Area
        {
            get
            {
                return this.areaField;
            }
            set
            {
                this.areaField = value;
            }
        }

        /// <summary>
        /// LengthInfinite is a string rather than a bool, so its text goes to the XML exactly as
        /// set, and a null value makes XmlSerializer leave the attribute out.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LengthInfinite
        {
            get
            {
                return this.lengthInfiniteField;
            }
            set
            {
                this.lengthInfiniteField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
            }
        }

        /// <summary>
        /// PlaneFrame1 to PlaneFrame4 are four independent decimals. Nothing here ties them to each
        /// other or to Length, so any consistency between them is up to whoever fills the object.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PlaneFrame1
        {
            get
            {
                return this.planeFrame1Field;
            }
            set
            {
                this.planeFrame1Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PlaneFrame2
        {
            get
            {
                return this.planeFrame2Field;
            }
            set
            {
                this.planeFrame2Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PlaneFrame3
        {
            get
            {
                return this.planeFrame3Field;
            }
            set
            {
                this.planeFrame3Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal PlaneFrame4
        {
            get
            {
                return this.planeFrame4Field;
            }
            set
            {
                this.planeFrame4Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TimberSizing
        {
            get
            {
                return this.timberSizingField;
            }
            set
            {
                this.timberSizingField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PlaneChamferType ChamferType
        {
            get
            {
                return this.chamferTypeField;
            }
            set
            {
                this.chamferTypeField = value;
            }
        }

        /// <summary>
        /// The four chamfer edge attributes name consecutive pairs of the frame indices 1 to 4,
        /// wrapping from 4 back to 1. As strings, each is omitted from the XML while null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ChamferEdge12
        {
            get
            {
                return this.chamferEdge12Field;
            }
            set
            {
                this.chamferEdge12Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ChamferEdge23
        {
            get
            {
                return this.chamferEdge23Field;
            }
            set
            {
                this.chamferEdge23Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ChamferEdge34
        {
            get
            {
                return this.chamferEdge34Field;
            }
            set
            {
                this.chamferEdge34Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ChamferEdge41
        {
            get
            {
                return this.chamferEdge41Field;
            }
            set
            {
                this.chamferEdge41Field = value;
            }
        }

        /// <summary>
        /// When reading, collects every attribute on the element that matches no declared property,
        /// and writes them back out when serializing. While null, no extra attributes are written.
        /// </summary>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr
        {
            get
            {
                return this.anyAttrField;
            }
            set
            {
                this.anyAttrField = value;
            }
        }
    }
}
