namespace SyriFen {
    using System.Xml.Serialization;
    using System.ComponentModel;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class DryEventsType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private DryEventType[] dryEventField;
        
        [System.Xml.Serialization.XmlElementAttribute("DryEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public DryEventType[] DryEvent {
            get {
                return this.dryEventField;
            }
            set {
                this.dryEventField = value;
                this.RaisePropertyChanged("DryEvent");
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
