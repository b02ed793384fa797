/*
 * Client proxy for a SOAP service that returns animal movement records for a herd, together with
 * the XML-mapped types it sends and receives. A caller fills an AnimalMovementInfoInput and its
 * nested GenericInput, then passes it with a customer id and herd number to GetAnimalMovementInfo
 * or to the Begin/End pair. The reply is an AnimalMovementInfoOutput whose animalMovementInfo
 * array holds AnimalMovement rows. The base class does the serialization and the HTTP exchange,
 * and the attributes on these classes tell XmlSerializer the element names, namespaces and nil
 * handling.
 */
namespace AphisAnimalMovementInfoNS {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AphisAnimalMovementInfoSoap", Namespace="http://www.dardni.gov.uk/")]
    public class AphisAnimalMovementInfo : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Builds the endpoint by appending the service path straight onto the value returned for
        /// the "AphisURL" setting, with no separator added, so a setting value ending in a slash
        /// yields a double slash before the path. Each new instance calls Setting again.
        /// </summary>
        public AphisAnimalMovementInfo() {
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisURL", "https://www2.dardni.gov.uk") + "/AphisWebservices/AphisAnimalMovementInfo.asmx ";
        }
        
        /// <summary>
        /// Wrapped style: the three arguments become child elements of a GetAnimalMovementInfo
        /// element in the request namespace, in parameter order. Invoke finds this method's
        /// attributes through the name string, so renaming the method means updating that string
        /// here and in BeginGetAnimalMovementInfo.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dardni.gov.uk/GetAnimalMovementInfo", RequestNamespace="http://www.dardni.gov.uk/", ResponseNamespace="http://www.dardni.gov.uk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AnimalMovementInfoOutput GetAnimalMovementInfo(int customerId, string herdNo, AnimalMovementInfoInput ami) {
            object[] results = this.Invoke("GetAnimalMovementInfo", new object[] {
                        customerId,
                        herdNo,
                        ami});
            // The deserialized response element is the first entry of the result array; SOAP
            // faults and transport errors are thrown by Invoke rather than returned.
            return ((AnimalMovementInfoOutput)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking; the result, and any exception, come only from
        /// EndGetAnimalMovementInfo called with the IAsyncResult returned here.
        /// </summary>
        public System.IAsyncResult BeginGetAnimalMovementInfo(int customerId, string herdNo, AnimalMovementInfoInput ami, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAnimalMovementInfo", new object[] {
                        customerId,
                        herdNo,
                        ami}, callback, asyncState);
        }
        
        public AnimalMovementInfoOutput EndGetAnimalMovementInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AnimalMovementInfoOutput)(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class AnimalMovementInfoInput {
        
        /// <summary>
        /// IsNullable=true means a null string is written as an element marked xsi:nil instead of
        /// being left out, and the same holds for every field marked this way below.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string direction;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string endDate;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public GenericInput genericInput;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string startDate;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string password;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string username;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class AnimalMovement {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DOB;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string animalNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string breed;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string colour;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fromHerd;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string moveDate;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string movementDocument;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sex;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string toHerd;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class AnimalMovementInfoOutput {
        
        /// <summary>
        /// Null when the reply omits the list or marks it nil, so callers must test it before
        /// iterating.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public AnimalMovement[] animalMovementInfo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string direction;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string endDate;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string error;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string startDate;
        
        /// <summary>
        /// Works with successSpecified: XmlSerializer sets that flag to true only when a success
        /// element is present, so a reply without one leaves success at 0 and the flag false, which
        /// looks like a sent 0 unless the flag is checked.
        /// </summary>
        public int success;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool successSpecified;
    }
}
