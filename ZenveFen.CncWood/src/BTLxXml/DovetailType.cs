using System;
using System.Xml.Serialization;

namespace BTLxXml {
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DovetailType : ProcessingType {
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
		private double slopeField;
		/// <remarks/>
		private bool slopeFieldSpecified;
		/// <remarks/>
		private double lengthField;
		/// <remarks/>
		private double rebateLengthField;
		/// <remarks/>
		private double heightRefSideField;
		/// <remarks/>
		private double heightOppSideField;
		/// <remarks/>
		private EdgePositionType lapPositionField;
		/// <remarks/>
		private LapExitType lapExitField;
		/// <remarks/>
		private DovetailShapeType shapeField;
		/// <remarks/>
		private ProcessSideType processSideField;
		
		public DovetailType() {
			this.cutOffField = BooleanType.no;
			this.startXField = 0D;
			this.startYField = 30D;
			this.startDepthField = 50D;
			this.lengthField = 150D;
			this.rebateLengthField = 10D;
			this.heightRefSideField = 60D;
			this.heightOppSideField = 30D;
			this.lapPositionField = EdgePositionType.refedge;
			this.lapExitField = LapExitType.mitre;
			this.shapeField = DovetailShapeType.european;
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
		public double HeightRefSide {
			get {
				return this.heightRefSideField;
			}
			set {
				this.heightRefSideField = value;
			}
		}
		
		/// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(30D)]
		public double HeightOppSide {
			get {
				return this.heightOppSideField;
			}
			set {
				this.heightOppSideField = value;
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
		[System.ComponentModel.DefaultValueAttribute(DovetailShapeType.european)]
		public DovetailShapeType Shape {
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
	}
}
