namespace SyriFen {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class MastitisEventType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private MastitisEventTypeValidationResult validationResultField;
        
        private string herdNumberField;
        
        private long torroVelHerdIDField;
        
        private bool torroVelHerdIDFieldSpecified;
        
        private int torroVelAnimalIDField;
        
        private bool torroVelAnimalIDFieldSpecified;
        
        private int lineNumberField;
        
        private bool lineNumberFieldSpecified;
        
        private string alphaNumericLineNumberField;
        
        private string freezeBrandField;
        
        private string hBNField;
        
        private string eartagField;
        
        private string eartagNationalityField;
        
        private int torroVelAnimalEventIDField;
        
        private bool torroVelAnimalEventIDFieldSpecified;
        
        private System.DateTime dateField;
        
        private bool authenticField;
        
        private bool authenticFieldSpecified;
        
        private bool frontLeftQuarterField;
        
        private bool frontLeftQuarterFieldSpecified;
        
        private bool frontRightQuarterField;
        
        private bool frontRightQuarterFieldSpecified;
        
        private bool backLeftQuarterField;
        
        private bool backLeftQuarterFieldSpecified;
        
        private bool backRightQuarterField;
        
        private bool backRightQuarterFieldSpecified;
        
        private System.DateTime originalDateField;
        
        private bool originalDateFieldSpecified;
        
        private bool originalFrontLeftQuarterField;
        
        private bool originalFrontLeftQuarterFieldSpecified;
        
        private bool originalFrontRightQuarterField;
        
        private bool originalFrontRightQuarterFieldSpecified;
        
        private bool originalBackLeftQuarterField;
        
        private bool originalBackLeftQuarterFieldSpecified;
        
        private bool originalBackRightQuarterField;
        
        private bool originalBackRightQuarterFieldSpecified;
        
        private ProcessActionType processActionField;
        
