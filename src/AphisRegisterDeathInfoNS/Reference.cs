/*
 * Fetches the data a death registration draws on for a herd. This covers the herd's animals, both
 * as strings and as DeadAnimal records, and the disposal manners, each with its own places list.
 * It also covers a disposal site and the error, errorCode, success and requestId values.
 * AphisRegisterDeathInfo sends only customerId and herdNo as a wrapped SOAP request, and
 * XmlSerializer fills GetDeathRegInfoAOLOutput from the reply.
 */
namespace AphisRegisterDeathInfoNS {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AphisRegisterDeathInfoSoap", Namespace="http://www.dardni.gov.uk/")]
    public partial class AphisRegisterDeathInfo : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public AphisRegisterDeathInfo() {
            // This constructor fixes the full address in code instead of reading a setting, so the
            // AphisURL setting does not redirect this client. Assign Url after construction to
            // point it elsewhere.
            this.Url = "https://www2.dardni.gov.uk/AphisWebservices/AphisRegisterDeathInfo.asmx";
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dardni.gov.uk/GetRegisterDeathInfo", RequestNamespace="http://www.dardni.gov.uk/", ResponseNamespace="http://www.dardni.gov.uk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GetDeathRegInfoAOLOutput GetRegisterDeathInfo(int customerId, string herdNo) {
            // Only customerId and herdNo are sent, in that order, which must match the parameter
            // list because Invoke maps them by position. Server faults are thrown as exceptions
            // here.
            object[] results = this.Invoke("GetRegisterDeathInfo", new object[] {
                        customerId,
                        herdNo});
            return ((GetDeathRegInfoAOLOutput)(results[0]));
        }
        
        public System.IAsyncResult BeginGetRegisterDeathInfo(int customerId, string herdNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRegisterDeathInfo", new object[] {
                        customerId,
                        herdNo}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call started by BeginGetRegisterDeathInfo and rethrows any error that call
        /// hit.
        /// </summary>
        public GetDeathRegInfoAOLOutput EndGetRegisterDeathInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetDeathRegInfoAOLOutput)(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class GetDeathRegInfoAOLOutput {
        
        /// <summary>
        /// Items are read in the services.AphisServices namespace while the wrapper stays in the
        /// type's namespace, so the list is filled only when the reply uses that item namespace.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices")]
        public string[] animalList;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public DeadAnimal[] animals;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string disposalSite;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string error;
        
        /// <summary>
        /// errorCode, requestId and success are value types with Specified flags. XmlSerializer
        /// sets a flag only when the matching element was in the reply, so with the flag false the
        /// number is just the default 0 and carries no meaning.
        /// </summary>
        public int errorCode;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool errorCodeSpecified;
        
        /// <summary>
        /// Places are nested inside each Manner rather than given as one flat list for the herd.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public Manner[] mannerList;
        
        public long requestId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestIdSpecified;
        
        public int success;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool successSpecified;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class DeadAnimal {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string BSEI;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DOB;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DOD;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ageFlag;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string animalNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string breed;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string colour;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string disposalManner;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string disposalPlace;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string inDTRANSIT;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sex;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class Manner {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ageFlag;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string mannerName;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices")]
        public string[] placesList;
    }
}
