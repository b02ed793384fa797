using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace SyriFen
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class CDFDataFileType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private CDFDataFileTypeHerdMetaData herdMetaDataField;
        
        private CDFDataFileTypeInformationMessages informationMessagesField;
        
        private CDFDataFileTypeWarningMessages warningMessagesField;
        
        private CDFDataFileTypeErrorMessages errorMessagesField;
        
        private CDFDataFileTypeAnimals animalsField;
        
        private CDFDataFileTypeDryEvents dryEventsField;
        
        private CDFDataFileTypeSucklingEvents sucklingEventsField;
        
        private CDFDataFileTypeAbsentEvents absentEventsField;
        
        private CDFDataFileTypeHeatEvents heatEventsField;
        
        private CDFDataFileTypePDNegativeEvents pDNegativeEventsField;
        
        private CDFDataFileTypePDPositiveEvents pDPositiveEventsField;
        
        private CDFDataFileTypeBarrenEvents barrenEventsField;
        
        private CDFDataFileTypeEndPregEvents endPregEventsField;
        
        private CDFDataFileTypeSickEvents sickEventsField;
        
        private CDFDataFileTypeLameEvents lameEventsField;
        
        private CDFDataFileTypeMastitisEvents mastitisEventsField;
        
        private CDFDataFileTypeDeadEvents deadEventsField;
        
        private CDFDataFileTypeSoldEvents soldEventsField;
        
        private CDFDataFileTypeConditionScoreEvents conditionScoreEventsField;
        
        private CDFDataFileTypeAnimalRecordings animalRecordingsField;
        
        private CDFDataFileTypeCalvings calvingsField;
        
        private CDFDataFileTypeCalves calvesField;
        
        private CDFDataFileTypeAnimalServices animalServicesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public CDFDataFileTypeHerdMetaData HerdMetaData {
            get {
                return this.herdMetaDataField;
            }
            set {
                this.herdMetaDataField = value;
                this.RaisePropertyChanged("HerdMetaData");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public CDFDataFileTypeInformationMessages InformationMessages {
            get {
                return this.informationMessagesField;
            }
            set {
                this.informationMessagesField = value;
                this.RaisePropertyChanged("InformationMessages");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public CDFDataFileTypeWarningMessages WarningMessages {
            get {
                return this.warningMessagesField;
            }
            set {
                this.warningMessagesField = value;
                this.RaisePropertyChanged("WarningMessages");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public CDFDataFileTypeErrorMessages ErrorMessages {
            get {
                return this.errorMessagesField;
            }
            set {
                this.errorMessagesField = value;
                this.RaisePropertyChanged("ErrorMessages");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public CDFDataFileTypeAnimals Animals {
            get {
                return this.animalsField;
            }
            set {
                this.animalsField = value;
                this.RaisePropertyChanged("Animals");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public CDFDataFileTypeDryEvents DryEvents {
            get {
                return this.dryEventsField;
            }
            set {
                this.dryEventsField = value;
                this.RaisePropertyChanged("DryEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public CDFDataFileTypeSucklingEvents SucklingEvents {
            get {
                return this.sucklingEventsField;
            }
            set {
                this.sucklingEventsField = value;
                this.RaisePropertyChanged("SucklingEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public CDFDataFileTypeAbsentEvents AbsentEvents {
            get {
                return this.absentEventsField;
            }
            set {
                this.absentEventsField = value;
                this.RaisePropertyChanged("AbsentEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public CDFDataFileTypeHeatEvents HeatEvents {
            get {
                return this.heatEventsField;
            }
            set {
                this.heatEventsField = value;
                this.RaisePropertyChanged("HeatEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public CDFDataFileTypePDNegativeEvents PDNegativeEvents {
            get {
                return this.pDNegativeEventsField;
            }
            set {
                this.pDNegativeEventsField = value;
                this.RaisePropertyChanged("PDNegativeEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public CDFDataFileTypePDPositiveEvents PDPositiveEvents {
            get {
                return this.pDPositiveEventsField;
            }
            set {
                this.pDPositiveEventsField = value;
                this.RaisePropertyChanged("PDPositiveEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
        public CDFDataFileTypeBarrenEvents BarrenEvents {
            get {
                return this.barrenEventsField;
            }
            set {
                this.barrenEventsField = value;
                this.RaisePropertyChanged("BarrenEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
        public CDFDataFileTypeEndPregEvents EndPregEvents {
            get {
                return this.endPregEventsField;
            }
            set {
                this.endPregEventsField = value;
                this.RaisePropertyChanged("EndPregEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
        public CDFDataFileTypeSickEvents SickEvents {
            get {
                return this.sickEventsField;
            }
            set {
                this.sickEventsField = value;
                this.RaisePropertyChanged("SickEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
        public CDFDataFileTypeLameEvents LameEvents {
            get {
                return this.lameEventsField;
            }
            set {
                this.lameEventsField = value;
                this.RaisePropertyChanged("LameEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
        public CDFDataFileTypeMastitisEvents MastitisEvents {
            get {
                return this.mastitisEventsField;
            }
            set {
                this.mastitisEventsField = value;
                this.RaisePropertyChanged("MastitisEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=16)]
        public CDFDataFileTypeDeadEvents DeadEvents {
            get {
                return this.deadEventsField;
            }
            set {
                this.deadEventsField = value;
                this.RaisePropertyChanged("DeadEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=17)]
        public CDFDataFileTypeSoldEvents SoldEvents {
            get {
                return this.soldEventsField;
            }
            set {
                this.soldEventsField = value;
                this.RaisePropertyChanged("SoldEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=18)]
        public CDFDataFileTypeConditionScoreEvents ConditionScoreEvents {
            get {
                return this.conditionScoreEventsField;
            }
            set {
                this.conditionScoreEventsField = value;
                this.RaisePropertyChanged("ConditionScoreEvents");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=19)]
        public CDFDataFileTypeAnimalRecordings AnimalRecordings {
            get {
                return this.animalRecordingsField;
            }
            set {
                this.animalRecordingsField = value;
                this.RaisePropertyChanged("AnimalRecordings");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=20)]
        public CDFDataFileTypeCalvings Calvings {
            get {
                return this.calvingsField;
            }
            set {
                this.calvingsField = value;
                this.RaisePropertyChanged("Calvings");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=21)]
        public CDFDataFileTypeCalves Calves {
            get {
                return this.calvesField;
            }
            set {
                this.calvesField = value;
                this.RaisePropertyChanged("Calves");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=22)]
        public CDFDataFileTypeAnimalServices AnimalServices {
            get {
                return this.animalServicesField;
            }
            set {
                this.animalServicesField = value;
                this.RaisePropertyChanged("AnimalServices");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class CDFDataFileTypeHerdMetaData : HerdMetaDataType {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public class HerdMetaDataType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string herdNumberField;
        
        private long torroVelHerdIDField;
        
        private bool torroVelHerdIDFieldSpecified;
        
        private System.DateTime dateCreatedField;
        
        private decimal schemaVersionNumberField;
        
        private string userIDField;
        
        private string passwordField;
        
        private string softwareField;
        
        private System.DateTime dateProcessedField;
        
        private bool dateProcessedFieldSpecified;
        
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
        public System.DateTime DateCreated {
            get {
                return this.dateCreatedField;
            }
            set {
                this.dateCreatedField = value;
                this.RaisePropertyChanged("DateCreated");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SchemaVersionNumber {
            get {
                return this.schemaVersionNumberField;
            }
            set {
                this.schemaVersionNumberField = value;
                this.RaisePropertyChanged("SchemaVersionNumber");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
                this.RaisePropertyChanged("UserID");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
                this.RaisePropertyChanged("Password");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Software {
            get {
                return this.softwareField;
            }
            set {
                this.softwareField = value;
                this.RaisePropertyChanged("Software");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime DateProcessed {
            get {
                return this.dateProcessedField;
            }
            set {
                this.dateProcessedField = value;
                this.RaisePropertyChanged("DateProcessed");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateProcessedSpecified {
            get {
                return this.dateProcessedFieldSpecified;
            }
            set {
                this.dateProcessedFieldSpecified = value;
                this.RaisePropertyChanged("DateProcessedSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
