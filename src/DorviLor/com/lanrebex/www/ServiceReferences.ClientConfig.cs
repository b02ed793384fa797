namespace DorviLor.com.lanrebex.www {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class CalvingType {
        
        private CalvingTypeValidationResult validationResultField;
        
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
        
        private int lactationNumberField;
        
        private bool lactationNumberFieldSpecified;
        
        private bool authenticLactationNumberField;
        
        private bool authenticLactationNumberFieldSpecified;
        
        private System.DateTime dateField;
        
        private int torroVelServiceIDField;
        
        private bool torroVelServiceIDFieldSpecified;
        
        private bool authenticField;
        
        private bool authenticFieldSpecified;
        
        private bool assistedCalvingField;
        
        private bool assistedCalvingFieldSpecified;
        
        private bool embryoTransferField;
        
        private bool embryoTransferFieldSpecified;
        
        private System.DateTime originalDateField;
        
        private bool originalDateFieldSpecified;
        
        private ProcessActionType processActionField;
        
        private bool processActionFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CalvingTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HerdNumber {
            get {
                return this.herdNumberField;
            }
            set {
                this.herdNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELHerdIDSpecified {
            get {
                return this.torroVelHerdIDFieldSpecified;
            }
            set {
                this.torroVelHerdIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELAnimalID {
            get {
                return this.torroVelAnimalIDField;
            }
            set {
                this.torroVelAnimalIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELAnimalIDSpecified {
            get {
                return this.torroVelAnimalIDFieldSpecified;
            }
            set {
                this.torroVelAnimalIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LineNumberSpecified {
            get {
                return this.lineNumberFieldSpecified;
            }
            set {
                this.lineNumberFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AlphaNumericLineNumber {
            get {
                return this.alphaNumericLineNumberField;
            }
            set {
                this.alphaNumericLineNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FreezeBrand {
            get {
                return this.freezeBrandField;
            }
            set {
                this.freezeBrandField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HBN {
            get {
                return this.hBNField;
            }
            set {
                this.hBNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Eartag {
            get {
                return this.eartagField;
            }
            set {
                this.eartagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EartagNationality {
            get {
                return this.eartagNationalityField;
            }
            set {
                this.eartagNationalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LactationNumber {
            get {
                return this.lactationNumberField;
            }
            set {
                this.lactationNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LactationNumberSpecified {
            get {
                return this.lactationNumberFieldSpecified;
            }
            set {
                this.lactationNumberFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticLactationNumber {
            get {
                return this.authenticLactationNumberField;
            }
            set {
                this.authenticLactationNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticLactationNumberSpecified {
            get {
                return this.authenticLactationNumberFieldSpecified;
            }
            set {
                this.authenticLactationNumberFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELServiceID {
            get {
                return this.torroVelServiceIDField;
            }
            set {
                this.torroVelServiceIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELServiceIDSpecified {
            get {
                return this.torroVelServiceIDFieldSpecified;
            }
            set {
                this.torroVelServiceIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Authentic {
            get {
                return this.authenticField;
            }
            set {
                this.authenticField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticSpecified {
            get {
                return this.authenticFieldSpecified;
            }
            set {
                this.authenticFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AssistedCalving {
            get {
                return this.assistedCalvingField;
            }
            set {
                this.assistedCalvingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AssistedCalvingSpecified {
            get {
                return this.assistedCalvingFieldSpecified;
            }
            set {
                this.assistedCalvingFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EmbryoTransfer {
            get {
                return this.embryoTransferField;
            }
            set {
                this.embryoTransferField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EmbryoTransferSpecified {
            get {
                return this.embryoTransferFieldSpecified;
            }
            set {
                this.embryoTransferFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime OriginalDate {
            get {
                return this.originalDateField;
            }
            set {
                this.originalDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalDateSpecified {
            get {
                return this.originalDateFieldSpecified;
            }
            set {
                this.originalDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessActionType ProcessAction {
            get {
                return this.processActionField;
            }
            set {
                this.processActionField = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class CalvingTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class AnimalRecordingsType {
        
        private AnimalRecordingType[] animalRecordingField;
        
        [System.Xml.Serialization.XmlElementAttribute("AnimalRecording", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AnimalRecordingType[] AnimalRecording {
            get {
                return this.animalRecordingField;
            }
            set {
                this.animalRecordingField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class AnimalRecordingType {
        
        private AnimalRecordingTypeValidationResult validationResultField;
        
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
        
        private System.DateTime recordingDateField;
        
        private bool authenticField;
        
        private bool authenticFieldSpecified;
        
        private bool estimatedField;
        
        private bool estimatedFieldSpecified;
        
        private int numberOfTimesMilkedField;
        
        private bool numberOfTimesMilkedFieldSpecified;
        
        private string factorGroupField;
        
        private bool isMilkFactoredField;
        
        private bool isMilkFactoredFieldSpecified;
        
        private bool isButterfatFactoredField;
        
        private bool isButterfatFactoredFieldSpecified;
        
        private decimal butterfatFactorField;
        
        private bool butterfatFactorFieldSpecified;
        
        private decimal milk1Field;
        
        private bool milk1FieldSpecified;
        
        private decimal milk2Field;
        
        private bool milk2FieldSpecified;
        
        private decimal milk3Field;
        
        private bool milk3FieldSpecified;
        
        private decimal totalWeightOfMilkField;
        
        private bool totalWeightOfMilkFieldSpecified;
        
        private System.DateTime originalRecordingDateField;
        
        private bool originalRecordingDateFieldSpecified;
        
        private ProcessActionType processActionField;
        
        private bool processActionFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AnimalRecordingTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HerdNumber {
            get {
                return this.herdNumberField;
            }
            set {
                this.herdNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELHerdIDSpecified {
            get {
                return this.torroVelHerdIDFieldSpecified;
            }
            set {
                this.torroVelHerdIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELAnimalID {
            get {
                return this.torroVelAnimalIDField;
            }
            set {
                this.torroVelAnimalIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELAnimalIDSpecified {
            get {
                return this.torroVelAnimalIDFieldSpecified;
            }
            set {
                this.torroVelAnimalIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LineNumberSpecified {
            get {
                return this.lineNumberFieldSpecified;
            }
            set {
                this.lineNumberFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AlphaNumericLineNumber {
            get {
                return this.alphaNumericLineNumberField;
            }
            set {
                this.alphaNumericLineNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FreezeBrand {
            get {
                return this.freezeBrandField;
            }
            set {
                this.freezeBrandField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HBN {
            get {
                return this.hBNField;
            }
            set {
                this.hBNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Eartag {
            get {
                return this.eartagField;
            }
            set {
                this.eartagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EartagNationality {
            get {
                return this.eartagNationalityField;
            }
            set {
                this.eartagNationalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime RecordingDate {
            get {
                return this.recordingDateField;
            }
            set {
                this.recordingDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Authentic {
            get {
                return this.authenticField;
            }
            set {
                this.authenticField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticSpecified {
            get {
                return this.authenticFieldSpecified;
            }
            set {
                this.authenticFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Estimated {
            get {
                return this.estimatedField;
            }
            set {
                this.estimatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EstimatedSpecified {
            get {
                return this.estimatedFieldSpecified;
            }
            set {
                this.estimatedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NumberOfTimesMilked {
            get {
                return this.numberOfTimesMilkedField;
            }
            set {
                this.numberOfTimesMilkedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberOfTimesMilkedSpecified {
            get {
                return this.numberOfTimesMilkedFieldSpecified;
            }
            set {
                this.numberOfTimesMilkedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FactorGroup {
            get {
                return this.factorGroupField;
            }
            set {
                this.factorGroupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsMilkFactored {
            get {
                return this.isMilkFactoredField;
            }
            set {
                this.isMilkFactoredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsMilkFactoredSpecified {
            get {
                return this.isMilkFactoredFieldSpecified;
            }
            set {
                this.isMilkFactoredFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsButterfatFactored {
            get {
                return this.isButterfatFactoredField;
            }
            set {
                this.isButterfatFactoredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsButterfatFactoredSpecified {
            get {
                return this.isButterfatFactoredFieldSpecified;
            }
            set {
                this.isButterfatFactoredFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ButterfatFactor {
            get {
                return this.butterfatFactorField;
            }
            set {
                this.butterfatFactorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ButterfatFactorSpecified {
            get {
                return this.butterfatFactorFieldSpecified;
            }
            set {
                this.butterfatFactorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Milk1 {
            get {
                return this.milk1Field;
            }
            set {
                this.milk1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Milk1Specified {
            get {
                return this.milk1FieldSpecified;
            }
            set {
                this.milk1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Milk2 {
            get {
                return this.milk2Field;
            }
            set {
                this.milk2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Milk2Specified {
            get {
                return this.milk2FieldSpecified;
            }
            set {
                this.milk2FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Milk3 {
            get {
                return this.milk3Field;
            }
            set {
                this.milk3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Milk3Specified {
            get {
                return this.milk3FieldSpecified;
            }
            set {
                this.milk3FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal TotalWeightOfMilk {
            get {
                return this.totalWeightOfMilkField;
            }
            set {
                this.totalWeightOfMilkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalWeightOfMilkSpecified {
            get {
                return this.totalWeightOfMilkFieldSpecified;
            }
            set {
                this.totalWeightOfMilkFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime OriginalRecordingDate {
            get {
                return this.originalRecordingDateField;
            }
            set {
                this.originalRecordingDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalRecordingDateSpecified {
            get {
                return this.originalRecordingDateFieldSpecified;
            }
            set {
                this.originalRecordingDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessActionType ProcessAction {
            get {
                return this.processActionField;
            }
            set {
                this.processActionField = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class AnimalRecordingTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class ConditionScoreEventsType {
        
        private ConditionScoreEventType[] conditionScoreEventField;
        
        [System.Xml.Serialization.XmlElementAttribute("ConditionScoreEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ConditionScoreEventType[] ConditionScoreEvent {
            get {
                return this.conditionScoreEventField;
            }
            set {
                this.conditionScoreEventField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class ConditionScoreEventType {
        
        private ConditionScoreEventTypeValidationResult validationResultField;
        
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
        
        private int torroVelConditionScoreEventIDField;
        
        private bool torroVelConditionScoreEventIDFieldSpecified;
        
        private System.DateTime dateField;
        
        private float conditionScoreField;
        
        private string scoredByField;
        
        private System.DateTime originalDateField;
        
        private bool originalDateFieldSpecified;
        
        private float originalConditionScoreField;
        
        private bool originalConditionScoreFieldSpecified;
        
        private ProcessActionType processActionField;
        
        private bool processActionFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ConditionScoreEventTypeValidationResult ValidationResult {
            get {
                return this.validationResultField;
            }
            set {
                this.validationResultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HerdNumber {
            get {
                return this.herdNumberField;
            }
            set {
                this.herdNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELHerdIDSpecified {
            get {
                return this.torroVelHerdIDFieldSpecified;
            }
            set {
                this.torroVelHerdIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELAnimalID {
            get {
                return this.torroVelAnimalIDField;
            }
            set {
                this.torroVelAnimalIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELAnimalIDSpecified {
            get {
                return this.torroVelAnimalIDFieldSpecified;
            }
            set {
                this.torroVelAnimalIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LineNumberSpecified {
            get {
                return this.lineNumberFieldSpecified;
            }
            set {
                this.lineNumberFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AlphaNumericLineNumber {
            get {
                return this.alphaNumericLineNumberField;
            }
            set {
                this.alphaNumericLineNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FreezeBrand {
            get {
                return this.freezeBrandField;
            }
            set {
                this.freezeBrandField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HBN {
            get {
                return this.hBNField;
            }
            set {
                this.hBNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Eartag {
            get {
                return this.eartagField;
            }
            set {
                this.eartagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EartagNationality {
            get {
                return this.eartagNationalityField;
            }
            set {
                this.eartagNationalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TORROVELConditionScoreEventID {
            get {
                return this.torroVelConditionScoreEventIDField;
            }
            set {
                this.torroVelConditionScoreEventIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TORROVELConditionScoreEventIDSpecified {
            get {
                return this.torroVelConditionScoreEventIDFieldSpecified;
            }
            set {
                this.torroVelConditionScoreEventIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float ConditionScore {
            get {
                return this.conditionScoreField;
            }
            set {
                this.conditionScoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ScoredBy {
            get {
                return this.scoredByField;
            }
            set {
                this.scoredByField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime OriginalDate {
            get {
                return this.originalDateField;
            }
            set {
                this.originalDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalDateSpecified {
            get {
                return this.originalDateFieldSpecified;
            }
            set {
                this.originalDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float OriginalConditionScore {
            get {
                return this.originalConditionScoreField;
            }
            set {
                this.originalConditionScoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalConditionScoreSpecified {
            get {
                return this.originalConditionScoreFieldSpecified;
            }
            set {
                this.originalConditionScoreFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcessActionType ProcessAction {
            get {
                return this.processActionField;
            }
            set {
                this.processActionField = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class ConditionScoreEventTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class SoldEventsType {
        
        private SoldEventType[] soldEventField;
        
        [System.Xml.Serialization.XmlElementAttribute("SoldEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SoldEventType[] SoldEvent {
            get {
                return this.soldEventField;
            }
            set {
                this.soldEventField = value;
            }
        }
    }
}
