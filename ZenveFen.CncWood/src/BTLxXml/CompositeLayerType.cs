using System.Xml.Serialization;

namespace BTLxXml {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.design2machine.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementChargeType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CompositeElementType))]
    public class CompositeLayerType : CompositeModuleType {
        
        private CompositeLayerTypeModuleRefs _moduleRefs;
        
        public CompositeLayerType() {
            this._moduleRefs = new CompositeLayerTypeModuleRefs();
        }
        
        [XmlElement(Order=0)]
        public CompositeLayerTypeModuleRefs ModuleRefs {
            get => this._moduleRefs;
            set => this._moduleRefs = value;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class CompositeLayerTypeModuleRefs {
        
        private System.Collections.Generic.List<ReferenceType> _moduleRef;
        
        public CompositeLayerTypeModuleRefs() {
            this._moduleRef = new System.Collections.Generic.List<ReferenceType>();
        }

        [XmlElement("ModuleRef", Order=0)]
        public System.Collections.Generic.List<ReferenceType> ModuleRef {
            get => this._moduleRef;
            set => this._moduleRef = value;
        }
    }
}
