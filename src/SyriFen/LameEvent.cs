namespace SyriFen {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class LameEventsType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private LameEventType[] lameEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LameEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public LameEventType[] LameEvent {
            get {
                return this.lameEventField;
            }
            set {
                this.lameEventField = value;
                this.RaisePropertyChanged("LameEvent");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class LameEventType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private LameEventTypeValidationResult validationResultField;
        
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
        
        private int lameIDField;
        
        private bool lameIDFieldSpecified;
        
        private bool frontLeftLegField;
        
        private bool frontLeftLegFieldSpecified;
        
        private bool frontRightLegField;
        
        private bool frontRightLegFieldSpecified;
        
        private bool backLeftLegField;
        
        private bool backLeftLegFieldSpecified;
        
        private bool backRightLegField;
        
        private bool backRightLegFieldSpecified;
        
        private System.DateTime originalDateField;
        
        private bool originalDateFieldSpecified;
        
        private int originalLameIDField;
        
        private bool originalLameIDFieldSpecified;
        
        private bool originalFrontLeftLegField;
        
        private bool originalFrontLeftLegFieldSpecified;
        
        private bool originalFrontRightLegField;
        
        private bool originalFrontRightLegFieldSpecified;
        
        private bool originalBackLeftLegField;
        
        private bool originalBackLeftLegFieldSpecified;
        
        private bool originalBackRightLegField;
        
        private bool originalBackRightLegFieldSpecified;
        
        private ProcessActionType processActionField;
        
        private bool processActionFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public LameEventTypeValidationResult ValidationResult {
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
        public int LameID {
            get {
                return this.lameIDField;
            }
            set {
                this.lameIDField = value;
                this.RaisePropertyChanged("LameID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LameIDSpecified {
            get {
                return this.lameIDFieldSpecified;
            }
            set {
                this.lameIDFieldSpecified = value;
                this.RaisePropertyChanged("LameIDSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool FrontLeftLeg {
            get {
                return this.frontLeftLegField;
            }
            set {
                this.frontLeftLegField = value;
                this.RaisePropertyChanged("FrontLeftLeg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FrontLeftLegSpecified {
            get {
                return this.frontLeftLegFieldSpecified;
            }
            set {
                this.frontLeftLegFieldSpecified = value;
                this.RaisePropertyChanged("FrontLeftLegSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool FrontRightLeg {
            get {
                return this.frontRightLegField;
            }
            set {
                this.frontRightLegField = value;
                this.RaisePropertyChanged("FrontRightLeg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FrontRightLegSpecified {
            get {
                return this.frontRightLegFieldSpecified;
            }
            set {
                this.frontRightLegFieldSpecified = value;
                this.RaisePropertyChanged("FrontRightLegSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BackLeftLeg {
            get {
                return this.backLeftLegField;
            }
            set {
                this.backLeftLegField = value;
                this.RaisePropertyChanged("BackLeftLeg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BackLeftLegSpecified {
            get {
                return this.backLeftLegFieldSpecified;
            }
            set {
                this.backLeftLegFieldSpecified = value;
                this.RaisePropertyChanged("BackLeftLegSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BackRightLeg {
            get {
                return this.backRightLegField;
            }
            set {
                this.backRightLegField = value;
                this.RaisePropertyChanged("BackRightLeg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BackRightLegSpecified {
            get {
                return this.backRightLegFieldSpecified;
            }
            set {
                this.backRightLegFieldSpecified = value;
                this.RaisePropertyChanged("BackRightLegSpecified");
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
        public int OriginalLameID {
            get {
                return this.originalLameIDField;
            }
            set {
                this.originalLameIDField = value;
                this.RaisePropertyChanged("OriginalLameID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalLameIDSpecified {
            get {
                return this.originalLameIDFieldSpecified;
            }
            set {
                this.originalLameIDFieldSpecified = value;
                this.RaisePropertyChanged("OriginalLameIDSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OriginalFrontLeftLeg {
            get {
                return this.originalFrontLeftLegField;
            }
            set {
                this.originalFrontLeftLegField = value;
                this.RaisePropertyChanged("OriginalFrontLeftLeg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalFrontLeftLegSpecified {
            get {
                return this.originalFrontLeftLegFieldSpecified;
            }
            set {
                this.originalFrontLeftLegFieldSpecified = value;
                this.RaisePropertyChanged("OriginalFrontLeftLegSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OriginalFrontRightLeg {
            get {
                return this.originalFrontRightLegField;
            }
            set {
                this.originalFrontRightLegField = value;
                this.RaisePropertyChanged("OriginalFrontRightLeg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalFrontRightLegSpecified {
            get {
                return this.originalFrontRightLegFieldSpecified;
            }
            set {
                this.originalFrontRightLegFieldSpecified = value;
                this.RaisePropertyChanged("OriginalFrontRightLegSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OriginalBackLeftLeg {
            get {
                return this.originalBackLeftLegField;
            }
            set {
                this.originalBackLeftLegField = value;
                this.RaisePropertyChanged("OriginalBackLeftLeg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalBackLeftLegSpecified {
            get {
                return this.originalBackLeftLegFieldSpecified;
            }
            set {
                this.originalBackLeftLegFieldSpecified = value;
                this.RaisePropertyChanged("OriginalBackLeftLegSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OriginalBackRightLeg {
            get {
                return this.originalBackRightLegField;
            }
            set {
                this.originalBackRightLegField = value;
                this.RaisePropertyChanged("OriginalBackRightLeg");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalBackRightLegSpecified {
            get {
                return this.originalBackRightLegFieldSpecified;
            }
            set {
                this.originalBackRightLegFieldSpecified = value;
                this.RaisePropertyChanged("OriginalBackRightLegSpecified");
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
    public partial class LameEventTypeValidationResult : ValidationResultType {
    }
}
