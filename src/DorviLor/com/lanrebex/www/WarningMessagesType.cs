namespace DorviLor.com.lanrebex.www {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class WarningMessagesType {
        
        private WarningMessageType[] warningMessageField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("WarningMessage", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WarningMessageType[] WarningMessage {
            get {
                return this.warningMessageField;
            }
            set {
                this.warningMessageField = value;
            }
        }
    }
}
