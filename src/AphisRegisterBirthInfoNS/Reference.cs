/*
 * Fetches the reference data for registering births in a herd: breeds, colours, dams, sires and a
 * list of tags, plus error and warning text. AphisGetRegisterBirthInfo sends agentId, customerId
 * and herdNo as a wrapped SOAP request. XmlSerializer turns the reply into GetBirthRegInfoOutput,
 * whose arrays hold the BreedInfo, ColourInfo, DamInfo and SireInfo records. Calls can block, or
 * go through BeginGetRegisterBirthInfo followed by EndGetRegisterBirthInfo.
 */
namespace AphisRegisterBirthInfoNS {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AphisGetRegisterBirthInfoSoap", Namespace="http://www.dardni.gov.uk/")]
    public partial class AphisGetRegisterBirthInfo : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public AphisGetRegisterBirthInfo() {
            // The endpoint is the AphisURL setting plus this service's path, read once per
            // instance. A base value ending in a slash would produce a double slash in the
            // address.
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisURL", "https://www2.dardni.gov.uk") + "/AphisWebservices/AphisRegisterBirthInfo.asmx";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dardni.gov.uk/GetRegisterBirthInfo", RequestNamespace="http://www.dardni.gov.uk/", ResponseNamespace="http://www.dardni.gov.uk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GetBirthRegInfoOutput GetRegisterBirthInfo(int agentId, int customerId, string herdNo) {
            // The argument order must match the parameter list, since Invoke maps array positions
            // onto the request's child elements. Faults from the server are thrown here.
            object[] results = this.Invoke("GetRegisterBirthInfo", new object[] {
                        agentId,
                        customerId,
                        herdNo});
            return ((GetBirthRegInfoOutput)(results[0]));
        }

        /// <summary>
        /// Starts the request without blocking. The callback runs when the reply arrives, and
        /// asyncState comes back through the IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginGetRegisterBirthInfo(int agentId, int customerId, string herdNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRegisterBirthInfo", new object[] {
                        agentId,
                        customerId,
                        herdNo}, callback, asyncState);
        }

        /// <summary>
        /// Takes the IAsyncResult from BeginRegisterBirthInfo's matching Begin call. Any transport
        /// or SOAP error from the call is rethrown here.
        /// </summary>
        public GetBirthRegInfoOutput EndGetRegisterBirthInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetBirthRegInfoOutput)(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class GetBirthRegInfoOutput {
        
        /// <summary>
        /// IsNullable on each array lets the reply carry nil for a list, so code reading these
        /// fields must handle null as well as empty arrays.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public BreedInfo[] breedInfo;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public ColourInfo[] colourInfo;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public DamInfo[] damInfo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string error;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string herdNo;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public SireInfo[] sireInfo;
        
        /// <summary>
        /// The array wrapper sits in the type's namespace, but each string item is read and written
        /// in the services.AphisServices namespace. If either namespace stops matching the
        /// service's XML, the items are no longer recognized.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices")]
        public string[] unusedTags;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string warning;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class BreedInfo {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string breedCode;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string breedDescription;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class SireInfo {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dob;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sireNo;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class DamInfo {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string damNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string inDate;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string outDate;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class ColourInfo {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string colourCode;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string colourDesc;
    }
}
