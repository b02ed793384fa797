/*
 * Client proxy for a sheep move-out service, built like the move-in proxy but with its own
 * namespaces and types. A caller puts a WS_EIDMoveOutOfEAC_Input (destination flock, dates,
 * documents, trade and transport fields, and SheepDetails lists) into the pobjInput field of a
 * WS_EIDMoveOutOfEACRequest and reads the out field of the response. The output lacks the
 * startAssembly value of the move-in reply, and EIDItem here is a flat element with tag text and a
 * replacementTag attribute instead of a nested tag with sex, breed and age. Because SheepDetails,
 * EIDItem and GenericInput are separate types in each namespace, objects built for the move-in
 * proxy cannot be passed here.
 */
namespace AphisEacMoveOut {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WS_EIDMoveOutOfEACBinding", Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(webServiceOutput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(webServiceInput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(string[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnimalError[]))]
    public class WS_EIDMoveOutOfEACClass : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        /// <summary>
        /// The service path is appended directly to the value returned for the "AphisSheepURL"
        /// setting, the same setting the other sheep proxies read.
        /// </summary>
        public WS_EIDMoveOutOfEACClass()
        {
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisSheepURL", "https://ws-www2.dardni.gov.uk") + "/AphisEacEidServices/services/WS_EIDMoveOutOfEAC";
        }

        /// <summary>
        /// Bare style with an empty SOAPAction: the request element is WS_EIDMoveOutOfEACRequest
        /// and the reply must be a WS_EIDMoveOutOfEACResponse element in the same services
        /// namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("WS_EIDMoveOutOfEACResponse", Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")]
        public WS_EIDMoveOutOfEACResponse WS_EIDMoveOutOfEAC([System.Xml.Serialization.XmlElementAttribute(Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")] WS_EIDMoveOutOfEACRequest WS_EIDMoveOutOfEACRequest) {
            // Invoke locates the attributes above through this name, so it must stay equal to the
            // synchronous method's name, here and in BeginInvoke.
            object[] results = this.Invoke("WS_EIDMoveOutOfEAC", new object[] {
                        WS_EIDMoveOutOfEACRequest});
            return ((WS_EIDMoveOutOfEACResponse)(results[0]));
        }
        
        /// <summary>
        /// Starts the call without blocking; EndWS_EIDMoveOutOfEAC must later receive the returned
        /// IAsyncResult, and it throws any error from the call.
        /// </summary>
        public System.IAsyncResult BeginWS_EIDMoveOutOfEAC(WS_EIDMoveOutOfEACRequest WS_EIDMoveOutOfEACRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("WS_EIDMoveOutOfEAC", new object[] {
                        WS_EIDMoveOutOfEACRequest}, callback, asyncState);
        }
        
        public WS_EIDMoveOutOfEACResponse EndWS_EIDMoveOutOfEAC(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WS_EIDMoveOutOfEACResponse)(results[0]));
        }
    }
    

    /// <summary>
    /// Abstract and empty: the XmlInclude attributes let XmlSerializer recognise the request and
    /// input classes as subtypes of this base.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WS_EIDMoveOutOfEACRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WS_EIDMoveOutOfEAC_Input))]
    public abstract class webServiceInput {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")]
    public class WS_EIDMoveOutOfEACRequest : webServiceInput {
        
        public WS_EIDMoveOutOfEAC_Input pobjInput;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")]
    public class WS_EIDMoveOutOfEAC_Input : webServiceInput {
        
        public GenericInput genericInput;
        
        public string moveDate;
        
        /// <summary>
        /// Required-looking header fields like this one have no IsNullable, so a null value drops
        /// the element instead of sending it as nil.
        /// </summary>
        public string moveOutDoc;
        
        public string toFlock;
        
        public string typeOfTrade;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string comment;
        
        /// <summary>
        /// Each SheepDetails item is written as an element named after its type inside an
        /// animalsOnMove wrapper.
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
    /// GenericInput repeats the other EAC proxies' fields and XML namespace, but as a separate C#
    /// type it cannot be shared with them.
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
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")]
    public class AnimalError {
        
        /// <summary>
        /// Unqualified form: errorCode, errorMessage and the tagNo items are read without a
        /// namespace.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int errorCode;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errorMessage;
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("tagNo", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public string[] animals;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WS_EIDMoveOutOfEAC_Output))]
    public abstract class webServiceOutput {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")]
    public class WS_EIDMoveOutOfEAC_Output : webServiceOutput {
        
        public long requestId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestIdSpecified;
        
        /// <summary>
        /// success, confirm and errorCode hold 0 unless their Specified flags are true; an absent
        /// element leaves both the value and the flag at their defaults.
        /// </summary>
        public int success;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool successSpecified;
        
        public int confirm;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool confirmSpecified;
        
        public int errorCode;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool errorCodeSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string errorMessage;
        
        /// <summary>
        /// Null when the reply has no animalErrors list or marks it nil, so test it before
        /// iterating.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("animalError")]
        public AnimalError[] animalErrors;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string warningMessage;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")]
    public class WS_EIDMoveOutOfEACResponse {
        
        /// <summary>
        /// The @ escapes the keyword so the element is named out; it is null when the reply lacks
        /// that element.
        /// </summary>
        public WS_EIDMoveOutOfEAC_Output @out;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")]
    public class EIDItem {
        
        /// <summary>
        /// Written as an attribute of the eid element and left out when null, while Value becomes
        /// the element's text content.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string replacementTag;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services")]
    public class SheepDetails {
        
        public string type;
        
        /// <summary>
        /// Each EIDItem becomes an eid element inside eidList, carrying its replacementTag
        /// attribute and its Value as text.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("eid", IsNullable=false)]
        public EIDItem[] eidList;
    }
}
