/*
 * Client proxy for a sheep EID batch service in Bare document style, in which the request object
 * itself is the SOAP body element rather than being wrapped in a method element. The caller puts a
 * WS_SheepEacEidBatch_Input into the pobjInput field of a WS_SheepEacEidBatchRequest and reads the
 * result from the out field of the WS_SheepEacEidBatchResponse. The abstract webServiceInput and
 * webServiceOutput bases exist only so that their XmlInclude attributes register the concrete
 * types with XmlSerializer. Errors for individual animals come back as AnimalError entries, each
 * listing the tag numbers it applies to.
 */
namespace AphisEacBatch {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WS_SheepEacEidBatchSoapBinding", Namespace="http://WS_SheepEacEidBatch.AphisEacEidServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(webServiceOutput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(webServiceInput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(string[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnimalError[]))]
    public class WS_SheepEacEidBatchClass : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The two literal pieces join into a single path that is appended directly to the value
        /// returned for the "AphisSheepURL" setting.
        /// </summary>
        public WS_SheepEacEidBatchClass() {
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisSheepURL", "https://ws-www2.dardni.gov.uk") + "/AphisEacEidServices/services/WS_SheepEacEidBatc" +
                "h";
        }
        
        /// <summary>
        /// Bare style with an empty SOAPAction: the argument is sent as a
        /// WS_SheepEacEidBatchRequest element in the services namespace, and the reply must be a
        /// WS_SheepEacEidBatchResponse element in that namespace to deserialize.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("WS_SheepEacEidBatchResponse", Namespace="http://WS_SheepEacEidBatch.AphisEacEidServices.services")]
        public WS_SheepEacEidBatchResponse WS_SheepEacEidBatch([System.Xml.Serialization.XmlElementAttribute(Namespace="http://WS_SheepEacEidBatch.AphisEacEidServices.services")] WS_SheepEacEidBatchRequest WS_SheepEacEidBatchRequest) {
            object[] results = this.Invoke("WS_SheepEacEidBatch", new object[] {
                        WS_SheepEacEidBatchRequest});
            return ((WS_SheepEacEidBatchResponse)(results[0]));
        }
        
        /// <summary>
        /// The Begin method's own name differs from the operation, but it passes
        /// "WS_SheepEacEidBatch" because BeginInvoke looks up the attributes of the synchronous
        /// method under that name.
        /// </summary>
        public System.IAsyncResult BeginWS_SheepEacEidBatchClass(WS_SheepEacEidBatchRequest WS_SheepEacEidBatchRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("WS_SheepEacEidBatch", new object[] {
                        WS_SheepEacEidBatchRequest}, callback, asyncState);
        }
        
        public WS_SheepEacEidBatchResponse EndWS_SheepEacEidBatchClass(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WS_SheepEacEidBatchResponse)(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepEacEidBatch.AphisEacEidServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WS_SheepEacEidBatchRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WS_SheepEacEidBatch_Input))]
    public abstract class webServiceInput {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepEacEidBatch.AphisEacEidServices.services")]
    public class WS_SheepEacEidBatchRequest : webServiceInput {
        
        public WS_SheepEacEidBatch_Input pobjInput;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepEacEidBatch.AphisEacEidServices.services")]
    public class WS_SheepEacEidBatch_Input : webServiceInput {
        
        public GenericInput genericInput;
        
        public string mode;
        
        /// <summary>
        /// A value type with no Specified flag, so it is always written; if it is never set, 0 is
        /// sent.
        /// </summary>
        public int batchNumber;
        
        /// <summary>
        /// Sent as an eidTagList element holding one eid element per tag; items are not marked
        /// nillable.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("eid", IsNullable=false)]
        public string[] eidTagList;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Common.AphisEacEidServices.services")]
    public class GenericInput {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string callingLocation;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string channel;
        
        /// <summary>
        /// Fields without IsNullable=true are left out entirely when null, while callingLocation,
        /// channel and password are sent as nil elements.
        /// </summary>
        public string clntRefNo_BusId;
        
        public string environment;
        
        public string herdNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string password;
        
        public string username;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepEacEidBatch.AphisEacEidServices.services")]
    public class AnimalError {
        
        /// <summary>
        /// Unqualified form: these child elements are written and read without a namespace, unlike
        /// the qualified elements of the other types.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int errorCode;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errorMessage;
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("tagNo", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public string[] animals;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepEacEidBatch.AphisEacEidServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WS_SheepEacEidBatch_Output))]
    public abstract class webServiceOutput {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepEacEidBatch.AphisEacEidServices.services")]
    public class WS_SheepEacEidBatch_Output : webServiceOutput {
        
        public int success;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool successSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string errorMessage;
        
        /// <summary>
        /// errorCode is meaningful only when errorCodeSpecified is true, and requestId likewise
        /// depends on requestIdSpecified.
        /// </summary>
        public int errorCode;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool errorCodeSpecified;
        
        public long requestId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool requestIdSpecified;
        
        /// <summary>
        /// Each entry is read from an animalError element; the field is null when the reply has no
        /// list or marks it nil.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("animalError")]
        public AnimalError[] animalErrors;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepEacEidBatch.AphisEacEidServices.services")]
    public class WS_SheepEacEidBatchResponse {
        
        /// <summary>
        /// The @ escapes the C# keyword, so the XML element is named out; it is null if the reply
        /// has no such element.
        /// </summary>
        public WS_SheepEacEidBatch_Output @out;
    }
}
