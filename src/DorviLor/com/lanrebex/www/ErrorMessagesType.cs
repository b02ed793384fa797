namespace DorviLor.com.lanrebex.www {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class ErrorMessagesType {
        
        private ErrorMessageType[] errorMessageField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ErrorMessage", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ErrorMessageType[] ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
    }
}
