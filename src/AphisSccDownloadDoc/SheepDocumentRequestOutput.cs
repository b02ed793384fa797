/*
 * Holds the reply to a sheep document request: start and end numbers, a request date, error text
 * and the numeric errorCode, requestId and success values, read by XmlSerializer in its own
 * namespace.
 */
namespace AphisSccDownloadDoc {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphisSheep.amtsybex.com")]
    public partial class SheepDocumentRequestOutput {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string endNumber;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string error;
        
        /// <summary>
        /// errorCode, requestId and success count only when their Specified flag is true. Otherwise
        /// they hold the default 0.
        /// </summary>
        public int errorCode;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool errorCodeSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string requestDate;
        
        public long requestId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestIdSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string startNumber;
        
        public int success;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool successSpecified;
    }
}
