/*
 * Registers one animal's death per call. AphisRegisterDeath sends an agent id and a
 * RegisterDeathInput holding the animal number, dates, disposal manner and place, and a
 * GenericInput with herd and login fields. It returns a RegisterDeathOutput with a confirmation
 * id, error and warning text and the herd's HerdDetails. The request can block or run through
 * BeginRegisterDeath and EndRegisterDeath.
 */
namespace AphisRegisterDeathNS {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AphisRegisterDeathSoap", Namespace="http://www.dardni.gov.uk/")]
    public partial class AphisRegisterDeath : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public AphisRegisterDeath() {
            // Reads the AphisURL setting at construction and appends the service path without a
            // separator. The base must therefore not end in a slash, and a changed setting only
            // reaches clients created later.
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisURL", "https://www2.dardni.gov.uk") + "/AphisWebservices/AphisRegisterDeath.asmx";
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dardni.gov.uk/RegisterDeath", RequestNamespace="http://www.dardni.gov.uk/", ResponseNamespace="http://www.dardni.gov.uk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RegisterDeathOutput RegisterDeath(int agentId, RegisterDeathInput rdi) {
            // Invoke serializes agentId and the whole RegisterDeathInput graph, genericInput
            // included, into the wrapped request in parameter order. A SOAP fault is thrown rather
            // than returned.
            object[] results = this.Invoke("RegisterDeath", new object[] {
                        agentId,
                        rdi});
            return ((RegisterDeathOutput)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking. Pass the returned IAsyncResult to
        /// EndRegisterDeath.
        /// </summary>
        public System.IAsyncResult BeginRegisterDeath(int agentId, RegisterDeathInput rdi, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RegisterDeath", new object[] {
                        agentId,
                        rdi}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the reply if it has not arrived, and rethrows any exception the call produced.
        /// </summary>
        public RegisterDeathOutput EndRegisterDeath(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RegisterDeathOutput)(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class RegisterDeathInput {
        
        /// <summary>
        /// Holds a single animal, unlike birth registration, which takes an array, so registering
        /// several deaths means one call each.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string animalNo;
        
        /// <summary>
        /// The dates are strings, so no format is checked before sending; whatever text is set goes
        /// out as is.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dateInOffice;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string deathDate;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string disposalManner;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string disposalPlace;
        
        /// <summary>
        /// Must be this namespace's GenericInput. The one in the birth-registration namespace has
        /// the same fields but is a different type, so values are copied across field by field.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public GenericInput genericInput;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class GenericInput {
        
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
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class HerdDetails {
        
        /// <summary>
        /// Declared apart from the birth-registration HerdDetails, so the two cannot be assigned to
        /// each other despite identical fields.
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
    public partial class RegisterDeathOutput {
        
        /// <summary>
        /// A nil element is read back as null, so callers need to test confirmationId for null and
        /// also inspect error and warning.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string confirmationId;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string error;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public HerdDetails herdDetails;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string warning;
    }
}
