namespace SyriFen {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class SickEventsType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private SickEventType[] sickEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SickEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public SickEventType[] SickEvent {
            get {
                return this.sickEventField;
            }
            set {
                this.sickEventField = value;
                this.RaisePropertyChanged("SickEvent");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
