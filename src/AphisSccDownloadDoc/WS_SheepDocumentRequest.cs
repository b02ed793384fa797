/*
 * A SOAP client that sends one document request to a remote service and returns its reply. It is
 * built on the framework's SoapHttpClientProtocol. The constructor fixes the endpoint once by
 * joining a base address from the "AphisSheepURL" setting to a constant service path. The
 * synchronous call and the Begin/End pair both pass a single SheepDocumentRequestInput to the
 * framework's invoke machinery and cast the first returned element to SheepDocumentRequestOutput.
 * The input carries the document fields and a nested GenericInput holding caller identity and
 * credentials.
 */
namespace AphisSccDownloadDoc {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Diagnostics;

    
    [System.Web.Services.WebServiceBindingAttribute(Name="WS_SheepDocumentRequestHttpBinding", Namespace="services.AphisSheepServices")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WS_SheepDocumentRequestClass : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public WS_SheepDocumentRequestClass() {
            // The setting value is concatenated directly, so it should not end with a slash. The
            // URL is read only here, so a later change to the setting does not reach an existing
            // instance.
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisSheepURL", "https://ws-www2.dardni.gov.uk") + "/AphisSheepServices/services/WS_SheepDocumentRequest";
        }
        
        /// <summary>
        /// In wrapped literal style the parameter is wrapped in an element named after the method,
        /// in RequestNamespace, and the SOAPAction header is empty.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="services.AphisSheepServices", ResponseNamespace="services.AphisSheepServices", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out", IsNullable=true)]
        public SheepDocumentRequestOutput WS_SheepDocumentRequest([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] SheepDocumentRequestInput pobjInput) {
            // The operation name passed here must match this method's name, because Invoke looks
            // up the method metadata by it. A SOAP fault surfaces as a SoapException.
            object[] results = this.Invoke("WS_SheepDocumentRequest", new object[] {
                        pobjInput});
            // results[0] is the return value. Any out parameters would follow it, but this
            // operation has none.
            return ((SheepDocumentRequestOutput)(results[0]));
        }
        
        public System.IAsyncResult BeginWS_SheepDocumentRequest(SheepDocumentRequestInput pobjInput, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("WS_SheepDocumentRequest", new object[] {
                        pobjInput}, callback, asyncState);
        }
        
        /// <summary>
        /// Pass the IAsyncResult returned by the matching Begin call. EndInvoke blocks until the
        /// call completes and rethrows any fault raised during it.
        /// </summary>
        public SheepDocumentRequestOutput EndWS_SheepDocumentRequest(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SheepDocumentRequestOutput)(results[0]));
        }
    }
    
    /// <summary>
    /// Fields of this type are serialized in this XML namespace, which differs from the one used
    /// for the method's wrapper element.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphisSheep.amtsybex.com")]
    public class SheepDocumentRequestInput {
        
        /// <summary>
        /// With IsNullable=true a null field is written as an element marked xsi:nil instead of
        /// being left out.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string documentType;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string documentsRequested;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public GenericInput genericInput;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphisSheep.amtsybex.com")]
    public class GenericInput {
        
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
        
        /// <summary>
        /// The password is sent as an ordinary element in the request body, next to username.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string password;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string username;
    }
}
