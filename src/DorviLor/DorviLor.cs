using dotnetCHARTING;
using System.Net.Mail;
using System.Web;
using org.valdavo.arguments;
using org.valdavo.arguments.net;
using com.Arsenal;
using DorviLor.com.lanrebexvalidation.www;
using DorviLor.uk.co.torrovel.www;
using org.valdavo.database;
using System.Web.UI.WebControls;
using org.valdavo.convert;
using Newtonsoft.Json;
using iTextSharp.text.pdf;
using System.Web.UI;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.ServiceModel;
using DorviLor.fr.formilait.gideon;
using DorviLor.uk.co.fortunata.www;

namespace DorviLor
{
    public class DorviLor
    {
        public DorviLor()
        {
        }
    }
}
