using System.Xml.Serialization;

namespace BTLxXml
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PartType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeLayerType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementChargeType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeModuleType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RawPartType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public abstract class ComponentType
    {
        private ComponentTypeTransformations _transformations;

        private ComponentTypeOutlines _outlines;

        private ComponentTypeUserAttributes _userAttributes;

        private ColourType _colour;

        private PartOffsetType _partOffset;

        private ComponentTypeGrainDirection _grainDirection;

        private ComponentTypeReferenceSide _referenceSide;

        private MaterialClassType _materialClass;

        private ComponentTypeUserReferencePlanes _userReferencePlanes;

        private ComponentTypeProcessings _processings;

        private ShapeType _shape;

        private int _count;

        private double _length;

        private double _width;

        private double _height;

        private uint _singleMemberNumber;

        private string _assemblyNumber;

        private uint _orderNumber;

        private string _designation;

        private string _annotation;

        private string _storey;

        private StoreyType _storeyType;

        private string _group;

        private string _package;

        private string _material;

        private string _timberGrade;

        private string _qualityGrade;

        private double _planingLength;

        private double _startOffset;

        private double _endOffset;

        private double _weight;

        private ProcessingQualityType _processingQuality;

        private RecessType _recess;

        private string _elementNumber;

        private int _layer;

        private string _moduleNumber;

        private string _comment;

        public ComponentType()
        {
            this._shape = new ShapeType();
            this._processings = new ComponentTypeProcessings();
            this._userReferencePlanes = new ComponentTypeUserReferencePlanes();
            this._materialClass = new MaterialClassType();
            this._referenceSide = new ComponentTypeReferenceSide();
            this._grainDirection = new ComponentTypeGrainDirection();
            this._partOffset = new PartOffsetType();
            this._colour = new ColourType();
            this._userAttributes = new ComponentTypeUserAttributes();
            this._outlines = new ComponentTypeOutlines();
            this._transformations = new ComponentTypeTransformations();
            this._count = 1;
        }

        [XmlElement(Order = 0)]
        public ComponentTypeTransformations Transformations
        {
            get
            {
                return this._transformations;
            }
            set
            {
                this._transformations = value;
            }
        }

        [XmlElement(Order = 1)]
        public ComponentTypeOutlines Outlines
        {
            get
            {
                return this._outlines;
            }
            set
            {
                this._outlines = value;
            }
        }

        [XmlElement(Order = 2)]
        public ComponentTypeUserAttributes UserAttributes
        {
            get
            {
                return this._userAttributes;
            }
            set
            {
                this._userAttributes = value;
            }
        }

        [XmlElement(Order = 3)]
        public ColourType Colour
        {
            get
            {
                return this._colour;
            }
            set
            {
                this._colour = value;
            }
        }

        [XmlElement(Order = 4)]
        public PartOffsetType PartOffset
        {
            get
            {
                return this._partOffset;
            }
            set
            {
                this._partOffset = value;
            }
        }

        [XmlElement(Order = 5)]
        public ComponentTypeGrainDirection GrainDirection
        {
            get
            {
                return this._grainDirection;
            }
            set
            {
                this._grainDirection = value;
            }
        }

        [XmlElement(Order = 6)]
        public ComponentTypeReferenceSide ReferenceSide
        {
            get
            {
                return this._referenceSide;
            }
            set
            {
                this._referenceSide = value;
            }
        }

        [XmlElement(Order = 7)]
        public MaterialClassType MaterialClass
        {
            get
            {
                return this._materialClass;
            }
            set
            {
                this._materialClass = value;
            }
        }

        [XmlElement(Order = 8)]
        public ComponentTypeUserReferencePlanes UserReferencePlanes
        {
            get
            {
                return this._userReferencePlanes;
            }
            set
            {
                this._userReferencePlanes = value;
            }
        }

        [XmlElement(Order = 9)]
        public ComponentTypeProcessings Processings
        {
            get
            {
                return this._processings;
            }
            set
            {
                this._processings = value;
            }
        }

        [XmlElement(Order = 10)]
        public ShapeType Shape
        {
            get
            {
                return this._shape;
            }
            set
            {
                this._shape = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(1)]
        [XmlAttribute()]
        public int Count
        {
            get
            {
                return this._count;
            }
            set
            {
                this._count = value;
            }
        }

        [XmlAttribute()]
        public double Length
        {
            get
            {
                return this._length;
            }
            set
            {
                this._length = value;
            }
        }

        [XmlAttribute()]
        public double Width
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
            }
        }

        [XmlAttribute()]
        public double Height
        {
            get
            {
                return this._height;
            }
            set
            {
                this._height = value;
            }
        }

        [XmlAttribute()]
        public uint SingleMemberNumber
        {
            get
            {
                return this._singleMemberNumber;
            }
            set
            {
                this._singleMemberNumber = value;
            }
        }

        [XmlAttribute()]
        public string AssemblyNumber
        {
            get
            {
                return this._assemblyNumber;
            }
            set
            {
                this._assemblyNumber = value;
            }
        }

        [XmlAttribute()]
        public uint OrderNumber
        {
            get
            {
                return this._orderNumber;
            }
            set
            {
                this._orderNumber = value;
            }
        }

        [XmlAttribute()]
        public string Designation
        {
            get
            {
                return this._designation;
            }
            set
            {
                this._designation = value;
            }
        }

        [XmlAttribute()]
        public string Annotation
        {
            get
            {
                return this._annotation;
            }
            set
            {
                this._annotation = value;
            }
        }

        [XmlAttribute()]
        public string Storey
        {
            get
            {
                return this._storey;
            }
            set
            {
                this._storey = value;
            }
        }

        [XmlAttribute()]
        public StoreyType StoreyType
        {
            get
            {
                return this._storeyType;
            }
            set
            {
                this._storeyType = value;
            }
        }

        [XmlAttribute()]
        public string Group
        {
            get
            {
                return this._group;
            }
            set
            {
                this._group = value;
            }
        }

        [XmlAttribute()]
        public string Package
        {
            get
            {
                return this._package;
            }
            set
            {
                this._package = value;
            }
        }

        [XmlAttribute()]
        public string Material
        {
            get
            {
                return this._material;
            }
            set
            {
                this._material = value;
            }
        }

        [XmlAttribute()]
        public string TimberGrade
        {
            get
            {
                return this._timberGrade;
            }
            set
            {
                this._timberGrade = value;
            }
        }

        [XmlAttribute()]
        public string QualityGrade
        {
            get
            {
                return this._qualityGrade;
            }
            set
            {
                this._qualityGrade = value;
            }
        }

        [XmlAttribute()]
        public double PlaningLength
        {
            get
            {
                return this._planingLength;
            }
            set
            {
                this._planingLength = value;
            }
        }

        [XmlAttribute()]
        public double StartOffset
        {
            get
            {
                return this._startOffset;
            }
            set
            {
                this._startOffset = value;
            }
        }

        [XmlAttribute()]
        public double EndOffset
        {
            get
            {
                return this._endOffset;
            }
            set
            {
                this._endOffset = value;
            }
        }

        [XmlAttribute()]
        public double Weight
        {
            get
            {
                return this._weight;
            }
            set
            {
                this._weight = value;
            }
        }

        [XmlAttribute()]
        public ProcessingQualityType ProcessingQuality
        {
            get
            {
                return this._processingQuality;
            }
            set
            {
                this._processingQuality = value;
            }
        }

        [XmlIgnore()]
        public bool ProcessingQualitySpecified { get; set; }

        [XmlAttribute()]
        public RecessType Recess
        {
            get
            {
                return this._recess;
            }
            set
            {
                this._recess = value;
            }
        }

        [XmlAttribute()]
        public string ElementNumber
        {
            get
            {
                return this._elementNumber;
            }
            set
            {
                this._elementNumber = value;
            }
        }

        [XmlAttribute()]
        public int Layer
        {
            get
            {
                return this._layer;
            }
            set
            {
                this._layer = value;
            }
        }

        [XmlAttribute()]
        public string ModuleNumber
        {
            get
            {
                return this._moduleNumber;
            }
            set
            {
                this._moduleNumber = value;
            }
        }

        [XmlAttribute()]
        public string Comment
        {
            get
            {
                return this._comment;
            }
            set
            {
                this._comment = value;
            }
        }
        [XmlIgnore]
        public int UID { get; set; }
        [XmlIgnore]
        public ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts ParsedBeam { get; set; }
        [XmlIgnore]
        public ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers.IParsedSheat ParsedSheat { get; set; }

        [XmlIgnore]
        public ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedHost ParsedHost { get; set; }
        [XmlIgnore]
        public ZenveFen.GeometryAnalyzer.ValueObjects.BoundingPlanes BP { get; set; }
        [XmlIgnore]
        public ZenveFen.GeometryAnalyzer.Models.BoundaryPointsByFrame CornerPoints { get; set; }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ComponentTypeTransformations
    {
        private System.Collections.Generic.List<ReferenceType> _transformation;

        public ComponentTypeTransformations()
        {
            this._transformation = new System.Collections.Generic.List<ReferenceType>();
        }

        [XmlElement("Transformation", Order = 0)]
        public System.Collections.Generic.List<ReferenceType> Transformation
        {
            get
            {
                return this._transformation;
            }
            set
            {
                this._transformation = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ComponentTypeOutlines
    {
        private System.Collections.Generic.List<ComponentTypeOutlinesOutline> _outline;

        public ComponentTypeOutlines()
        {
            this._outline = new System.Collections.Generic.List<ComponentTypeOutlinesOutline>();
        }

        [XmlElement("Outline", Order = 0)]
        public System.Collections.Generic.List<ComponentTypeOutlinesOutline> Outline
        {
            get
            {
                return this._outline;
            }
            set
            {
                this._outline = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ComponentTypeOutlinesOutline : OutlineType
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public class OutlineType : BaseContourType
    {
        private OutlineTypeApertures _apertures;

        private uint _referencePlaneID;

        public OutlineType()
        {
            this._apertures = new OutlineTypeApertures();
        }

        [XmlElement(Order = 0)]
        public OutlineTypeApertures Apertures
        {
            get
            {
                return this._apertures;
            }
            set
            {
                this._apertures = value;
            }
        }

        [XmlAttribute()]
        public uint ReferencePlaneID
        {
            get
            {
                return this._referencePlaneID;
            }
            set
            {
                this._referencePlaneID = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class OutlineTypeApertures
    {
        private System.Collections.Generic.List<BaseContourType> _aperture;

        public OutlineTypeApertures()
        {
            this._aperture = new System.Collections.Generic.List<BaseContourType>();
        }

        [XmlElement("Aperture", Order = 0)]
        public System.Collections.Generic.List<BaseContourType> Aperture
        {
            get
            {
                return this._aperture;
            }
            set
            {
                this._aperture = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OutlineType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public class BaseContourType
    {
        private object _item;

        private BooleanType _process;

        public BaseContourType()
        {
            this._process = BooleanType.no;
        }

        [XmlElement("Contour", typeof(SimpleContourType), Order = 0)]
        [XmlElement("DualContour", typeof(DualContourType), Order = 0)]
        public object Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        [XmlAttribute()]
        public BooleanType Process
        {
            get
            {
                return this._process;
            }
            set
            {
                this._process = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ComponentTypeUserAttributes
    {
        private System.Collections.Generic.List<UserAttributeType> _userAttribute;

        public ComponentTypeUserAttributes()
        {
            this._userAttribute = new System.Collections.Generic.List<UserAttributeType>();
        }

        [XmlElement("UserAttribute", Order = 0)]
        public System.Collections.Generic.List<UserAttributeType> UserAttribute
        {
            get
            {
                return this._userAttribute;
            }
            set
            {
                this._userAttribute = value;
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.design2machine.com")]
    public class ColourType
    {
        private byte _red;

        private byte _green;

        private byte _blue;

        private byte _transparency;

        public ColourType()
        {
        }

        [XmlAttribute()]
        public byte Red
        {
            get
            {
                return this._red;
            }
            set
            {
                this._red = value;
            }
        }

        [XmlAttribute()]
        public byte Green
        {
            get
            {
                return this._green;
            }
            set
            {
                this._green = value;
            }
        }

        [XmlAttribute()]
        public byte Blue
        {
            get
            {
                return this._blue;
            }
            set
            {
                this._blue = value;
            }
        }

        [XmlAttribute()]
        public byte Transparency
        {
            get
            {
                return this._transparency;
            }
            set
            {
                this._transparency = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ComponentTypeGrainDirection : CoordinateType
    {
        private BooleanType _align;

        public ComponentTypeGrainDirection()
        {
        }

        [XmlAttribute()]
        public BooleanType Align
        {
            get
            {
                return this._align;
            }
            set
            {
                this._align = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ComponentTypeReferenceSide
    {
        private int _side;

        private BooleanType _align;

        public ComponentTypeReferenceSide()
        {
        }

        [XmlAttribute()]
        public int Side
        {
            get
            {
                return this._side;
            }
            set
            {
                this._side = value;
            }
        }

        [XmlAttribute()]
        public BooleanType Align
        {
            get
            {
                return this._align;
            }
            set
            {
                this._align = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ComponentTypeUserReferencePlanes
    {
        private System.Collections.Generic.List<UserReferencePlaneType> _userReferencePlane;

        public ComponentTypeUserReferencePlanes()
        {
            this._userReferencePlane = new System.Collections.Generic.List<UserReferencePlaneType>();
        }

        [XmlElement("UserReferencePlane", Order = 0)]
        public System.Collections.Generic.List<UserReferencePlaneType> UserReferencePlane
        {
            get
            {
                return this._userReferencePlane;
            }
            set
            {
                this._userReferencePlane = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ComponentTypeProcessings : ProcessingsType1
    {
        private System.Collections.Generic.List<ProcessingGroupType> _processingGroup;

        public ComponentTypeProcessings()
        {
            this._processingGroup = new System.Collections.Generic.List<ProcessingGroupType>();
        }

        [XmlElement("ProcessingGroup")]
        public System.Collections.Generic.List<ProcessingGroupType> ProcessingGroup
        {
            get
            {
                return this._processingGroup;
            }
            set
            {
                this._processingGroup = value;
            }
        }
    }
}
