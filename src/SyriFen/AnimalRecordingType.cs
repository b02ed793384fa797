namespace SyriFen
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.34234")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class AnimalRecordingType : System.ComponentModel.INotifyPropertyChanged
    {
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

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public AnimalRecordingTypeValidationResult ValidationResult
        {
            get { return this.validationResultField; }
            set
            {
                this.validationResultField = value;
                this.RaisePropertyChanged("ValidationResult");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string HerdNumber
        {
            get { return this.herdNumberField; }
            set
            {
                this.herdNumberField = value;
                this.RaisePropertyChanged("HerdNumber");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public long TORROVELHerdID
        {
            get { return this.torroVelHerdIDField; }
            set
            {
                this.torroVelHerdIDField = value;
                this.RaisePropertyChanged("TORROVELHerdID");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool TORROVELHerdIDSpecified
        {
            get { return this.torroVelHerdIDFieldSpecified; }
            set
            {
                this.torroVelHerdIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELHerdIDSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public int TORROVELAnimalID
        {
            get { return this.torroVelAnimalIDField; }
            set
            {
                this.torroVelAnimalIDField = value;
                this.RaisePropertyChanged("TORROVELAnimalID");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool TORROVELAnimalIDSpecified
        {
            get { return this.torroVelAnimalIDFieldSpecified; }
            set
            {
                this.torroVelAnimalIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELAnimalIDSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public int LineNumber
        {
            get { return this.lineNumberField; }
            set
            {
                this.lineNumberField = value;
                this.RaisePropertyChanged("LineNumber");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool LineNumberSpecified
        {
            get { return this.lineNumberFieldSpecified; }
            set
            {
                this.lineNumberFieldSpecified = value;
                this.RaisePropertyChanged("LineNumberSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string AlphaNumericLineNumber
        {
            get { return this.alphaNumericLineNumberField; }
            set
            {
                this.alphaNumericLineNumberField = value;
                this.RaisePropertyChanged("AlphaNumericLineNumber");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string FreezeBrand
        {
            get { return this.freezeBrandField; }
            set
            {
                this.freezeBrandField = value;
                this.RaisePropertyChanged("FreezeBrand");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string HBN
        {
            get { return this.hBNField; }
            set
            {
                this.hBNField = value;
                this.RaisePropertyChanged("HBN");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string Eartag
        {
            get { return this.eartagField; }
            set
            {
                this.eartagField = value;
                this.RaisePropertyChanged("Eartag");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string EartagNationality
        {
            get { return this.eartagNationalityField; }
            set
            {
                this.eartagNationalityField = value;
                this.RaisePropertyChanged("EartagNationality");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public System.DateTime RecordingDate
        {
            get { return this.recordingDateField; }
            set
            {
                this.recordingDateField = value;
                this.RaisePropertyChanged("RecordingDate");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool Authentic
        {
            get { return this.authenticField; }
            set
            {
                this.authenticField = value;
                this.RaisePropertyChanged("Authentic");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool AuthenticSpecified
        {
            get { return this.authenticFieldSpecified; }
            set
            {
                this.authenticFieldSpecified = value;
                this.RaisePropertyChanged("AuthenticSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool Estimated
        {
            get { return this.estimatedField; }
            set
            {
                this.estimatedField = value;
                this.RaisePropertyChanged("Estimated");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool EstimatedSpecified
        {
            get { return this.estimatedFieldSpecified; }
            set
            {
                this.estimatedFieldSpecified = value;
                this.RaisePropertyChanged("EstimatedSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public int NumberOfTimesMilked
        {
            get { return this.numberOfTimesMilkedField; }
            set
            {
                this.numberOfTimesMilkedField = value;
                this.RaisePropertyChanged("NumberOfTimesMilked");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool NumberOfTimesMilkedSpecified
        {
            get { return this.numberOfTimesMilkedFieldSpecified; }
            set
            {
                this.numberOfTimesMilkedFieldSpecified = value;
                this.RaisePropertyChanged("NumberOfTimesMilkedSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string FactorGroup
        {
            get { return this.factorGroupField; }
            set
            {
                this.factorGroupField = value;
                this.RaisePropertyChanged("FactorGroup");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool IsMilkFactored
        {
            get { return this.isMilkFactoredField; }
            set
            {
                this.isMilkFactoredField = value;
                this.RaisePropertyChanged("IsMilkFactored");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsMilkFactoredSpecified
        {
            get { return this.isMilkFactoredFieldSpecified; }
            set
            {
                this.isMilkFactoredFieldSpecified = value;
                this.RaisePropertyChanged("IsMilkFactoredSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool IsButterfatFactored
        {
            get { return this.isButterfatFactoredField; }
            set
            {
                this.isButterfatFactoredField = value;
                this.RaisePropertyChanged("IsButterfatFactored");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsButterfatFactoredSpecified
        {
            get { return this.isButterfatFactoredFieldSpecified; }
            set
            {
                this.isButterfatFactoredFieldSpecified = value;
                this.RaisePropertyChanged("IsButterfatFactoredSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public decimal ButterfatFactor
        {
            get { return this.butterfatFactorField; }
            set
            {
                this.butterfatFactorField = value;
                this.RaisePropertyChanged("ButterfatFactor");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ButterfatFactorSpecified
        {
            get { return this.butterfatFactorFieldSpecified; }
            set
            {
                this.butterfatFactorFieldSpecified = value;
                this.RaisePropertyChanged("ButterfatFactorSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public decimal Milk1
        {
            get { return this.milk1Field; }
            set
            {
                this.milk1Field = value;
                this.RaisePropertyChanged("Milk1");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool Milk1Specified
        {
            get { return this.milk1FieldSpecified; }
            set
            {
                this.milk1FieldSpecified = value;
                this.RaisePropertyChanged("Milk1Specified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public decimal Milk2
        {
            get { return this.milk2Field; }
            set
            {
                this.milk2Field = value;
                this.RaisePropertyChanged("Milk2");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool Milk2Specified
        {
            get { return this.milk2FieldSpecified; }
            set
            {
                this.milk2FieldSpecified = value;
                this.RaisePropertyChanged("Milk2Specified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public decimal Milk3
        {
            get { return this.milk3Field; }
            set
            {
                this.milk3Field = value;
                this.RaisePropertyChanged("Milk3");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool Milk3Specified
        {
            get { return this.milk3FieldSpecified; }
            set
            {
                this.milk3FieldSpecified = value;
                this.RaisePropertyChanged("Milk3Specified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public decimal TotalWeightOfMilk
        {
            get { return this.totalWeightOfMilkField; }
            set
            {
                this.totalWeightOfMilkField = value;
                this.RaisePropertyChanged("TotalWeightOfMilk");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool TotalWeightOfMilkSpecified
        {
            get { return this.totalWeightOfMilkFieldSpecified; }
            set
            {
                this.totalWeightOfMilkFieldSpecified = value;
                this.RaisePropertyChanged("TotalWeightOfMilkSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public System.DateTime OriginalRecordingDate
        {
            get { return this.originalRecordingDateField; }
            set
            {
                this.originalRecordingDateField = value;
                this.RaisePropertyChanged("OriginalRecordingDate");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool OriginalRecordingDateSpecified
        {
            get { return this.originalRecordingDateFieldSpecified; }
            set
            {
                this.originalRecordingDateFieldSpecified = value;
                this.RaisePropertyChanged("OriginalRecordingDateSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public ProcessActionType ProcessAction
        {
            get { return this.processActionField; }
            set
            {
                this.processActionField = value;
                this.RaisePropertyChanged("ProcessAction");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ProcessActionSpecified
        {
            get { return this.processActionFieldSpecified; }
            set
            {
                this.processActionFieldSpecified = value;
                this.RaisePropertyChanged("ProcessActionSpecified");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
