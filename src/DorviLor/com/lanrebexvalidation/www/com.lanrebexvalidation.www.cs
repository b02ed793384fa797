namespace DorviLor.com.lanrebexvalidation.www {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TORROVEL_Obterex_DataServices_Framework_BizTalk_ServiceProvider_RequestValidationFailures_" +
        "ValidationFailuresPORTSoap", Namespace="http://www.TORROVEL.co.uk/LanreBex/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ValidationResultType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HerdMetaDataType))]
    public partial class TORROVEL_Obterex_DataServices_Framework_BizTalk_ServiceProvider_RequestValidationFailures_ValidationFailuresPORT : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RequestValidationFailuresOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public TORROVEL_Obterex_DataServices_Framework_BizTalk_ServiceProvider_RequestValidationFailures_ValidationFailuresPORT() {
            this.Url = global::DorviLor.Properties.Settings.Default.DorviLor_com_lanrebexvalidation_www_TORROVEL_Obterex_DataServices_Framework_BizTalk_ServiceProvider_RequestValidationFailures_ValidationFailuresPORT;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event RequestValidationFailuresCompletedEventHandler RequestValidationFailuresCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.TORROVEL.co.uk/LanreBex/TORROVEL_Obterex_DataServices_Framework_Biz" +
            "Talk_ServiceProvider_RequestValidationFailures_ValidationFailuresPORT/RequestV" +
            "alidationFailures", RequestNamespace="http://www.TORROVEL.co.uk/LanreBex/", ResponseNamespace="http://www.TORROVEL.co.uk/LanreBex/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CDFDataFileFailed", Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
        public CDFDataFileFailedType RequestValidationFailures([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileRequestValidationFailures")] CDFDataFileRequestValidationFailuresType CDFDataFileRequestValidationFailures) {
            object[] results = this.Invoke("RequestValidationFailures", new object[] {
                        CDFDataFileRequestValidationFailures});
            return ((CDFDataFileFailedType)(results[0]));
        }
        
        public void RequestValidationFailuresAsync(CDFDataFileRequestValidationFailuresType CDFDataFileRequestValidationFailures) {
            this.RequestValidationFailuresAsync(CDFDataFileRequestValidationFailures, null);
        }
        
        public void RequestValidationFailuresAsync(CDFDataFileRequestValidationFailuresType CDFDataFileRequestValidationFailures, object userState) {
            if ((this.RequestValidationFailuresOperationCompleted == null)) {
                this.RequestValidationFailuresOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestValidationFailuresOperationCompleted);
            }
            this.InvokeAsync("RequestValidationFailures", new object[] {
                        CDFDataFileRequestValidationFailures}, this.RequestValidationFailuresOperationCompleted, userState);
        }
        
        private void OnRequestValidationFailuresOperationCompleted(object arg) {
            if ((this.RequestValidationFailuresCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RequestValidationFailuresCompleted(this, new RequestValidationFailuresCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileRequestValidationFailures")]
    public partial class CDFDataFileRequestValidationFailuresType {
        
        private string herdNumberField;
        
        private string userIDField;
        
        private string passwordField;
        
        private string softwareField;
        
        private long receiptIDField;
        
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
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Software {
            get {
                return this.softwareField;
            }
            set {
                this.softwareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ReceiptID {
            get {
                return this.receiptIDField;
            }
            set {
                this.receiptIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class AnimalServicesType {
        
        private AnimalServiceType[] animalServiceField;
        
        [System.Xml.Serialization.XmlElementAttribute("AnimalService", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AnimalServiceType[] AnimalService {
            get {
                return this.animalServiceField;
            }
            set {
                this.animalServiceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class AnimalServiceType {
        
        private AnimalServiceTypeValidationResult validationResultField;
        
        private string herdNumberField;
        
        private string torroVelHerdIDField;
        
        private string torroVelAnimalIDField;
        
        private string lineNumberField;
        
        private string alphaNumericLineNumberField;
        
        private string freezeBrandField;
        
        private string hBNField;
        
        private string eartagField;
        
        private string eartagNationalityField;
        
        private string torroVelServiceIDField;
        
        private string dateField;
        
        private string authenticServiceField;
        
        private string embryoTransferField;
        
        private string embryoAgeField;
        
        private string donorDamBreedField;
        
        private string donorDamBreedCodeField;
        
        private string donorDamPedigreeStatusField;
        
        private string donorDamEartagField;
        
        private string donorDamEartagNationalityField;
        
        private string donorDamHBNField;
        
        private string bullIdentityField;
        
        private string bullOccurrenceField;
        
        private string sireBreedField;
        
        private string sireBreedCodeField;
        
        private string sireIDField;
        
        private string sireHBNField;
        
        private string sireAICodeField;
        
        private string sireLongNameField;
        
        private string sireShortNameField;
        
        private string originalDateField;
        
        private string processActionField;
        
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
        public string TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TORROVELAnimalID {
            get {
                return this.torroVelAnimalIDField;
            }
            set {
                this.torroVelAnimalIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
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
        public string TORROVELServiceID {
            get {
                return this.torroVelServiceIDField;
            }
            set {
                this.torroVelServiceIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AuthenticService {
            get {
                return this.authenticServiceField;
            }
            set {
                this.authenticServiceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EmbryoTransfer {
            get {
                return this.embryoTransferField;
            }
            set {
                this.embryoTransferField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EmbryoAge {
            get {
                return this.embryoAgeField;
            }
            set {
                this.embryoAgeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
        public string BullIdentity {
            get {
                return this.bullIdentityField;
            }
            set {
                this.bullIdentityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BullOccurrence {
            get {
                return this.bullOccurrenceField;
            }
            set {
                this.bullOccurrenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
        public string OriginalDate {
            get {
                return this.originalDateField;
            }
            set {
                this.originalDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProcessAction {
            get {
                return this.processActionField;
            }
            set {
                this.processActionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class AnimalServiceTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class ValidationResultType {
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class ResultsType {
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class ResultType {
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CalvesType {
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CalfType {
        
        private CalfTypeValidationResult validationResultField;
        
        private string herdNumberField;
        
        private string torroVelHerdIDField;
        
        private string torroVelAnimalIDField;
        
        private string lineNumberField;
        
        private string alphaNumericLineNumberField;
        
        private string freezeBrandField;
        
        private string hBNField;
        
        private string eartagField;
        
        private string eartagNationalityField;
        
        private string lactationNumberField;
        
        private string authenticLactationNumberField;
        
        private string dateField;
        
        private string calfBreedField;
        
        private string calfBreedCodeField;
        
        private string calfHBNField;
        
        private string calfEartagField;
        
        private string calfEartagNationalityField;
        
        private string calfIDTypeField;
        
        private string calfAuthenticIDField;
        
        private string calfLongNameField;
        
        private string calfShortNameField;
        
        private string calfGenderField;
        
        private string calfUsageField;
        
        private string calfBornDeadField;
        
        private string calfNationalityBirthField;
        
        private string calfLineNumberField;
        
        private string calfAlphaNumericLineNumberField;
        
        private string calfFreezeBrandField;
        
        private string calfEartagFormatIDField;
        
        private string calfStatusIDField;
        
        private string originalDateField;
        
        private string processActionField;
        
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
        public string TORROVELHerdID {
            get {
                return this.torroVelHerdIDField;
            }
            set {
                this.torroVelHerdIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TORROVELAnimalID {
            get {
                return this.torroVelAnimalIDField;
            }
            set {
                this.torroVelAnimalIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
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
        public string LactationNumber {
            get {
                return this.lactationNumberField;
            }
            set {
                this.lactationNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AuthenticLactationNumber {
            get {
                return this.authenticLactationNumberField;
            }
            set {
                this.authenticLactationNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
        public string CalfIDType {
            get {
                return this.calfIDTypeField;
            }
            set {
                this.calfIDTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfAuthenticID {
            get {
                return this.calfAuthenticIDField;
            }
            set {
                this.calfAuthenticIDField = value;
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
        public string CalfGender {
            get {
                return this.calfGenderField;
            }
            set {
                this.calfGenderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfUsage {
            get {
                return this.calfUsageField;
            }
            set {
                this.calfUsageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfBornDead {
            get {
                return this.calfBornDeadField;
            }
            set {
                this.calfBornDeadField = value;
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
        public string CalfLineNumber {
            get {
                return this.calfLineNumberField;
            }
            set {
                this.calfLineNumberField = value;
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
        public string CalfEartagFormatID {
            get {
                return this.calfEartagFormatIDField;
            }
            set {
                this.calfEartagFormatIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CalfStatusID {
            get {
                return this.calfStatusIDField;
            }
            set {
                this.calfStatusIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OriginalDate {
            get {
                return this.originalDateField;
            }
            set {
                this.originalDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProcessAction {
            get {
                return this.processActionField;
            }
            set {
                this.processActionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CalfTypeValidationResult : ValidationResultType {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public partial class CalvingsType {
        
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
