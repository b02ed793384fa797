/*
 * Transport details sent as NotificationInput.haulier: transporter, means of transport, permit
 * number and vehicle registration. Every field is a nillable string element, so an unset value is
 * sent as nil.
 */
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace AphisAnimalMovementNS
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class Haulier
    {
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string meansOfTransport;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string permitNumber;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string registration;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string transporter;
    }
}
