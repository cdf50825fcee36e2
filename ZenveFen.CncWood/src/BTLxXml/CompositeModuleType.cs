using System.Xml.Serialization;

namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementChargeType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeLayerType))]
    public class CompositeModuleType : ComponentType {
        
        private CompositeModuleTypePartRefs _partRefs;
        
        public CompositeModuleType() {
            this._partRefs = new CompositeModuleTypePartRefs();
        }
        
        [XmlElement(Order=0)]
        public CompositeModuleTypePartRefs PartRefs {
            get => this._partRefs;
            set => this._partRefs = value;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class CompositeModuleTypePartRefs {
        
        private System.Collections.Generic.List<ReferenceType> _partRef;
        
        public CompositeModuleTypePartRefs() {
            this._partRef = new System.Collections.Generic.List<ReferenceType>();
        }

        [XmlElement("PartRef", Order=0)]
        public System.Collections.Generic.List<ReferenceType> PartRef {
            get => this._partRef;
            set => this._partRef = value;
        }
    }
}
