namespace DorviLor.com.lanrebex.www {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class LameEventType {
        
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
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LameEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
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
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class LameEventTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class SickEventsType {
        
        private SickEventType[] sickEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SickEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SickEventType[] SickEvent {
            get {
                return this.sickEventField;
            }
            set {
                this.sickEventField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class SickEventType {
        
        private SickEventTypeValidationResult validationResultField;
        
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
        
        private int sickIDField;
        
        private System.DateTime originalDateField;

		private bool originalDateFieldSpecified;
        
        private int originalSickIDField;

		private bool originalSickIDFieldSpecified;
        
        private ProcessActionType processActionField;

		private bool processActionFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SickEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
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
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SickID {
            get {
                return this.sickIDField;
            }
            set {
                this.sickIDField = value;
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
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int OriginalSickID {
            get {
                return this.originalSickIDField;
            }
            set {
                this.originalSickIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalSickIDSpecified {
            get {
                return this.originalSickIDFieldSpecified;
            }
            set {
                this.originalSickIDFieldSpecified = value;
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
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class SickEventTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class EndPregEventsType {
        
        private EndPregEventType[] endPregEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EndPregEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EndPregEventType[] EndPregEvent {
            get {
                return this.endPregEventField;
            }
            set {
                this.endPregEventField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class EndPregEventType {
        
        private EndPregEventTypeValidationResult validationResultField;
        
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
        
        private System.DateTime originalDateField;

		private bool originalDateFieldSpecified;
        
        private ProcessActionType processActionField;

		private bool processActionFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EndPregEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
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
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class EndPregEventTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class BarrenEventsType {
        
        private BarrenEventType[] barrenEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BarrenEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BarrenEventType[] BarrenEvent {
            get {
                return this.barrenEventField;
            }
            set {
                this.barrenEventField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class BarrenEventType {
        
        private BarrenEventTypeValidationResult validationResultField;
        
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
        
        private System.DateTime originalDateField;

		private bool originalDateFieldSpecified;
        
        private ProcessActionType processActionField;

		private bool processActionFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BarrenEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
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
            }
        }
    }
}
