using System;
using System.Xml.Serialization;

namespace BTLxXml {
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class TyroleanDovetailType : ProcessingType {
        /// <remarks/>
		private OrientationType orientationField;
		/// <remarks/>
		private BooleanType cutOffField;
        /// <remarks/>
		private double startXField;
		/// <remarks/>
		private double startYField;
		/// <remarks/>
		private double startDepthField;
		/// <remarks/>
		private double angleField;

        /// <remarks/>
		private bool angleFieldSpecified;

        /// <remarks/>
		private double slopeField;

        /// <remarks/>
		private bool slopeFieldSpecified;

        /// <remarks/>
		private double lengthField;

        /// <remarks/>
		private double rebateLengthField;

        /// <remarks/>
		private double heightField;

        /// <remarks/>
		private EdgePositionType lapPositionField;

        /// <remarks/>
		private LapExitType lapExitField;

        /// <remarks/>
		private TyroleanDovetailShapeType shapeField;

        /// <remarks/>
		private ProcessSideType processSideField;

        /// <remarks/>
		private object itemField;
		
		public TyroleanDovetailType() {
			this.cutOffField = BooleanType.no;
			this.startXField = 0D;
			this.startYField = 30D;
			this.startDepthField = 50D;
			this.lengthField = 150D;
			this.rebateLengthField = 10D;
			this.heightField = 60D;
			this.lapPositionField = EdgePositionType.refedge;
			this.lapExitField = LapExitType.mitre;
			this.shapeField = TyroleanDovetailShapeType.angular;
			this.processSideField = ProcessSideType.both;
		}

        /// <remarks/>
		public OrientationType Orientation {
			get {
				return this.orientationField;
			}
			set {
				this.orientationField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(BooleanType.no)]
		public BooleanType CutOff {
			get {
				return this.cutOffField;
			}
			set {
				this.cutOffField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(0D)]
		public double StartX {
			get {
				return this.startXField;
			}
			set {
				this.startXField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(30D)]
		public double StartY {
			get {
				return this.startYField;
			}
			set {
				this.startYField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(50D)]
		public double StartDepth {
			get {
				return this.startDepthField;
			}
			set {
				this.startDepthField = value;
			}
		}

        /// <remarks/>
		public double Angle {
			get {
				return this.angleField;
			}
			set {
				this.angleField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool AngleSpecified {
			get {
				return this.angleFieldSpecified;
			}
			set {
				this.angleFieldSpecified = value;
			}
		}

        /// <remarks/>
		public double Slope {
			get {
				return this.slopeField;
			}
			set {
				this.slopeField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool SlopeSpecified {
			get {
				return this.slopeFieldSpecified;
			}
			set {
				this.slopeFieldSpecified = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(150D)]
		public double Length {
			get {
				return this.lengthField;
			}
			set {
				this.lengthField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(10D)]
		public double RebateLength {
			get {
				return this.rebateLengthField;
			}
			set {
				this.rebateLengthField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(60D)]
		public double Height {
			get {
				return this.heightField;
			}
			set {
				this.heightField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(EdgePositionType.refedge)]
		public EdgePositionType LapPosition {
			get {
				return this.lapPositionField;
			}
			set {
				this.lapPositionField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(LapExitType.mitre)]
		public LapExitType LapExit {
			get {
				return this.lapExitField;
			}
			set {
				this.lapExitField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(TyroleanDovetailShapeType.angular)]
		public TyroleanDovetailShapeType Shape {
			get {
				return this.shapeField;
			}
			set {
				this.shapeField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(ProcessSideType.both)]
		public ProcessSideType ProcessSide {
			get {
				return this.processSideField;
			}
			set {
				this.processSideField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Frosch", typeof(TyroleanDovetailTypeFrosch))]
		[System.Xml.Serialization.XmlElementAttribute("Klingschrot", typeof(TyroleanDovetailTypeKlingschrot))]
		public object Item {
			get {
				return this.itemField;
			}
			set {
				this.itemField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class TyroleanDovetailTypeFrosch {
        /// <remarks/>
		private double widthField;

        /// <remarks/>
		private double depthField;

        /// <remarks/>
		public double Width {
			get {
				return this.widthField;
			}
			set {
				this.widthField = value;
			}
		}

        /// <remarks/>
		public double Depth {
			get {
				return this.depthField;
			}
			set {
				this.depthField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class TyroleanDovetailTypeKlingschrot {
        /// <remarks/>
		private double radiusField;

        /// <remarks/>
		private double arcLengthField;

        /// <remarks/>
		public double Radius {
			get {
				return this.radiusField;
			}
			set {
				this.radiusField = value;
			}
		}

        /// <remarks/>
		public double ArcLength {
			get {
				return this.arcLengthField;
			}
			set {
				this.arcLengthField = value;
			}
		}
	}
}