        private bool processActionFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public MastitisEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
                this.RaisePropertyChanged("ValidationResult");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
                this.RaisePropertyChanged("TORROVELHerdID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELHerdIDSpecified {
            get {
                return this.torroVelHerdIDFieldSpecified;
            }
            set {
                this.torroVelHerdIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELHerdIDSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELAnimalID {
            get {
                return this.torroVelAnimalIDField;
            }
            set {
                this.torroVelAnimalIDField = value;
                this.RaisePropertyChanged("TORROVELAnimalID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELAnimalIDSpecified {
            get {
                return this.torroVelAnimalIDFieldSpecified;
            }
            set {
                this.torroVelAnimalIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELAnimalIDSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
                this.RaisePropertyChanged("LineNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LineNumberSpecified {
            get {
                return this.lineNumberFieldSpecified;
            }
            set {
                this.lineNumberFieldSpecified = value;
                this.RaisePropertyChanged("LineNumberSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AlphaNumericLineNumber {
            get {
                return this.alphaNumericLineNumberField;
            }
            set {
                this.alphaNumericLineNumberField = value;
                this.RaisePropertyChanged("AlphaNumericLineNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FreezeBrand {
            get {
                return this.freezeBrandField;
            }
            set {
                this.freezeBrandField = value;
                this.RaisePropertyChanged("FreezeBrand");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HBN {
            get {
                return this.hBNField;
            }
            set {
                this.hBNField = value;
                this.RaisePropertyChanged("HBN");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Eartag {
            get {
                return this.eartagField;
            }
            set {
                this.eartagField = value;
                this.RaisePropertyChanged("Eartag");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EartagNationality {
            get {
                return this.eartagNationalityField;
            }
            set {
                this.eartagNationalityField = value;
                this.RaisePropertyChanged("EartagNationality");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELAnimalEventID {
            get {
                return this.torroVelAnimalEventIDField;
            }
            set {
                this.torroVelAnimalEventIDField = value;
                this.RaisePropertyChanged("TORROVELAnimalEventID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELAnimalEventIDSpecified {
            get {
                return this.torroVelAnimalEventIDFieldSpecified;
            }
            set {
                this.torroVelAnimalEventIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELAnimalEventIDSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
                this.RaisePropertyChanged("Date");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Authentic {
            get {
                return this.authenticField;
            }
            set {
                this.authenticField = value;
                this.RaisePropertyChanged("Authentic");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticSpecified {
            get {
                return this.authenticFieldSpecified;
            }
            set {
                this.authenticFieldSpecified = value;
                this.RaisePropertyChanged("AuthenticSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool FrontLeftQuarter {
            get {
                return this.frontLeftQuarterField;
            }
            set {
                this.frontLeftQuarterField = value;
                this.RaisePropertyChanged("FrontLeftQuarter");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FrontLeftQuarterSpecified {
            get {
                return this.frontLeftQuarterFieldSpecified;
            }
            set {
                this.frontLeftQuarterFieldSpecified = value;
                this.RaisePropertyChanged("FrontLeftQuarterSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool FrontRightQuarter {
            get {
                return this.frontRightQuarterField;
            }
            set {
                this.frontRightQuarterField = value;
                this.RaisePropertyChanged("FrontRightQuarter");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FrontRightQuarterSpecified {
            get {
                return this.frontRightQuarterFieldSpecified;
            }
            set {
                this.frontRightQuarterFieldSpecified = value;
                this.RaisePropertyChanged("FrontRightQuarterSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BackLeftQuarter {
            get {
                return this.backLeftQuarterField;
            }
            set {
                this.backLeftQuarterField = value;
                this.RaisePropertyChanged("BackLeftQuarter");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BackLeftQuarterSpecified {
            get {
                return this.backLeftQuarterFieldSpecified;
            }
            set {
                this.backLeftQuarterFieldSpecified = value;
                this.RaisePropertyChanged("BackLeftQuarterSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BackRightQuarter {
            get {
                return this.backRightQuarterField;
            }
            set {
                this.backRightQuarterField = value;
                this.RaisePropertyChanged("BackRightQuarter");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BackRightQuarterSpecified {
            get {
                return this.backRightQuarterFieldSpecified;
            }
            set {
                this.backRightQuarterFieldSpecified = value;
                this.RaisePropertyChanged("BackRightQuarterSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime OriginalDate {
            get {
                return this.originalDateField;
            }
            set {
                this.originalDateField = value;
                this.RaisePropertyChanged("OriginalDate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalDateSpecified {
            get {
                return this.originalDateFieldSpecified;
            }
            set {
                this.originalDateFieldSpecified = value;
                this.RaisePropertyChanged("OriginalDateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OriginalFrontLeftQuarter {
            get {
                return this.originalFrontLeftQuarterField;
            }
            set {
                this.originalFrontLeftQuarterField = value;
                this.RaisePropertyChanged("OriginalFrontLeftQuarter");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalFrontLeftQuarterSpecified {
            get {
                return this.originalFrontLeftQuarterFieldSpecified;
            }
            set {
                this.originalFrontLeftQuarterFieldSpecified = value;
                this.RaisePropertyChanged("OriginalFrontLeftQuarterSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OriginalFrontRightQuarter {
            get {
                return this.originalFrontRightQuarterField;
            }
            set {
                this.originalFrontRightQuarterField = value;
                this.RaisePropertyChanged("OriginalFrontRightQuarter");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalFrontRightQuarterSpecified {
            get {
                return this.originalFrontRightQuarterFieldSpecified;
            }
            set {
                this.originalFrontRightQuarterFieldSpecified = value;
                this.RaisePropertyChanged("OriginalFrontRightQuarterSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OriginalBackLeftQuarter {
            get {
                return this.originalBackLeftQuarterField;
            }
            set {
                this.originalBackLeftQuarterField = value;
                this.RaisePropertyChanged("OriginalBackLeftQuarter");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalBackLeftQuarterSpecified {
            get {
                return this.originalBackLeftQuarterFieldSpecified;
            }
            set {
                this.originalBackLeftQuarterFieldSpecified = value;
                this.RaisePropertyChanged("OriginalBackLeftQuarterSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OriginalBackRightQuarter {
            get {
                return this.originalBackRightQuarterField;
            }
            set {
                this.originalBackRightQuarterField = value;
                this.RaisePropertyChanged("OriginalBackRightQuarter");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalBackRightQuarterSpecified {
            get {
                return this.originalBackRightQuarterFieldSpecified;
            }
            set {
                this.originalBackRightQuarterFieldSpecified = value;
                this.RaisePropertyChanged("OriginalBackRightQuarterSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessActionType ProcessAction {
            get {
                return this.processActionField;
            }
            set {
                this.processActionField = value;
                this.RaisePropertyChanged("ProcessAction");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessActionSpecified {
            get {
                return this.processActionFieldSpecified;
            }
            set {
                this.processActionFieldSpecified = value;
                this.RaisePropertyChanged("ProcessActionSpecified");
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class MastitisEventTypeValidationResult : ValidationResultType {
    }
}
