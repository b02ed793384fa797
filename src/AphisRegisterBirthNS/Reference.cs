/*
 * Submits birth registrations. AphisRegisterBirth sends an agent id and a RegisterBirthInput,
 * which carries the species code, a GenericInput with herd and login fields, and one AnimalInput
 * per animal; it returns a RegisterBirthOutput. The reply splits the submitted animals into
 * successful and unsuccessful AnimalOutput lists. Each entry holds confirmation, error and warning
 * text and an array of StatusInfo. The reply also adds HerdDetails for the herd and a string list
 * of sire details. The call can block or use the BeginRegisterBirth and EndRegisterBirth pair.
 */
namespace AphisRegisterBirthNS {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AphisRegisterBirthSoap", Namespace="http://www.dardni.gov.uk/")]
    public partial class AphisRegisterBirth : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public AphisRegisterBirth() {
            // The base address is read from the AphisURL setting each time a client is
            // constructed. The service path is appended directly, so the setting must not end in a
            // slash.
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisURL", "https://www2.dardni.gov.uk") + "/AphisWebservices/AphisRegisterBirth.asmx";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dardni.gov.uk/RegisterBirth", RequestNamespace="http://www.dardni.gov.uk/", ResponseNamespace="http://www.dardni.gov.uk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RegisterBirthOutput RegisterBirth(int agentId, RegisterBirthInput rbi) {
            // XmlSerializer writes the whole RegisterBirthInput graph into the request, so every
            // object inside it must be one of this namespace's types. A GenericInput of the same
            // name from another namespace will not compile here.
            object[] results = this.Invoke("RegisterBirth", new object[] {
                        agentId,
                        rbi});
            return ((RegisterBirthOutput)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form. The callback fires on completion, and asyncState is handed back via
        /// IAsyncResult.AsyncState.
        /// </summary>
        public System.IAsyncResult BeginRegisterBirth(int agentId, RegisterBirthInput rbi, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RegisterBirth", new object[] {
                        agentId,
                        rbi}, callback, asyncState);
        }
        
        /// <summary>
        /// Takes the IAsyncResult from BeginRegisterBirth, blocks until the reply is in if needed,
        /// and rethrows any failure of the call.
        /// </summary>
        public RegisterBirthOutput EndRegisterBirth(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RegisterBirthOutput)(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class RegisterBirthInput {
        
        /// <summary>
        /// Serialized as a wrapper element with one child per AnimalInput. Because of IsNullable, a
        /// null array is sent as a nil element rather than omitted.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public AnimalInput[] animalInfoList;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public GenericInput genericInput;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string speciesCode;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class AnimalInput {
        
        /// <summary>
        /// Dates such as DOB and dateInOffice are plain strings, so XmlSerializer sends them
        /// unchanged and no date format is checked on this side.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DOB;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string animalNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string breed;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string colour;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string damNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dateInOffice;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sex;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sireInfoOption;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sireMenu;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sireName;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class HerdDetails {
        
        /// <summary>
        /// This HerdDetails is a distinct type from the HerdDetails in the death-registration
        /// namespace, even though the fields match. Values move between them only by copying field
        /// by field.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine1;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine2;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine3;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine4;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dvoEmail;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string forename;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string herdNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string postcode;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string speciesCode;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string surname;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class StatusInfo {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string statusCode;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string statusDescription;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class AnimalOutput {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DOB;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string animalNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string breed;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string colour;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string confirmationId;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string damNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string errorMessage;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sex;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sireBreed;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sireBreedDesc;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sireName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sireTag;
        
        /// <summary>
        /// Each AnimalOutput may carry several StatusInfo entries as a nested array, and the array
        /// can be null because the element is nillable.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public StatusInfo[] statusInfo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string warningMessage;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class RegisterBirthOutput {
        
        /// <summary>
        /// Animals are reported in two separate lists, so a caller that needs per-animal results
        /// checks both. Either list can be null or empty.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public AnimalOutput[] animalsSuccessful;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public AnimalOutput[] animalsUnSuccessful;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string error;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public HerdDetails herdDetails;
        
        /// <summary>
        /// The wrapper stays in the type's namespace while the string items sit in
        /// services.AphisServices. That item namespace must match the service's XML for the entries
        /// to be read.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices")]
        public string[] sireDetailsIncorrect;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class GenericInput {
        
        /// <summary>
        /// Has the same fields as GenericInput in the death-registration namespace but is a
        /// separate type, and RegisterBirthInput accepts only this one.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string callingLocation;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string channel;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string clntRefNo_BusId;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string environment;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string herdNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string password;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string username;
    }
}
