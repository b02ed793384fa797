/*
 * Common request header carried in NotificationInput.genericInput. It holds the caller's
 * credentials, herd number, client reference, channel, environment and calling location, each
 * serialised as a nillable element named exactly like its field.
 */
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace AphisAnimalMovementNS
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class GenericInput
    {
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
        /// The username and password travel as plain element text inside the SOAP body.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string password;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string username;
    }
}
