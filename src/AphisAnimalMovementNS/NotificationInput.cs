/*
 * Request body for AnimalMovement. It carries the identifiers of the animals being moved, the
 * destination herd, move date, facility, haulier, mode, email, the shared GenericInput header and
 * confirmation fields. The animal array is written as a wrapper element whose items use the
 * services namespace.
 */
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace AphisAnimalMovementNS
{
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://InfoObjects.aphis.amtsybex.com")]
	public class NotificationInput
	{
		[System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
		[System.Xml.Serialization.XmlArrayItemAttribute(Namespace="services.AphisServices", IsNullable=false)]
		public string[] animalsInMovement;
		
		/// <summary>
		/// An int cannot be null, so the count is written only when animalsInMovementCountSpecified
		/// is true. Leaving the flag false omits the count even when it is set.
		/// </summary>
		public int animalsInMovementCount;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool animalsInMovementCountSpecified;
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public UserConfirmation confirmation;
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string email;
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string facility;
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public GenericInput genericInput;
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public Haulier haulier;
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string mode;
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string moveDate;
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string sellersConfirmation;
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		public string toHerd;
	}
}
