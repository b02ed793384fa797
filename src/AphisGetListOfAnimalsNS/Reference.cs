/*
 * Calls a remote SOAP operation that returns a herd's animals with their statuses and age-band
 * counts, either blocking or through a Begin/End pair. The client takes its endpoint when
 * constructed. Each call packs agentId, customerId, herdNo and orderBy, in that order, into a
 * wrapped request. XmlSerializer turns the reply into HerdListOutput, whose animals array holds
 * one AnimalStatusInfo per animal. The count fields come with Specified flags that tell whether
 * the reply carried them.
 */
namespace AphisGetListOfAnimalsNS {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AphisGetListOfAnimalsSoap", Namespace="http://www.dardni.gov.uk/")]
    public partial class AphisGetListOfAnimals : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public AphisGetListOfAnimals() {
            // The base address comes from the AphisURL setting through DataAccess.Setting, and the
            // service path is appended by plain concatenation, so a base ending in a slash gives a
            // double slash. Because this runs in the constructor, a changed setting reaches only
            // clients created afterwards.
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisURL", "https://www2.dardni.gov.uk") + "/AphisWebservices/AphisGetListOfAnimals.asmx";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dardni.gov.uk/GetListOfAnimals", RequestNamespace="http://www.dardni.gov.uk/", ResponseNamespace="http://www.dardni.gov.uk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public HerdListOutput GetListOfAnimals(int agentId, int customerId, string herdNo, string orderBy) {
            // Invoke matches the array to the wrapped request's child elements by position, so the
            // order must follow the parameter list. A SOAP fault from the server surfaces here as
            // an exception rather than as a result.
            object[] results = this.Invoke("GetListOfAnimals", new object[] {
                        agentId,
                        customerId,
                        herdNo,
                        orderBy});
            return ((HerdListOutput)(results[0]));
        }
        
        public System.IAsyncResult BeginGetListOfAnimals(int agentId, int customerId, string herdNo, string orderBy, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetListOfAnimals", new object[] {
                        agentId,
                        customerId,
                        herdNo,
                        orderBy}, callback, asyncState);
        }
        
        /// <summary>
        /// Pass the IAsyncResult returned by BeginGetListOfAnimals. EndInvoke waits for completion
        /// if needed and rethrows any exception the call raised, so failures appear here rather
        /// than in Begin.
        /// </summary>
        public HerdListOutput EndGetListOfAnimals(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((HerdListOutput)(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class HerdListOutput {
        
        /// <summary>
        /// Written as a wrapper element with one child per entry. IsNullable lets a null array
        /// travel as a nil element instead of being left out, so readers must handle null as well
        /// as empty.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public AnimalStatusInfo[] animals;
        
        public int between6And24Months;
        
        /// <summary>
        /// On reading, XmlSerializer sets this true only when the element was present, so a false
        /// flag means between6And24Months is just the default 0, not a reported zero. The same
        /// pairing holds for the other Specified fields below.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool between6And24MonthsSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string error;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string herdNo;
        
        public bool includeAnimalStatuses;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool includeAnimalStatusesSpecified;
        
        public int over24Months;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool over24MonthsSpecified;
        
        public int totalAnimals;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalAnimalsSpecified;
        
        public int under6Months;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool under6MonthsSpecified;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public partial class AnimalStatusInfo {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DAMNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DOB;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FQASCode;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TRStatus;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string animalNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string breed;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string colour;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string inDate;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string progdetails;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sex;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sireNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string statusCode;
    }
}
