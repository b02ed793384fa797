/*
 * Client proxy for a SOAP buyer confirmation call, plus the XML-mapped types it exchanges.
 * BuyerConfirmation sends an agent id and a MovementConfirmationInput and returns a
 * MovementConfirmationOutput that carries HerdDetails for the buyer and the seller, the animals as
 * BuyConfirmationAnimal entries, several string lists and a UserConfirmation in messageToConfirm.
 * The same UserConfirmation type is also the messageConfirmed field of the input, so an object
 * taken from a reply can be placed into the next request unchanged. GenericInput here is its own
 * type, separate from the same-named classes in the other proxy namespaces, so values must be
 * copied field by field.
 */
namespace AphisBuyerConfirmationNS {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AphisBuyerConfirmationSoap", Namespace="http://www.dardni.gov.uk/")]
    public class AphisBuyerConfirmation : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// As with the other proxies, the path is appended directly to the value returned for the
        /// "AphisURL" setting, so that value must not end in a slash.
        /// </summary>
        public AphisBuyerConfirmation() {
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisURL", "https://www2.dardni.gov.uk") + "/AphisWebservices/AphisBuyerConfirmation.asmx";
        }
        
        /// <summary>
        /// Wrapped style: agentId and mci become children of a BuyerConfirmation element in the
        /// request namespace, and the first argument names the SOAPAction header sent with the
        /// call.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.dardni.gov.uk/BuyerConfirmation", RequestNamespace="http://www.dardni.gov.uk/", ResponseNamespace="http://www.dardni.gov.uk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MovementConfirmationOutput BuyerConfirmation(int agentId, MovementConfirmationInput mci) {
            // The string must match the synchronous method's name, because Invoke reads the
            // attributes above from that method; BeginInvoke uses the same string.
            object[] results = this.Invoke("BuyerConfirmation", new object[] {
                        agentId,
                        mci});
            // Index 0 holds the deserialized MovementConfirmationOutput; faults surface as
            // exceptions from Invoke rather than in this value.
            return ((MovementConfirmationOutput)(results[0]));
        }
        
        public System.IAsyncResult BeginBuyerConfirmation(int agentId, MovementConfirmationInput mci, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("BuyerConfirmation", new object[] {
                        agentId,
                        mci}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginBuyerConfirmation; errors of the asynchronous
        /// call are thrown here, not at Begin.
        /// </summary>
        public MovementConfirmationOutput EndBuyerConfirmation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((MovementConfirmationOutput)(results[0]));
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class MovementConfirmationInput {
        
        /// <summary>
        /// Each string is written as an item element in the services.AphisServices namespace inside
        /// an animalsOnMovement wrapper, and a null array is written as a nil wrapper element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices")]
        public string[] animalsOnMovement;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string animalsOnMovementModified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string buyersDIN;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string buyersHerdNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string comment;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string confirmationNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string email;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public GenericInput genericInput;
        
        /// <summary>
        /// A UserConfirmation copied from a reply's messageToConfirm keeps the
        /// confirmationIdSpecified value set during deserialization; one built by hand needs that
        /// flag set to true or confirmationId is not sent.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UserConfirmation messageConfirmed;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string mode;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string moveDate;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string movementDocument;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sellersDIN;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sellersHerdNo;
    }
    
    /// <summary>
    /// Same fields as the GenericInput in AphisAnimalMovementInfoNS, but a distinct type, so an
    /// instance cannot be passed to the other proxy.
    /// </summary>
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
    public class HerdDetails {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine1;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine2;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine3;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine4;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dvoEmail;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string forename;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string herdNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string postcode;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string speciesCode;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string surname;
    }
    
    /// <summary>
    /// Every field is a string, so dates and flags arrive exactly as the text in the reply; nothing
    /// here parses or checks them.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class BuyConfirmationAnimal {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string BSEI;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DOB;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ageFlag;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string animalNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string breed;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string colour;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string disposalManner;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string disposalPlace;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string o24M;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string o48M;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sex;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class MovementConfirmationOutput {
        
        /// <summary>
        /// Only meaningful when amendFlagSpecified is true: if the reply has no amendFlag element
        /// the flag stays false and amendFlag stays at its default of 0.
        /// </summary>
        public int amendFlag;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool amendFlagSpecified;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public BuyConfirmationAnimal[] animalsOnMovement;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string buyersDIN;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public HerdDetails buyersHerdInfo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string comments;
        
        /// <summary>
        /// Like the other string lists in this class, items are read from the
        /// services.AphisServices namespace; a missing or nil list leaves the field null rather
        /// than an empty array.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices")]
        public string[] completionMessages;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices")]
        public string[] confirmationStickers;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string criticalAlerts;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string error;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UserConfirmation messageToConfirm;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string moveDate;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices")]
        public string[] outstandingNotifications;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sellersDIN;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sellersDocumentNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public HerdDetails sellersHerdInfo;
        
        /// <summary>
        /// Check successSpecified before trusting this value: a reply with success 1 sets success
        /// to 1 and the flag to true, while a reply without the element leaves 0 and false.
        /// </summary>
        public int success;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool successSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string today;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices")]
        public string[] unconfirmedMovementDocuments;
        
        /// <summary>
        /// validity follows the same rule, with validitySpecified telling whether the element was
        /// present.
        /// </summary>
        public int validity;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool validitySpecified;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class UserConfirmation {
        
        /// <summary>
        /// A long, not an int, and serialized only when confirmationIdSpecified is true, both when
        /// this object is read from a reply and when it is sent back in messageConfirmed.
        /// </summary>
        public long confirmationId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool confirmationIdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string confirmationType;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string message;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string notification;
    }
}
