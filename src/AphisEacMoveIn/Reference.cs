/*
 * Client proxy for a sheep move-in service in Bare document style, plus its XML-mapped request,
 * response and animal types. A caller fills WS_SheepMoveIntoEac_Input with the movement header
 * (dates, documents, origin flock, country, trade and transport fields) and a list of
 * SheepDetails, each holding EIDItem entries whose EidTag carries the tag text and two attributes.
 * The input goes into the pobjInput field of a WS_SheepMoveIntoEacRequest, and the outcome arrives
 * in the out field of the response as success, confirm, startAssembly and error codes, per-animal
 * errors and a warning message. The abstract bases only register derived types with XmlSerializer
 * through XmlInclude.
 */
namespace AphisEacMoveIn {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WS_SheepMoveIntoEacSoapBinding", Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(webServiceOutput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(webServiceInput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(string[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnimalError[]))]
    public class WS_SheepMoveIntoEacClass : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Appending the empty literal does not change the result; the URL is the "AphisSheepURL"
        /// setting value followed directly by the service path.
        /// </summary>
        public WS_SheepMoveIntoEacClass() {
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisSheepURL", "https://ws-www2.dardni.gov.uk") + "/AphisEacEidServices/services/WS_SheepMoveIntoEac" +
                "";
        }
        
        /// <summary>
        /// Bare style: the request is sent as a WS_SheepMoveIntoEacRequest element in the services
        /// namespace with an empty SOAPAction, and the reply must be a WS_SheepMoveIntoEacResponse
        /// element in that namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("WS_SheepMoveIntoEacResponse", Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
        public WS_SheepMoveIntoEacResponse WS_SheepMoveIntoEac([System.Xml.Serialization.XmlElementAttribute(Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")] WS_SheepMoveIntoEacRequest WS_SheepMoveIntoEacRequest) {
            // The name string must match the synchronous method, since Invoke reads that method's
            // attributes; BeginInvoke below uses the same string.
            object[] results = this.Invoke("WS_SheepMoveIntoEac", new object[] {
                        WS_SheepMoveIntoEacRequest});
            return ((WS_SheepMoveIntoEacResponse)(results[0]));
        }
        
        /// <summary>
        /// Results and exceptions come only from EndWS_SheepMoveIntoEac, called with the
        /// IAsyncResult returned here.
        /// </summary>
        public System.IAsyncResult BeginWS_SheepMoveIntoEac(WS_SheepMoveIntoEacRequest WS_SheepMoveIntoEacRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("WS_SheepMoveIntoEac", new object[] {
                        WS_SheepMoveIntoEacRequest}, callback, asyncState);
        }
        
        public WS_SheepMoveIntoEacResponse EndWS_SheepMoveIntoEac(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WS_SheepMoveIntoEacResponse)(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WS_SheepMoveIntoEacRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WS_SheepMoveIntoEac_Input))]
    public abstract class webServiceInput {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
    public class WS_SheepMoveIntoEacRequest : webServiceInput {
        
        public WS_SheepMoveIntoEac_Input pobjInput;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
    public class WS_SheepMoveIntoEac_Input : webServiceInput {
        
        public GenericInput genericInput;
        
        /// <summary>
        /// Dates and codes are plain strings passed through as given, with no formatting or checks
        /// in the proxy; these fields have no IsNullable and are omitted when null.
        /// </summary>
        public string moveDate;
        
        public string moveInDoc;
        
        public string fromFlock;
        
        public string country;
        
        public string typeOfTrade;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string comment;
        
        /// <summary>
        /// Each SheepDetails is written as an element named after the type inside an animalsOnMove
        /// wrapper; items are not marked nillable.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public SheepDetails[] animalsOnMove;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string meansOfTransport;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string nameOfTransporter;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string transPermitNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string vehicleReg;
    }
    
    /// <summary>
    /// Distinct from the GenericInput types in the other proxy namespaces even though its XML
    /// namespace matches theirs, so instances must be copied between proxies.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Common.AphisEacEidServices.services")]
    public class GenericInput {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string callingLocation;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string channel;
        
        public string clntRefNo_BusId;
        
        public string environment;
        
        public string herdNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string password;
        
        public string username;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
    public class AnimalError {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int errorCode;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errorMessage;
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("tagNo", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public string[] animals;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WS_SheepMoveIntoEac_Output))]
    public abstract class webServiceOutput {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
    public class WS_SheepMoveIntoEac_Output : webServiceOutput {
        
        public long requestId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestIdSpecified;
        
        /// <summary>
        /// Like requestId, confirm, startAssembly and errorCode, success is only meaningful when
        /// its Specified flag is true; an absent element leaves the value at 0 and the flag false.
        /// </summary>
        public int success;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool successSpecified;
        
        public int confirm;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool confirmSpecified;
        
        public int startAssembly;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool startAssemblySpecified;
        
        public int errorCode;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool errorCodeSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string errorMessage;
        
        /// <summary>
        /// Null when the reply has no list or marks it nil; each entry names an error and the tag
        /// numbers it covers.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("animalError")]
        public AnimalError[] animalErrors;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string warningMessage;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
    public class WS_SheepMoveIntoEacResponse {
        
        public WS_SheepMoveIntoEac_Output @out;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
    public class EidTag {
        
        /// <summary>
        /// The two XmlAttribute fields become attributes on the eidTag element and Value becomes
        /// its text, so an EidTag with Value 123 and manualEntry set is written as an eidTag
        /// element with that attribute and 123 as content; null attributes are left out.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string replacementTag;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string manualEntry;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
    public class EIDItem {
        
        /// <summary>
        /// Without IsNullable, a null eidTag, sex, breed or age is omitted from the eid element
        /// rather than sent as nil.
        /// </summary>
        public EidTag eidTag;
        
        public string sex;
        
        public string breed;
        
        public string age;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepMoveIntoEac.AphisEacEidServices.services")]
    public class SheepDetails {
        
        public string type;
        
        /// <summary>
        /// Written as an eidList element holding one eid element per EIDItem.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("eid", IsNullable=false)]
        public EIDItem[] eidList;
    }
}
