using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml {
    /// <summary>
    /// The parts of the project, each written as a Part element.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ProjectTypeParts {
        private List<PartType> _part;

        public ProjectTypeParts() {
            this._part = new List<PartType>();
        }

        [XmlElement("Part", Order = 0)]
        public List<PartType> Part {
            get {
                return this._part;
            }
            set {
                this._part = value;
            }
        }
    }
}
