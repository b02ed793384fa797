namespace SyriFen {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Diagnostics;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class AnimalType : object, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AnimalTypeValidationResult ValidationResult {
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
        public int EartagFormatID {
            get {
                return this.eartagFormatIDField;
            }
            set {
                this.eartagFormatIDField = value;
                this.RaisePropertyChanged("EartagFormatID");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EartagFormatIDSpecified {
            get {
                return this.eartagFormatIDFieldSpecified;
            }
            set {
                this.eartagFormatIDFieldSpecified = value;
                this.RaisePropertyChanged("EartagFormatIDSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticHBN {
            get {
                return this.authenticHBNField;
            }
            set {
                this.authenticHBNField = value;
                this.RaisePropertyChanged("AuthenticHBN");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticHBNSpecified {
            get {
                return this.authenticHBNFieldSpecified;
            }
            set {
                this.authenticHBNFieldSpecified = value;
                this.RaisePropertyChanged("AuthenticHBNSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticEartag {
            get {
                return this.authenticEartagField;
            }
            set {
                this.authenticEartagField = value;
                this.RaisePropertyChanged("AuthenticEartag");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticEartagSpecified {
            get {
                return this.authenticEartagFieldSpecified;
            }
            set {
                this.authenticEartagFieldSpecified = value;
                this.RaisePropertyChanged("AuthenticEartagSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string Breed {
            get {
                return this.breedField;
            }
            set {
                this.breedField = value;
                this.RaisePropertyChanged("Breed");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BreedCode {
            get {
                return this.breedCodeField;
            }
            set {
                this.breedCodeField = value;
                this.RaisePropertyChanged("BreedCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PedigreeStatus {
            get {
                return this.pedigreeStatusField;
            }
            set {
                this.pedigreeStatusField = value;
                this.RaisePropertyChanged("PedigreeStatus");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime DateOfBirth {
            get {
                return this.dateOfBirthField;
            }
            set {
                this.dateOfBirthField = value;
                this.RaisePropertyChanged("DateOfBirth");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateOfBirthSpecified {
            get {
                return this.dateOfBirthFieldSpecified;
            }
            set {
                this.dateOfBirthFieldSpecified = value;
                this.RaisePropertyChanged("DateOfBirthSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LactationNumber {
            get {
                return this.lactationNumberField;
            }
            set {
                this.lactationNumberField = value;
                this.RaisePropertyChanged("LactationNumber");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LactationNumberSpecified {
            get {
                return this.lactationNumberFieldSpecified;
            }
            set {
                this.lactationNumberFieldSpecified = value;
                this.RaisePropertyChanged("LactationNumberSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticLactationNumber {
            get {
                return this.authenticLactationNumberField;
            }
            set {
                this.authenticLactationNumberField = value;
                this.RaisePropertyChanged("AuthenticLactationNumber");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticLactationNumberSpecified {
            get {
                return this.authenticLactationNumberFieldSpecified;
            }
            set {
                this.authenticLactationNumberFieldSpecified = value;
                this.RaisePropertyChanged("AuthenticLactationNumberSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime EnteredHerdDate {
            get {
                return this.enteredHerdDateField;
            }
            set {
                this.enteredHerdDateField = value;
                this.RaisePropertyChanged("EnteredHerdDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnteredHerdDateSpecified {
            get {
                return this.enteredHerdDateFieldSpecified;
            }
            set {
                this.enteredHerdDateFieldSpecified = value;
                this.RaisePropertyChanged("EnteredHerdDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LongName {
            get {
                return this.longNameField;
            }
            set {
                this.longNameField = value;
                this.RaisePropertyChanged("LongName");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ShortName {
            get {
                return this.shortNameField;
            }
            set {
                this.shortNameField = value;
                this.RaisePropertyChanged("ShortName");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public GenderType Gender {
            get {
                return this.genderField;
            }
            set {
                this.genderField = value;
                this.RaisePropertyChanged("Gender");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GenderSpecified {
            get {
                return this.genderFieldSpecified;
            }
            set {
                this.genderFieldSpecified = value;
                this.RaisePropertyChanged("GenderSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public UsageType Usage {
            get {
                return this.usageField;
            }
            set {
                this.usageField = value;
                this.RaisePropertyChanged("Usage");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UsageSpecified {
            get {
                return this.usageFieldSpecified;
            }
            set {
                this.usageFieldSpecified = value;
                this.RaisePropertyChanged("UsageSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NationalityBirth {
            get {
                return this.nationalityBirthField;
            }
            set {
                this.nationalityBirthField = value;
                this.RaisePropertyChanged("NationalityBirth");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime DateLeftHerd {
            get {
                return this.dateLeftHerdField;
            }
            set {
                this.dateLeftHerdField = value;
                this.RaisePropertyChanged("DateLeftHerd");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateLeftHerdSpecified {
            get {
                return this.dateLeftHerdFieldSpecified;
            }
            set {
                this.dateLeftHerdFieldSpecified = value;
                this.RaisePropertyChanged("DateLeftHerdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ReasonLeftHerd {
            get {
                return this.reasonLeftHerdField;
            }
            set {
                this.reasonLeftHerdField = value;
                this.RaisePropertyChanged("ReasonLeftHerd");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReasonLeftHerdSpecified {
            get {
                return this.reasonLeftHerdFieldSpecified;
            }
            set {
                this.reasonLeftHerdFieldSpecified = value;
                this.RaisePropertyChanged("ReasonLeftHerdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MilkingSpeed {
            get {
                return this.milkingSpeedField;
            }
            set {
                this.milkingSpeedField = value;
                this.RaisePropertyChanged("MilkingSpeed");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MilkingSpeedSpecified {
            get {
                return this.milkingSpeedFieldSpecified;
            }
            set {
                this.milkingSpeedFieldSpecified = value;
                this.RaisePropertyChanged("MilkingSpeedSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Temperament {
            get {
                return this.temperamentField;
            }
            set {
                this.temperamentField = value;
                this.RaisePropertyChanged("Temperament");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TemperamentSpecified {
            get {
                return this.temperamentFieldSpecified;
            }
            set {
                this.temperamentFieldSpecified = value;
                this.RaisePropertyChanged("TemperamentSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Likeability {
            get {
                return this.likeabilityField;
            }
            set {
                this.likeabilityField = value;
                this.RaisePropertyChanged("Likeability");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LikeabilitySpecified {
            get {
                return this.likeabilityFieldSpecified;
            }
            set {
                this.likeabilityFieldSpecified = value;
                this.RaisePropertyChanged("LikeabilitySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TypeClassScore {
            get {
                return this.typeClassScoreField;
            }
            set {
                this.typeClassScoreField = value;
                this.RaisePropertyChanged("TypeClassScore");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ElectronicID {
            get {
                return this.electronicIDField;
            }
            set {
                this.electronicIDField = value;
                this.RaisePropertyChanged("ElectronicID");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ManagementGroup {
            get {
                return this.managementGroupField;
            }
            set {
                this.managementGroupField = value;
                this.RaisePropertyChanged("ManagementGroup");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManagementGroupSpecified {
            get {
                return this.managementGroupFieldSpecified;
            }
            set {
                this.managementGroupFieldSpecified = value;
                this.RaisePropertyChanged("ManagementGroupSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PreviousHerdNumber {
            get {
                return this.previousHerdNumberField;
            }
            set {
                this.previousHerdNumberField = value;
                this.RaisePropertyChanged("PreviousHerdNumber");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string SireBreed {
            get {
                return this.sireBreedField;
            }
            set {
                this.sireBreedField = value;
                this.RaisePropertyChanged("SireBreed");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireBreedCode {
            get {
                return this.sireBreedCodeField;
            }
            set {
                this.sireBreedCodeField = value;
                this.RaisePropertyChanged("SireBreedCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireID {
            get {
                return this.sireIDField;
            }
            set {
                this.sireIDField = value;
                this.RaisePropertyChanged("SireID");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireHBN {
            get {
                return this.sireHBNField;
            }
            set {
                this.sireHBNField = value;
                this.RaisePropertyChanged("SireHBN");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireAICode {
            get {
                return this.sireAICodeField;
            }
            set {
                this.sireAICodeField = value;
                this.RaisePropertyChanged("SireAICode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireLongName {
            get {
                return this.sireLongNameField;
            }
            set {
                this.sireLongNameField = value;
                this.RaisePropertyChanged("SireLongName");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SireShortName {
            get {
                return this.sireShortNameField;
            }
            set {
                this.sireShortNameField = value;
                this.RaisePropertyChanged("SireShortName");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticSireID {
            get {
                return this.authenticSireIDField;
            }
            set {
                this.authenticSireIDField = value;
                this.RaisePropertyChanged("AuthenticSireID");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticSireIDSpecified {
            get {
                return this.authenticSireIDFieldSpecified;
            }
            set {
                this.authenticSireIDFieldSpecified = value;
                this.RaisePropertyChanged("AuthenticSireIDSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string DamBreed {
            get {
                return this.damBreedField;
            }
            set {
                this.damBreedField = value;
                this.RaisePropertyChanged("DamBreed");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DamBreedCode {
            get {
                return this.damBreedCodeField;
            }
            set {
                this.damBreedCodeField = value;
                this.RaisePropertyChanged("DamBreedCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DamHBN {
            get {
                return this.damHBNField;
            }
            set {
                this.damHBNField = value;
                this.RaisePropertyChanged("DamHBN");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DamEartag {
            get {
                return this.damEartagField;
            }
            set {
                this.damEartagField = value;
                this.RaisePropertyChanged("DamEartag");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DamEartagNationality {
            get {
                return this.damEartagNationalityField;
            }
            set {
                this.damEartagNationalityField = value;
                this.RaisePropertyChanged("DamEartagNationality");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DamPedigreeStatus {
            get {
                return this.damPedigreeStatusField;
            }
            set {
                this.damPedigreeStatusField = value;
                this.RaisePropertyChanged("DamPedigreeStatus");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AuthenticDamID {
            get {
                return this.authenticDamIDField;
            }
            set {
                this.authenticDamIDField = value;
                this.RaisePropertyChanged("AuthenticDamID");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticDamIDSpecified {
            get {
                return this.authenticDamIDFieldSpecified;
            }
            set {
                this.authenticDamIDFieldSpecified = value;
                this.RaisePropertyChanged("AuthenticDamIDSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EmbryoTransfer {
            get {
                return this.embryoTransferField;
            }
            set {
                this.embryoTransferField = value;
                this.RaisePropertyChanged("EmbryoTransfer");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EmbryoTransferSpecified {
            get {
                return this.embryoTransferFieldSpecified;
            }
            set {
                this.embryoTransferFieldSpecified = value;
                this.RaisePropertyChanged("EmbryoTransferSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string RecipientDamBreed {
            get {
                return this.recipientDamBreedField;
            }
            set {
                this.recipientDamBreedField = value;
                this.RaisePropertyChanged("RecipientDamBreed");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecipientDamBreedCode {
            get {
                return this.recipientDamBreedCodeField;
            }
            set {
                this.recipientDamBreedCodeField = value;
                this.RaisePropertyChanged("RecipientDamBreedCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecipientDamPedigreeStatus {
            get {
                return this.recipientDamPedigreeStatusField;
            }
            set {
                this.recipientDamPedigreeStatusField = value;
                this.RaisePropertyChanged("RecipientDamPedigreeStatus");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecipientDamEartag {
            get {
                return this.recipientDamEartagField;
            }
            set {
                this.recipientDamEartagField = value;
                this.RaisePropertyChanged("RecipientDamEartag");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecipientDamEartagNationality {
            get {
                return this.recipientDamEartagNationalityField;
            }
            set {
                this.recipientDamEartagNationalityField = value;
                this.RaisePropertyChanged("RecipientDamEartagNationality");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecipientDamHBN {
            get {
                return this.recipientDamHBNField;
            }
            set {
                this.recipientDamHBNField = value;
                this.RaisePropertyChanged("RecipientDamHBN");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int OriginalLineNumber {
            get {
                return this.originalLineNumberField;
            }
            set {
                this.originalLineNumberField = value;
                this.RaisePropertyChanged("OriginalLineNumber");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalLineNumberSpecified {
            get {
                return this.originalLineNumberFieldSpecified;
            }
            set {
                this.originalLineNumberFieldSpecified = value;
                this.RaisePropertyChanged("OriginalLineNumberSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OriginalAlphaNumericLineNumber {
            get {
                return this.originalAlphaNumericLineNumberField;
            }
            set {
                this.originalAlphaNumericLineNumberField = value;
                this.RaisePropertyChanged("OriginalAlphaNumericLineNumber");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OriginalFreezeBrand {
            get {
                return this.originalFreezeBrandField;
            }
            set {
                this.originalFreezeBrandField = value;
                this.RaisePropertyChanged("OriginalFreezeBrand");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OriginalHBN {
            get {
                return this.originalHBNField;
            }
            set {
                this.originalHBNField = value;
                this.RaisePropertyChanged("OriginalHBN");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OriginalEartag {
            get {
                return this.originalEartagField;
            }
            set {
                this.originalEartagField = value;
                this.RaisePropertyChanged("OriginalEartag");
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
}
