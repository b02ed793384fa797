namespace SyriFen {
    using System.Xml.Serialization;
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class AnimalRecordingsType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private AnimalRecordingType[] animalRecordingField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AnimalRecording", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AnimalRecordingType[] AnimalRecording {
            get {
                return this.animalRecordingField;
            }
            set {
                this.animalRecordingField = value;
                this.RaisePropertyChanged("AnimalRecording");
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
