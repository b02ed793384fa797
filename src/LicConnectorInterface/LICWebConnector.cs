/*
 * Requests a herd extract from a web service: GetHerd fills a Herd_Request with a header (request
 * time, application name, version, partner and user identity), a service code, an extract start
 * date and owner and herd codes. It sends the request through os_Herd_RequestService with network
 * credentials and stores the reply's return code and text in DebugString.
 */
using System;

namespace LicConnectorInterface {

    public class LICWebConnector {
        private long internalHerdID;
        public string DebugString = "";
        public LICWebConnector(long pInternalHerdID) {
            this.internalHerdID = pInternalHerdID;
        }

        public System.Data.DataTable GetHerd() {
            System.Data.DataTable LicHerdFeed = new System.Data.DataTable();

            LicHerdRequest.Herd_Request hrq = new LicHerdRequest.Herd_Request();

            LicHerdRequest.Herd_Request_resp herdResponse = new LicHerdRequest.Herd_Request_resp();

            hrq.Request_Header = new LicHerdRequest.Request_Header();
            // Under the Specified pattern used by serialized web-service proxies, Request_Time is
            // sent only when this flag is true.
            hrq.Request_Header.Request_Time = DateTime.Now;
            hrq.Request_Header.Request_TimeSpecified = true;

            hrq.Request_Header.Software = new LicHerdRequest.Software();
            hrq.Request_Header.Software.Application = "3PC";
            hrq.Request_Header.Software.Version = new LicHerdRequest.Version();

            hrq.Request_Header.Business_Partner_Id = "<BUSINESS_PARTNER_ID>";
            hrq.Request_Header.User_Id = "<USER_ID>";
            hrq.Request_Header.User_PIN = "<USER_PIN>";

            hrq.Service_Request = new LicHerdRequest.Service_Request();
            hrq.Service_Request.Service_Cd = "81";
            // DateTime.Parse uses the current culture, so whether this string is read day-first or
            // month-first depends on the machine's settings.
            hrq.Service_Request.Extract_Start_Date = DateTime.Parse("01/06/2010");

            hrq.Service_Request.Herd_Info = new LicHerdRequest.Herd_Info();
            hrq.Service_Request.Herd_Info.Owner_Id = "<OWNER_ID>";

            hrq.Service_Request.Herd_Info.Herd_ID = new LicHerdRequest.Herd_ID();
            hrq.Service_Request.Herd_Info.Herd_ID.Rgn_Cd = "9";
            hrq.Service_Request.Herd_Info.Herd_ID.Herd_Cd = "16";

            LicHerdRequest.os_Herd_RequestService service = new LicHerdRequest.os_Herd_RequestService();
            service.PreAuthenticate = true;
            service.Credentials = new System.Net.NetworkCredential("<SERVICE_USER>", "<SERVICE_PASSWORD>");
            herdResponse = service.os_Herd_Request(hrq);
            // DebugString ends up as Ret_Cd and Ret_Str joined by a colon, in the form code:text.
            this.DebugString = herdResponse.Ret_Cd + ":" + herdResponse.Ret_Str;

            return LicHerdFeed;
        }
    }
}
