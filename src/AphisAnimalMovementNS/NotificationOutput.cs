/*
 * Response from AnimalMovement: alerts, completion messages, an error string, a notification text,
 * any returned facilities, a UserConfirmation and a success code. Arrays and strings are nillable,
 * so a missing list deserialises as null rather than as an empty array.
 */
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace AphisAnimalMovementNS
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class NotificationOutput
    {
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices", IsNullable=false)]
        public string[] alerts;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices", IsNullable=false)]
        public string[] completionMessages;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public UserConfirmation confirmation;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string error;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public FacilityInfo[] facilities;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string notification;
        
        /// <summary>
        /// successSpecified shows whether the success element was present. When it is false,
        /// success holds the default 0 rather than a value from the response.
        /// </summary>
        public int success;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool successSpecified;
    }
}
