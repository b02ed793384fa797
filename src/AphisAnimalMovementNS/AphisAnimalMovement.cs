/*
 * SOAP client for an animal movement notification service. The constructor points Url at a
 * configurable host, and AnimalMovement sends one NotificationInput and returns the service's
 * NotificationOutput. BeginAnimalMovement and EndAnimalMovement split the same call so it can
 * finish on a callback; each End call must receive the IAsyncResult returned by its Begin call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace AphisAnimalMovementNS
{
    [WebServiceBindingAttribute(Name="AphisAnimalMovementSoap", Namespace="http://www.dardni.gov.uk/")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class AphisAnimalMovement : SoapHttpClientProtocol
    {
        public AphisAnimalMovement()
        {
            // The host comes from the AphisURL setting, falling back to a built-in default, and
            // the service path is appended to it. The setting therefore supplies only the scheme
            // and host.
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisURL", "https://www2.dardni.gov.uk") + "/AphisWebservices/AphisAnimalMovement.asmx";
        }
        [SoapDocumentMethodAttribute("http://www.dardni.gov.uk/AnimalMovement", RequestNamespace="http://www.dardni.gov.uk/", ResponseNamespace="http://www.dardni.gov.uk/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public NotificationOutput AnimalMovement(NotificationInput wsIn)
        {
            // Invoke serialises wsIn as the single wrapped request parameter. The first result
            // element is the deserialised response.
            System.Object[] results = this.Invoke("AnimalMovement", new object[] {
                        wsIn});
            return ((NotificationOutput)(results[0]));
        }
        
        public System.IAsyncResult BeginAnimalMovement(NotificationInput wsIn, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("AnimalMovement", new object[] {
                        wsIn}, callback, asyncState);
        }
        
        public NotificationOutput EndAnimalMovement(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((NotificationOutput)(results[0]));
        }
    }
}
