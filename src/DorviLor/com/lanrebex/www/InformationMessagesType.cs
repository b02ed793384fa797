namespace DorviLor.com.lanrebex.www {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class InformationMessagesType {
        
        private InformationMessageType[] informationMessageField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("InformationMessage", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InformationMessageType[] InformationMessage {
            get {
                return this.informationMessageField;
            }
            set {
                this.informationMessageField = value;
            }
        }
    }
}
