#pragma warning disable 1591

namespace SyriFen {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public partial class AnimalServiceType : object, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AnimalServiceTypeValidationResult ValidationResult {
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
        public bool AuthenticService {
            get {
                return this.authenticServiceField;
            }
            set {
                this.authenticServiceField = value;
                this.RaisePropertyChanged("AuthenticService");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthenticServiceSpecified {
            get {
                return this.authenticServiceFieldSpecified;
            }
            set {
                this.authenticServiceFieldSpecified = value;
                this.RaisePropertyChanged("AuthenticServiceSpecified");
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int EmbryoAge {
            get {
                return this.embryoAgeField;
            }
            set {
                this.embryoAgeField = value;
                this.RaisePropertyChanged("EmbryoAge");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EmbryoAgeSpecified {
            get {
                return this.embryoAgeFieldSpecified;
            }
            set {
                this.embryoAgeFieldSpecified = value;
                this.RaisePropertyChanged("EmbryoAgeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string DonorDamBreed {
            get {
                return this.donorDamBreedField;
            }
            set {
                this.donorDamBreedField = value;
                this.RaisePropertyChanged("DonorDamBreed");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DonorDamBreedCode {
            get {
                return this.donorDamBreedCodeField;
            }
            set {
                this.donorDamBreedCodeField = value;
                this.RaisePropertyChanged("DonorDamBreedCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DonorDamPedigreeStatus {
            get {
                return this.donorDamPedigreeStatusField;
            }
            set {
                this.donorDamPedigreeStatusField = value;
                this.RaisePropertyChanged("DonorDamPedigreeStatus");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DonorDamEartag {
            get {
                return this.donorDamEartagField;
            }
            set {
                this.donorDamEartagField = value;
                this.RaisePropertyChanged("DonorDamEartag");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DonorDamEartagNationality {
            get {
                return this.donorDamEartagNationalityField;
            }
            set {
                this.donorDamEartagNationalityField = value;
                this.RaisePropertyChanged("DonorDamEartagNationality");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DonorDamHBN {
            get {
                return this.donorDamHBNField;
            }
            set {
                this.donorDamHBNField = value;
                this.RaisePropertyChanged("DonorDamHBN");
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
}

#pragma warning restore 1591
