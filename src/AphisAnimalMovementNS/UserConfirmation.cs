/*
 * Confirmation record used in both NotificationInput and NotificationOutput, holding an ID, a
 * type, a message and a notification string.
 */
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace AphisAnimalMovementNS
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class UserConfirmation
    {
        /// <summary>
        /// confirmationId is written only when confirmationIdSpecified is true.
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
