namespace SyriFen
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.34234")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class SoldEventsType : System.ComponentModel.INotifyPropertyChanged
    {
        private SoldEventType[] soldEventField;

        [System.Xml.Serialization.XmlElement("SoldEvent", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public SoldEventType[] SoldEvent
        {
            get { return this.soldEventField; }
            set
            {
                this.soldEventField = value;
                this.RaisePropertyChanged("SoldEvent");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
