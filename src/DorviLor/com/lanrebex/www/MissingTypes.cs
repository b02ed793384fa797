namespace DorviLor.com.lanrebex.www {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class AnimalTypeValidationResult : ValidationResultType {
    }
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class BarrenEventTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileReceipt")]
    public partial class CDFDataFileReceiptType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string herdNumberField;
        
        private System.DateTime dateCreatedField;
        
        private decimal schemaVersionNumberField;
        
        private string userIDField;
        
        private string softwareField;
        
        private long receiptIDField;
        
        private System.DateTime receiptDateField;
        
        private bool receiptDateFieldSpecified;
        
        private string errorMessageField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HerdNumber {
            get {
                return this.herdNumberField;
            }
            set {
                this.herdNumberField = value;
                this.RaisePropertyChanged("HerdNumber");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime DateCreated {
            get {
                return this.dateCreatedField;
            }
            set {
                this.dateCreatedField = value;
                this.RaisePropertyChanged("DateCreated");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SchemaVersionNumber {
            get {
                return this.schemaVersionNumberField;
            }
            set {
                this.schemaVersionNumberField = value;
                this.RaisePropertyChanged("SchemaVersionNumber");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
                this.RaisePropertyChanged("UserID");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Software {
            get {
                return this.softwareField;
            }
            set {
                this.softwareField = value;
                this.RaisePropertyChanged("Software");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ReceiptID {
            get {
                return this.receiptIDField;
            }
            set {
                this.receiptIDField = value;
                this.RaisePropertyChanged("ReceiptID");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime ReceiptDate {
            get {
                return this.receiptDateField;
            }
            set {
                this.receiptDateField = value;
                this.RaisePropertyChanged("ReceiptDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceiptDateSpecified {
            get {
                return this.receiptDateFieldSpecified;
            }
            set {
                this.receiptDateFieldSpecified = value;
                this.RaisePropertyChanged("ReceiptDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
                this.RaisePropertyChanged("ErrorMessage");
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
