using System;
using System.Xml.Serialization;

namespace BTLxXml {
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class ProfileHeadType : ProcessingType {
        /// <remarks/>
		private OrientationType orientationField;
		/// <remarks/>
		private double startXField;

        /// <remarks/>
		private ProfileHeadTypeArc1 arc1Field;

        /// <remarks/>
		private ProfileArcType arc2Field;

        /// <remarks/>
		private double lapLengthField;

        /// <remarks/>
		private double lapHeightField;

		public ProfileHeadType() {
			this.startXField = 0D;
			this.lapLengthField = 10D;
			this.lapHeightField = 10D;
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
		public ProfileHeadTypeArc1 Arc1 {
			get {
				return this.arc1Field;
			}
			set {
				this.arc1Field = value;
			}
		}

        /// <remarks/>
		public ProfileArcType Arc2 {
			get {
				return this.arc2Field;
			}
			set {
				this.arc2Field = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(10D)]
		public double LapLength {
			get {
				return this.lapLengthField;
			}
			set {
				this.lapLengthField = value;
			}
		}

        /// <remarks/>
		[System.ComponentModel.DefaultValueAttribute(10D)]
		public double LapHeight {
			get {
				return this.lapHeightField;
			}
			set {
				this.lapHeightField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class ProfileArcType {
        /// <remarks/>
		private object itemField;

        /// <remarks/>
		private ArcShapeType arcShapeField;

        /// <remarks/>
		private double lapLengthField;

        /// <remarks/>
		private double lapHeightField;

        /// <remarks/>
		private double displacementField;

        /// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("QuarterArc", typeof(ProfileArcTypeQuarterArc))]
		[System.Xml.Serialization.XmlElementAttribute("Segment", typeof(ProfileArcTypeSegment))]
		public object Item {
			get {
				return this.itemField;
			}
			set {
				this.itemField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(ArcShapeType.convex)]
		public ArcShapeType ArcShape {
			get {
				return this.arcShapeField;
			}
			set {
				this.arcShapeField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(10D)]
		public double LapLength {
			get {
				return this.lapLengthField;
			}
			set {
				this.lapLengthField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(10D)]
		public double LapHeight {
			get {
				return this.lapHeightField;
			}
			set {
				this.lapHeightField = value;
			}
		}

        /// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(10D)]
		public double Displacement {
			get {
				return this.displacementField;
			}
			set {
				this.displacementField = value;
			}
		}

		public ProfileArcType() {
			this.arcShapeField = ArcShapeType.convex;
			this.lapLengthField = 10D;
			this.lapHeightField = 10D;
			this.displacementField = 10D;
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
	public class ProfileHeadTypeArc1 : ProfileArcType {
	}
}
