namespace SyriFen {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Diagnostics;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class InformationMessagesType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private InformationMessageType[] informationMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute("InformationMessage", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public InformationMessageType[] InformationMessage {
            get {
                return this.informationMessageField;
            }
            set {
                this.informationMessageField = value;
                this.RaisePropertyChanged("InformationMessage");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
