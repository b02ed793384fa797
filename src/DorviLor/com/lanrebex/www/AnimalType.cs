namespace DorviLor.com.lanrebex.www {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class AnimalType {
        
        private AnimalTypeValidationResult validationResultField;
        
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
        
        private int eartagFormatIDField;
        
        private bool eartagFormatIDFieldSpecified;
        
        private bool authenticHBNField;
        
        private bool authenticHBNFieldSpecified;
        
        private bool authenticEartagField;
        
        private bool authenticEartagFieldSpecified;
        
        private string breedField;
        
        private string breedCodeField;
        
        private string pedigreeStatusField;
        
        private System.DateTime dateOfBirthField;
        
        private bool dateOfBirthFieldSpecified;
        
        private int lactationNumberField;
        
        private bool lactationNumberFieldSpecified;
        
        private bool authenticLactationNumberField;
        
        private bool authenticLactationNumberFieldSpecified;
        
        private System.DateTime enteredHerdDateField;
        
        private bool enteredHerdDateFieldSpecified;
        
        private string longNameField;
        
        private string shortNameField;
        
        private GenderType genderField;
        
        private bool genderFieldSpecified;
        
        private UsageType usageField;
        
        private bool usageFieldSpecified;
        
        private string nationalityBirthField;
        
        private System.DateTime dateLeftHerdField;
        
        private bool dateLeftHerdFieldSpecified;
        
        private int reasonLeftHerdField;
        
        private bool reasonLeftHerdFieldSpecified;
        
        private int milkingSpeedField;
        
        private bool milkingSpeedFieldSpecified;
        
        private int temperamentField;
        
        private bool temperamentFieldSpecified;
        
        private int likeabilityField;
        
        private bool likeabilityFieldSpecified;
        
        private string typeClassScoreField;
        
        private string electronicIDField;
        
        private int managementGroupField;
        
        private bool managementGroupFieldSpecified;
        
        private string previousHerdNumberField;
        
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
        
        private bool authenticSireIDField;
        
        private bool authenticSireIDFieldSpecified;
        
        private string damBreedField;
        
        private string damBreedCodeField;
        
        private string damHBNField;
        
        private string damEartagField;
        
        private string damEartagNationalityField;
        
        private string damPedigreeStatusField;
        
        private bool authenticDamIDField;
        
        private bool authenticDamIDFieldSpecified;
        
        private bool embryoTransferField;
        
        private bool embryoTransferFieldSpecified;
        
        private string recipientDamBreedField;
        
        private string recipientDamBreedCodeField;
        
        private string recipientDamPedigreeStatusField;
        
        private string recipientDamEartagField;
        
        private string recipientDamEartagNationalityField;
        
        private string recipientDamHBNField;
        
        private int originalLineNumberField;
        
        private bool originalLineNumberFieldSpecified;
        
        private string originalAlphaNumericLineNumberField;
        
        private string originalFreezeBrandField;
        
        private string originalHBNField;
        
        private string originalEartagField;
        
        private ProcessActionType processActionField;
        
        private bool processActionFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AnimalTypeValidationResult ValidationResult {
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
        public int EartagFormatID {
            get {
                return this.eartagFormatIDField;
            }
            set {
                this.eartagFormatIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EartagFormatIDSpecified {
            get {
                return this.eartagFormatIDFieldSpecified;
            }
            set {
                this.eartagFormatIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticHBN {
            get {
                return this.authenticHBNField;
            }
            set {
                this.authenticHBNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticHBNSpecified {
            get {
                return this.authenticHBNFieldSpecified;
            }
            set {
                this.authenticHBNFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticEartag {
            get {
                return this.authenticEartagField;
            }
            set {
                this.authenticEartagField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticEartagSpecified {
            get {
                return this.authenticEartagFieldSpecified;
            }
            set {
                this.authenticEartagFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string Breed {
            get {
                return this.breedField;
            }
            set {
                this.breedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BreedCode {
            get {
                return this.breedCodeField;
            }
            set {
                this.breedCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PedigreeStatus {
            get {
                return this.pedigreeStatusField;
            }
            set {
                this.pedigreeStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime DateOfBirth {
            get {
                return this.dateOfBirthField;
            }
            set {
                this.dateOfBirthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateOfBirthSpecified {
            get {
                return this.dateOfBirthFieldSpecified;
            }
            set {
                this.dateOfBirthFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LactationNumber {
            get {
                return this.lactationNumberField;
            }
            set {
                this.lactationNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LactationNumberSpecified {
            get {
                return this.lactationNumberFieldSpecified;
            }
            set {
                this.lactationNumberFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticLactationNumber {
            get {
                return this.authenticLactationNumberField;
            }
            set {
                this.authenticLactationNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticLactationNumberSpecified {
            get {
                return this.authenticLactationNumberFieldSpecified;
            }
            set {
                this.authenticLactationNumberFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime EnteredHerdDate {
            get {
                return this.enteredHerdDateField;
            }
            set {
                this.enteredHerdDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnteredHerdDateSpecified {
            get {
                return this.enteredHerdDateFieldSpecified;
            }
            set {
                this.enteredHerdDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LongName {
            get {
                return this.longNameField;
            }
            set {
                this.longNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ShortName {
            get {
                return this.shortNameField;
            }
            set {
                this.shortNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public GenderType Gender {
            get {
                return this.genderField;
            }
            set {
                this.genderField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GenderSpecified {
            get {
                return this.genderFieldSpecified;
            }
            set {
                this.genderFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public UsageType Usage {
            get {
                return this.usageField;
            }
            set {
                this.usageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UsageSpecified {
            get {
                return this.usageFieldSpecified;
            }
            set {
                this.usageFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NationalityBirth {
            get {
                return this.nationalityBirthField;
            }
            set {
                this.nationalityBirthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime DateLeftHerd {
            get {
                return this.dateLeftHerdField;
            }
            set {
                this.dateLeftHerdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateLeftHerdSpecified {
            get {
                return this.dateLeftHerdFieldSpecified;
            }
            set {
                this.dateLeftHerdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ReasonLeftHerd {
            get {
                return this.reasonLeftHerdField;
            }
            set {
                this.reasonLeftHerdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReasonLeftHerdSpecified {
            get {
                return this.reasonLeftHerdFieldSpecified;
            }
            set {
                this.reasonLeftHerdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MilkingSpeed {
            get {
                return this.milkingSpeedField;
            }
            set {
                this.milkingSpeedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MilkingSpeedSpecified {
            get {
                return this.milkingSpeedFieldSpecified;
            }
            set {
                this.milkingSpeedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Temperament {
            get {
                return this.temperamentField;
            }
            set {
                this.temperamentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TemperamentSpecified {
            get {
                return this.temperamentFieldSpecified;
            }
            set {
                this.temperamentFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Likeability {
            get {
                return this.likeabilityField;
            }
            set {
                this.likeabilityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LikeabilitySpecified {
            get {
                return this.likeabilityFieldSpecified;
            }
            set {
                this.likeabilityFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TypeClassScore {
            get {
                return this.typeClassScoreField;
            }
            set {
                this.typeClassScoreField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ElectronicID {
            get {
                return this.electronicIDField;
            }
            set {
                this.electronicIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ManagementGroup {
            get {
                return this.managementGroupField;
            }
            set {
                this.managementGroupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManagementGroupSpecified {
            get {
                return this.managementGroupFieldSpecified;
            }
            set {
                this.managementGroupFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PreviousHerdNumber {
            get {
                return this.previousHerdNumberField;
            }
            set {
                this.previousHerdNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int BullIdentity {
            get {
                return this.bullIdentityField;
            }
            set {
                this.bullIdentityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BullIdentitySpecified {
            get {
                return this.bullIdentityFieldSpecified;
            }
            set {
                this.bullIdentityFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int BullOccurrence {
            get {
                return this.bullOccurrenceField;
            }
            set {
                this.bullOccurrenceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BullOccurrenceSpecified {
            get {
                return this.bullOccurrenceFieldSpecified;
            }
            set {
                this.bullOccurrenceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string SireBreed {
            get {
                return this.sireBreedField;
            }
            set {
                this.sireBreedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireBreedCode {
            get {
                return this.sireBreedCodeField;
            }
            set {
                this.sireBreedCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireID {
            get {
                return this.sireIDField;
            }
            set {
                this.sireIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireHBN {
            get {
                return this.sireHBNField;
            }
            set {
                this.sireHBNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireAICode {
            get {
                return this.sireAICodeField;
            }
            set {
                this.sireAICodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireLongName {
            get {
                return this.sireLongNameField;
            }
            set {
                this.sireLongNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireShortName {
            get {
                return this.sireShortNameField;
            }
            set {
                this.sireShortNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticSireID {
            get {
                return this.authenticSireIDField;
            }
            set {
                this.authenticSireIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticSireIDSpecified {
            get {
                return this.authenticSireIDFieldSpecified;
            }
            set {
                this.authenticSireIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string DamBreed {
            get {
                return this.damBreedField;
            }
            set {
                this.damBreedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DamBreedCode {
            get {
                return this.damBreedCodeField;
            }
            set {
                this.damBreedCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DamHBN {
            get {
                return this.damHBNField;
            }
            set {
                this.damHBNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DamEartag {
            get {
                return this.damEartagField;
            }
            set {
                this.damEartagField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DamEartagNationality {
            get {
                return this.damEartagNationalityField;
            }
            set {
                this.damEartagNationalityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DamPedigreeStatus {
            get {
                return this.damPedigreeStatusField;
            }
            set {
                this.damPedigreeStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticDamID {
            get {
                return this.authenticDamIDField;
            }
            set {
                this.authenticDamIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticDamIDSpecified {
            get {
                return this.authenticDamIDFieldSpecified;
            }
            set {
                this.authenticDamIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EmbryoTransfer {
            get {
                return this.embryoTransferField;
            }
            set {
                this.embryoTransferField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EmbryoTransferSpecified {
            get {
                return this.embryoTransferFieldSpecified;
            }
            set {
                this.embryoTransferFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string RecipientDamBreed {
            get {
                return this.recipientDamBreedField;
            }
            set {
                this.recipientDamBreedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecipientDamBreedCode {
            get {
                return this.recipientDamBreedCodeField;
            }
            set {
                this.recipientDamBreedCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecipientDamPedigreeStatus {
            get {
                return this.recipientDamPedigreeStatusField;
            }
            set {
                this.recipientDamPedigreeStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecipientDamEartag {
            get {
                return this.recipientDamEartagField;
            }
            set {
                this.recipientDamEartagField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecipientDamEartagNationality {
            get {
                return this.recipientDamEartagNationalityField;
            }
            set {
                this.recipientDamEartagNationalityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecipientDamHBN {
            get {
                return this.recipientDamHBNField;
            }
            set {
                this.recipientDamHBNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int OriginalLineNumber {
            get {
                return this.originalLineNumberField;
            }
            set {
                this.originalLineNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalLineNumberSpecified {
            get {
                return this.originalLineNumberFieldSpecified;
            }
            set {
                this.originalLineNumberFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OriginalAlphaNumericLineNumber {
            get {
                return this.originalAlphaNumericLineNumberField;
            }
            set {
                this.originalAlphaNumericLineNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OriginalFreezeBrand {
            get {
                return this.originalFreezeBrandField;
            }
            set {
                this.originalFreezeBrandField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OriginalHBN {
            get {
                return this.originalHBNField;
            }
            set {
                this.originalHBNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OriginalEartag {
            get {
                return this.originalEartagField;
            }
            set {
                this.originalEartagField = value;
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
