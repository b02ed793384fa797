/*
 * Declares the class DorviLor, whose only member is a parameterless constructor with an empty
 * body, so creating one sets no state.
 */
using dotnetCHARTING;
using System.Net.Mail;
using System.Web;
using DorviLor.com.lanrebexvalidation.www;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using iTextSharp.text.pdf;
using System.Web.UI;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.ServiceModel;

namespace DorviLor
{
    public class DorviLor
    {
        public DorviLor()
        {
        }
    }
}
