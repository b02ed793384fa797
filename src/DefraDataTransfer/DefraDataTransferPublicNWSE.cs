/*
 * Acts as a SOAP client for a remote data transfer web service. It exposes eight operations, and
 * each one sends credentials, a service name, a data payload and a type string, then gets one
 * string back. All transport work is inherited from SoapHttpClientProtocol: the constructor fixes
 * the endpoint, and each operation comes as a blocking method plus a Begin/End pair for
 * asynchronous use. Every method packs its arguments into an object array and hands it, with the
 * operation name, to Invoke or BeginInvoke, which build the request from the method's own
 * signature and attributes. The Digital operations take two extra arguments, digitalSig and
 * sigServiceName, placed ahead of serviceName.
 */
namespace DefraDataTransfer {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these members. The binding attribute names
    /// the SOAP binding and the XML namespace that the per-method attributes below use for the
    /// request shape.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DefraDataTransferPublicNWSESoap", Namespace="http://www.defra.gov.uk")]
    public class DefraDataTransferPublicNWSE : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Sets Url once, at construction, from the setting named DefraDataTransferURL, with a
        /// built-in address passed as the second argument to DataAccess.Setting. Url is an ordinary
        /// inherited property, so a caller can still overwrite it after construction and before the
        /// first call.
        /// </summary>
        public DefraDataTransferPublicNWSE() {
            this.Url = DatabaseInteraction.DataAccess.Setting("DefraDataTransferURL", "https://webservice.secure.ddts.defra.gov.uk/DefraDataTransferPublicNWSE.a" +
                "smx");
        }
        
