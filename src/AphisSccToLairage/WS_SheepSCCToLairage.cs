/*
 * A SOAP client that submits a movement of sheep to a destination flock and reads back an outcome
 * with warnings. The request nests as sheepSCC2LairageInput, then movementDetail entries, then
 * sheepBatch entries, then eid tags. It inherits its caller credentials through the abstract chain
 * webServiceInput → sheepSCCInput. The reply type, sheepFM2SCCOutput, inherits error, code,
 * request id and success fields from webServiceOutput through the abstract sheepSCCOutput. Every
 * element is unqualified, so child elements carry no namespace prefix. Only the wrapper and type
 * names use the service namespace.
 */
namespace AphisSccToLairage {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Diagnostics;

    
    /// <summary>
    /// These includes register derived and array types with the serializer built for this client. A
    /// derived object reached through a base-typed member could not be written or read without
    /// them.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="WS_SheepSccToLairageImplServiceSoapBinding", Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(webServiceOutput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(webServiceGenericInput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(webServiceInput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(eid[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(sheepBatch[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(movementDetail[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(string[]))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WS_SheepSccToLairageImplService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public WS_SheepSccToLairageImplService() {
            // This uses the same base setting as the document-request client but appends a
            // different service path.
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisSheepURL", "https://ws-www2.dardni.gov.uk") + "/AphisSccServices/services/WS_SheepSCC2Lairage";
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://sheepSCC2Lairage.aphisSccServices.services", ResponseNamespace="http://sheepSCC2Lairage.aphisSccServices.services", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SheepSCC2LairageOutput", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public sheepFM2SCCOutput WS_SheepSCC2Lairage([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] sheepSCC2LairageInput WS_SheepSCC2LairageInput) {
            object[] results = this.Invoke("WS_SheepSCC2Lairage", new object[] {
                        WS_SheepSCC2LairageInput});
            // If the response carries an xsi:type naming another type, the serializer builds that
            // type. This cast then fails with InvalidCastException.
            return ((sheepFM2SCCOutput)(results[0]));
        }
        
        public System.IAsyncResult BeginWS_SheepSCC2Lairage(sheepSCC2LairageInput WS_SheepSCC2LairageInput, System.AsyncCallback callback, object asyncState) {
            // Completion is reported through callback and asyncState. The result must be collected
            // with EndWS_SheepSCC2Lairage.
            return this.BeginInvoke("WS_SheepSCC2Lairage", new object[] {
                        WS_SheepSCC2LairageInput}, callback, asyncState);
        }
        
        public sheepFM2SCCOutput EndWS_SheepSCC2Lairage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((sheepFM2SCCOutput)(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    public class sheepSCC2LairageInput : sheepSCCInput {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string toFlockNumber;
        
        /// <summary>
        /// Items are written inside a movementDetailList wrapper, each as a movementDetail element.
        /// With IsNullable=false, null entries in the array are skipped rather than sent as nil.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public movementDetail[] movementDetailList;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    public class movementDetail {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string documentNumber;
        
        /// <summary>
        /// As an int this element is always written, defaulting to 0. Nothing here checks it
        /// against the number of tags in sheepBatchList.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int animalCount;
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public sheepBatch[] sheepBatchList;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    public class sheepBatch {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string animalType;
        
        /// <summary>
        /// A null eidList leaves out the wrapper element entirely, while an empty array writes an
        /// empty eidList element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public eid[] eidList;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    public class eid {
        
        /// <summary>
        /// The tag is written as an attribute with its text content. For example, replacementTag
        /// "Y" and Value "123" serialize as &lt;eid replacementTag="Y"&gt;123&lt;/eid&gt;. A null
        /// replacementTag omits the attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string replacementTag;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(sheepSCCOutput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(sheepFM2SCCOutput))]
    public class webServiceOutput {
        
        /// <summary>
        /// Only the error string is nullable here. errorCode, requestId and success are value types
        /// and read back as 0 when their elements are absent from the reply.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string error;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int errorCode;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long requestId;
        
        /// <summary>
        /// success is an int, not a bool, so callers compare it numerically.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int success;
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(sheepFM2SCCOutput))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    public abstract class sheepSCCOutput : webServiceOutput {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    public class sheepFM2SCCOutput : sheepSCCOutput {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int warningCount;
        
        /// <summary>
        /// Each entry appears as a "warning" element inside the warnings wrapper. warningCount is
        /// read separately and is not derived from this array's length.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("warning", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public string[] warnings;
    }
    
    /// <summary>
    /// The include lets a genericInput instance stand where this base type is expected.
    /// webServiceInput declares its member as genericInput, so only that subclass is ever assigned.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(genericInput))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    public class webServiceGenericInput {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string callingLocation;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string channel;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string clntRefNo_BusId;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string environment;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string herdNo;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string username;
    }
    
    /// <summary>
    /// This subclass adds no fields and exists so the credentials element serializes under the
    /// genericInput type name.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    public class genericInput : webServiceGenericInput {
    }
    
    /// <summary>
    /// Both classes in this input chain are abstract. sheepSCC2LairageInput is the only concrete
    /// request type, and it holds genericInput through this base.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(sheepSCCInput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(sheepSCC2LairageInput))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    public abstract class webServiceInput {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public genericInput genericInput;
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(sheepSCC2LairageInput))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sheepSCC2Lairage.aphisSccServices.services")]
    public abstract class sheepSCCInput : webServiceInput {
    }
}
