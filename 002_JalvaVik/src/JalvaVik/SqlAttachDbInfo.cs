/*
 * Extends SqlConnectDbInfo with a file name that XmlSerializer writes as a fileName element.
 */
using System.Xml.Serialization;

namespace JalvaVik {
    public class SqlAttachDbInfo : SqlConnectDbInfo {
        [XmlElement("fileName")]
        public string fileName;
    }
}
