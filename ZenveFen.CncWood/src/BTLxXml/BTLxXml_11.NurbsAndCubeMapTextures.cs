namespace BTLxXml {
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class NurbsCurve : X3DParametricGeometryNode {
        
        private object _item;
        
        private bool _closed;
        
        private string _knot;
        
        private string _order;
        
        private string _tessellation;
        
        private string _weight;
        
        private string _containerField;
        
        public NurbsCurve() {
            this._closed = false;
            this._order = "3";
            this._tessellation = "0";
            this._containerField = "geometry";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CoordinateDouble", typeof(CoordinateDouble), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Coordinate", typeof(Coordinate), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool closed {
            get {
                return this._closed;
            }
            set {
                this._closed = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string knot {
            get {
                return this._knot;
            }
            set {
                this._knot = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("3")]
        public string order {
            get {
                return this._order;
            }
            set {
                this._order = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string tessellation {
            get {
                return this._tessellation;
            }
            set {
                this._tessellation = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string weight {
            get {
                return this._weight;
            }
            set {
                this._weight = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("geometry")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(X3DNurbsSurfaceGeometryNode))]
    public abstract class X3DParametricGeometryNode : X3DGeometryNode {

    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract class X3DNurbsSurfaceGeometryNode : X3DParametricGeometryNode {
        
        private bool _uClosed;
        
        private bool _vClosed;
        
        private string _uDimension;
        
        private string _vDimension;
        
        private string _uKnot;
        
        private string _vKnot;
        
        private string _uOrder;
        
        private string _vOrder;
        
        private string _uTessellation;
        
        private string _vTessellation;
        
        private string _weight;
        
        private bool _solid;
        
        public X3DNurbsSurfaceGeometryNode() {
            this._uClosed = false;
            this._vClosed = false;
            this._uDimension = "0";
            this._vDimension = "0";
            this._uOrder = "3";
            this._vOrder = "3";
            this._uTessellation = "0";
            this._vTessellation = "0";
            this._solid = true;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool uClosed {
            get {
                return this._uClosed;
            }
            set {
                this._uClosed = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool vClosed {
            get {
                return this._vClosed;
            }
            set {
                this._vClosed = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string uDimension {
            get {
                return this._uDimension;
            }
            set {
                this._uDimension = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string vDimension {
            get {
                return this._vDimension;
            }
            set {
                this._vDimension = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uKnot {
            get {
                return this._uKnot;
            }
            set {
                this._uKnot = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vKnot {
            get {
                return this._vKnot;
            }
            set {
                this._vKnot = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("3")]
        public string uOrder {
            get {
                return this._uOrder;
            }
            set {
                this._uOrder = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("3")]
        public string vOrder {
            get {
                return this._vOrder;
            }
            set {
                this._vOrder = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string uTessellation {
            get {
                return this._uTessellation;
            }
            set {
                this._uTessellation = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string vTessellation {
            get {
                return this._vTessellation;
            }
            set {
                this._vTessellation = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string weight {
            get {
                return this._weight;
            }
            set {
                this._weight = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool solid {
            get {
                return this._solid;
            }
            set {
                this._solid = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class NurbsOrientationInterpolator : X3DChildNode {
        
        private object _item;
        
        private string _knot;
        
        private string _order;
        
        private string _weight;
        
        private string _containerField;
        
        public NurbsOrientationInterpolator() {
            this._order = "3";
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Coordinate", typeof(Coordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CoordinateDouble", typeof(CoordinateDouble), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string knot {
            get {
                return this._knot;
            }
            set {
                this._knot = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("3")]
        public string order {
            get {
                return this._order;
            }
            set {
                this._order = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string weight {
            get {
                return this._weight;
            }
            set {
                this._weight = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class NurbsPatchSurface : X3DNurbsSurfaceGeometryNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private string _containerField;
        
        public NurbsPatchSurface() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "geometry";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CoordinateDouble", typeof(CoordinateDouble), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Coordinate", typeof(Coordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TextureCoordinateGenerator", typeof(TextureCoordinateGenerator), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsTextureCoordinate", typeof(NurbsTextureCoordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TextureCoordinate", typeof(TextureCoordinate), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("geometry")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class NurbsPositionInterpolator : X3DChildNode {
        
        private object _item;
        
        private string _knot;
        
        private string _order;
        
        private string _weight;
        
        private string _containerField;
        
        public NurbsPositionInterpolator() {
            this._order = "3";
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CoordinateDouble", typeof(CoordinateDouble), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Coordinate", typeof(Coordinate), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string knot {
            get {
                return this._knot;
            }
            set {
                this._knot = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("3")]
        public string order {
            get {
                return this._order;
            }
            set {
                this._order = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string weight {
            get {
                return this._weight;
            }
            set {
                this._weight = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class NurbsSet : X3DChildNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private float _tessellationScale;
        
        private string _bboxCenter;
        
        private string _bboxSize;
        
        private string _containerField;
        
        public NurbsSet() {
            this._items = new System.Collections.Generic.List<object>();
            this._tessellationScale = 1f;
            this._bboxCenter = "0 0 0";
            this._bboxSize = "-1 -1 -1";
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NurbsPatchSurface", typeof(NurbsPatchSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSweptSurface", typeof(NurbsSweptSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsSwungSurface", typeof(NurbsSwungSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsTrimmedSurface", typeof(NurbsTrimmedSurface), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float tessellationScale {
            get {
                return this._tessellationScale;
            }
            set {
                this._tessellationScale = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0")]
        public string bboxCenter {
            get {
                return this._bboxCenter;
            }
            set {
                this._bboxCenter = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("-1 -1 -1")]
        public string bboxSize {
            get {
                return this._bboxSize;
            }
            set {
                this._bboxSize = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class NurbsSweptSurface : X3DParametricGeometryNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private bool _ccw;
        
        private bool _solid;
        
        private string _containerField;
        
        public NurbsSweptSurface() {
            this._items = new System.Collections.Generic.List<object>();
            this._ccw = true;
            this._solid = true;
            this._containerField = "geometry";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ContourPolyline2D", typeof(ContourPolyline2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsCurve", typeof(NurbsCurve), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsCurve2D", typeof(NurbsCurve2D), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ccw {
            get {
                return this._ccw;
            }
            set {
                this._ccw = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool solid {
            get {
                return this._solid;
            }
            set {
                this._solid = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("geometry")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class NurbsSwungSurface : X3DParametricGeometryNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private bool _ccw;
        
        private bool _solid;
        
        private string _containerField;
        
        public NurbsSwungSurface() {
            this._items = new System.Collections.Generic.List<object>();
            this._ccw = true;
            this._solid = true;
            this._containerField = "geometry";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ContourPolyline2D", typeof(ContourPolyline2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsCurve2D", typeof(NurbsCurve2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ccw {
            get {
                return this._ccw;
            }
            set {
                this._ccw = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool solid {
            get {
                return this._solid;
            }
            set {
                this._solid = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("geometry")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class NurbsTrimmedSurface : X3DNurbsSurfaceGeometryNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private string _containerField;
        
        public NurbsTrimmedSurface() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "geometry";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Contour2D", typeof(Contour2D), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Coordinate", typeof(Coordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("CoordinateDouble", typeof(CoordinateDouble), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("NurbsTextureCoordinate", typeof(NurbsTextureCoordinate), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TextureCoordinateGenerator", typeof(TextureCoordinateGenerator), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TextureCoordinate", typeof(TextureCoordinate), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("geometry")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class NurbsSurfaceInterpolator : X3DChildNode {
        
        private object _item;
        
        private string _uDimension;
        
        private string _vDimension;
        
        private string _uKnot;
        
        private string _vKnot;
        
        private string _uOrder;
        
        private string _vOrder;
        
        private string _weight;
        
        private string _containerField;
        
        public NurbsSurfaceInterpolator() {
            this._uDimension = "0";
            this._vDimension = "0";
            this._uOrder = "3";
            this._vOrder = "3";
            this._containerField = "children";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CoordinateDouble", typeof(CoordinateDouble), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Coordinate", typeof(Coordinate), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string uDimension {
            get {
                return this._uDimension;
            }
            set {
                this._uDimension = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string vDimension {
            get {
                return this._vDimension;
            }
            set {
                this._vDimension = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uKnot {
            get {
                return this._uKnot;
            }
            set {
                this._uKnot = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vKnot {
            get {
                return this._vKnot;
            }
            set {
                this._vKnot = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("3")]
        public string uOrder {
            get {
                return this._uOrder;
            }
            set {
                this._uOrder = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("3")]
        public string vOrder {
            get {
                return this._vOrder;
            }
            set {
                this._vOrder = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string weight {
            get {
                return this._weight;
            }
            set {
                this._weight = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("children")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class IndexedQuadSet : X3DComposedGeometryNode {
        
        private string _index;
        
        private string _containerField;
        
        public IndexedQuadSet() {
            this._containerField = "geometry";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string index {
            get {
                return this._index;
            }
            set {
                this._index = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("geometry")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class QuadSet : X3DComposedGeometryNode {
        private string _containerField;

        public QuadSet() {
            this._containerField = "geometry";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("geometry")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    public class ShaderProgram : X3DNodeMixedContent {
    }
    
    /// <remarks/>
    public class X3DNodeMixedContent {
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class ComposedCubeMapTexture : X3DEnvironmentTextureNode {
        
        private System.Collections.Generic.List<object> _items;
        
        private string _containerField;
        
        public ComposedCubeMapTexture() {
            this._items = new System.Collections.Generic.List<object>();
            this._containerField = "texture";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("MovieTexture", typeof(MovieTexture), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("PixelTexture", typeof(PixelTexture), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ImageTexture", typeof(ImageTexture), Order=0)]
        public System.Collections.Generic.List<object> Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("texture")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public abstract class X3DEnvironmentTextureNode : X3DTextureNode {

    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class GeneratedCubeMapTexture : X3DEnvironmentTextureNode {
        
        private object _item;
        
        private string _size;
        
        private generatedCubeMapTextureUpdateChoices _update;
        
        private string _containerField;
        
        public GeneratedCubeMapTexture() {
            this._size = "128";
            this._update = generatedCubeMapTextureUpdateChoices.NONE;
            this._containerField = "texture";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TextureProperties", typeof(TextureProperties), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        [System.ComponentModel.DefaultValueAttribute("128")]
        public string size {
            get {
                return this._size;
            }
            set {
                this._size = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(generatedCubeMapTextureUpdateChoices.NONE)]
        public generatedCubeMapTextureUpdateChoices update {
            get {
                return this._update;
            }
            set {
                this._update = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        [System.ComponentModel.DefaultValueAttribute("texture")]
        public string containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.design2machine.com", IsNullable=false)]
    public class ImageCubeMapTexture : X3DEnvironmentTextureNode {
        
        private object _item;
        
        private System.Collections.Generic.List<string> _url;
        
        private containerFieldChoicesX3DTexture2DNode _containerField;
        
        public ImageCubeMapTexture() {
            this._url = new System.Collections.Generic.List<string>();
            this._containerField = containerFieldChoicesX3DTexture2DNode.texture;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ProtoInstance", typeof(ProtoInstance), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("TextureProperties", typeof(TextureProperties), Order=0)]
        public object Item {
            get {
                return this._item;
            }
            set {
                this._item = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<string> url {
            get {
                return this._url;
            }
            set {
                this._url = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(containerFieldChoicesX3DTexture2DNode.texture)]
        public containerFieldChoicesX3DTexture2DNode containerField {
            get {
                return this._containerField;
            }
            set {
                this._containerField = value;
            }
        }
    }
}
