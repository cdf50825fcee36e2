namespace BTLxXml
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ProfileArcTypeQuarterArc
    {
        
        private double radiusField;
        
        public ProfileArcTypeQuarterArc()
        {
            this.radiusField = 50D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Radius
        {
            get
            {
                return this.radiusField;
            }
            set
            {
                this.radiusField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public partial class ProfileArcTypeSegment
    {
        
        private double lengthField;
        
        private double heightField;
        
        private double camberField;
        
        public ProfileArcTypeSegment()
        {
            this.lengthField = 50D;
            this.heightField = 50D;
            this.camberField = 50D;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Length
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50D)]
        public double Camber
        {
            get
            {
                return this.camberField;
            }
            set
            {
                this.camberField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class RoundArchType : ProcessingType
    {
        
        private double startXField;
        
        private double lengthField;
        
        private double camberField;
        
        private ArcShapeType arcShapeField;
        
        private PremillType premillField;
        
        public RoundArchType()
        {
            this.startXField = 0D;
            this.lengthField = 500D;
            this.camberField = 30D;
            this.arcShapeField = ArcShapeType.concave;
            this.premillField = PremillType.angular;
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(500D)]
        public double Length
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
        
        [System.ComponentModel.DefaultValueAttribute(30D)]
        public double Camber
        {
            get
            {
                return this.camberField;
            }
            set
            {
                this.camberField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(ArcShapeType.concave)]
        public ArcShapeType ArcShape
        {
            get
            {
                return this.arcShapeField;
            }
            set
            {
                this.arcShapeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(PremillType.angular)]
        public PremillType Premill
        {
            get
            {
                return this.premillField;
            }
            set
            {
                this.premillField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class ProfileCamberedType : ProcessingType
    {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double lengthField;
        
        private double startDepthField;
        
        private double maxDepthField;
        
        private double minDepthField;
        
        private double endDepthField;
        
        private PremillType premillField;
        
        public ProfileCamberedType()
        {
            this.startXField = 0D;
            this.lengthField = 0D;
            this.startDepthField = 40D;
            this.maxDepthField = 60D;
            this.minDepthField = 10D;
            this.endDepthField = 40D;
            this.premillField = PremillType.angular;
        }
        
        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Length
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
        
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double StartDepth
        {
            get
            {
                return this.startDepthField;
            }
            set
            {
                this.startDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(60D)]
        public double MaxDepth
        {
            get
            {
                return this.maxDepthField;
            }
            set
            {
                this.maxDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(10D)]
        public double MinDepth
        {
            get
            {
                return this.minDepthField;
            }
            set
            {
                this.minDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double EndDepth
        {
            get
            {
                return this.endDepthField;
            }
            set
            {
                this.endDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(PremillType.angular)]
        public PremillType Premill
        {
            get
            {
                return this.premillField;
            }
            set
            {
                this.premillField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class ProfileFrontType : ProcessingType
    {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private ArcShapeType arcShapeField;
        
        private double depthField;
        
        private double startRotationField;
        
        private double rotation1Field;
        
        private double radius1Field;
        
        private double rotation2Field;
        
        private double radius2Field;
        
        public ProfileFrontType()
        {
            this.startXField = 0D;
            this.arcShapeField = ArcShapeType.convex;
            this.depthField = 0D;
            this.startRotationField = 0D;
            this.rotation1Field = 90D;
            this.radius1Field = 250D;
            this.rotation2Field = 90D;
            this.radius2Field = 250D;
        }
        
        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(ArcShapeType.convex)]
        public ArcShapeType ArcShape
        {
            get
            {
                return this.arcShapeField;
            }
            set
            {
                this.arcShapeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Depth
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
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartRotation
        {
            get
            {
                return this.startRotationField;
            }
            set
            {
                this.startRotationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Rotation1
        {
            get
            {
                return this.rotation1Field;
            }
            set
            {
                this.rotation1Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(250D)]
        public double Radius1
        {
            get
            {
                return this.radius1Field;
            }
            set
            {
                this.radius1Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double Rotation2
        {
            get
            {
                return this.rotation2Field;
            }
            set
            {
                this.rotation2Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(250D)]
        public double Radius2
        {
            get
            {
                return this.radius2Field;
            }
            set
            {
                this.radius2Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class StepJointNotchType : ProcessingType
    {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double startYField;
        
        private double strutInclinationField;
        
        private bool strutInclinationFieldSpecified;
        
        private BooleanType notchLimitedField;
        
        private double notchWidthField;
        
        private double stepDepthField;
        
        private double heelDepthField;
        
        private double strutHeightField;
        
        private StepShapeType stepShapeField;
        
        private BooleanType mortiseField;
        
        private double mortiseWidthField;
        
        private double mortiseHeightField;
        
        public StepJointNotchType()
        {
            this.startXField = 0D;
            this.startYField = 0D;
            this.notchLimitedField = BooleanType.no;
            this.notchWidthField = 20D;
            this.stepDepthField = 20D;
            this.heelDepthField = 20D;
            this.strutHeightField = 20D;
            this.stepShapeField = StepShapeType.@double;
            this.mortiseField = BooleanType.no;
            this.mortiseWidthField = 40D;
            this.mortiseHeightField = 40D;
        }
        
        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY
        {
            get
            {
                return this.startYField;
            }
            set
            {
                this.startYField = value;
            }
        }
        
        public double StrutInclination
        {
            get
            {
                return this.strutInclinationField;
            }
            set
            {
                this.strutInclinationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StrutInclinationSpecified
        {
            get
            {
                return this.strutInclinationFieldSpecified;
            }
            set
            {
                this.strutInclinationFieldSpecified = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType NotchLimited
        {
            get
            {
                return this.notchLimitedField;
            }
            set
            {
                this.notchLimitedField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double NotchWidth
        {
            get
            {
                return this.notchWidthField;
            }
            set
            {
                this.notchWidthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StepDepth
        {
            get
            {
                return this.stepDepthField;
            }
            set
            {
                this.stepDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double HeelDepth
        {
            get
            {
                return this.heelDepthField;
            }
            set
            {
                this.heelDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StrutHeight
        {
            get
            {
                return this.strutHeightField;
            }
            set
            {
                this.strutHeightField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(StepShapeType.@double)]
        public StepShapeType StepShape
        {
            get
            {
                return this.stepShapeField;
            }
            set
            {
                this.stepShapeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Mortise
        {
            get
            {
                return this.mortiseField;
            }
            set
            {
                this.mortiseField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double MortiseWidth
        {
            get
            {
                return this.mortiseWidthField;
            }
            set
            {
                this.mortiseWidthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double MortiseHeight
        {
            get
            {
                return this.mortiseHeightField;
            }
            set
            {
                this.mortiseHeightField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class StepJointType : ProcessingType
    {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double strutInclinationField;
        
        private bool strutInclinationFieldSpecified;
        
        private double stepDepthField;
        
        private double heelDepthField;
        
        private StepShapeType stepShapeField;
        
        private BooleanType tenonField;
        
        private double tenonWidthField;
        
        private double tenonHeightField;
        
        public StepJointType()
        {
            this.startXField = 0D;
            this.stepDepthField = 20D;
            this.heelDepthField = 20D;
            this.stepShapeField = StepShapeType.@double;
            this.tenonField = BooleanType.no;
            this.tenonWidthField = 40D;
            this.tenonHeightField = 40D;
        }
        
        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }
        
        public double StrutInclination
        {
            get
            {
                return this.strutInclinationField;
            }
            set
            {
                this.strutInclinationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StrutInclinationSpecified
        {
            get
            {
                return this.strutInclinationFieldSpecified;
            }
            set
            {
                this.strutInclinationFieldSpecified = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double StepDepth
        {
            get
            {
                return this.stepDepthField;
            }
            set
            {
                this.stepDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double HeelDepth
        {
            get
            {
                return this.heelDepthField;
            }
            set
            {
                this.heelDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(StepShapeType.@double)]
        public StepShapeType StepShape
        {
            get
            {
                return this.stepShapeField;
            }
            set
            {
                this.stepShapeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType Tenon
        {
            get
            {
                return this.tenonField;
            }
            set
            {
                this.tenonField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double TenonWidth
        {
            get
            {
                return this.tenonWidthField;
            }
            set
            {
                this.tenonWidthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(40D)]
        public double TenonHeight
        {
            get
            {
                return this.tenonHeightField;
            }
            set
            {
                this.tenonHeightField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class ScarfJointType : ProcessingType
    {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double inclinationField;
        
        private bool inclinationFieldSpecified;
        
        private double lapLengthField;
        
        private double lapDepthField;
        
        private double lengthField;
        
        private double depthOppSideField;
        
        private ScarfShapeType scarfShapeField;
        
        private sbyte numDrillHoleField;
        
        private double drillHoleDiam1Field;
        
        private double drillHoleDiam2Field;
        
        public ScarfJointType()
        {
            this.startXField = 0D;
            this.lapLengthField = 100D;
            this.lapDepthField = 20D;
            this.lengthField = 200D;
            this.depthOppSideField = 20D;
            this.scarfShapeField = ScarfShapeType.refside;
            this.numDrillHoleField = ((sbyte)(0));
            this.drillHoleDiam1Field = 20D;
            this.drillHoleDiam2Field = 20D;
        }
        
        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }
        
        public double Inclination
        {
            get
            {
                return this.inclinationField;
            }
            set
            {
                this.inclinationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InclinationSpecified
        {
            get
            {
                return this.inclinationFieldSpecified;
            }
            set
            {
                this.inclinationFieldSpecified = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double LapLength
        {
            get
            {
                return this.lapLengthField;
            }
            set
            {
                this.lapLengthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double LapDepth
        {
            get
            {
                return this.lapDepthField;
            }
            set
            {
                this.lapDepthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(200D)]
        public double Length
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
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthOppSide
        {
            get
            {
                return this.depthOppSideField;
            }
            set
            {
                this.depthOppSideField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(ScarfShapeType.refside)]
        public ScarfShapeType ScarfShape
        {
            get
            {
                return this.scarfShapeField;
            }
            set
            {
                this.scarfShapeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(typeof(sbyte), "0")]
        public sbyte NumDrillHole
        {
            get
            {
                return this.numDrillHoleField;
            }
            set
            {
                this.numDrillHoleField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DrillHoleDiam1
        {
            get
            {
                return this.drillHoleDiam1Field;
            }
            set
            {
                this.drillHoleDiam1Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DrillHoleDiam2
        {
            get
            {
                return this.drillHoleDiam2Field;
            }
            set
            {
                this.drillHoleDiam2Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class SimpleScarfType : ProcessingType
    {
        
        private OrientationType orientationField;
        
        private double startXField;
        
        private double lengthField;
        
        private double depthRefSideField;
        
        private double depthOppSideField;
        
        private sbyte numDrillHoleField;
        
        private double drillHoleDiam1Field;
        
        private double drillHoleDiam2Field;
        
        public SimpleScarfType()
        {
            this.startXField = 0D;
            this.lengthField = 200D;
            this.depthRefSideField = 20D;
            this.depthOppSideField = 20D;
            this.numDrillHoleField = ((sbyte)(0));
            this.drillHoleDiam1Field = 20D;
            this.drillHoleDiam2Field = 20D;
        }
        
        public OrientationType Orientation
        {
            get
            {
                return this.orientationField;
            }
            set
            {
                this.orientationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(200D)]
        public double Length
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
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthRefSide
        {
            get
            {
                return this.depthRefSideField;
            }
            set
            {
                this.depthRefSideField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DepthOppSide
        {
            get
            {
                return this.depthOppSideField;
            }
            set
            {
                this.depthOppSideField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(typeof(sbyte), "0")]
        public sbyte NumDrillHole
        {
            get
            {
                return this.numDrillHoleField;
            }
            set
            {
                this.numDrillHoleField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DrillHoleDiam1
        {
            get
            {
                return this.drillHoleDiam1Field;
            }
            set
            {
                this.drillHoleDiam1Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double DrillHoleDiam2
        {
            get
            {
                return this.drillHoleDiam2Field;
            }
            set
            {
                this.drillHoleDiam2Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class TextType : ProcessingType
    {
        
        private double startXField;
        
        private double startYField;

        private ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.BtlMarkingTextYesNo textYesNoField = ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.BtlMarkingTextYesNo.Yes;

        private ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.BtlMarkingVerticalPosition verticalPositionField = ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.BtlMarkingVerticalPosition.Below;

        private ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.BtlMarkingHorizontalPosition horizontalPositionField = ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.BtlMarkingHorizontalPosition.Right;

        private double angleField;
        
        private AlignmentVerticalType alignmentVerticalField;
        
        private AlignmentHorizontalType alignmentHorizontalField;
        
        private AlignmentHorizontalType alignmentMultilineField;
        
        private BooleanType stackedMarkingField;
        
        private BooleanType textHeightAutoField;
        
        private double textHeightField;
        
        private System.Collections.Generic.List<string> textField;
        
        public TextType()
        {
            this.startXField = 0D;
            this.startYField = 0D;
            this.angleField = 0D;
            this.alignmentVerticalField = AlignmentVerticalType.bottom;
            this.alignmentHorizontalField = AlignmentHorizontalType.left;
            this.alignmentMultilineField = AlignmentHorizontalType.left;
            this.stackedMarkingField = BooleanType.no;
            this.textHeightAutoField = BooleanType.yes;
            this.textHeightField = 20D;
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY
        {
            get
            {
                return this.startYField;
            }
            set
            {
                this.startYField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.BtlMarkingTextYesNo TextYesNo
        {
            get
            {
                return this.textYesNoField;
            }
            set
            {
                this.textYesNoField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.BtlMarkingVerticalPosition VerticalPosition
        {
            get
            {
                return this.verticalPositionField;
            }
            set
            {
                this.verticalPositionField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.BtlMarkingHorizontalPosition HorizontalPosition
        {
            get
            {
                return this.horizontalPositionField;
            }
            set
            {
                this.horizontalPositionField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle
        {
            get
            {
                return this.angleField;
            }
            set
            {
                this.angleField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(AlignmentVerticalType.bottom)]
        public AlignmentVerticalType AlignmentVertical
        {
            get
            {
                return this.alignmentVerticalField;
            }
            set
            {
                this.alignmentVerticalField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(AlignmentHorizontalType.left)]
        public AlignmentHorizontalType AlignmentHorizontal
        {
            get
            {
                return this.alignmentHorizontalField;
            }
            set
            {
                this.alignmentHorizontalField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(AlignmentHorizontalType.left)]
        public AlignmentHorizontalType AlignmentMultiline
        {
            get
            {
                return this.alignmentMultilineField;
            }
            set
            {
                this.alignmentMultilineField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType StackedMarking
        {
            get
            {
                return this.stackedMarkingField;
            }
            set
            {
                this.stackedMarkingField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.yes)]
        public BooleanType TextHeightAuto
        {
            get
            {
                return this.textHeightAutoField;
            }
            set
            {
                this.textHeightAutoField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double TextHeight
        {
            get
            {
                return this.textHeightField;
            }
            set
            {
                this.textHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Text")]
        public System.Collections.Generic.List<string> Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public double QuadrangleTextHeight
        {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class MarkingType : ProcessingType
    {
        
        private double startXField;
        
        private double startYField;
        
        private double angleField;
        
        private BooleanType lengthLimitedField;
        
        private double lengthField;
        
        private double widthField;
        
        private double interiorAngleField;
        
        private MarkingStyleType styleField;
        
        public MarkingType()
        {
            this.startXField = 0D;
            this.startYField = 0D;
            this.angleField = 0D;
            this.lengthLimitedField = BooleanType.no;
            this.lengthField = 20D;
            this.widthField = 100D;
            this.interiorAngleField = 90D;
            this.styleField = MarkingStyleType.single;
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double StartY
        {
            get
            {
                return this.startYField;
            }
            set
            {
                this.startYField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle
        {
            get
            {
                return this.angleField;
            }
            set
            {
                this.angleField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType LengthLimited
        {
            get
            {
                return this.lengthLimitedField;
            }
            set
            {
                this.lengthLimitedField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(20D)]
        public double Length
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
        
        [System.ComponentModel.DefaultValueAttribute(100D)]
        public double Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(90D)]
        public double InteriorAngle
        {
            get
            {
                return this.interiorAngleField;
            }
            set
            {
                this.interiorAngleField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(MarkingStyleType.single)]
        public MarkingStyleType Style
        {
            get
            {
                return this.styleField;
            }
            set
            {
                this.styleField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    public partial class DovetailMortiseType : ProcessingType
    {
        
        private double startXField;
        
        private double startYField;
        
        private double startDepthField;
        
        private double angleField;
        
        private double inclinationField;
        
        private double slopeField;
        
        private LimitationTopType limitationTopField;
        
        private BooleanType lengthLimitedBottomField;
        
        private double lengthField;
        
        private double widthField;
        
        private double depthField;
        
        private double coneAngleField;
        
        private bool coneAngleFieldSpecified;
        
        private BooleanType useFlankAngleField;
        
        private double flankAngleField;
        
        private TenonShapeType shapeField;
        
        private double shapeRadiusField;
        
        public DovetailMortiseType()
        {
            this.startXField = 0D;
            this.startYField = 50D;
            this.startDepthField = 0D;
            this.angleField = 0D;
            this.inclinationField = 90D;
            this.slopeField = 90D;
            this.limitationTopField = LimitationTopType.limited;
            this.lengthLimitedBottomField = BooleanType.yes;
            this.lengthField = 80D;
            this.widthField = 40D;
            this.depthField = 28D;
            this.useFlankAngleField = BooleanType.no;
            this.flankAngleField = 15D;
            this.shapeField = TenonShapeType.automatic;
            this.shapeRadiusField = 20D;
        }
        
        public double StartX
        {
            get
            {
                return this.startXField;
            }
            set
            {
                this.startXField = value;
            }
        }
        
        public double StartY
        {
            get
            {
                return this.startYField;
            }
            set
            {
                this.startYField = value;
            }
        }
        
        public double StartDepth
        {
            get
            {
                return this.startDepthField;
            }
            set
            {
                this.startDepthField = value;
            }
        }

        [XmlIgnore()]
        public double StartOffset { get; set; }

        [XmlIgnore()]
        public double EndOffset { get; set; }

        [System.ComponentModel.DefaultValueAttribute(0D)]
        public double Angle
        {
            get
            {
                return this.angleField;
            }
            set
            {
                this.angleField = value;
            }
        }
        
        public double Inclination
        {
            get
            {
                return this.inclinationField;
            }
            set
            {
                this.inclinationField = value;
            }
        }
        
        public double Slope
        {
            get
            {
                return this.slopeField;
            }
            set
            {
                this.slopeField = value;
            }
        }
        
        public LimitationTopType LimitationTop
        {
            get
            {
                return this.limitationTopField;
            }
            set
            {
                this.limitationTopField = value;
            }
        }
        
        public BooleanType LengthLimitedBottom
        {
            get
            {
                return this.lengthLimitedBottomField;
            }
            set
            {
                this.lengthLimitedBottomField = value;
            }
        }
        
        public double Length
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
        
        public double Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }
        
        public double Depth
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
        
        public double ConeAngle
        {
            get
            {
                return this.coneAngleField;
            }
            set
            {
                this.coneAngleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConeAngleSpecified
        {
            get
            {
                return this.coneAngleFieldSpecified;
            }
            set
            {
                this.coneAngleFieldSpecified = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
        public BooleanType UseFlankAngle
        {
            get
            {
                return this.useFlankAngleField;
            }
            set
            {
                this.useFlankAngleField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(15D)]
        public double FlankAngle
        {
            get
            {
                return this.flankAngleField;
            }
            set
            {
                this.flankAngleField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(TenonShapeType.automatic)]
        public TenonShapeType Shape
        {
            get
            {
                return this.shapeField;
            }
            set
            {
                this.shapeField = value;
            }
        }
        
        public double ShapeRadius
        {
            get
            {
                return this.shapeRadiusField;
            }
            set
            {
                this.shapeRadiusField = value;
            }
        }
    }
}
