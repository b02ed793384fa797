/*
 * A SOAP client for one herd request operation. The caller builds a Herd_Request from two parts.
 * The header holds the request time, the software details and the partner, user and PIN values.
 * The service request holds a service code, an extract start date and the owner and herd
 * identifiers. os_Herd_Request serializes that object as the literal SOAP body and posts it to
 * Url. It then returns the reply as a Herd_Request_resp carrying a return code and a return
 * string.
 */
namespace LicHerdRequest {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="os_Herd_RequestBinding", Namespace="urn:lic.co.nz:3pc")]
    public class os_Herd_RequestService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Sets the default endpoint. Because Url is a settable property of the base class, callers
        /// can point the proxy elsewhere before calling.
        /// </summary>
        public os_Herd_RequestService() {
            this.Url = "https://3pc.lic.example/os_Herd_Request";
        }
        
        /// <summary>
        /// Bare style makes the Herd_Request element itself the body, with no operation wrapper,
        /// and the action string is sent in the SOAPAction header.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:lic.co.nz:3pc/os_Herd_Request", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("Herd_Request_resp", Namespace="urn:lic.co.nz:3pc")]
        public Herd_Request_resp os_Herd_Request([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:lic.co.nz:3pc")] Herd_Request Herd_Request) {
            // Invoke is synchronous and blocks until the reply arrives. A SOAP fault surfaces as a
            // SoapException rather than as a returned object.
            object[] results = this.Invoke("os_Herd_Request", new object[] {
                        Herd_Request});
            // The first and only result slot holds the deserialized Herd_Request_resp element.
            return ((Herd_Request_resp)(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:3pc")]
    public class Herd_Request {
        
        /// <summary>
        /// With the Unqualified form, child elements are written without the urn namespace, while
        /// the containing type stays in it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Request_Header Request_Header;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Service_Request Service_Request;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:3pc")]
    public class Request_Header {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime Request_Time;
        
        /// <summary>
        /// XmlSerializer writes Request_Time only while this flag is true. It defaults to false, so
        /// setting the time alone leaves it out of the message.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Request_TimeSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Software Software;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Business_Partner_Id;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string User_Id;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string User_PIN;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:3pc")]
    public class Software {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Application;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Version Version;
    }
    
    /// <summary>
    /// Has no members, so a non-null Version serializes as an empty element, and a null one is
    /// omitted.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:3pc")]
    public class Version {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:3pc")]
    public class Service_Request {
        
        /// <summary>
        /// Carried as a string but typed xsd:integer, so only integer text such as "12" fits the
        /// schema.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
        public string Service_Cd;
        
        /// <summary>
        /// The date data type drops the time of day. There is no Specified flag, so an unset field
        /// is still sent, as 0001-01-01.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Extract_Start_Date;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Herd_Info Herd_Info;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:3pc")]
    public class Herd_Info {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Owner_Id;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Herd_ID Herd_ID;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:3pc")]
    public class Herd_ID {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Rgn_Cd;
        
        /// <summary>
        /// Also integer text held in a string, written verbatim.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
        public string Herd_Cd;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:3pc")]
    public class Herd_Request_resp {
        
        /// <summary>
        /// The return code arrives as text, so callers must parse it before making numeric
        /// comparisons.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
        public string Ret_Cd;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ret_Str;
    }
}
