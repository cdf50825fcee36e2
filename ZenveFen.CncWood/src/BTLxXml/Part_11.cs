using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace BTLxXml
{
    [Serializable()]
    [XmlInclude(typeof(X3DComposableVolumeRenderStyleNode))]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public abstract class X3DVolumeRenderStyleNode : X3DNode
    {

        private bool _enabled;

        public X3DVolumeRenderStyleNode()
        {
            _enabled = true;
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue(true)]
        public bool enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }


    }

    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [XmlRoot(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class CartoonVolumeStyle : X3DComposableVolumeRenderStyleNode
    {

        private object _item;

        private string _colorSteps;

        private string _orthogonalColor;

        private string _parallelColor;

        private string _containerField;

        public CartoonVolumeStyle()
        {
            this._colorSteps = "4";
            this._orthogonalColor = "1 1 1 1";
            this._parallelColor = "0 0 0 1";
            this._containerField = "renderStyle";
        }

        [XmlElement("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
        [XmlElement("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [XmlElement("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [XmlElement("ProtoInstance", typeof(ProtoInstance), Order = 0)]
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

        [XmlAttribute(DataType = "integer")]
        [System.ComponentModel.DefaultValueAttribute("4")]
        public string colorSteps
        {
            get
            {
                return this._colorSteps;
            }
            set
            {
                this._colorSteps = value;
            }
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1 1 1 1")]
        public string orthogonalColor
        {
            get
            {
                return this._orthogonalColor;
            }
            set
            {
                this._orthogonalColor = value;
            }
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0 0 0 1")]
        public string parallelColor
        {
            get
            {
                return this._parallelColor;
            }
            set
            {
                this._parallelColor = value;
            }
        }

        [XmlAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValue("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }

    }
    public class ComposedVolumeStyle : X3DComposableVolumeRenderStyleNode
    {
        public ComposedVolumeStyle()
        {
        }

    }
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [XmlRoot(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class EdgeEnhancementVolumeStyle : X3DComposableVolumeRenderStyleNode
    {

        private object _item;

        private string _edgeColor;

        private float _gradientThreshold;

        private string _containerField;

        public EdgeEnhancementVolumeStyle()
        {
            this._edgeColor = "0 0 0 1";
            this._gradientThreshold = ((float)(0.4F));
            this._containerField = "renderStyle";
        }

        [XmlElement("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [XmlElement("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [XmlElement("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [XmlElement("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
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

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue("0 0 0 1")]
        public string edgeColor
        {
            get
            {
                return this._edgeColor;
            }
            set
            {
                this._edgeColor = value;
            }
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue(typeof(float), "0.4")]
        public float gradientThreshold
        {
            get
            {
                return this._gradientThreshold;
            }
            set
            {
                this._gradientThreshold = value;
            }
        }

        [XmlAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValue("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }

    }
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [XmlRoot(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class OpacityMapVolumeStyle : X3DComposableVolumeRenderStyleNode
    {

        private object _item;

        private string _containerField;

        public OpacityMapVolumeStyle()
        {
            this._containerField = "renderStyle";
        }

        [XmlElement("ImageTexture", typeof(ImageTexture), Order = 0)]
        [XmlElement("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [XmlElement("PixelTexture", typeof(PixelTexture), Order = 0)]
        [XmlElement("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [XmlElement("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [XmlElement("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
        [XmlElement("MovieTexture", typeof(MovieTexture), Order = 0)]
        [XmlElement("MultiTexture", typeof(MultiTexture), Order = 0)]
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

        [XmlAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValue("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }

    }
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [XmlRoot(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class ProjectionVolumeStyle : X3DVolumeRenderStyleNode
    {

        private float _intensityThreshold;

        private projectionVolumeStyleTypeChoices _type;

        private string _containerField;

        public ProjectionVolumeStyle()
        {
            this._intensityThreshold = ((float)(0F));
            this._type = projectionVolumeStyleTypeChoices.MAX;
            this._containerField = "renderStyle";
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue(typeof(float), "0")]
        public float intensityThreshold
        {
            get
            {
                return this._intensityThreshold;
            }
            set
            {
                this._intensityThreshold = value;
            }
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue(projectionVolumeStyleTypeChoices.MAX)]
        public projectionVolumeStyleTypeChoices type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        [XmlAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValue("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }

    }
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [XmlRoot(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class ShadedVolumeStyle : X3DComposableVolumeRenderStyleNode
    {

        private List<object> _items;

        private bool _lighting;

        private bool _shadows;

        private string _phaseFunction;

        private string _containerField;

        public ShadedVolumeStyle()
        {
            this._items = new List<object>();
            this._lighting = false;
            this._shadows = false;
            this._phaseFunction = "Henyey-Greenstein";
            this._containerField = "renderStyle";
        }

        [XmlElement("Material", typeof(Material), Order = 0)]
        [XmlElement("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [XmlElement("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [XmlElement("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [XmlElement("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
        public List<object> Items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
            }
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue(false)]
        public bool lighting
        {
            get
            {
                return this._lighting;
            }
            set
            {
                this._lighting = value;
            }
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue(false)]
        public bool shadows
        {
            get
            {
                return this._shadows;
            }
            set
            {
                this._shadows = value;
            }
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue("Henyey-Greenstein")]
        public string phaseFunction
        {
            get
            {
                return this._phaseFunction;
            }
            set
            {
                this._phaseFunction = value;
            }
        }

        [XmlAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValue("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }

    }
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [XmlRoot(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class SilhouetteEnhancementVolumeStyle : X3DComposableVolumeRenderStyleNode
    {

        private object _item;

        private float _silhouetteBoundaryOpacity;

        private float _silhouetteRetainedOpacity;

        private float _silhouetteSharpness;

        private string _containerField;

        public SilhouetteEnhancementVolumeStyle()
        {
            this._silhouetteBoundaryOpacity = ((float)(0F));
            this._silhouetteRetainedOpacity = ((float)(1F));
            this._silhouetteSharpness = ((float)(0.5F));
            this._containerField = "renderStyle";
        }

        [XmlElement("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [XmlElement("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [XmlElement("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [XmlElement("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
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

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue(typeof(float), "0")]
        public float silhouetteBoundaryOpacity
        {
            get
            {
                return this._silhouetteBoundaryOpacity;
            }
            set
            {
                this._silhouetteBoundaryOpacity = value;
            }
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue(typeof(float), "1")]
        public float silhouetteRetainedOpacity
        {
            get
            {
                return this._silhouetteRetainedOpacity;
            }
            set
            {
                this._silhouetteRetainedOpacity = value;
            }
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue(typeof(float), "0.5")]
        public float silhouetteSharpness
        {
            get
            {
                return this._silhouetteSharpness;
            }
            set
            {
                this._silhouetteSharpness = value;
            }
        }

        [XmlAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValue("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }

    }
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    [XmlRoot(Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class ToneMappedVolumeStyle : X3DComposableVolumeRenderStyleNode
    {

        private object _item;

        private string _coolColor;

        private string _warmColor;

        private string _containerField;

        public ToneMappedVolumeStyle()
        {
            this._coolColor = "0 0 1 0";
            this._warmColor = "1 1 0 0";
            this._containerField = "renderStyle";
        }

        [XmlElement("ProtoInstance", typeof(ProtoInstance), Order = 0)]
        [XmlElement("PixelTexture3D", typeof(PixelTexture3D), Order = 0)]
        [XmlElement("ComposedTexture3D", typeof(ComposedTexture3D), Order = 0)]
        [XmlElement("ImageTexture3D", typeof(ImageTexture3D), Order = 0)]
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

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue("0 0 1 0")]
        public string coolColor
        {
            get
            {
                return this._coolColor;
            }
            set
            {
                this._coolColor = value;
            }
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue("1 1 0 0")]
        public string warmColor
        {
            get
            {
                return this._warmColor;
            }
            set
            {
                this._warmColor = value;
            }
        }

        [XmlAttribute(DataType = "NMTOKEN")]
        [System.ComponentModel.DefaultValue("renderStyle")]
        public string containerField
        {
            get
            {
                return this._containerField;
            }
            set
            {
                this._containerField = value;
            }
        }

    }
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class ProjectType
    {
        private ProjectTypeUserAttributes _userAttributes;

        private ProjectTypeRawparts _rawparts;

        private ProjectTypeParts _parts;

        private ProjectTypeComposites _composites;

        private string _name;

        private string _number;

        private string _gUID;

        private string _section;

        private string _listName;

        private string _customer;

        private string _architect;

        private string _editor;

        private DateTime _deliveryDate;

        private string _sourceFile;

        private ProcessingQualityType _processingQuality;

        private RecessType _recess;

        private string _comment;

        public ProjectType()
        {
            this._composites = new ProjectTypeComposites();
            this._parts = new ProjectTypeParts();
            this._rawparts = new ProjectTypeRawparts();
            this._userAttributes = new ProjectTypeUserAttributes();
            this._processingQuality = ProcessingQualityType.automatic;
            this._recess = RecessType.automatic;
        }

        [XmlElement(Order = 0)]
        public ProjectTypeUserAttributes UserAttributes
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

        [XmlElement(Order = 1)]
        public ProjectTypeRawparts Rawparts
        {
            get
            {
                return this._rawparts;
            }
            set
            {
                this._rawparts = value;
            }
        }

        [XmlElement(Order = 2)]
        public ProjectTypeParts Parts
        {
            get
            {
                return this._parts;
            }
            set
            {
                this._parts = value;
            }
        }

        [XmlElement(Order = 3)]
        public ProjectTypeComposites Composites
        {
            get
            {
                return this._composites;
            }
            set
            {
                this._composites = value;
            }
        }

        [XmlAttribute()]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        [XmlAttribute()]
        public string Number
        {
            get
            {
                return this._number;
            }
            set
            {
                this._number = value;
            }
        }

        [XmlAttribute()]
        public string GUID
        {
            get
            {
                return this._gUID;
            }
            set
            {
                this._gUID = value;
            }
        }

        [XmlAttribute()]
        public string Section
        {
            get
            {
                return this._section;
            }
            set
            {
                this._section = value;
            }
        }

        [XmlAttribute()]
        public string ListName
        {
            get
            {
                return this._listName;
            }
            set
            {
                this._listName = value;
            }
        }

        [XmlAttribute()]
        public string Customer
        {
            get
            {
                return this._customer;
            }
            set
            {
                this._customer = value;
            }
        }

        [XmlAttribute()]
        public string Architect
        {
            get
            {
                return this._architect;
            }
            set
            {
                this._architect = value;
            }
        }

        [XmlAttribute()]
        public string Editor
        {
            get
            {
                return this._editor;
            }
            set
            {
                this._editor = value;
            }
        }

        [XmlAttribute(DataType = "date")]
        public DateTime DeliveryDate
        {
            get
            {
                return this._deliveryDate;
            }
            set
            {
                this._deliveryDate = value;
            }
        }

        [XmlAttribute()]
        public string SourceFile
        {
            get
            {
                return this._sourceFile;
            }
            set
            {
                this._sourceFile = value;
            }
        }

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue(ProcessingQualityType.automatic)]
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

        [XmlAttribute()]
        [System.ComponentModel.DefaultValue(RecessType.automatic)]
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
    }
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ProjectTypeUserAttributes
    {

        private List<UserAttributeType> _userAttribute;

        public ProjectTypeUserAttributes()
        {
            this._userAttribute = new List<UserAttributeType>();
        }

        [XmlElement("UserAttribute", Order = 0)]
        public List<UserAttributeType> UserAttribute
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
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ProjectTypeRawparts
    {
        private List<RawPartType> _rawpart;

        public ProjectTypeRawparts()
        {
            this._rawpart = new List<RawPartType>();
        }

        [XmlElement("Rawpart", Order = 0)]
        public List<RawPartType> Rawpart
        {
            get
            {
                return this._rawpart;
            }
            set
            {
                this._rawpart = value;
            }
        }
    }
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class RawPartType : ComponentType
    {

        private RawPartTypePartRefs _partRefs;

        private CamberType _camber;

        public RawPartType()
        {
            this._camber = new CamberType();
            this._partRefs = new RawPartTypePartRefs();
        }

        [XmlElement(Order = 0)]
        public RawPartTypePartRefs PartRefs
        {
            get
            {
                return this._partRefs;
            }
            set
            {
                this._partRefs = value;
            }
        }

        [XmlElement(Order = 1)]
        public CamberType Camber
        {
            get
            {
                return this._camber;
            }
            set
            {
                this._camber = value;
            }
        }
    }
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class RawPartTypePartRefs
    {

        private List<ReferenceType> _partRef;

        public RawPartTypePartRefs()
        {
            this._partRef = new List<ReferenceType>();
        }

        [XmlElement("PartRef", Order = 0)]
        public List<ReferenceType> PartRef
        {
            get
            {
                return this._partRef;
            }
            set
            {
                this._partRef = value;
            }
        }
    }
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.7.3190.0")]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class ReferenceType
    {

        private CoordinateSystemType _position;

        private string _gUID;

        public ReferenceType()
        {
            this._position = new CoordinateSystemType();
        }

        [XmlElement(Order = 0)]
        public CoordinateSystemType Position
        {
            get
            {
                return this._position;
            }
            set
            {
                this._position = value;
            }
        }

        [XmlAttribute()]
        public string GUID
        {
            get
            {
                return this._gUID;
            }
            set
            {
                this._gUID = value;
            }
        }
        [XmlIgnore()]
        public int UID { get; set; }
    }
}
