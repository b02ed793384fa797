namespace DorviLor.com.lanrebex.www {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class ValidationResultType {

        private ResultsType resultsField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ResultsType Results {
            get {
                return this.resultsField;
            }
            set {
                this.resultsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class ResultsType {

        private ResultType[] resultField;

        private ValidType validField;

        [System.Xml.Serialization.XmlElementAttribute("Result", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ResultType[] Result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ValidType Valid {
            get {
                return this.validField;
            }
            set {
                this.validField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class ResultType {

        private int ruleIDField;

        private string ruleField;

        private ValidType validField;

        private string reasonField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int RuleID {
            get {
                return this.ruleIDField;
            }
            set {
                this.ruleIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Rule {
            get {
                return this.ruleField;
            }
            set {
                this.ruleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ValidType Valid {
            get {
                return this.validField;
            }
            set {
                this.validField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Reason {
            get {
                return this.reasonField;
            }
            set {
                this.reasonField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class AnimalServiceType {

        private AnimalServiceTypeValidationResult validationResultField;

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

        private int torroVelServiceIDField;

        private bool torroVelServiceIDFieldSpecified;

        private System.DateTime dateField;

        private bool authenticServiceField;

        private bool authenticServiceFieldSpecified;

        private bool embryoTransferField;

        private bool embryoTransferFieldSpecified;

        private int embryoAgeField;

        private bool embryoAgeFieldSpecified;

        private string donorDamBreedField;

        private string donorDamBreedCodeField;

        private string donorDamPedigreeStatusField;

        private string donorDamEartagField;

        private string donorDamEartagNationalityField;

        private string donorDamHBNField;

        private int bullIdentityField;

        private bool bullIdentityFieldSpecified;

        private int bullOccurrenceField;

        private bool bullOccurrenceFieldSpecified;

        private string sireBreedField;

        private string sireBreedCodeField;

        private string sireIDField;

        private string sireHBNField;

        private string sireAICodeField;

        private string sireLongNameField;

        private string sireShortNameField;

        private System.DateTime originalDateField;

        private bool originalDateFieldSpecified;

        private ProcessActionType processActionField;

        private bool processActionFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AnimalServiceTypeValidationResult ValidationResult {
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
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticService {
            get {
                return this.authenticServiceField;
            }
            set {
                this.authenticServiceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticServiceSpecified {
            get {
                return this.authenticServiceFieldSpecified;
            }
            set {
                this.authenticServiceFieldSpecified = value;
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
        public int EmbryoAge {
            get {
                return this.embryoAgeField;
            }
            set {
                this.embryoAgeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EmbryoAgeSpecified {
            get {
                return this.embryoAgeFieldSpecified;
            }
            set {
                this.embryoAgeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string DonorDamBreed {
            get {
                return this.donorDamBreedField;
            }
            set {
                this.donorDamBreedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DonorDamBreedCode {
            get {
                return this.donorDamBreedCodeField;
            }
            set {
                this.donorDamBreedCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DonorDamPedigreeStatus {
            get {
                return this.donorDamPedigreeStatusField;
            }
            set {
                this.donorDamPedigreeStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DonorDamEartag {
            get {
                return this.donorDamEartagField;
            }
            set {
                this.donorDamEartagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DonorDamEartagNationality {
            get {
                return this.donorDamEartagNationalityField;
            }
            set {
                this.donorDamEartagNationalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DonorDamHBN {
            get {
                return this.donorDamHBNField;
            }
            set {
                this.donorDamHBNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int BullIdentity {
            get {
                return this.bullIdentityField;
            }
            set {
                this.bullIdentityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BullIdentitySpecified {
            get {
                return this.bullIdentityFieldSpecified;
            }
            set {
                this.bullIdentityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int BullOccurrence {
            get {
                return this.bullOccurrenceField;
            }
            set {
                this.bullOccurrenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BullOccurrenceSpecified {
            get {
                return this.bullOccurrenceFieldSpecified;
            }
            set {
                this.bullOccurrenceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string SireBreed {
            get {
                return this.sireBreedField;
            }
            set {
                this.sireBreedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireBreedCode {
            get {
                return this.sireBreedCodeField;
            }
            set {
                this.sireBreedCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireID {
            get {
                return this.sireIDField;
            }
            set {
                this.sireIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireHBN {
            get {
                return this.sireHBNField;
            }
            set {
                this.sireHBNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireAICode {
            get {
                return this.sireAICodeField;
            }
            set {
                this.sireAICodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireLongName {
            get {
                return this.sireLongNameField;
            }
            set {
                this.sireLongNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireShortName {
            get {
                return this.sireShortNameField;
            }
            set {
                this.sireShortNameField = value;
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
    public class AnimalServiceTypeValidationResult : ValidationResultType {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class CalvesType {

        private CalfType[] calfField;

        [System.Xml.Serialization.XmlElementAttribute("Calf", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CalfType[] Calf {
            get {
                return this.calfField;
            }
            set {
                this.calfField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class CalfType {

        private CalfTypeValidationResult validationResultField;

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

        private string calfBreedField;

        private string calfBreedCodeField;

        private string calfHBNField;

        private string calfEartagField;

        private string calfEartagNationalityField;

        private CalfTypeCalfIDType calfIDTypeField;

        private bool calfIDTypeFieldSpecified;

        private bool calfAuthenticIDField;

        private bool calfAuthenticIDFieldSpecified;

        private string calfLongNameField;

        private string calfShortNameField;

        private GenderType calfGenderField;

        private bool calfGenderFieldSpecified;

        private UsageType calfUsageField;

        private bool calfUsageFieldSpecified;

        private bool calfBornDeadField;

        private bool calfBornDeadFieldSpecified;

        private string calfNationalityBirthField;

        private int calfLineNumberField;

        private bool calfLineNumberFieldSpecified;

        private string calfAlphaNumericLineNumberField;

        private string calfFreezeBrandField;

        private int calfEartagFormatIDField;

        private bool calfEartagFormatIDFieldSpecified;

        private int calfStatusIDField;

        private bool calfStatusIDFieldSpecified;

        private System.DateTime originalDateField;

        private bool originalDateFieldSpecified;

        private ProcessActionType processActionField;

        private bool processActionFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CalfTypeValidationResult ValidationResult {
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
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string CalfBreed {
            get {
                return this.calfBreedField;
            }
            set {
                this.calfBreedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfBreedCode {
            get {
                return this.calfBreedCodeField;
            }
            set {
                this.calfBreedCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfHBN {
            get {
                return this.calfHBNField;
            }
            set {
                this.calfHBNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfEartag {
            get {
                return this.calfEartagField;
            }
            set {
                this.calfEartagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfEartagNationality {
            get {
                return this.calfEartagNationalityField;
            }
            set {
                this.calfEartagNationalityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CalfTypeCalfIDType CalfIDType {
            get {
                return this.calfIDTypeField;
            }
            set {
                this.calfIDTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalfIDTypeSpecified {
            get {
                return this.calfIDTypeFieldSpecified;
            }
            set {
                this.calfIDTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool CalfAuthenticID {
            get {
                return this.calfAuthenticIDField;
            }
            set {
                this.calfAuthenticIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalfAuthenticIDSpecified {
            get {
                return this.calfAuthenticIDFieldSpecified;
            }
            set {
                this.calfAuthenticIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfLongName {
            get {
                return this.calfLongNameField;
            }
            set {
                this.calfLongNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfShortName {
            get {
                return this.calfShortNameField;
            }
            set {
                this.calfShortNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public GenderType CalfGender {
            get {
                return this.calfGenderField;
            }
            set {
                this.calfGenderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalfGenderSpecified {
            get {
                return this.calfGenderFieldSpecified;
            }
            set {
                this.calfGenderFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public UsageType CalfUsage {
            get {
                return this.calfUsageField;
            }
            set {
                this.calfUsageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalfUsageSpecified {
            get {
                return this.calfUsageFieldSpecified;
            }
            set {
                this.calfUsageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool CalfBornDead {
            get {
                return this.calfBornDeadField;
            }
            set {
                this.calfBornDeadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalfBornDeadSpecified {
            get {
                return this.calfBornDeadFieldSpecified;
            }
            set {
                this.calfBornDeadFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfNationalityBirth {
            get {
                return this.calfNationalityBirthField;
            }
            set {
                this.calfNationalityBirthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CalfLineNumber {
            get {
                return this.calfLineNumberField;
            }
            set {
                this.calfLineNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalfLineNumberSpecified {
            get {
                return this.calfLineNumberFieldSpecified;
            }
            set {
                this.calfLineNumberFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfAlphaNumericLineNumber {
            get {
                return this.calfAlphaNumericLineNumberField;
            }
            set {
                this.calfAlphaNumericLineNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfFreezeBrand {
            get {
                return this.calfFreezeBrandField;
            }
            set {
                this.calfFreezeBrandField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CalfEartagFormatID {
            get {
                return this.calfEartagFormatIDField;
            }
            set {
                this.calfEartagFormatIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalfEartagFormatIDSpecified {
            get {
                return this.calfEartagFormatIDFieldSpecified;
            }
            set {
                this.calfEartagFormatIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CalfStatusID {
            get {
                return this.calfStatusIDField;
            }
            set {
                this.calfStatusIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalfStatusIDSpecified {
            get {
                return this.calfStatusIDFieldSpecified;
            }
            set {
                this.calfStatusIDFieldSpecified = value;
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
    public class CalfTypeValidationResult : ValidationResultType {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class CalvingsType {

        private CalvingType[] calvingField;

        [System.Xml.Serialization.XmlElementAttribute("Calving", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CalvingType[] Calving {
            get {
                return this.calvingField;
            }
            set {
                this.calvingField = value;
            }
        }
    }
}
