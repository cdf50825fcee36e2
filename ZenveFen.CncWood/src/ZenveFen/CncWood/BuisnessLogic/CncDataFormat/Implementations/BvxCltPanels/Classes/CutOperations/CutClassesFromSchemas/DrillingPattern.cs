/*
 * XML-serializable drilling pattern operation: one set of placement, rotation and depth attributes
 * plus a list of individual holes, each with its own X, Y and diameter. Every value lives in a
 * private backing field behind a property that only reads or writes it, with no validation or
 * derived state. There is no factory, so callers fill the properties before serializing. Numbers
 * are decimals and most flags are plain strings. Attributes that no property maps are kept in
 * AnyAttr so they survive a read and write cycle.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class DrillingPattern : OperationBaseBvx
    {

        /// <summary>
        /// Serialized as a DrillingPatternItemList element holding one DrillingPatternItem child
        /// per array entry. A null array writes no list element.
        /// </summary>
        private DrillingPatternItem[] drillingPatternItemListField;

        private string descriptionField;

        /// <summary>
        /// Coordinates and rotations are value types with no Specified companion in this class, so
        /// they are written even when left at 0.
        /// </summary>
        private decimal xField;

        private decimal yField;

        private decimal zField;

        private decimal rotationXField;

        private decimal rotationYField;

        private decimal rotationZField;

        /// <summary>
        /// Always written; when never set it holds the enum member whose value is 0.
        /// </summary>
        private DrillingPatternDepthUsing depthUsingField;

        /// <summary>
        /// Written regardless of DepthUsing; nothing here ties the two together, so a depth of 0 is
        /// emitted alongside an infinite setting unless the caller changes it.
        /// </summary>
        private decimal depthField;

        private string producedField;

        /// <summary>
        /// Kept as free text rather than the SplinterFreeEnum used by Drilling, so any string set
        /// here is written unchanged. A null string leaves the attribute out.
        /// </summary>
        private string splinterFreeField;

        /// <summary>
        /// Stored as a string but declared as the XML Schema integer type, so it must contain
        /// integer text when set.
        /// </summary>
        private string productionPriorityField;

        /// <summary>
        /// These string flags are written only when non-null; no default value is supplied, so new
        /// instances omit them all.
        /// </summary>
        private string isInternalOperationField;

        private string doNotSubtractFromPartField;

        private string productionStateField;

        private string strategyKeyField;

        private string allowMachiningCollisionField;

        private string automaticOffcutField;

        /// <summary>
        /// Backs AnyAttr, which receives every attribute on the element that no other property
        /// maps.
        /// </summary>
        private System.Xml.XmlAttribute[] anyAttrField;

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public DrillingPatternItem[] DrillingPatternItemList
        {
            get
            {
                return this.drillingPatternItemListField;
            }
            set
            {
                this.drillingPatternItemListField = value;
            }
        }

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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Y
        {
            get
            {
                return this.yField;
            }
            set
            {
                this.yField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Z
        {
            get
            {
                return this.zField;
            }
            set
            {
                this.zField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationX
        {
            get
            {
                return this.rotationXField;
            }
            set
            {
                this.rotationXField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationY
        {
            get
            {
                return this.rotationYField;
            }
            set
            {
                this.rotationYField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal RotationZ
        {
            get
            {
                return this.rotationZField;
            }
            set
            {
                this.rotationZField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DrillingPatternDepthUsing DepthUsing
        {
            get
            {
                return this.depthUsingField;
            }
            set
            {
                this.depthUsingField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Depth
        {
            get
            {
                return this.depthField;
            }
            set
            {
                this.depthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Produced
        {
            get
            {
                return this.producedField;
            }
            set
            {
                this.producedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SplinterFree
        {
            get
            {
                return this.splinterFreeField;
            }
            set
            {
                this.splinterFreeField = value;
            }
        }

        /// <summary>
        /// The integer DataType applies to the string's text. Set it to something like "3", not to
        /// arbitrary words.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        public string ProductionPriority
        {
            get
            {
                return this.productionPriorityField;
            }
            set
            {
                this.productionPriorityField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsInternalOperation
        {
            get
            {
                return this.isInternalOperationField;
            }
            set
            {
                this.isInternalOperationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DoNotSubtractFromPart
        {
            get
            {
                return this.doNotSubtractFromPartField;
            }
            set
            {
                this.doNotSubtractFromPartField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductionState
        {
            get
            {
                return this.productionStateField;
            }
            set
            {
                this.productionStateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StrategyKey
        {
            get
            {
                return this.strategyKeyField;
            }
            set
            {
                this.strategyKeyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowMachiningCollision
        {
            get
            {
                return this.allowMachiningCollisionField;
            }
            set
            {
                this.allowMachiningCollisionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AutomaticOffcut
        {
            get
            {
                return this.automaticOffcutField;
            }
            set
            {
                this.automaticOffcutField = value;
            }
        }

        /// <summary>
        /// On deserialization, attributes with unknown names land here. They are written back
        /// unchanged when serializing, in array order.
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

    /// <summary>
    /// A single hole of the pattern. It has no XmlRoot, so it only appears as a child inside
    /// DrillingPatternItemList.
    /// </summary>
    [System.SerializableAttribute()]
    public class DrillingPatternItem
    {

        private decimal xField;

        private decimal yField;

        private decimal diameterField;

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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Y
        {
            get
            {
                return this.yField;
            }
            set
            {
                this.yField = value;
            }
        }

        /// <summary>
        /// Each hole carries its own diameter; the parent pattern holds none.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Diameter
        {
            get
            {
                return this.diameterField;
            }
            set
            {
                this.diameterField = value;
            }
        }
    }



}