        /// <summary>
        /// Document/literal, wrapped: the arguments are written as child elements of one element
        /// named after the operation in the given namespace. The first string in the attribute is
        /// sent as the SOAPAction header, so it must match what the service expects for
        /// ReceiveData.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.defra.gov.uk/ReceiveData", RequestNamespace="http://www.defra.gov.uk", ResponseNamespace="http://www.defra.gov.uk", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ReceiveData(string username, string password, string serviceName, string data, string type) {
            // Invoke finds the call's metadata by the method name passed here, so this string must
            // stay equal to the C# method name or the call fails. The array must list the
            // arguments in the same order as the parameters, because they are matched by position.
            // A SOAP fault from the server arrives as an exception, not as a return value.
            object[] results = this.Invoke("ReceiveData", new object[] {
                        username,
                        password,
                        serviceName,
                        data,
                        type});
            // The response carries one return value at index 0, and the cast assumes the service
            // answered with a string.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the same ReceiveData request without blocking. The callback runs when the
        /// response arrives, and asyncState is handed back through the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginReceiveData(string username, string password, string serviceName, string data, string type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReceiveData", new object[] {
                        username,
                        password,
                        serviceName,
                        data,
                        type}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult from BeginReceiveData. EndInvoke waits if the call is
        /// still running, and it rethrows any fault or transport error raised during the call.
        /// </summary>
        public string EndReceiveData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Uses the same wrapping as ReceiveData but with seven elements. digitalSig and
        /// sigServiceName sit between password and serviceName, and the object array below keeps
        /// that order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.defra.gov.uk/ReceiveDataDigital", RequestNamespace="http://www.defra.gov.uk", ResponseNamespace="http://www.defra.gov.uk", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ReceiveDataDigital(string username, string password, string digitalSig, string sigServiceName, string serviceName, string data, string type) {
            object[] results = this.Invoke("ReceiveDataDigital", new object[] {
                        username,
                        password,
                        digitalSig,
                        sigServiceName,
                        serviceName,
                        data,
                        type});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of ReceiveDataDigital. Its array must follow the seven-parameter order
        /// exactly, as in the blocking form.
        /// </summary>
        public System.IAsyncResult BeginReceiveDataDigital(string username, string password, string digitalSig, string sigServiceName, string serviceName, string data, string type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReceiveDataDigital", new object[] {
                        username,
                        password,
                        digitalSig,
                        sigServiceName,
                        serviceName,
                        data,
                        type}, callback, asyncState);
        }
        
        public string EndReceiveDataDigital(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Takes the same five arguments as ReceiveData. In this class the two differ only in the
        /// operation name and SOAPAction, so nothing here checks or converts data; it is sent
        /// exactly as given.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.defra.gov.uk/ReceiveDataHex", RequestNamespace="http://www.defra.gov.uk", ResponseNamespace="http://www.defra.gov.uk", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ReceiveDataHex(string username, string password, string serviceName, string data, string type) {
            object[] results = this.Invoke("ReceiveDataHex", new object[] {
                        username,
                        password,
                        serviceName,
                        data,
                        type});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginReceiveDataHex(string username, string password, string serviceName, string data, string type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReceiveDataHex", new object[] {
                        username,
                        password,
                        serviceName,
                        data,
                        type}, callback, asyncState);
        }
        
        public string EndReceiveDataHex(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Combines the seven-argument Digital layout with the Hex operation name. As elsewhere,
        /// the Invoke array must follow the parameter order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.defra.gov.uk/ReceiveDataHexDigital", RequestNamespace="http://www.defra.gov.uk", ResponseNamespace="http://www.defra.gov.uk", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ReceiveDataHexDigital(string username, string password, string digitalSig, string sigServiceName, string serviceName, string data, string type) {
            object[] results = this.Invoke("ReceiveDataHexDigital", new object[] {
                        username,
                        password,
                        digitalSig,
                        sigServiceName,
                        serviceName,
                        data,
                        type});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginReceiveDataHexDigital(string username, string password, string digitalSig, string sigServiceName, string serviceName, string data, string type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReceiveDataHexDigital", new object[] {
                        username,
                        password,
                        digitalSig,
                        sigServiceName,
                        serviceName,
                        data,
                        type}, callback, asyncState);
        }
        
        public string EndReceiveDataHexDigital(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// TransferData and its three variants below mirror the ReceiveData group argument for
        /// argument. They differ only in operation names and SOAPAction values.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.defra.gov.uk/TransferData", RequestNamespace="http://www.defra.gov.uk", ResponseNamespace="http://www.defra.gov.uk", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TransferData(string username, string password, string serviceName, string data, string type) {
            object[] results = this.Invoke("TransferData", new object[] {
                        username,
                        password,
                        serviceName,
                        data,
                        type});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferData(string username, string password, string serviceName, string data, string type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferData", new object[] {
                        username,
                        password,
                        serviceName,
                        data,
                        type}, callback, asyncState);
        }
        
        public string EndTransferData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Seven-argument form of TransferData, with the signature fields placed before
        /// serviceName.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.defra.gov.uk/TransferDataDigital", RequestNamespace="http://www.defra.gov.uk", ResponseNamespace="http://www.defra.gov.uk", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TransferDataDigital(string username, string password, string digitalSig, string sigServiceName, string serviceName, string data, string type) {
            object[] results = this.Invoke("TransferDataDigital", new object[] {
                        username,
                        password,
                        digitalSig,
                        sigServiceName,
                        serviceName,
                        data,
                        type});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferDataDigital(string username, string password, string digitalSig, string sigServiceName, string serviceName, string data, string type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferDataDigital", new object[] {
                        username,
                        password,
                        digitalSig,
                        sigServiceName,
                        serviceName,
                        data,
                        type}, callback, asyncState);
        }
        
        public string EndTransferDataDigital(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Five-argument Hex form of TransferData, sending data unchanged like every other
        /// operation here.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.defra.gov.uk/TransferDataHex", RequestNamespace="http://www.defra.gov.uk", ResponseNamespace="http://www.defra.gov.uk", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TransferDataHex(string username, string password, string serviceName, string data, string type) {
            object[] results = this.Invoke("TransferDataHex", new object[] {
                        username,
                        password,
                        serviceName,
                        data,
                        type});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferDataHex(string username, string password, string serviceName, string data, string type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferDataHex", new object[] {
                        username,
                        password,
                        serviceName,
                        data,
                        type}, callback, asyncState);
        }
        
        public string EndTransferDataHex(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Seven-argument Hex form of TransferData. Keep the Invoke array in step with this
        /// parameter list if it ever changes.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.defra.gov.uk/TransferDataHexDigital", RequestNamespace="http://www.defra.gov.uk", ResponseNamespace="http://www.defra.gov.uk", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TransferDataHexDigital(string username, string password, string digitalSig, string sigServiceName, string serviceName, string data, string type) {
            object[] results = this.Invoke("TransferDataHexDigital", new object[] {
                        username,
                        password,
                        digitalSig,
                        sigServiceName,
                        serviceName,
                        data,
                        type});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferDataHexDigital(string username, string password, string digitalSig, string sigServiceName, string serviceName, string data, string type, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferDataHexDigital", new object[] {
                        username,
                        password,
                        digitalSig,
                        sigServiceName,
                        serviceName,
                        data,
                        type}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns whatever string the service placed at index 0 of the result, the same as every
        /// other End method.
        /// </summary>
        public string EndTransferDataHexDigital(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
