/*
 * Declares a SOAP client and the XML-serialisable message types for sending tag event data to a
 * remote event-capture service. A SYBETIXFileType, with general file information and a list of
 * animal events, is passed to Tag, or to the BeginTag and EndTag pair for the asynchronous form.
 * The service answers with a SYBETIXResponse carrying an accepted flag, errors and file details.
 * The service address is read from configuration when the client is created.
 */
using System.Xml.Serialization;

namespace SybeTix {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Torrovel_BizTalk_EventCapture_TagData_EventsSoap", Namespace="http://www.eventcapture.example/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractBaseAnimal))]
    public class Torrovel_BizTalk_EventCapture_TagData_Events : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public Torrovel_BizTalk_EventCapture_TagData_Events() {
            // The endpoint comes from the TorrovelURL setting through DataAccess.Setting; the
            // inherited Url property can still be changed on the instance before a call.
            this.Url = DatabaseInteraction.DataAccess.Setting("TorrovelURL", "http://www.eventcapture.example/Torrovel_BizTalk_EventCapture_TagData_Events.asmx");
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.eventcapture.example/Torrovel_BizTalk_EventCapture_TagData_Events/Tag", RequestNamespace="http://www.eventcapture.example/", ResponseNamespace="http://www.eventcapture.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SYBETIXResponse", Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXResponse")]
        public SYBETIXResponse Tag([System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")] SYBETIXFileType SYBETIXFile) {
            object[] results = this.Invoke("Tag", new object[] {
                        SYBETIXFile});
            return ((SYBETIXResponse)(results[0]));
        }
        
        /// <summary>
        /// Starts the same call without blocking; pass the returned IAsyncResult to EndTag to get
        /// the response.
        /// </summary>
        public System.IAsyncResult BeginTag(SYBETIXFileType SYBETIXFile, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Tag", new object[] {
                        SYBETIXFile}, callback, asyncState);
        }
        
        public SYBETIXResponse EndTag(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SYBETIXResponse)(results[0]));
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class SYBETIXFileType {
        
        public GeneralInfoType GeneralInfo;
        
        /// <summary>
        /// Serialised as repeated AnimalEvent elements with no wrapping element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("AnimalEvent")]
        public AnimalEventType[] AnimalEvent;
        
        public string Version;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class GeneralInfoType {
        
        /// <summary>
        /// Each GeneralInfo field is written as an XML attribute of the element rather than as a
        /// child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime FileCreationDate;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort TotalRecords;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public short TimeZone;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DaylightSaving;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeviceSoftwareVersion;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CustomerID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ReaderID;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXResponse")]
    public class ErrorType {
        
        public string Description;
        
        public string Field;
        
        public string Value;
    }

    /// <summary>
    /// Renamed in C# because a second GeneralInfoType exists in the response namespace; TypeName
    /// keeps the XML type name unchanged.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="GeneralInfoType", Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXResponse")]
    public class GeneralInfoType1 {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime FileCreationDate;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CustomerID;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXResponse")]
    public class SYBETIXResponse {
        
        public GeneralInfoType1 GeneralInfo;
        
        public bool Accepted;
        
        /// <summary>
        /// Serialised as an Errors element holding Error items; IsNullable false means null entries
        /// are left out instead of written as nil elements.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Error", IsNullable=false)]
        public ErrorType[] Errors;
    }
}
