/*
 * Describes an outlined body operation: a start point and sequences of line and arc segments
 * written as child elements, with placement, rotation and depth values written as attributes of
 * the same element. XmlSerializer handles all of it through the properties, whose private fields
 * hold the values with no logic. Decimals and DepthUsing are written on every element, while a
 * null Point, null segment arrays, a null Description or a null AnyAttr add nothing.
 */
namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.BvxCltPanels.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// As a root, the element is named OutlinedBody in no namespace, and a null object is not
    /// written as xsi:nil.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.Serializable()]
    public class OutlinedBody : OperationBaseBvx {
        
        private Outline.PointBvx pointField;
        
        private Outline.LineBvx[] lineField;
        
        private Outline.ArcBvx[] arcField;
        
        private string descriptionField;
        
        private decimal xField;
        
        private decimal yField;
        
        private decimal zField;
        
        private decimal rotationXField;
        
        private decimal rotationYField;
        
        private decimal rotationZField;
        
        private OutlinedBodyDepthUsing depthUsingField;
        
        private decimal depthField;
        
        private System.Xml.XmlAttribute[] anyAttrField;
        
        /// <summary>
        /// With no attribute, Point is serialized as a child element named Point and comes first
        /// among the children.
        /// </summary>
        public Outline.PointBvx Point {
            get {
                return this.pointField;
            }
            set {
                this.pointField = value;
            }
        }
        
        /// <summary>
        /// XmlElement on an array writes each entry as its own Line element directly under
        /// OutlinedBody, with no wrapping element; reading gathers them back in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Line")]
        public Outline.LineBvx[] Line {
            get {
                return this.lineField;
            }
            set {
                this.lineField = value;
            }
        }
        
        /// <summary>
        /// Arc elements are written after all Line elements, each array in its own order, so
        /// reading back gives the lines and arcs as two separate arrays rather than one mixed
        /// sequence.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Arc")]
        public Outline.ArcBvx[] Arc {
            get {
                return this.arcField;
            }
            set {
                this.arcField = value;
            }
        }
        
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
        
        /// <summary>
        /// An enum, so DepthUsing is always written; an instance that never sets it uses the enum's
        /// default.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public OutlinedBodyDepthUsing DepthUsing {
            get {
                return this.depthUsingField;
            }
            set {
                this.depthUsingField = value;
            }
        }
        
        /// <summary>
        /// Depth is kept beside DepthUsing; nothing in this class ties the two together or checks
        /// the sign of Depth.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Depth {
            get {
                return this.depthField;
            }
            set {
                this.depthField = value;
            }
        }
        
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
