/*
 * Data contract for one facility returned in NotificationOutput.facilities: herd number, owner
 * forename and surname, enterprise name and type, client reference, a four-line address with
 * postcode, and a market flag. XmlSerializer maps each public field to an element in the type's
 * namespace. IsNullable=true writes a null field as an explicit nil element instead of leaving it
 * out.
 */
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace AphisAnimalMovementNS
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
    public class FacilityInfo
    {
        /// <summary>
        /// Field names are the element names on the wire, so renaming a field changes the XML the
        /// service sees.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TPToNonOTMSMarket;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine1;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine2;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine3;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressLine4;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string clientRef;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string enterName;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string enterType;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string forename;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string herdNo;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string postcode;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string surname;
    }
}
