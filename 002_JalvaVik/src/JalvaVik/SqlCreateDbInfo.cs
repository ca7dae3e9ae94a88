using System.ComponentModel;
using System.Xml.Serialization;

namespace JalvaVik {
    public class SqlCreateDbInfo : SqlConnectDbInfo {
        [XmlElement("databaseContent")]
        public DatabaseContentType databaseContent;
        [XmlElement("databaseSize")]
        public int databaseSize;
        /// <summary>
        /// XmlSerializer omits this element when it holds Megabytes. On reading, a missing element
        /// leaves the field at 0, which is Megabytes.
        /// </summary>
        [DefaultValue(FileGrowthMode.Megabytes)]
        [XmlElement("databaseGrowthMode")]
        public FileGrowthMode databaseGrowthMode;
        /// <summary>
        /// How this number is read depends on databaseGrowthMode.
        /// </summary>
        [XmlElement("databaseGrowth")]
        public int databaseGrowth;
        [XmlElement("logFileSize")]
        public int logFileSize;
        /// <summary>
        /// Same omission rule as databaseGrowthMode; a missing element reads back as Megabytes.
        /// </summary>
        [DefaultValue(FileGrowthMode.Megabytes)]
        [XmlElement("logFileGrowthMode")]
        public FileGrowthMode logFileGrowthMode;
        [XmlElement("logFileGrowth")]
        public int logFileGrowth;
        [XmlElement("autoClose")]
        public bool autoClose;
        [XmlElement("autoShrink")]
        public bool autoShrink;
    }
}
