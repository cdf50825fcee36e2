namespace BTLxXml_11 {
    using System.Xml.Serialization;
    using System.Collections.Generic;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3190.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.design2machine.com")]
    public class ProcessingBaseTypeUserAttributes {

        private List<UserAttributeType> userAttributeField;

        public ProcessingBaseTypeUserAttributes() {
            this.userAttributeField = new List<UserAttributeType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("UserAttribute", Order = 0)]
        public List<UserAttributeType> UserAttribute {
            get {
                return this.userAttributeField;
            }
            set {
                this.userAttributeField = value;
            }
        }
    }
}
