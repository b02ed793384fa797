namespace DorviLor.com.lanrebex.www
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class SoldEventType {
        
        private SoldEventTypeValidationResult validationResultField;
        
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

        private int reasonLeftHerdIDField;

        private bool reasonLeftHerdIDFieldSpecified;

        private int cullReasonIDField;

        private bool cullReasonIDFieldSpecified;

        private System.DateTime originalDateField;

        private bool originalDateFieldSpecified;

        private int originalCullReasonIDField;

        private bool originalCullReasonIDFieldSpecified;

        private ProcessActionType processActionField;
        
        private bool processActionFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SoldEventTypeValidationResult ValidationResult {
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
        public int ReasonLeftHerdID {
            get {
                return this.reasonLeftHerdIDField;
            }
            set {
                this.reasonLeftHerdIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReasonLeftHerdIDSpecified {
            get {
                return this.reasonLeftHerdIDFieldSpecified;
            }
            set {
                this.reasonLeftHerdIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CullReasonID {
            get {
                return this.cullReasonIDField;
            }
            set {
                this.cullReasonIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CullReasonIDSpecified {
            get {
                return this.cullReasonIDFieldSpecified;
            }
            set {
                this.cullReasonIDFieldSpecified = value;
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
        public int OriginalCullReasonID {
            get {
                return this.originalCullReasonIDField;
            }
            set {
                this.originalCullReasonIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalCullReasonIDSpecified {
            get {
                return this.originalCullReasonIDFieldSpecified;
            }
            set {
                this.originalCullReasonIDFieldSpecified = value;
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
    public partial class SoldEventTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class DeadEventsType {
        
        private DeadEventType[] deadEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DeadEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DeadEventType[] DeadEvent {
            get {
                return this.deadEventField;
            }
            set {
                this.deadEventField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class DeadEventType {
        
        private DeadEventTypeValidationResult validationResultField;
        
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

        private int reasonLeftHerdIDField;

        private bool reasonLeftHerdIDFieldSpecified;

        private System.DateTime originalDateField;

        private bool originalDateFieldSpecified;

        private ProcessActionType processActionField;
        
        private bool processActionFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DeadEventTypeValidationResult ValidationResult {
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
        public int ReasonLeftHerdID {
            get {
                return this.reasonLeftHerdIDField;
            }
            set {
                this.reasonLeftHerdIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReasonLeftHerdIDSpecified {
            get {
                return this.reasonLeftHerdIDFieldSpecified;
            }
            set {
                this.reasonLeftHerdIDFieldSpecified = value;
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
    public partial class DeadEventTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class MastitisEventsType {
        
        private MastitisEventType[] mastitisEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("MastitisEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MastitisEventType[] MastitisEvent {
            get {
                return this.mastitisEventField;
            }
            set {
                this.mastitisEventField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class MastitisEventType {
        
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
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MastitisEventTypeValidationResult ValidationResult {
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
        public bool FrontLeftQuarter {
            get {
                return this.frontLeftQuarterField;
            }
            set {
                this.frontLeftQuarterField = value;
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
        public bool OriginalFrontLeftQuarter {
            get {
                return this.originalFrontLeftQuarterField;
            }
            set {
                this.originalFrontLeftQuarterField = value;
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
    public partial class MastitisEventTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class LameEventsType {
        
        private LameEventType[] lameEventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LameEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LameEventType[] LameEvent {
            get {
                return this.lameEventField;
            }
            set {
                this.lameEventField = value;
            }
        }
    }
}
