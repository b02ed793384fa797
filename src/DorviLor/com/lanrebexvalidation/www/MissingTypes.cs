namespace DorviLor.com.lanrebexvalidation.www {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeErrorMessages : ErrorMessagesType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeAnimals : AnimalsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeDryEvents : DryEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeSucklingEvents : SucklingEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeAbsentEvents : AbsentEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeHeatEvents : HeatEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypePDNegativeEvents : PDNegativeEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypePDPositiveEvents : PDPositiveEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeBarrenEvents : BarrenEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeEndPregEvents : EndPregEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeSickEvents : SickEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeLameEvents : LameEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeMastitisEvents : MastitisEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeDeadEvents : DeadEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeSoldEvents : SoldEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeConditionScoreEvents : ConditionScoreEventsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeAnimalRecordings : AnimalRecordingsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeCalvings : CalvingsType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeCalves : CalvesType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CDFDataFileFailedTypeAnimalServices : AnimalServicesType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CalvingTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class AnimalRecordingTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class ConditionScoreEventTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class SoldEventTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class DeadEventTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RequestValidationFailuresCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RequestValidationFailuresCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CDFDataFileFailedType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CDFDataFileFailedType)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class MastitisEventTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class AbsentEventsType : System.ComponentModel.INotifyPropertyChanged {
        
        private AbsentEventType[] absentEventField;
        
        [System.Xml.Serialization.XmlElementAttribute("AbsentEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AbsentEventType[] AbsentEvent {
            get {
                return this.absentEventField;
            }
            set {
                this.absentEventField = value;
                this.RaisePropertyChanged("AbsentEvent");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class AnimalsType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private AnimalType[] animalField;
        
        [System.Xml.Serialization.XmlElementAttribute("Animal", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AnimalType[] Animal {
            get {
                return this.animalField;
            }
            set {
                this.animalField = value;
                this.RaisePropertyChanged("Animal");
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
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class BarrenEventsType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private BarrenEventType[] barrenEventField;
        
        [global::System.Xml.Serialization.XmlElementAttribute("BarrenEvent", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public BarrenEventType[] BarrenEvent {
            get {
                return this.barrenEventField;
            }
            set {
                this.barrenEventField = value;
                this.RaisePropertyChanged("BarrenEvent");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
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
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class EndPregEventsType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private EndPregEventType[] endPregEventField;
        
        [global::System.Xml.Serialization.XmlElementAttribute("EndPregEvent", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public EndPregEventType[] EndPregEvent {
            get {
                return this.endPregEventField;
            }
            set {
                this.endPregEventField = value;
                this.RaisePropertyChanged("EndPregEvent");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class HeatEventsType : System.ComponentModel.INotifyPropertyChanged {
        
        private HeatEventType[] heatEventField;
        
        [System.Xml.Serialization.XmlElementAttribute("HeatEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public HeatEventType[] HeatEvent {
            get {
                return this.heatEventField;
            }
            set {
                this.heatEventField = value;
                this.RaisePropertyChanged("HeatEvent");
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class PDNegativeEventsType : System.ComponentModel.INotifyPropertyChanged {
        
        private PDNegativeEventType[] pDNegativeEventField;
        
        [System.Xml.Serialization.XmlElementAttribute("PDNegativeEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public PDNegativeEventType[] PDNegativeEvent {
            get {
                return this.pDNegativeEventField;
            }
            set {
                this.pDNegativeEventField = value;
                this.RaisePropertyChanged("PDNegativeEvent");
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
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class PDPositiveEventsType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private PDPositiveEventType[] pDPositiveEventField;
        
        [global::System.Xml.Serialization.XmlElementAttribute("PDPositiveEvent", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public PDPositiveEventType[] PDPositiveEvent {
            get {
                return this.pDPositiveEventField;
            }
            set {
                this.pDPositiveEventField = value;
                this.RaisePropertyChanged("PDPositiveEvent");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public enum ProcessActionType {
        
        None,
        
        Add,
        
        Amend,
        
        Delete,
        
        Import,
        
        Applied,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class SucklingEventsType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private SucklingEventType[] sucklingEventField;
        
        [System.Xml.Serialization.XmlElementAttribute("SucklingEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public SucklingEventType[] SucklingEvent {
            get {
                return this.sucklingEventField;
            }
            set {
                this.sucklingEventField = value;
                this.RaisePropertyChanged("SucklingEvent");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class AbsentEventType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private AbsentEventTypeValidationResult validationResultField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AbsentEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
                this.RaisePropertyChanged("ValidationResult");
            }
        }
        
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
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
                this.RaisePropertyChanged("TORROVELHerdID");
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class BarrenEventType : object, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public BarrenEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
                this.RaisePropertyChanged("ValidationResult");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string HerdNumber {
            get {
                return this.herdNumberField;
            }
            set {
                this.herdNumberField = value;
                this.RaisePropertyChanged("HerdNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
                this.RaisePropertyChanged("TORROVELHerdID");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELHerdIDSpecified {
            get {
                return this.torroVelHerdIDFieldSpecified;
            }
            set {
                this.torroVelHerdIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELHerdIDSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELAnimalID {
            get {
                return this.torroVelAnimalIDField;
            }
            set {
                this.torroVelAnimalIDField = value;
                this.RaisePropertyChanged("TORROVELAnimalID");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELAnimalIDSpecified {
            get {
                return this.torroVelAnimalIDFieldSpecified;
            }
            set {
                this.torroVelAnimalIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELAnimalIDSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
                this.RaisePropertyChanged("LineNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LineNumberSpecified {
            get {
                return this.lineNumberFieldSpecified;
            }
            set {
                this.lineNumberFieldSpecified = value;
                this.RaisePropertyChanged("LineNumberSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string AlphaNumericLineNumber {
            get {
                return this.alphaNumericLineNumberField;
            }
            set {
                this.alphaNumericLineNumberField = value;
                this.RaisePropertyChanged("AlphaNumericLineNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string FreezeBrand {
            get {
                return this.freezeBrandField;
            }
            set {
                this.freezeBrandField = value;
                this.RaisePropertyChanged("FreezeBrand");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string HBN {
            get {
                return this.hBNField;
            }
            set {
                this.hBNField = value;
                this.RaisePropertyChanged("HBN");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Eartag {
            get {
                return this.eartagField;
            }
            set {
                this.eartagField = value;
                this.RaisePropertyChanged("Eartag");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string EartagNationality {
            get {
                return this.eartagNationalityField;
            }
            set {
                this.eartagNationalityField = value;
                this.RaisePropertyChanged("EartagNationality");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELAnimalEventID {
            get {
                return this.torroVelAnimalEventIDField;
            }
            set {
                this.torroVelAnimalEventIDField = value;
                this.RaisePropertyChanged("TORROVELAnimalEventID");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELAnimalEventIDSpecified {
            get {
                return this.torroVelAnimalEventIDFieldSpecified;
            }
            set {
                this.torroVelAnimalEventIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELAnimalEventIDSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
                this.RaisePropertyChanged("Date");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Authentic {
            get {
                return this.authenticField;
            }
            set {
                this.authenticField = value;
                this.RaisePropertyChanged("Authentic");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticSpecified {
            get {
                return this.authenticFieldSpecified;
            }
            set {
                this.authenticFieldSpecified = value;
                this.RaisePropertyChanged("AuthenticSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime OriginalDate {
            get {
                return this.originalDateField;
            }
            set {
                this.originalDateField = value;
                this.RaisePropertyChanged("OriginalDate");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalDateSpecified {
            get {
                return this.originalDateFieldSpecified;
            }
            set {
                this.originalDateFieldSpecified = value;
                this.RaisePropertyChanged("OriginalDateSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessActionType ProcessAction {
            get {
                return this.processActionField;
            }
            set {
                this.processActionField = value;
                this.RaisePropertyChanged("ProcessAction");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessActionSpecified {
            get {
                return this.processActionFieldSpecified;
            }
            set {
                this.processActionFieldSpecified = value;
                this.RaisePropertyChanged("ProcessActionSpecified");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class DryEventType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private DryEventTypeValidationResult validationResultField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public DryEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
                this.RaisePropertyChanged("ValidationResult");
            }
        }
        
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
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
                this.RaisePropertyChanged("TORROVELHerdID");
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class EndPregEventType : object, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public EndPregEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
                this.RaisePropertyChanged("ValidationResult");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string HerdNumber {
            get {
                return this.herdNumberField;
            }
            set {
                this.herdNumberField = value;
                this.RaisePropertyChanged("HerdNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
                this.RaisePropertyChanged("TORROVELHerdID");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELHerdIDSpecified {
            get {
                return this.torroVelHerdIDFieldSpecified;
            }
            set {
                this.torroVelHerdIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELHerdIDSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELAnimalID {
            get {
                return this.torroVelAnimalIDField;
            }
            set {
                this.torroVelAnimalIDField = value;
                this.RaisePropertyChanged("TORROVELAnimalID");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELAnimalIDSpecified {
            get {
                return this.torroVelAnimalIDFieldSpecified;
            }
            set {
                this.torroVelAnimalIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELAnimalIDSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
                this.RaisePropertyChanged("LineNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LineNumberSpecified {
            get {
                return this.lineNumberFieldSpecified;
            }
            set {
                this.lineNumberFieldSpecified = value;
                this.RaisePropertyChanged("LineNumberSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string AlphaNumericLineNumber {
            get {
                return this.alphaNumericLineNumberField;
            }
            set {
                this.alphaNumericLineNumberField = value;
                this.RaisePropertyChanged("AlphaNumericLineNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string FreezeBrand {
            get {
                return this.freezeBrandField;
            }
            set {
                this.freezeBrandField = value;
                this.RaisePropertyChanged("FreezeBrand");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string HBN {
            get {
                return this.hBNField;
            }
            set {
                this.hBNField = value;
                this.RaisePropertyChanged("HBN");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Eartag {
            get {
                return this.eartagField;
            }
            set {
                this.eartagField = value;
                this.RaisePropertyChanged("Eartag");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string EartagNationality {
            get {
                return this.eartagNationalityField;
            }
            set {
                this.eartagNationalityField = value;
                this.RaisePropertyChanged("EartagNationality");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELAnimalEventID {
            get {
                return this.torroVelAnimalEventIDField;
            }
            set {
                this.torroVelAnimalEventIDField = value;
                this.RaisePropertyChanged("TORROVELAnimalEventID");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELAnimalEventIDSpecified {
            get {
                return this.torroVelAnimalEventIDFieldSpecified;
            }
            set {
                this.torroVelAnimalEventIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELAnimalEventIDSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
                this.RaisePropertyChanged("Date");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Authentic {
            get {
                return this.authenticField;
            }
            set {
                this.authenticField = value;
                this.RaisePropertyChanged("Authentic");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticSpecified {
            get {
                return this.authenticFieldSpecified;
            }
            set {
                this.authenticFieldSpecified = value;
                this.RaisePropertyChanged("AuthenticSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime OriginalDate {
            get {
                return this.originalDateField;
            }
            set {
                this.originalDateField = value;
                this.RaisePropertyChanged("OriginalDate");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalDateSpecified {
            get {
                return this.originalDateFieldSpecified;
            }
            set {
                this.originalDateFieldSpecified = value;
                this.RaisePropertyChanged("OriginalDateSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessActionType ProcessAction {
            get {
                return this.processActionField;
            }
            set {
                this.processActionField = value;
                this.RaisePropertyChanged("ProcessAction");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessActionSpecified {
            get {
                return this.processActionFieldSpecified;
            }
            set {
                this.processActionFieldSpecified = value;
                this.RaisePropertyChanged("ProcessActionSpecified");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class HeatEventType : System.ComponentModel.INotifyPropertyChanged {
        
        private HeatEventTypeValidationResult validationResultField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public HeatEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
                this.RaisePropertyChanged("ValidationResult");
            }
        }
        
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
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
                this.RaisePropertyChanged("TORROVELHerdID");
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class PDNegativeEventType : System.ComponentModel.INotifyPropertyChanged {
        
        private PDNegativeEventTypeValidationResult validationResultField;
        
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
        
        private System.DateTime serviceDateField;
        
        private bool serviceDateFieldSpecified;
        
        private int torroVelServiceIDField;
        
        private bool torroVelServiceIDFieldSpecified;
        
        private System.DateTime originalDateField;
        
        private bool originalDateFieldSpecified;
        
        private ProcessActionType processActionField;
        
        private bool processActionFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public PDNegativeEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
                this.RaisePropertyChanged("ValidationResult");
            }
        }
        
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
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
                this.RaisePropertyChanged("TORROVELHerdID");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime ServiceDate {
            get {
                return this.serviceDateField;
            }
            set {
                this.serviceDateField = value;
                this.RaisePropertyChanged("ServiceDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServiceDateSpecified {
            get {
                return this.serviceDateFieldSpecified;
            }
            set {
                this.serviceDateFieldSpecified = value;
                this.RaisePropertyChanged("ServiceDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELServiceID {
            get {
                return this.torroVelServiceIDField;
            }
            set {
                this.torroVelServiceIDField = value;
                this.RaisePropertyChanged("TORROVELServiceID");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELServiceIDSpecified {
            get {
                return this.torroVelServiceIDFieldSpecified;
            }
            set {
                this.torroVelServiceIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELServiceIDSpecified");
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class PDPositiveEventType : System.ComponentModel.INotifyPropertyChanged {
        
        private PDPositiveEventTypeValidationResult validationResultField;
        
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
        
        private System.DateTime serviceDateField;
        
        private bool serviceDateFieldSpecified;
        
        private int torroVelServiceIDField;
        
        private bool torroVelServiceIDFieldSpecified;
        
        private System.DateTime originalDateField;
        
        private bool originalDateFieldSpecified;
        
        private ProcessActionType processActionField;
        
        private bool processActionFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public PDPositiveEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
                this.RaisePropertyChanged("ValidationResult");
            }
        }
        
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
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
                this.RaisePropertyChanged("TORROVELHerdID");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime ServiceDate {
            get {
                return this.serviceDateField;
            }
            set {
                this.serviceDateField = value;
                this.RaisePropertyChanged("ServiceDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServiceDateSpecified {
            get {
                return this.serviceDateFieldSpecified;
            }
            set {
                this.serviceDateFieldSpecified = value;
                this.RaisePropertyChanged("ServiceDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELServiceID {
            get {
                return this.torroVelServiceIDField;
            }
            set {
                this.torroVelServiceIDField = value;
                this.RaisePropertyChanged("TORROVELServiceID");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELServiceIDSpecified {
            get {
                return this.torroVelServiceIDFieldSpecified;
            }
            set {
                this.torroVelServiceIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELServiceIDSpecified");
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class SickEventType : object, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public SickEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
                this.RaisePropertyChanged("ValidationResult");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string HerdNumber {
            get {
                return this.herdNumberField;
            }
            set {
                this.herdNumberField = value;
                this.RaisePropertyChanged("HerdNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
                this.RaisePropertyChanged("TORROVELHerdID");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELHerdIDSpecified {
            get {
                return this.torroVelHerdIDFieldSpecified;
            }
            set {
                this.torroVelHerdIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELHerdIDSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELAnimalID {
            get {
                return this.torroVelAnimalIDField;
            }
            set {
                this.torroVelAnimalIDField = value;
                this.RaisePropertyChanged("TORROVELAnimalID");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELAnimalIDSpecified {
            get {
                return this.torroVelAnimalIDFieldSpecified;
            }
            set {
                this.torroVelAnimalIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELAnimalIDSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
                this.RaisePropertyChanged("LineNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LineNumberSpecified {
            get {
                return this.lineNumberFieldSpecified;
            }
            set {
                this.lineNumberFieldSpecified = value;
                this.RaisePropertyChanged("LineNumberSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string AlphaNumericLineNumber {
            get {
                return this.alphaNumericLineNumberField;
            }
            set {
                this.alphaNumericLineNumberField = value;
                this.RaisePropertyChanged("AlphaNumericLineNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string FreezeBrand {
            get {
                return this.freezeBrandField;
            }
            set {
                this.freezeBrandField = value;
                this.RaisePropertyChanged("FreezeBrand");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string HBN {
            get {
                return this.hBNField;
            }
            set {
                this.hBNField = value;
                this.RaisePropertyChanged("HBN");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string Eartag {
            get {
                return this.eartagField;
            }
            set {
                this.eartagField = value;
                this.RaisePropertyChanged("Eartag");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string EartagNationality {
            get {
                return this.eartagNationalityField;
            }
            set {
                this.eartagNationalityField = value;
                this.RaisePropertyChanged("EartagNationality");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELAnimalEventID {
            get {
                return this.torroVelAnimalEventIDField;
            }
            set {
                this.torroVelAnimalEventIDField = value;
                this.RaisePropertyChanged("TORROVELAnimalEventID");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELAnimalEventIDSpecified {
            get {
                return this.torroVelAnimalEventIDFieldSpecified;
            }
            set {
                this.torroVelAnimalEventIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELAnimalEventIDSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
                this.RaisePropertyChanged("Date");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Authentic {
            get {
                return this.authenticField;
            }
            set {
                this.authenticField = value;
                this.RaisePropertyChanged("Authentic");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticSpecified {
            get {
                return this.authenticFieldSpecified;
            }
            set {
                this.authenticFieldSpecified = value;
                this.RaisePropertyChanged("AuthenticSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int SickID {
            get {
                return this.sickIDField;
            }
            set {
                this.sickIDField = value;
                this.RaisePropertyChanged("SickID");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime OriginalDate {
            get {
                return this.originalDateField;
            }
            set {
                this.originalDateField = value;
                this.RaisePropertyChanged("OriginalDate");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalDateSpecified {
            get {
                return this.originalDateFieldSpecified;
            }
            set {
                this.originalDateFieldSpecified = value;
                this.RaisePropertyChanged("OriginalDateSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int OriginalSickID {
            get {
                return this.originalSickIDField;
            }
            set {
                this.originalSickIDField = value;
                this.RaisePropertyChanged("OriginalSickID");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalSickIDSpecified {
            get {
                return this.originalSickIDFieldSpecified;
            }
            set {
                this.originalSickIDFieldSpecified = value;
                this.RaisePropertyChanged("OriginalSickIDSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessActionType ProcessAction {
            get {
                return this.processActionField;
            }
            set {
                this.processActionField = value;
                this.RaisePropertyChanged("ProcessAction");
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProcessActionSpecified {
            get {
                return this.processActionFieldSpecified;
            }
            set {
                this.processActionFieldSpecified = value;
                this.RaisePropertyChanged("ProcessActionSpecified");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class SucklingEventType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private SucklingEventTypeValidationResult validationResultField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public SucklingEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
                this.RaisePropertyChanged("ValidationResult");
            }
        }
        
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
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
                this.RaisePropertyChanged("TORROVELHerdID");
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class AbsentEventTypeValidationResult : ValidationResultType {
    }
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class BarrenEventTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class DryEventTypeValidationResult : ValidationResultType {
    }
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class EndPregEventTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class HeatEventTypeValidationResult : ValidationResultType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class LameEventTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class PDNegativeEventTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class PDPositiveEventTypeValidationResult : ValidationResultType {
    }
    
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class SickEventTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public class SucklingEventTypeValidationResult : ValidationResultType {
    }
    
}
