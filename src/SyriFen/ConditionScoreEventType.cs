namespace SyriFen
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.34234")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class ConditionScoreEventType : System.ComponentModel.INotifyPropertyChanged
    {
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

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public ConditionScoreEventTypeValidationResult ValidationResult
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
        public int TORROVELConditionScoreEventID
        {
            get { return this.torroVelConditionScoreEventIDField; }
            set
            {
                this.torroVelConditionScoreEventIDField = value;
                this.RaisePropertyChanged("TORROVELConditionScoreEventID");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool TORROVELConditionScoreEventIDSpecified
        {
            get { return this.torroVelConditionScoreEventIDFieldSpecified; }
            set
            {
                this.torroVelConditionScoreEventIDFieldSpecified = value;
                this.RaisePropertyChanged("TORROVELConditionScoreEventIDSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public System.DateTime Date
        {
            get { return this.dateField; }
            set
            {
                this.dateField = value;
                this.RaisePropertyChanged("Date");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public float ConditionScore
        {
            get { return this.conditionScoreField; }
            set
            {
                this.conditionScoreField = value;
                this.RaisePropertyChanged("ConditionScore");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public string ScoredBy
        {
            get { return this.scoredByField; }
            set
            {
                this.scoredByField = value;
                this.RaisePropertyChanged("ScoredBy");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public System.DateTime OriginalDate
        {
            get { return this.originalDateField; }
            set
            {
                this.originalDateField = value;
                this.RaisePropertyChanged("OriginalDate");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool OriginalDateSpecified
        {
            get { return this.originalDateFieldSpecified; }
            set
            {
                this.originalDateFieldSpecified = value;
                this.RaisePropertyChanged("OriginalDateSpecified");
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public float OriginalConditionScore
        {
            get { return this.originalConditionScoreField; }
            set
            {
                this.originalConditionScoreField = value;
                this.RaisePropertyChanged("OriginalConditionScore");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool OriginalConditionScoreSpecified
        {
            get { return this.originalConditionScoreFieldSpecified; }
            set
            {
                this.originalConditionScoreFieldSpecified = value;
                this.RaisePropertyChanged("OriginalConditionScoreSpecified");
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
