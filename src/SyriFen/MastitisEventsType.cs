namespace SyriFen {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.herdregistry.example/Public/XMLschemas/HR/1/CDFDataFile")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MastitisEventsType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private MastitisEventType[] mastitisEventField;
        
        [System.Xml.Serialization.XmlElementAttribute("MastitisEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public MastitisEventType[] MastitisEvent {
            get {
                return this.mastitisEventField;
            }
            set {
                this.mastitisEventField = value;
                this.RaisePropertyChanged("MastitisEvent");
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
