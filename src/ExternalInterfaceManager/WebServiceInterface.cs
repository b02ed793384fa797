/*
 * Builds SOAP XML requests for remote sheep movement web services by string concatenation, posts
 * them over HTTP and reads the replies with plain text searches rather than an XML parser. The
 * constructor loads one herd's credentials and test flag and, by service type, sets the channel,
 * environment, base URL and namespace. Each public upload or check method then loads a movement
 * row, assembles an envelope from matching header, generic-input, detail and footer helpers, sends
 * it, and writes the outcome into the public Confirmation, ErrorMessage and ErrorCode fields.
 * LoadGDocumentList and the two EID uploads overwrite environment and aphisSheepWSURL on the
 * instance, so calls made after them on the same instance use those values.
 * RunEndOfDayMarketService and CheckMarketTagsOnMove use generated SOAP client classes instead of
 * hand-built XML.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Data;

namespace ExternalInterfaceManager
{
    

    /// <summary>
    /// Every method shares the public result fields and the environment and URL fields of one
    /// instance, so read one call's outcome before making the next call on the same object.
    /// </summary>
    public class WebServiceInterface
    {

        /// <summary>
        /// Key of the herd record that the constructor reads credentials and flags from.
        /// </summary>
        private long internalHerdID; 
        /// <summary>
        /// Client reference, credentials and herd number are copied trimmed from the herd row and
        /// sent in every genericInput block the helpers build.
        /// </summary>
        private String clientRefNo;
        private String username;
        /// <summary>
        /// Never null, because it comes from a trimmed ToString; an empty value is written as a
        /// self-closed element by appendGenericInput and as an empty element pair by the market and
        /// assign variants.
        /// </summary>
        private String password;
        private String herdNo;
        /// <summary>
        /// Set only for the Abattoir service type; for other types it keeps its default and is sent
        /// as such wherever pinNo is written.
        /// </summary>
        private String pinNo;
        /// <summary>
        /// True only when the herd's IsTest column reads "1"; it chooses test hosts and the "TEST"
        /// environment in the EID methods and the generated-client calls.
        /// </summary>
        private Boolean isTest;
        
        // Results of a query
        public String Confirmation;
        /// <summary>
        /// ErrorMessage holds human-readable text, often with HTML line breaks, built from the
        /// reply; ErrorCode is filled from a reply only by LoadGDocumentList and reset to empty by
        /// the other request methods.
        /// </summary>
        public String ErrorMessage;
        public String ErrorCode;
        public String AcceptanceCode;

        /// <summary>
        /// Each request method replaces this with the cookies of its latest response.
        /// </summary>
        private CookieCollection cookies = new CookieCollection();

        // Std service names
        private const String aphisSheepWSDocRequest = "WS_SheepDocumentRequest";
        /// <summary>
        /// Service names are appended to aphisSheepWSURL to form the endpoint of each call.
        /// </summary>
        private const String aphisSheepWSUpload = "WS_Sheep_Upload";
        private const String aphisSheepWSEIDUpload = "WS_SheepEIDUpload";
        private const String aphisSheepWSMoveToLairage = "WS_SheepMoveToLairage";
        private const String aphisSheepWSMoveToAbattoir = "WS_SheepMoveToAbat";
        private const String aphisSheepWSAssignBatchNo = "WS_SheepAssignBatchNo";
        private const String aphisSheepWSCheck = "WS_SheepEIDCheck";
        private const String aphisSheepWSMarketCheck = "WS_SheepEIDCheckService";
        /// <summary>
        /// Empty until the constructor fills them for the SheepMarket or Abattoir type; the EID
        /// methods later overwrite environment with "LIVE" or "TEST".
        /// </summary>
        private String callingLocation = "";
        private String channel = "";
        private String environment = "";
        /// <summary>
        /// Base endpoint for the service calls, read from the AphisSheepURL setting with a built-in
        /// fallback host; the constructor and the EID methods can replace it.
        /// </summary>
        private String aphisSheepWSURL = DatabaseInteraction.DataAccess.Setting("AphisSheepURL", "https://ws-www2.dardni.gov.uk") + "/AphisSheepServices/services/";
        /// <summary>
        /// Default namespace written by createGHeader and createUploadHeader, and used as the third
        /// tag form searched by getValue and by getFields; the Abattoir type switches it to the
        /// meat namespace.
        /// </summary>
        private String XML_DEF = "http://InfoObjects.aphisSheep.amtsybex.com";

        /// <summary>
        /// Replies are decoded as Windows-1252 (code page 1252), while requests are encoded as
        /// UTF-8.
        /// </summary>
        Encoding enc = Encoding.GetEncoding(1252);
        /// <summary>
        /// The declaration names utf-8, which matches the UTF8.GetBytes encoding and the
        /// Content-Type header of every hand-built request.
        /// </summary>
        private const String XML_HEAD = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
        /// <summary>
        /// Used both as the movementType value sent for electronic-ID moves and as the marker
        /// compared against in UploadLairageMovement.
        /// </summary>
        private const String EID = "EID";
        

        /// <summary>
        /// Reads the herd row once and fixes the per-type settings: SheepMarket keeps the default
        /// sheep services base URL with lower-case "live"/"test", while Abattoir switches to the
        /// meat services, uses capitalised "Live"/"Test" and also loads pinNo and the meat
        /// namespace. Any other type sets only the credentials and leaves callingLocation, channel
        /// and environment empty.
        /// </summary>
        public WebServiceInterface(long pInternalHerdID, eDardWebServiceType pType) 
        {
            internalHerdID = pInternalHerdID;
            // Each column read below depends on ViewHerd returning a row that has that column.
            AnimalManager.Herd h = new AnimalManager.Herd(internalHerdID);
            DataRow d = h.ViewHerd(); 
            clientRefNo = d["ClientRefNo"].ToString().Trim(); 
            username = d["GovUsername"].ToString().Trim(); 
            herdNo = d["MinistryHerdNumber"].ToString().Trim();
            password = d["GovPassword"].ToString().Trim();
            if (pType == eDardWebServiceType.SheepMarket)
            {
                callingLocation = "sheep";
                channel = "sheep";
                // Change environment here
                environment = "live";
                // Only the exact text "1" selects test mode; any other value, including empty,
                // selects live.
                if (d["IsTest"].ToString().Trim() == "1")
                {
                    isTest = true;
                    environment = "test";
                }
                else
                    isTest = false;
            } else if (pType == eDardWebServiceType.Abattoir)
            {
                callingLocation = "Meat";
                channel = "Meat";
                // Change environment here
                if (d["IsTest"].ToString().Trim() == "1")
                {
                    // The environment text is sent verbatim, so its case differs between the
                    // SheepMarket and Abattoir types.
                    environment = "Test";
                    aphisSheepWSURL = "http://xnet02t.dardni.gov.uk/AphisMeatServicesTest/services/";
                    isTest = true;
                }
                else
                {
                    environment = "Live";
                    aphisSheepWSURL = DatabaseInteraction.DataAccess.Setting("AphisSheepURL", "https://ws-www2.dardni.gov.uk") + "/AphisMeatServices/services/";
                    isTest = false;
                } 
                // Abattoir ones
                pinNo = d["PinNumber"].ToString().Trim();
                // From here on getValue's third search form and the default-namespace headers use
                // the meat namespace.
                XML_DEF = "http://InfoObjects.aphisMeat.amtsybex.com";
            }
        }

        #region methods

        // Common logic

        private String createGHeader()
        {
            // Opens the document-request envelope down to the SheepDocumentRequestInput element;
            // appendGFooter must close the same four elements in reverse order.
            return XML_HEAD +
           "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">\n" +
                    "<soap:Body>\n" +
                    "<WS_SheepDocumentRequest xmlns=\"" + XML_DEF + "\">\n" +
                    "<SheepDocumentRequestInput>\n";
        }
        /// <summary>
        /// For pWs "SheepMoveToLairage" this opens WS_SheepMoveToLairage and
        /// SheepMoveToLairageInput; the meat namespace is fixed here rather than taken from
        /// XML_DEF, and appendAbattoirFooter must be called with the same pWs to close it.
        /// </summary>
        private String createAbattoirHeader(String pWs)
        {
            String request = XML_HEAD +
           "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">\n" +
                    "<soap:Body>\n" +
                    "<WS_" + pWs + " xmlns=\"http://InfoObjects.aphisMeat.amtsybex.com\">\n"
                    + "<" + pWs + "Input>\n";
            // The returned text ends inside the input element, so the generic input and body
            // fields are appended next.
            return request;
        }
        /// <summary>
        /// Declares the soapenv, ser, inf and she prefixes that appendAssignGenericInput,
        /// appendAssignSheepDetails and AssignBatchNoTags write, so those helpers only produce
        /// valid XML inside this header; no XML declaration is written.
        /// </summary>
        private String createAssignAbattoirHeader(String pWs)
        {
            String request = "" +
           "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ser=\"services.AphisMeatServices\" xmlns:inf=\"http://InfoObjects.aphisMeat.amtsybex.com\" xmlns:she=\"http://SheepAssignBatchNo.InfoObjects.aphisMeat.amtsybex.com\"> \n" +
                    "<soapenv:Header/>\n" +
                    "<soapenv:Body>\n" +
                    "<ser:WS_" + pWs + ">\n"
                    + "<ser:pobjInput>\n";
            return request;
        }
        /// <summary>
        /// Writes only the ws:-prefixed request and pobjInput opening; the ws and com prefixes are
        /// declared later by addSoapWrapper, which therefore has to run after appendMarketFooter.
        /// </summary>
        private String createMarketHeader(String pWs)
        {
            String request = "" +
                    "<ws:WS_" + pWs + "Request>\n"
                    + "<pobjInput>\n";
            return request;
        }
        /// <summary>
        /// Pairs with appendUploadFooter, which closes the same four elements.
        /// </summary>
        private String createUploadHeader()
        {
            return XML_HEAD +
           "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">\n" +
                    "<soap:Body>\n" +
                    "<WS_Sheep_Upload xmlns=\"" + XML_DEF + "\">\n" +
                    "<WS_Sheep_Upload_Input>\n";
        }

        // appendXMLField helper methods
        private String appendGenericInput(String pRequest)
        {
            // Appends the credential block in a fixed element order; each value goes through
            // appendXMLField, so markup characters in credentials are escaped.
            String request = pRequest;
            request += "<genericInput>\n";
            request = appendXMLField(request, "callingLocation", callingLocation);
            request = appendXMLField(request, "channel", channel);
            request = appendXMLField(request, "clntRefNo_BusId", clientRefNo);
            request = appendXMLField(request, "environment", environment);
            request = appendXMLField(request, "herdNo", herdNo);
            // An empty password becomes the self-closed "<password />" element rather than an
            // empty pair.
            if (password != "")
                request = appendXMLField(request, "password", password);
            else
                request += "<password />\n";
            request = appendXMLField(request, "username", username);
            request += "</genericInput>\n";
            return request;
        }
       
        /// <summary>
        /// Same block with every element name prefixed by pSub; for example pSub "inf:" yields
        /// inf:genericInput, inf:callingLocation and so on, as CheckTagsOnMove needs inside its
        /// inf-declaring envelope.
        /// </summary>
        private String appendGenericInput(String pRequest, String pSub)
        {
            String request = pRequest;
            request += "<" + pSub + "genericInput>\n";
            request = appendXMLField(request, pSub + "callingLocation", callingLocation);
            request = appendXMLField(request, pSub + "channel", channel);
            request = appendXMLField(request, pSub + "clntRefNo_BusId", clientRefNo);
            request = appendXMLField(request, pSub + "environment", environment);
            request = appendXMLField(request, pSub + "herdNo", herdNo);
            // The empty-password element also carries the prefix, for example "<inf:password />".
            if (password != "")
                request = appendXMLField(request, pSub + "password", password);
            else
                request += "<" + pSub + "password />\n";
            request = appendXMLField(request, pSub + "username", username);
            request += "</" + pSub + "genericInput>\n";
            return request;
        }

        /// <summary>
        /// The wrapper element is unprefixed while each child uses the com prefix, which only
        /// resolves once addSoapWrapper adds its declaration; an empty password is written as an
        /// empty element pair here.
        /// </summary>
        private String appendGenericMarketInput(String pRequest)
        {
            String request = pRequest;
            request += "<genericInput>\n";
            request = appendXMLField(request,"com:callingLocation",callingLocation);
            request = appendXMLField(request,"com:channel",channel);
            request = appendXMLField(request,"com:clntRefNo_BusId",clientRefNo);
            request = appendXMLField(request,"com:environment",environment);
            request = appendXMLField(request,"com:herdNo",herdNo);
            request = appendXMLField(request,"com:password",password);
            request = appendXMLField(request,"com:username",username);
            request += "</genericInput>\n";
            return request;
        }
        /// <summary>
        /// All elements use the inf prefix declared by createAssignAbattoirHeader.
        /// </summary>
        private String appendAssignGenericInput(String pRequest)
        {
            String request = pRequest;
            request += "<inf:genericInput>\n";
            request = appendXMLField(request, "inf:callingLocation", callingLocation);
            request = appendXMLField(request, "inf:channel", channel);
            request = appendXMLField(request, "inf:clntRefNo_BusId", clientRefNo);
            request = appendXMLField(request, "inf:environment", environment);
            request = appendXMLField(request, "inf:herdNo", herdNo);
            request = appendXMLField(request, "inf:password", password);
            request = appendXMLField(request, "inf:username", username);
            request += "</inf:genericInput>\n";
            return request;
        }
       
        // Form a footer
        private String appendGFooter(String pRequest)
        {
            // Closes the elements opened by createGHeader, from the innermost input element
            // outwards.
            return pRequest +   
                    "</SheepDocumentRequestInput>\n" +
                    "</WS_SheepDocumentRequest>\n" +
                    "</soap:Body>\n" +
                    "</soap:Envelope>\n";
        }
        /// <summary>
        /// Closes soap:-prefixed envelope elements, so it only matches createAbattoirHeader and not
        /// the soapenv-based headers.
        /// </summary>
        private String appendAbattoirFooter(String pRequest,String pWs)
        {
            return pRequest +
                "</" + pWs + "Input>\n" +
                    "</WS_" + pWs + ">\n" +
                    "</soap:Body>\n" +
                    "</soap:Envelope>\n";
        }
        /// <summary>
        /// Closes only the input and request elements; the envelope around them comes from
        /// addSoapWrapper.
        /// </summary>
        private String appendMarketFooter(String pRequest, String pWs)
        {
            return pRequest + 
                "</pobjInput>\n" +
                "</ws:WS_"+pWs+"Request>\n";

        }

        /// <summary>
        /// Closes the ser and soapenv elements opened by createAssignAbattoirHeader, with the same
        /// pWs.
        /// </summary>
        private String appendAssignAbattoirFooter(String pRequest,String pWs)
        {
            return pRequest +
                "</ser:pobjInput>\n" +
                    "</ser:WS_" + pWs + ">\n" +
                    "</soapenv:Body>\n" +
                    "</soapenv:Envelope>\n";
        }

        /// <summary>
        /// Wraps a finished body fragment in a soapenv envelope that declares the ws and com
        /// prefixes used by createMarketHeader and appendGenericMarketInput; no XML declaration is
        /// added.
        /// </summary>
        private String addSoapWrapper(String pRequest)
        {

            return "" +
         "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ws=\"http://WS_SheepEIDUpload.AphisSheepEIDServices.services\" xmlns:com=\"http://Common.AphisSheepEIDServices.services\">\n" +
                  "<soapenv:Header/>\n" +
                  "<soapenv:Body>\n" +
                    pRequest  +
                    "</soapenv:Body>\n" +
                    "</soapenv:Envelope>\n";
        }

        /// <summary>
        /// Closes the elements opened by createUploadHeader.
        /// </summary>
        private String appendUploadFooter(String pRequest)
        {
            return pRequest +
           "</WS_Sheep_Upload_Input>\n" +
                    "</WS_Sheep_Upload>\n" +
                    "</soap:Body>\n" +
                    "</soap:Envelope>\n";
        }
        /// <summary>
        /// Appends the electronic IDs of every animal linked to the movement; when the movement has
        /// no animals the request is returned unchanged, with no eidList at all. With
        /// pIncludeHeader the list sits inside sheepDetailList/sheepDetails together with a
        /// noOfAnimals count equal to the row count.
        /// </summary>
        private String appendSheepDetails(String pRequest,long pMovementID, Boolean pIncludeHeader,String pType)
        {
            IDManagement.ListManager li = new IDManagement.ListManager("SheepCategories");
            String request = pRequest;
            AnimalManager.AnimalMovementNumber dm = new AnimalManager.AnimalMovementNumber(pMovementID);
            DataTable dt = dm.ListAll();
            if (dt.Rows.Count > 0) 
            {
                if (pIncludeHeader)
                {
                    request += "<sheepDetailList>\n";
                    request += "<sheepDetails>\n";
                    // The count is the number of animal rows, so for three linked animals
                    // noOfAnimals is "3".
                    request = appendXMLField(request, "noOfAnimals", dt.Rows.Count.ToString());
                }

                request +=  "<eidList>\n";
                for (int i = 0; i < dt.Rows.Count; i++) 
                {
                    // The unboxing cast needs the ElectronicID column to hold a long; a DBNull or
                    // a differently typed value throws InvalidCastException.
                    String eidstr = AnimalManager.Animal.ConvertEidNoVis((long)dt.Rows[i]["ElectronicID"]);
                    request = appendXMLField(request, "eid", eidstr);
                }
                request += "</eidList>\n";
                if (pIncludeHeader)
                {
                    request += "</sheepDetails>\n";
                    request += "</sheepDetailList>\n";
                }
            }

            return request;
        }

        /// <summary>
        /// Returns the number of animal rows linked to the movement; this runs its own ListAll
        /// query, separate from the one the detail helpers run.
        /// </summary>
        private int countEidSheep(long pMovementID)
        {
            AnimalManager.AnimalMovementNumber dm = new AnimalManager.AnimalMovementNumber(pMovementID);
            DataTable dt = dm.ListAll();
            return dt.Rows.Count;
        }
        /// <summary>
        /// Appends one SheepDetails block: fromTag and toTag are written only when pFromTag is
        /// non-empty (toTag then goes out even if empty), while the ws:eidList and ws:lotNumber
        /// appear only when the movement has animal rows. A tag-range-only movement therefore sends
        /// the tags with no lot number.
        /// </summary>
        private String appendMarketSheepDetails(String pRequest, long pMovementID, string pLotNo, String pType,string pFromTag, string pToTag, String pNumTags)
        {
            String request = pRequest;
            AnimalManager.AnimalMovementNumber dm = new AnimalManager.AnimalMovementNumber(pMovementID);
            DataTable dt = dm.ListAll();

            // SheepDetails and the eid children stay unprefixed while the other elements carry the
            // ws prefix declared by addSoapWrapper.
            request += "<SheepDetails>\n";
            if (pFromTag != "") { 
            request = appendXMLField(request, "ws:fromTag", pFromTag);
            request = appendXMLField(request, "ws:toTag", pToTag);
            }

            if (dt.Rows.Count > 0)
            {
                request += "<ws:eidList>\n";
                for (int i = 0; i < dt.Rows.Count; i++) 
                {
                    String eidstr = AnimalManager.Animal.ConvertEidNoVis((long)dt.Rows[i]["ElectronicID"]);
                    request = appendXMLField(request, "eid", eidstr);
                }
                request += "</ws:eidList>\n";
                // An empty lot number is omitted instead of being sent as an empty element.
                if (pLotNo != "")
                    request = appendXMLField(request, "ws:lotNumber", pLotNo);
            }
            request += "</SheepDetails>\n";
                    return request;
        }
        /// <summary>
        /// Appends she:animalType and the she:eidList only when the movement has animal rows; with
        /// no rows nothing is added, even though the caller has already written a noOfAnimals of
        /// "0".
        /// </summary>
        private String appendAssignSheepDetails(String pRequest, long pMovementID, String pType)
        {
            IDManagement.ListManager li = new IDManagement.ListManager("SheepCategories");
            String request = pRequest;
            AnimalManager.AnimalMovementNumber dm = new AnimalManager.AnimalMovementNumber(pMovementID);
            DataTable dt = dm.ListAll();
            if (dt.Rows.Count > 0)
            {
                request = appendXMLField(request, "she:animalType", pType);
                request += "<she:eidList>\n";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    String eidstr = AnimalManager.Animal.ConvertEidNoVis((long)dt.Rows[i]["ElectronicID"]);
                    request = appendXMLField(request, "eid", eidstr);
                }
                request += "</she:eidList>\n";
            }

            return request;
        }
        // GDocument
        public ArrayList LoadGDocumentList(int pNumber)
        {
            // Asks the service to reserve pNumber G documents and returns their numbers as
            // strings; on a reply whose success value is not "1" it stores the reply's errorCode
            // in ErrorCode and returns an empty list.
            HttpWebResponse HttpWResp;
            String buffer;
            ArrayList dList = new ArrayList();
            // These two fields are changed on the instance, not locally, so later calls on the
            // same object also use the EID services base URL and the upper-case environment.
            environment = "LIVE";
                aphisSheepWSURL = DatabaseInteraction.DataAccess.Setting("AphisSheepURL", "https://ws-www2.dardni.gov.uk") + "/AphisSheepEIDServices/services/";
            if (isTest)
            {
                environment = "TEST";
                aphisSheepWSURL = "http://xnet02t.dardni.gov.uk/AphisSheepEIDServicesTest/services/";
            }


            // Webservice URL and name
            String URL = String.Format("{0}/{1}", aphisSheepWSURL, aphisSheepWSDocRequest);

            // Set this just in case the call fails somehow
            ErrorCode = "";
            // Create request
            String request = createGHeader();
            // The request is built in order: header, credentials, the two request fields, then the
            // footer that closes the header's elements.
            request = appendGenericInput(request);

            request = appendXMLField(request, "documentsRequested", pNumber.ToString());
            request = appendXMLField(request, "documentType", "G");
            request = appendGFooter(request);

            // Send the request
            HttpWebRequest httpWRqst = (HttpWebRequest)HttpWebRequest.Create(URL);
            httpWRqst.Method = "POST";
            httpWRqst.ContentType = "text/xml; charset=utf-8";

            // ContentLength has to be the byte count of the UTF-8 encoding, not the character
            // count; a non-ASCII character such as "é" takes two bytes.
            Byte[] bytes = Encoding.UTF8.GetBytes(request);

            httpWRqst.ContentLength = bytes.Length;
            // The body has to be written and its stream closed before GetResponse is called.
            Stream requestStream = httpWRqst.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();

            // Look at response
            HttpWResp = (HttpWebResponse)httpWRqst.GetResponse();
            cookies = HttpWResp.Cookies;
            StreamReader sr = new StreamReader(HttpWResp.GetResponseStream(), enc);
            buffer = sr.ReadToEnd();
            HttpWResp.Close();
            sr.Close();

            // Check to see if OK
            if (getValue(buffer, "success") != "1")
            {
                ErrorCode = getValue(buffer, "errorCode");
                return dList;
            }

            // Increment a list of G Numbers - these will become 'reservedbyUs' SQL entries until official count arrives
            long number = long.Parse(getValue(buffer, "startNumber").Substring(1)); // This may not be reliable
            getValue(buffer, "endNumber");
            // Numbers are rebuilt locally from the start value: with start 1234 and pNumber 3 the
            // list is "G000001234", "G000001235", "G000001236", each padded to nine digits.
            for (int i = 0; i < pNumber; i++)
            {
                String g = "G" + (number + i).ToString().PadLeft(9, '0');
                dList.Add(g);
            }

            return dList;
        }


        // Upload Abattoir Move
        public void UploadLairageMovement(long pMovementID, long pEnterpriseID)
        {
            // Sends a SheepMoveToLairage request for one abattoir-bound movement and maps the
            // reply's confirmationStatus to ErrorMessage; it returns nothing, so callers read
            // Confirmation and ErrorMessage afterwards.
            AnimalManager.SheepMovement sm = new AnimalManager.SheepMovement();
            HttpWebResponse HttpWResp;
            String buffer;
            DataRow d = sm.ShowSingleMoveDetails(pMovementID, pEnterpriseID);
            AnimalManager.eSheepMovementType moveType = (AnimalManager.eSheepMovementType)(d["MoveType"]);
            // A move type other than FarmAbattoir or MarketAbattoir is only logged; the upload
            // still goes ahead.
            if (moveType != AnimalManager.eSheepMovementType.FarmAbattoir && moveType != AnimalManager.eSheepMovementType.MarketAbattoir)
            {
                new Utilities.ErrorLog(new Exception(), "Bad move type " + moveType.ToString());
            }

            DateTime dt = (DateTime)d["MoveDate"];
            // Webservice URL and name
            String URL = String.Format("{0}/{1}", aphisSheepWSURL, aphisSheepWSMoveToLairage);

            // Set this just in case the call fails somehow
            ErrorCode = "";
            // Confirmation starts empty and ErrorMessage starts as "Success", so a reply status
            // outside the handled cases leaves "Success" in place.
            Confirmation = "";
            ErrorMessage = "Success";


            // Form request
            String request = createAbattoirHeader("SheepMoveToLairage");
            request = appendGenericInput(request);
            // Chooses the movement type: IsEid "1" gives EID with the count taken from the animal
            // rows instead of NumInBatch; otherwise a non-empty NationalIDStart gives TAG RANGES;
            // otherwise BATCHED with NumInBatch as the count.
            String noOfAnimals = d["NumInBatch"].ToString().Trim();
            String type = "BATCHED";

            if (d["IsEid"].ToString().Trim() == "1")
            {
                noOfAnimals = countEidSheep(pMovementID).ToString();
                type = EID;
            } else if (d["NationalIDStart"].ToString().Trim() != "")
            {
                type = "TAG RANGES";
            }

            request = appendXMLField(request, "fromFlockNo", d["MinistryHerdNumber"].ToString().Trim());
            request = appendXMLField(request, "noOfAnimals", noOfAnimals);

            request = appendXMLField(request, "permitNo", d["MoveDocumentNumber"].ToString().Trim());
            request = appendXMLField(request, "pinNo", pinNo);

            request = appendXMLField(request, "movementType", type);
            IDManagement.ListManager byn = new IDManagement.ListManager("SheepCategories");
            // int.Parse throws FormatException on an empty or non-numeric Classification or
            // Colour, even for EID moves where the colour is not sent.
            int classification = int.Parse(d["Classification"].ToString().Trim());
            int colour = int.Parse(d["Colour"].ToString().Trim());
            String classText = byn.GetName(classification.ToString());
            // The category name is upper-cased and pluralised with "S", so a name "Ewe" becomes
            // "EWES".
            classText = classText.ToUpper() + "S";
            if (type == EID)
            {
                // EID moves send the electronic-ID list plus a single batch entry for the lot with
                // the counted animals.
                request = appendSheepDetails(request, pMovementID, true, classText);

                request += "<sheepBatchList>\n";
                request += "<sheepBatches>\n";
                request = appendXMLField(request, "batchNo",d["LotNo"].ToString().Trim());
                request = appendXMLField(request, "noOfAnimals", noOfAnimals);
                request += "</sheepBatches>\n";
                request += "</sheepBatchList>\n";
            }
            else
            {

                request += "<sheepDetailList>\n";
                request += "<sheepDetail>\n";
                // Tag-range moves describe the animals by colour and first and last tag; batched
                // moves give only a count.
                if (type == "TAG RANGES")
                {
                    IDManagement.ListManager li = new IDManagement.ListManager("NISheepTagColours");
                    String col = li.GetName(colour.ToString()).ToString();
                    request = appendXMLField(request, "colour",col);
                    request = appendXMLField(request, "fromTag", d["NationalIDStart"].ToString().Trim());
                    request = appendXMLField(request, "toTag", d["NationalIDEnd"].ToString().Trim());
                } else
                    request = appendXMLField(request, "noOfAnimals", noOfAnimals);

                request = appendXMLField(request, "type", classText);
                request += "</sheepDetail>\n";
                request += "</sheepDetailList>\n";


                // Only batched moves add the batch list; tag-range moves have none.
                if (type == "BATCHED")
                {
                    request += "<sheepBatchList>\n";
                    request += "<sheepBatches>\n";
                    request = appendXMLField(request, "batchNo", d["LotNo"].ToString().Trim());
                    request = appendXMLField(request, "noOfAnimals", noOfAnimals);
                    request += "</sheepBatches>\n";
                    request += "</sheepBatchList>\n";
                }
            }
            request = appendXMLField(request, "transporterName", d["NameOfTransporter"].ToString().Trim());
            request = appendXMLField(request, "transporterPermitNo", d["TransPermitNumber"].ToString().Trim());
            request = appendXMLField(request, "vehicleReg", d["VehicleReg"].ToString().Trim());
            request = appendXMLField(request, "meansOfTransport", d["MeansOfTransport"].ToString().Trim());
            // The closing pWs must match the name given to createAbattoirHeader.
            request = appendAbattoirFooter(request,"SheepMoveToLairage");

            // Send the request
            HttpWebRequest httpWRqst = (HttpWebRequest)HttpWebRequest.Create(URL);
            httpWRqst.Method = "POST";
            httpWRqst.ContentType = "text/xml; charset=utf-8";

            Byte[] bytes = Encoding.UTF8.GetBytes(request);

            httpWRqst.ContentLength = bytes.Length;
            Stream requestStream = httpWRqst.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();

            // Look at response
            HttpWResp = (HttpWebResponse)httpWRqst.GetResponse();
            cookies = HttpWResp.Cookies;
            StreamReader sr = new StreamReader(HttpWResp.GetResponseStream(), enc);
            buffer = sr.ReadToEnd();
            HttpWResp.Close();
            sr.Close();

            // Check to see if OK
            try
            {
                // A missing or unreadable status is treated as "0".
                Confirmation = getValue(buffer, "confirmationStatus");
            }
            catch
            {
                Confirmation = "0";
            }
            // "0" or an empty status collects the reply's error text plus any per-animal errors
            // from getUploadErrors.
            if (Confirmation == "0" || Confirmation == "")
            {
                ErrorMessage = getValue(buffer, "error");
                String errors = getUploadErrors(buffer);
                ErrorMessage += errors;

                return;
            }
            // Status "1", "2" and "4" each get a fixed message; any other value, such as "3",
            // leaves ErrorMessage as "Success".
            if (Confirmation == "1")
            {
                ErrorMessage = "Move to abattoir is banned";
                return;
            }

            if (Confirmation == "2")
            {
                ErrorMessage = "Move to abattoir has taken place but cannot proceed to abattoir";
                return;
            }

            if (Confirmation == "4")
            {
                ErrorMessage = "Move to abattoir may proceed";
                return;
            }     
        }

        // Check EID move
        public String CheckTagsOnMove(long pMovementID, long pEnterpriseID)
        {
            // Checks every electronic ID on a movement against the EID check service and returns
            // HTML text: "All OK" when the reply lists no IDs and reports no failure, "Error: "
            // plus the reply's error text on a failed reply with no IDs, or one line per ID giving
            // the ID, its status and its cause.
            HttpWebResponse HttpWResp;
            String buffer;
            String errors = "All OK";

            AnimalManager.SheepMovement sm = new AnimalManager.SheepMovement();
            DataRow d = sm.ShowSingleMoveDetails(pMovementID, pEnterpriseID);
            AnimalManager.eSheepMovementType moveType = (AnimalManager.eSheepMovementType)(d["MoveType"]);
            // As in the upload methods, a wrong move type is logged and the check still runs.
            if (moveType != AnimalManager.eSheepMovementType.FarmAbattoir && moveType != AnimalManager.eSheepMovementType.MarketAbattoir)
            {
                new Utilities.ErrorLog(new Exception(), "Bad move type " + moveType.ToString());
            }
            DateTime dt = (DateTime)d["MoveDate"];
            // Webservice URL and name
            String URL = String.Format("{0}/{1}", aphisSheepWSURL, aphisSheepWSCheck);

            // Set this just in case the call fails somehow
            ErrorCode = "";
            Confirmation = "";
            ErrorMessage = "Success";


            // Form request

            String request = XML_HEAD;

            // The envelope is written inline because it needs the ser and inf prefixes together
            // with an inf-prefixed generic input.
            request += "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ser=\"services.AphisMeatServices\" xmlns:inf=\"http://InfoObjects.aphisMeat.amtsybex.com\">";
            request += "<soapenv:Header/>\n";
            request += "<soapenv:Body>\n";
            request += "<ser:WS_SheepEIDCheck>\n";
            request += "<ser:wsInput>\n";
            // The "inf:" prefix turns each credential element into its inf-qualified form.
            request = appendGenericInput(request, "inf:");

            request = appendXMLField(request, "inf:pinNo", pinNo);

            AnimalManager.AnimalMovementNumber animals = new AnimalManager.AnimalMovementNumber(pMovementID);
            DataTable dt1 = animals.ListAll();

            request += "<inf:inferredMoveCheck>\n";
            request += "<inf:InferredMoveCheck>\n";

            request = appendXMLField(request, "inf:flockNo", d["MinistryHerdNumber"].ToString().Trim());
            request = appendXMLField(request, "inf:moveDocNo", d["MoveDocumentNumber"].ToString().Trim());

            request += "<inf:tagNoList>\n";
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                String eidstr = AnimalManager.Animal.ConvertEidNoVis((long)dt1.Rows[i]["ElectronicID"]);
                // Each ID is sent as a ser:string entry inside the inf:tagNoList.
                request = appendXMLField(request, "ser:string", eidstr);
            }
            request += "</inf:tagNoList>\n";
            request += "</inf:InferredMoveCheck>\n";
            request += "</inf:inferredMoveCheck>\n";

            request += "</ser:wsInput>\n";
            request += "</ser:WS_SheepEIDCheck>\n";
            request += "</soapenv:Body>\n";
            request += "</soapenv:Envelope>\n";

            // Send the request
            HttpWebRequest httpWRqst = (HttpWebRequest)HttpWebRequest.Create(URL);
            httpWRqst.Method = "POST";
            httpWRqst.ContentType = "text/xml; charset=utf-8";

            Byte[] bytes = Encoding.UTF8.GetBytes(request);

            httpWRqst.ContentLength = bytes.Length;
            Stream requestStream = httpWRqst.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();

            // Look at response
            HttpWResp = (HttpWebResponse)httpWRqst.GetResponse();
            cookies = HttpWResp.Cookies;
            StreamReader sr = new StreamReader(HttpWResp.GetResponseStream(), enc);
            buffer = sr.ReadToEnd();
            HttpWResp.Close();
            sr.Close();

          
                // The three lists are read separately from the reply and matched by index, so the
                // i-th status and cause are taken to belong to the i-th eid.
                ArrayList causes = getFields2(buffer,"causeInferredMove");
                ArrayList eids = getFields2(buffer,"eid");
                ArrayList statuses = getFields2(buffer,"status");
                String successFlag = "";
                String errorText = "";
                try
                {
                    // A missing success or error element leaves the value empty instead of failing
                    // the check.
                    successFlag = getValue(buffer, "success");
                }
                catch
                {
                }
                try
                {
                    errorText = getValue(buffer, "error");
                }
                catch
                {
                }
                // For example, no eids with success "0" returns "Error: ..."; no eids with an
                // empty success and empty error text falls through and returns "All OK".
                if (eids.Count == 0 && ((successFlag != "" && successFlag != "1") || errorText.Trim() != ""))
                {
                    Confirmation = successFlag;
                    ErrorMessage = errorText;
                    return "Error: " + errorText;
                }
                if (eids.Count > 0)
                    errors = "";
                for (int i = 0; i < eids.Count; i++)
                {
                    // statuses must have at least as many entries as eids, otherwise the index
                    // throws; a missing cause is tolerated by the catch below and ends the line
                    // with just a break tag.
                    errors += eids[i].ToString() + " " + statuses[i].ToString() + " ";
                    try
                    {
                        errors += causes[i].ToString() + "</br>";
                    }
                    catch
                    {
                        errors += "</br>";
                    }

                }
               
                return errors;
                


        }

        /// <summary>
        /// Fetches the market list for one date through the generated client and formats it as
        /// HTML: totals first, then each move in with its moves out and their animal tags;
        /// pIsDetail chooses the "Detailed" or "Summary" mode.
        /// </summary>
        public String RunEndOfDayMarketService(DateTime pDate,Boolean pIsDetail)
        {
            String summary = "";
            // Set this just in case the call fails somehow
            ErrorCode = "";
            Confirmation = "";
            // These are cleared but not set by this method; a failed call surfaces as an exception
            // from the client.
            ErrorMessage = "";

           AphisSheepMarketList.SheepMarketList_Input objInput1 = new AphisSheepMarketList.SheepMarketList_Input();
            objInput1.genericInput = new AphisSheepMarketList.GenericInput();
            objInput1.genericInput.callingLocation = callingLocation;
            objInput1.genericInput.channel = channel;
            objInput1.genericInput.clntRefNo_BusId = clientRefNo;
            objInput1.genericInput.environment = environment;
            objInput1.genericInput.herdNo = herdNo;
            objInput1.genericInput.password = password;
            objInput1.genericInput.username = username;

             if (pIsDetail)
             objInput1.mode = "Detailed";
             else
             objInput1.mode = "Summary";
             // ToShortDateString follows the current culture, so the date text sent depends on the
             // machine's regional settings.
             objInput1.marketDate = pDate.ToShortDateString();

             //Instances of the saop client generated in Visual studio
             AphisSheepMarketList.WS_SheepMarketList client = new AphisSheepMarketList.WS_SheepMarketList();
        
             // Only the test endpoint is set explicitly; in live mode the client keeps its
             // generated default URL.
             if (isTest)
                 client.Url = "http://xnet02t.dardni.gov.uk/AphisSheepEIDServicesTest/services/WS_SheepMarketList";


             // Invoke the method through the client class
             AphisSheepMarketList.WS_SheepMarketListRequest wsRequest = new AphisSheepMarketList.WS_SheepMarketListRequest();
             wsRequest.input = objInput1;
            AphisSheepMarketList.SheepMarketList_Output op = client.SheepMarketList(wsRequest).output;

            summary = "<strong>APHIS SUMMARY LIST</strong>";
            summary += "</br>Total Animals Moved in:" + op.totalAnimalsMovedIn;
            summary += "</br>Total Animals Moved out:" + op.totalAnimalsMovedOut;
            // movesIn, each movesOut and each animalTags array must be non-null; a null array
            // throws NullReferenceException during formatting.
            for (int i = 0; i < op.movesIn.Length; i++)
            {
                summary += "</br><strong>Move In</strong>";
                AphisSheepMarketList.MoveIn movein =     op.movesIn[i];
                // One Move In entry reads, for example, "Lot No:5 From Flock:123 No of Animals:10
                // DocNo:ABC".
                summary += String.Format("</br>Lot No:{0} From Flock:{1} No of Animals:{2} DocNo:{3}",movein.lotNo,movein.fromFlockNo,movein.noAnimalsOnMoveIn,movein.moveInDocNo);
                summary += "</br><strong>Moves Out</strong>";
                for (int j = 0; j < movein.movesOut.Length; j++)
                {
                    AphisSheepMarketList.moveOutDetails out1 =     movein.movesOut[j];
                    summary += String.Format("</br>Flock No:{0} Doc No:{1} Total:{2}", out1.toFlockNo,out1.moveOutDocNo, out1.noAnimalsOnMoveOut);
                    for (int k = 0; k < out1.animalTags.Length; k++)
                    {
                        summary += String.Format("</br>{0}", out1.animalTags[k]);
                    }
                }
            }
            return summary;
        }

#region New EID 2013 Upload's

        /// <summary>
        /// Runs the EID check service through the generated client for one movement and returns an
        /// HTML report: request ID, any error and status, totals per tag format, the tag entries
        /// that need attention, and coded errors.
        /// </summary>
        public String CheckMarketTagsOnMove(long pMovementID, long pEnterpriseID)
        {

            AnimalManager.SheepMovement sm = new AnimalManager.SheepMovement();
            DataRow d = sm.ShowSingleMoveDetails(pMovementID, pEnterpriseID);
            String errors = "";
            AnimalManager.eSheepMovementType moveType = (AnimalManager.eSheepMovementType)(d["MoveType"]);

            // Set this just in case the call fails somehow
            ErrorCode = "";
            Confirmation = "";
            ErrorMessage = "";


            // Form request

            ArrayList dList = new ArrayList();

            AphisSheepEIDCheckService.WS_SheepEIDCheckService_Input objInput1 = new AphisSheepEIDCheckService.WS_SheepEIDCheckService_Input();
            objInput1.genericInput = new AphisSheepEIDCheckService.GenericInput();
            objInput1.genericInput.callingLocation = callingLocation;
            objInput1.genericInput.channel = channel;
            objInput1.genericInput.clntRefNo_BusId = clientRefNo;
            objInput1.genericInput.environment = environment;
            objInput1.genericInput.herdNo = herdNo;
            objInput1.genericInput.password = password;
            objInput1.genericInput.username = username;

            // The check is keyed on the movement document number and the flock number from the
            // movement row.
            objInput1.moveDocNo = d["MoveDocumentNumber"].ToString().Trim();
            objInput1.flockNo = d["MinistryHerdNumber"].ToString().Trim();

          
            AnimalManager.AnimalMovementNumber animals = new AnimalManager.AnimalMovementNumber(pMovementID);
            DataTable dt = animals.ListAll();
            // The tag-details flag is requested only when the movement has animals; the matching
            // Specified property has to be true for the XML serializer to write this optional
            // value-type element.
            if (dt.Rows.Count > 0)
            {
                objInput1.tagDetailsFlag = AphisSheepEIDCheckService.YNFlag.Y;
                objInput1.tagDetailsFlagSpecified = true;
            }

            // Form request
            objInput1.tagList = new String[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                String eidstr = AnimalManager.Animal.ConvertEidNoVis((long)dt.Rows[i]["ElectronicID"]);
                objInput1.tagList[i] = eidstr;

            }


            // Instances of the saop client generated in Visual studio
            AphisSheepEIDCheckService.WS_SheepEIDCheckService client = new AphisSheepEIDCheckService.WS_SheepEIDCheckService();

            if (isTest)
                client.Url = "http://xnet02t.dardni.gov.uk/AphisSheepEIDServicesTest/services/WS_SheepEIDCheckService";



            // Invoke the method through the client class
            AphisSheepEIDCheckService.WS_SheepEIDCheckServiceRequest wsRequest = new AphisSheepEIDCheckService.WS_SheepEIDCheckServiceRequest();
            wsRequest.pobjInput = objInput1;

            // The @ prefix lets the generated member named out be used despite out being a C#
            // keyword.
            AphisSheepEIDCheckService.WS_SheepEIDCheckService_Output op1 = client.CallWS_SheepEIDCheckService(wsRequest).@out;
            // Get the values
            Boolean success = op1.success;
            // Confirmation receives the boolean's text, "True" or "False", not the "1"/"0" codes
            // the hand-built calls store.
            Confirmation = op1.success.ToString();
            int requestId = op1.requestId;
            errors += "<b>Request ID :</b>" + op1.requestId.ToString() + "</br>";
            if (op1.error != null && op1.error.ToString().Trim() != "")
            {
                errors += "<b>Error :</b>" + op1.error.ToString() + "</br>";
            }
            if (op1.fqStatus != null && op1.fqStatus.ToString() != "")
            {
                errors += "<b>FQ Status :</b>" + op1.fqStatus.ToString() + "</br>";
            }

            AphisSheepEIDCheckService.TagFormatTotal[] ttl = op1.tagFormatTotals;
            if (ttl != null && ttl.Length != 0)
            {
                errors += "<b>Tag Formats:</b></br>";
                for (int i = 0; i < ttl.Length; i++)
                {
                    errors += string.Format("Format {0}-Total {1}</br>", ttl[i].format, ttl[i].total);
                }
            }

            AphisSheepEIDCheckService.EIDInfo[] eidinfos = op1.tagInfoList;
            if (eidinfos != null && eidinfos.Length != 0)
            {
                errors += "<b>Tag Info:</b></br>";
                for (int i = 0; i < eidinfos.Length; i++)
                {
                    // Send back compound list
                    if (eidinfos[i].validFlockFlag != 0 || eidinfos[i].status == "INVALID")
                        errors += String.Format("EID {0} - Status {1} - Valid? {2} - Format {3} - Colour {4} - Move Doc {5} - Residing In {6},{7},{8} </br>", eidinfos[i].eid, eidinfos[i].status, eidinfos[i].validFlockFlag, eidinfos[i].format, eidinfos[i].colour, eidinfos[i].moveDocNo, eidinfos[i].presentingFlockNo, eidinfos[i].presentingSurname, eidinfos[i].presentingAddress);

                }
            }

            AphisSheepEIDCheckService.ErrorItem[] errs = op1.errorList;
            if (errs != null && errs.Length != 0)
            {
                errors += "<b>Errors:</b></br>";
                for (int i = 0; i < errs.Length; i++)
                {
                    errors += string.Format("Code {0}-Description {1}</br>", errs[i].code, errs[i].description);
                }
            }
           
            return errors;
        }

        // Upload Abattoir Move
        public void UploadAbattoirMovement(long pMovementID, long pEnterpriseID)
        {
            // Sends a SheepMoveToAbat request naming the movement's lot as the batch, together
            // with the abattoir PIN; a reply success value other than "1" puts the error text and
            // per-animal errors into ErrorMessage.
            AnimalManager.SheepMovement sm = new AnimalManager.SheepMovement();
            HttpWebResponse HttpWResp;
            String buffer;
            DataRow d = sm.ShowSingleMoveDetails(pMovementID, pEnterpriseID);
            AnimalManager.eSheepMovementType moveType = (AnimalManager.eSheepMovementType)(d["MoveType"]);
            if (moveType != AnimalManager.eSheepMovementType.FarmAbattoir && moveType != AnimalManager.eSheepMovementType.MarketAbattoir)
            {
                new Utilities.ErrorLog(new Exception(), "Bad move type " + moveType.ToString());
            }

            // Webservice URL and name
            String URL = String.Format("{0}/{1}", aphisSheepWSURL, aphisSheepWSMoveToAbattoir);

            // Set this just in case the call fails somehow
            ErrorCode = "";
            Confirmation = "";
            ErrorMessage = "Success";


            // Form request
            String request = createAbattoirHeader("SheepMoveToAbat");
            request = appendGenericInput(request);
        
            request = appendXMLField(request, "batchNo", d["LotNo"].ToString().Trim());
            request = appendXMLField(request, "pinNo", pinNo);
            request = appendAbattoirFooter(request, "SheepMoveToAbat");

            // Send the request
            HttpWebRequest httpWRqst = (HttpWebRequest)HttpWebRequest.Create(URL);
            httpWRqst.Method = "POST";
            httpWRqst.ContentType = "text/xml; charset=utf-8";

            Byte[] bytes = Encoding.UTF8.GetBytes(request);

            httpWRqst.ContentLength = bytes.Length;
            Stream requestStream = httpWRqst.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();

            // Look at response
            HttpWResp = (HttpWebResponse)httpWRqst.GetResponse();
            cookies = HttpWResp.Cookies;
            StreamReader sr = new StreamReader(HttpWResp.GetResponseStream(), enc);
            buffer = sr.ReadToEnd();
            HttpWResp.Close();
            sr.Close();

            // Check to see if OK
            Confirmation = getValue(buffer, "success");
            // Confirmation holds the raw success text, so callers compare it with "1".
            if (Confirmation != "1")
            {
                ErrorMessage = getValue(buffer, "error");
                String errors = getUploadErrors(buffer);
                ErrorMessage += errors;

                return;
            }


        }

        // Assign Tags
        public void AssignBatchNoTags(long pMovementID, long pEnterpriseID)
        {
            // Sends a SheepAssignBatchNo request that ties the movement's lot number to its
            // electronic IDs; on failure only the reply's error element is copied into
            // ErrorMessage, without the per-animal breakdown.
            AnimalManager.SheepMovement sm = new AnimalManager.SheepMovement();
            HttpWebResponse HttpWResp;
            String buffer;
            DataRow d = sm.ShowSingleMoveDetails(pMovementID, pEnterpriseID);
            AnimalManager.eSheepMovementType moveType = (AnimalManager.eSheepMovementType)(d["MoveType"]);
            if (moveType != AnimalManager.eSheepMovementType.FarmAbattoir && moveType != AnimalManager.eSheepMovementType.MarketAbattoir)
            {
                new Utilities.ErrorLog(new Exception(), "Bad move type " + moveType.ToString());
            }

            // Webservice URL and name
            String URL = String.Format("{0}/{1}", aphisSheepWSURL, aphisSheepWSAssignBatchNo);

            // Set this just in case the call fails somehow
            ErrorCode = "";
            Confirmation = "";
            ErrorMessage = "Success";

            // Form request
            String request = createAssignAbattoirHeader("SheepAssignBatchNo");
            // The assign header, generic input, sheep details and footer must all come from the
            // prefixed helpers, because only that header declares inf, she and ser.
            request = appendAssignGenericInput(request);
            request = appendXMLField(request, "inf:fromFlockNo", d["MinistryHerdNumber"].ToString().Trim());
            request = appendXMLField(request, "inf:permitNo", d["MoveDocumentNumber"].ToString().Trim());
            request = appendXMLField(request, "inf:certificateNo", d["HealthCertNum"].ToString().Trim());
            request = appendXMLField(request, "inf:pinNo", pinNo);

            request += "<inf:sheepBatchList>\n";
            request += "<she:sheepBatches>\n";
            request = appendXMLField(request, "she:batchNo", d["LotNo"].ToString().Trim());

            IDManagement.ListManager li = new IDManagement.ListManager("SheepCategories");
            int classification = int.Parse(d["Classification"].ToString().Trim());
            String classText = li.GetName(classification.ToString());
            // The category name is upper-cased and pluralised in the same way as in
            // UploadLairageMovement.
            classText = classText.ToUpper() + "S";

            // The animal count comes from the linked animal rows rather than the stored batch
            // size.
            String noOfAnimals = countEidSheep(pMovementID).ToString(); 
            request = appendXMLField(request, "she:noOfAnimals", noOfAnimals);

            request = appendAssignSheepDetails(request, pMovementID, classText);

            request += "</she:sheepBatches>\n";
            request += "</inf:sheepBatchList>\n";
            request = appendAssignAbattoirFooter(request, "SheepAssignBatchNo");

            // Send the request
            HttpWebRequest httpWRqst = (HttpWebRequest)HttpWebRequest.Create(URL);
            httpWRqst.Method = "POST";
            httpWRqst.ContentType = "text/xml; charset=utf-8";

            Byte[] bytes = Encoding.UTF8.GetBytes(request);

            httpWRqst.ContentLength = bytes.Length;
            Stream requestStream = httpWRqst.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();

            // Look at response
            HttpWResp = (HttpWebResponse)httpWRqst.GetResponse();
            cookies = HttpWResp.Cookies;
            StreamReader sr = new StreamReader(HttpWResp.GetResponseStream(), enc);
            buffer = sr.ReadToEnd();
            HttpWResp.Close();
            sr.Close();



            // Check to see if OK
            Confirmation = getValue(buffer, "success");
            // Any success value other than "1" counts as a failure.
            if (Confirmation != "1")
            {
                ErrorMessage = getValue(buffer, "error");
                return;
            }
        }

        // Upload Move
        public void UploadMovement(long pMovementOutID, long pEnterpriseID)
        {
            // Uploads one outward movement as a Sheep_Upload request: the move header, a
            // destination (home flock or export country with trade type), transport details, then
            // one move-in entry per distinct lot found among the associated movement rows.
            AnimalManager.SheepMovement sm = new AnimalManager.SheepMovement();
            HttpWebResponse HttpWResp;
            String buffer;
            DataRow d = sm.ShowSingleMoveDetails(pMovementOutID, pEnterpriseID);
            AnimalManager.eSheepMovementType moveType = (AnimalManager.eSheepMovementType)(d["MoveType"]);
            // Only the Out move type is expected; other types are logged and uploaded anyway.
            if (moveType != AnimalManager.eSheepMovementType.Out)
            {
                new Utilities.ErrorLog(new Exception(), "Bad move type " + moveType.ToString());
            }

            DateTime dt = (DateTime)d["MoveDate"];

            //Out must exist

            // Webservice URL and name
            String URL = String.Format("{0}/{1}", aphisSheepWSURL, aphisSheepWSUpload);

            // Set this just in case the call fails somehow
            ErrorCode = "";
            Confirmation = "";
            ErrorMessage = "Success";

            // Form request

            String request = createUploadHeader();
            request = appendGenericInput(request);
            request = appendXMLField(request, "moveDate", dt.ToShortDateString().Trim());

            // Movement List (this is a single move)
            request += "<movementList>\n";
            request += "<movement>\n";

            String doc = d["GDocument"].ToString().Trim();
            request = appendXMLField(request, "moveOutDocument", doc);

            String country = d["Country"].ToString().Trim();
            // A Country value of "0" means a home move and sends toFlock; any other value sends
            // the export country, the holding number and the trade type.
            if (country != "0")
            {
                IDManagement.ListManager lm = new IDManagement.ListManager("NIExportCountries");
                String countryMeat = lm.GetItemNameFromMart(country);
                String meatTrade = "Direct Slaughter";
                // The list name carries the trade type as a suffix: for "SPAIN BREEDING" the trade
                // becomes "Breeding" and the country "SPAIN " including its trailing space; a name
                // with none of the three markers keeps "Direct Slaughter" and is sent whole.
                String actualC = countryMeat.IndexOf("DIRECT SLAUGHTER") >= 0 ? countryMeat.Substring(0, countryMeat.IndexOf("DIRECT SLAUGHTER")) : countryMeat;
                if (countryMeat.IndexOf("BREEDING") >= 0)
                {
                    meatTrade = "Breeding";
                    actualC = countryMeat.Substring(0, countryMeat.IndexOf("BREEDING"));
                }
                else if (countryMeat.IndexOf("FATTENING") >= 0)
                {
                    meatTrade = "Fattening";
                    actualC = countryMeat.Substring(0, countryMeat.IndexOf("FATTENING"));
                }

                request = appendXMLField(request, "country", actualC);
                request = appendXMLField(request, "eac", d["MinistryHerdNumber"].ToString().Trim());
                request = appendXMLField(request, "typeOfTrade", meatTrade);



            }
            else
            {
                request = appendXMLField(request, "toFlock", d["MinistryHerdNumber"].ToString().Trim());
            }

            request = appendXMLField(request, "healthCertNum", d["HealthCertNum"].ToString().Trim());
            request = appendXMLField(request, "invoiceNumber", d["InvoiceNumber"].ToString().Trim());

            // Animal Sections
            request = appendXMLField(request, "vehicleReg", d["VehicleReg"].ToString().Trim());
            request = appendXMLField(request, "nameOfTransporter", d["NameOfTransporter"].ToString().Trim());
            request = appendXMLField(request, "transPermitNo", d["TransPermitNumber"].ToString().Trim());
            request = appendXMLField(request, "meansOfTransport", d["MeansOfTransport"].ToString().Trim());

            request += "<moveInList>\n";

            // GetNames
            IDManagement.ListManager byn = new IDManagement.ListManager("NIMartSheepCategories");
            IDManagement.ListManager ln = new IDManagement.ListManager("NISheepTagColours");
            // Associated rows are the movements linked to this outward move; each one describes a
            // lot brought into the market.
            DataTable dt1 =   sm.ShowAssociatedMoveDetails(pMovementOutID, pEnterpriseID);
            ArrayList lots = new ArrayList();

            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                // Lot and split lot are joined as the de-duplication key, so lot "12" with split
                // "A" gives "12A" and a later row with the same key is skipped.
                String idd = dt1.Rows[i]["LotNo"].ToString().Trim() + dt1.Rows[i]["SplitLotNo"].ToString().Trim();
                if (!lots.Contains(idd))
                {
                    lots.Add(idd);
                    request += "<move>\n";

                    // From here on d refers to the associated row, not the outward movement row.
                    d = dt1.Rows[i] as DataRow;

                  
                    request = appendXMLField(request, "fromFlock", d["MinistryHerdNumber"].ToString().Trim());
                  
                    request = appendXMLField(request, "moveInDoc", d["MoveDocumentNumber"].ToString().Trim());
                    request = appendXMLField(request, "numTags", d["NumInBatch"].ToString().Trim());
                    int classification = int.Parse(d["Classification"].ToString().Trim());
                    String classText = byn.GetName(classification.ToString());
                    int colour = int.Parse(d["Colour"].ToString().Trim());
                    String colText = ln.GetName(colour.ToString());
                    int pos = 0;
                    // A category name is cut at its first hyphen, so "Ewe-Hogget" becomes "Ewe"; a
                    // hyphen at position 0 leaves the name unchanged.
                    if ((pos = classText.IndexOf("-")) > 0)
                        classText = classText.Substring(0, pos);

                    request = appendXMLField(request, "type", classText);
                    request = appendXMLField(request, "lotNo", d["LotNo"].ToString().Trim()+d["SplitLotNo"].ToString().Trim());
                    request = appendXMLField(request, "fromTag", d["NationalIDStart"].ToString().Trim());
                    request = appendXMLField(request, "toTag", d["NationalIDEnd"].ToString().Trim());
                    request = appendXMLField(request, "numInBatch", d["NumInBatch"].ToString().Trim());
                    request = appendXMLField(request, "colour", colText);
                    request = appendXMLField(request, "comment", d["Comment"].ToString().Trim());
                    request = appendXMLField(request, "vehicleReg", d["VehicleReg"].ToString().Trim());
                    request = appendXMLField(request, "nameOfTransporter", d["NameOfTransporter"].ToString().Trim());
                    request = appendXMLField(request, "transPermitNo", d["TransPermitNumber"].ToString().Trim());
                    request = appendXMLField(request, "meansOfTransport", d["MeansOfTransport"].ToString().Trim());
                    request += "</move>\n";
                }
            }


            request += "</moveInList>\n";
            request += "</movement>\n";
            request += "</movementList>\n";

            // The footer closes the upload elements opened by createUploadHeader.
            request = appendUploadFooter(request);

            // Send the request
            HttpWebRequest httpWRqst = (HttpWebRequest)HttpWebRequest.Create(URL);
            httpWRqst.Method = "POST";
            httpWRqst.ContentType = "text/xml; charset=utf-8";

            Byte[] bytes = Encoding.UTF8.GetBytes(request);

            httpWRqst.ContentLength = bytes.Length;
            Stream requestStream = httpWRqst.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();

            // Look at response
            HttpWResp = (HttpWebResponse)httpWRqst.GetResponse();
            cookies = HttpWResp.Cookies;
            StreamReader sr = new StreamReader(HttpWResp.GetResponseStream(), enc);
            
            buffer = sr.ReadToEnd();
            HttpWResp.Close();
            sr.Close();

          

            // Check to see if OK
            try
            {
                // A missing confirm element sets Confirmation to "0" and copies the reply's error
                // text.
                Confirmation = getValue(buffer, "confirm");
            }
            catch
            {
                Confirmation = "0";
                ErrorMessage = getValue(buffer, "error");
                return;
            }
            // For any confirm value other than "1", the error message, the offending flock and the
            // per-animal errors are joined into ErrorMessage.
            if (Confirmation != "1")
            {
                ErrorMessage = "";
                try
                {
                    ErrorMessage = getValue(buffer, "ns3:errorMessage");
                }
                catch
                {
                }
                String fromHerd = getValue(buffer,"fromHerd");
                if (fromHerd != "")
                {
                    ErrorMessage += String.Format("Error from flock {0}", fromHerd);
                }
                String errors = getUploadErrors(buffer);
                ErrorMessage += errors;
            }

            return ;
        }

        // Upload RFID Move
        public void UploadEIDMovementIn(long pMovementInID, long pEnterpriseID,int pOverWrite)
        {
            // Uploads one inward or presented movement to the EID upload service; pOverWrite 0
            // sends operMode SUBMIT and any other value sends EDIT, so a non-zero value resubmits
            // an existing move.
            environment = "LIVE";
            aphisSheepWSURL = DatabaseInteraction.DataAccess.Setting("AphisSheepURL", "https://ws-www2.dardni.gov.uk") + "/AphisSheepEIDServices/services/";
            if (isTest)
            {
                environment = "TEST";
                aphisSheepWSURL = "http://xnet02t.dardni.gov.uk/AphisSheepEIDServicesTest/services/";
            }
            AnimalManager.SheepMovement sm = new AnimalManager.SheepMovement();
            HttpWebResponse HttpWResp;
            String buffer;
            DataRow d = sm.ShowSingleMoveDetails(pMovementInID, pEnterpriseID);
            AnimalManager.eSheepMovementType moveType = (AnimalManager.eSheepMovementType)(d["MoveType"]);
            // In and Presented are the expected types; others are logged and still uploaded.
            if (moveType != AnimalManager.eSheepMovementType.In && moveType != AnimalManager.eSheepMovementType.Presented)
            {
                new Utilities.ErrorLog(new Exception(), "Bad move type " + moveType.ToString());
            }

            // Webservice URL and name
            String URL = String.Format("{0}/{1}", aphisSheepWSURL, aphisSheepWSEIDUpload);

            // Set this just in case the call fails somehow
            ErrorCode = "";
            Confirmation = "";
            ErrorMessage = "Success";



            DateTime dt = (DateTime)d["MoveDate"];
            IDManagement.ListManager byn = new IDManagement.ListManager("NIMartSheepCategories");
            IDManagement.ListManager colm = new IDManagement.ListManager("NISheepTagColours");
            // Form request
            String request = createMarketHeader("SheepEIDUpload");
            request = appendGenericMarketInput(request);
            request = appendXMLField(request, "moveDate", dt.ToShortDateString().Trim());

            request += "<ws:movementInList>\n";
            request += "<Move>\n";
            int classification = int.Parse(d["Classification"].ToString().Trim());
            request = appendXMLField(request, "moveInDoc", d["MoveDocumentNumber"].ToString().Trim());
            if (pOverWrite == 0)
            {
                request = appendXMLField(request, "operMode", "SUBMIT");
            }
            else
            {
                request = appendXMLField(request, "operMode", "EDIT");
            }
            request = appendXMLField(request, "fromFlock", d["MinistryHerdNumber"].ToString().Trim());
            // Only In moves carry an animalsOnMove block; a Presented move sends the move header
            // and transport fields without any animals.
            if (moveType == AnimalManager.eSheepMovementType.In)
            {
                String classification2 = byn.GetName(classification.ToString()); ;
                String fromTag = d["NationalIDStart"].ToString().Trim();
                String toTag = d["NationalIDEnd"].ToString().Trim();
                string lot = d["LotNo"].ToString().Trim() + d["SplitLotNo"].ToString().Trim();
                request += "<animalsOnMove>\n";
                // The MovementID column has to hold a boxed long for this cast to succeed.
                request = appendMarketSheepDetails(request, (long)d["MovementID"], lot,classification2, fromTag, toTag,"");
                request += "</animalsOnMove>\n";
            }
       
            request = appendXMLField(request, "ws:comment", d["Comment"].ToString().Trim());
            request = appendXMLField(request, "ws:vehicleReg", d["VehicleReg"].ToString().Trim());
            request = appendXMLField(request, "ws:nameOfTransporter", d["NameOfTransporter"].ToString().Trim());
            request = appendXMLField(request, "ws:transPermitNo", d["TransPermitNumber"].ToString().Trim());
            request = appendXMLField(request, "ws:meansOfTransport", d["MeansOfTransport"].ToString().Trim());
            request += "</Move>\n";
            request += "</ws:movementInList>\n";

            // The footer closes the request element and addSoapWrapper then adds the envelope that
            // declares the ws and com prefixes, so this order must be kept.
            request = appendMarketFooter(request, "SheepEIDUpload");
            request = addSoapWrapper(request);

            // Send the request
            HttpWebRequest httpWRqst = (HttpWebRequest)HttpWebRequest.Create(URL);
            httpWRqst.Method = "POST";
            httpWRqst.ContentType = "text/xml; charset=utf-8";

            Byte[] bytes = Encoding.UTF8.GetBytes(request);

            httpWRqst.ContentLength = bytes.Length;
            Stream requestStream = httpWRqst.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();

            // Look at response
            HttpWResp = (HttpWebResponse)httpWRqst.GetResponse();
            cookies = HttpWResp.Cookies;
            StreamReader sr = new StreamReader(HttpWResp.GetResponseStream(), enc);

            buffer = sr.ReadToEnd();
            HttpWResp.Close();
            sr.Close();

            string warning = "";
            try
            {
                // A warning is optional; its absence is ignored.
                warning = getValue(buffer, "ns3:warningMessage");
            }
            catch
            {
            } 
            // Check to see if OK
            try
            {
                // A missing confirm element produces "0" and an error message that starts with the
                // reply's request ID.
                Confirmation = getValue(buffer, "confirm");
            }
            catch
            {
                Confirmation = "0";
                
                ErrorMessage = "Request ID: " + getValue(buffer, "requestId")+"</br>";
                try
                {
                    ErrorMessage += getValue(buffer, "ns3:error");
                }
                catch
                {
                    ErrorMessage += getValue(buffer, "error");
                }
                return;
            }
            // Both "1" and "2" count as accepted here; any other value builds the request ID,
            // error message, flock information and per-animal errors into ErrorMessage.
            if (Confirmation != "1" && Confirmation != "2")
            {
                ErrorMessage ="Request ID: "+ getValue(buffer, "requestId") + "</br>";
                try
                {
                    ErrorMessage += getValue(buffer, "ns3:errorMessage");
                }
                catch
                {
                }
                String fromHerd = getValue(buffer, "ns3:flockInfo");
                if (fromHerd != "")
                {
                    ErrorMessage += String.Format("</br>Error from flock {0}", fromHerd);
                }
                String errors = getUploadErrors(buffer);
                ErrorMessage += errors;
            }
            // A warning is appended after a "-WNGS-" marker even on success, for example
            // "Success-WNGS-" followed by the warning text.
            if (warning != "")
                ErrorMessage = ErrorMessage+"-WNGS-" + warning;

            return;
        }

        /// <summary>
        /// Collects per-animal errors from a reply as HTML fragments "&lt;/br&gt;Error=..." and
        /// "&lt;/br&gt;Animals=...", supporting a plain animalError layout and an ns1-prefixed
        /// AnimalError layout. Each pass resumes after the previous block and stops when no further
        /// block of either form is found; any exception is logged with the chek trail of steps
        /// reached, and the text gathered so far is returned.
        /// </summary>
        private String getUploadErrors(String pXml)
        {
            String mess = "";
            int pos1 = 0;
            int pos2 = 0;
            int pos3 = 0;
            String chek = "";
            try
            {
                while (pos1 != -1)
                {
                    string tag1 = "<animalError>";
                    string tag2 = "<errorMessage>";
                    string tag3 = "<animals>";
                    chek += "Start Loop-";
                    // The plain layout is tried first; when no plain block remains, the namespaced
                    // search decides whether to continue or break.
                    if (pXml.IndexOf(tag1, pos1) == -1)
                    {
                        chek += "Is abattoir-";
                        tag1 = "<ns1:AnimalError";
                        pos1 = pXml.IndexOf(tag1, pos1);
                        if (pos1 == -1)
                            break;

                        chek += "Found error-";
                        // <ns1:AnimalError xsi:type="ns1:AnimalError">;
                        pos1 = pXml.IndexOf(">", pos1);
                        tag3 = "<animals";
                        pos1 = pXml.IndexOf(tag3, pos1);
                        if (pos1 > 0)
                        {
                            chek += "Found Animal-";
                            pos1 = pXml.IndexOf(">", pos1);
                            // The search lands on the closing quote and bracket of the first
                            // child's opening tag, so the text starts at that child's value; the
                            // remaining child tags are removed by the Replace calls, leaving IDs
                            // separated by spaces.
                            pos1 = pXml.IndexOf("\">", pos1);

                            pos1 += 2;
                            pos2 = pos1;
                            pos3 = pXml.IndexOf("</animals", pos1);
                            mess += "</br>Animals=" + pXml.Substring(pos2, pos3 - pos2).Replace("<ns2:string xmlns:ns2=\"services.AphisMeatServices\">", "").Replace("</ns2:string>", " ");
                            pos1 = pos3;
                        }
                       

                        tag2 = "<errorMessage";
                        pos1 = pXml.IndexOf(tag2, pos1);
                        if (pos1 > 0)
                        {
                            chek += "Found Error Message-";
                            pos1 = pXml.IndexOf("\">", pos1);
                            pos1 += 2;
                            pos2 = pos1;
                            // The message runs up to the next closing tag.
                            pos3 = pXml.IndexOf("</", pos1);
                            mess += "</br>Error=" + pXml.Substring(pos2, pos3 - pos2);
                        }

                    } else { 

                        // In the plain layout the error message comes before the animals, and each
                        // tagNo element is turned into its text followed by a space.
                        pos1 = pXml.IndexOf(tag1, pos1);
                        pos1 += tag1.Length;
                    
                        pos1 = pXml.IndexOf(tag2, pos1);
                        pos1 += tag2.Length;
                        pos2 = pos1;
                        pos3 = pXml.IndexOf("</", pos1);
                        mess += "</br>Error=" + pXml.Substring(pos2, pos3 - pos2);

                        pos1 = pXml.IndexOf(tag3, pos1);
                        pos1 += tag3.Length;
                      
                        
                        
                        pos2 = pos1;
                        pos3 = pXml.IndexOf("</animals", pos1);
                        mess += "</br>Animals=" + pXml.Substring(pos2, pos3 - pos2).Replace("<tagNo>","").Replace("</tagNo>"," ");
                    }
                    
                    // The next pass starts where the last extracted block ended.
                    pos1 = pos3;
                }
            }
            catch (Exception ex) { 
                Utilities.ErrorLog el = new Utilities.ErrorLog(ex,chek);
            }
            return mess;

        }
        // Upload RFID Movement
        public void UploadEIDMovement(long pMovementOutID, long pEnterpriseID)
        {
        
            // Uploads an outward EID movement in one request: a movementOutList entry with one
            // SheepDetails block per associated row, followed by a movementInList entry per
            // distinct electronic-ID lot. Only a confirm value of "1" counts as success here.
            HttpWebResponse HttpWResp;
            String buffer;

            // Environment and base URL are replaced on the instance, as in LoadGDocumentList.
            environment = "LIVE";
            aphisSheepWSURL = DatabaseInteraction.DataAccess.Setting("AphisSheepURL", "https://ws-www2.dardni.gov.uk") + "/AphisSheepEIDServices/services/";
            if (isTest)
            {
                environment = "TEST";
                aphisSheepWSURL = "http://xnet02t.dardni.gov.uk/AphisSheepEIDServicesTest/services/";
            }

            // Get original move
            AnimalManager.SheepMovement sm = new AnimalManager.SheepMovement();
            DataRow d = sm.ShowSingleMoveDetails(pMovementOutID, pEnterpriseID);
            AnimalManager.eSheepMovementType moveType = (AnimalManager.eSheepMovementType)(d["MoveType"]);
            if (moveType != AnimalManager.eSheepMovementType.Out)
            {
                new Utilities.ErrorLog(new Exception(), "Bad move type " + moveType.ToString());
            }

            // Webservice URL and name
            String URL = String.Format("{0}/{1}", aphisSheepWSURL, aphisSheepWSEIDUpload);

            // Set this just in case the call fails somehow
            ErrorCode = "";
            Confirmation = "";
            ErrorMessage = "Success";

            // Get some movement details and Names
            DateTime dt = (DateTime)d["MoveDate"];
            IDManagement.ListManager byn = new IDManagement.ListManager("NIMartSheepCategories");
            IDManagement.ListManager colm = new IDManagement.ListManager("NISheepTagColours");

            // Form request
            String request = createMarketHeader("SheepEIDUpload");
            request = appendGenericMarketInput(request);
            request = appendXMLField(request, "moveDate", dt.ToShortDateString().Trim());

            
            //  Just send one operation on each move
            request += "<ws:movementOutList>\n";
            request += "<Move>\n";

            string doc = d["GDocument"].ToString().Trim();
            request = appendXMLField(request, "moveOutDoc", doc);
            request = appendXMLField(request, "operMode", "SUBMIT");
     
            String country = d["Country"].ToString().Trim();
            if (country != "0")
            {
                IDManagement.ListManager lm = new IDManagement.ListManager("NIExportCountries");
                String countryMeat = lm.GetItemNameFromMart(country);
                String meatTrade = "Direct Slaughter";
                String actualC = countryMeat.IndexOf("DIRECT SLAUGHTER") >= 0 ? countryMeat.Substring(0, countryMeat.IndexOf("DIRECT SLAUGHTER")) : countryMeat;
                if (countryMeat.IndexOf("BREEDING") >= 0)
                {
                    meatTrade = "Breeding";
                    actualC = countryMeat.Substring(0, countryMeat.IndexOf("BREEDING"));
                }
                else if (countryMeat.IndexOf("FATTENING") >= 0)
                {
                    meatTrade = "Fattening";
                    actualC = countryMeat.Substring(0, countryMeat.IndexOf("FATTENING"));
                }
                request = appendXMLField(request, "ws:country", actualC);
                request = appendXMLField(request, "ws:eac", d["MinistryHerdNumber"].ToString().Trim());
                request = appendXMLField(request, "ws:typeOfTrade", meatTrade);
            }
            else
            {
                string fl = d["MinistryHerdNumber"].ToString().Trim();
                // A holding number that starts with "A" is rewritten with the letter dropped and
                // "S" appended, so "A12345" becomes "12345S".
                if (fl.IndexOf("A") == 0)
                {
                    fl = fl.Substring(1)+"S";
                }
                request = appendXMLField(request, "ws:toFlock", fl);
            }
            request = appendXMLField(request, "ws:invoiceNumber", d["InvoiceNumber"].ToString().Trim());
            request += "<animalsOnMove>\n";
            
            // Get details from boot sides
            AnimalManager.SheepMovement sm1 = new AnimalManager.SheepMovement();
            DataTable dt1 = sm1.ShowAssociatedMoveDetails(pMovementOutID, pEnterpriseID);
            // Every associated row adds a block here, without de-duplication, unlike the
            // movementInList below.
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                String numbers = dt1.Rows[i]["NumInBatch"].ToString().Trim();
                String fromTag = dt1.Rows[i]["NationalIDStart"].ToString().Trim();
                String toTag = dt1.Rows[i]["NationalIDEnd"].ToString().Trim();
                string lot = dt1.Rows[i]["LotNo"].ToString().Trim()+ dt1.Rows[i]["SplitLotNo"].ToString().Trim();
                request = appendMarketSheepDetails(request, (long)dt1.Rows[i]["MovementID"], lot, "", fromTag, toTag, numbers);
            }
            
            request += "</animalsOnMove>\n";
            request = appendXMLField(request, "ws:vehicleReg", d["VehicleReg"].ToString().Trim());
            request = appendXMLField(request, "ws:nameOfTransporter", d["NameOfTransporter"].ToString().Trim());
            request = appendXMLField(request, "ws:transPermitNo", d["TransPermitNumber"].ToString().Trim());
            request = appendXMLField(request, "ws:meansOfTransport", d["MeansOfTransport"].ToString().Trim());
            request += "</Move>\n";
            request += "</ws:movementOutList>\n";

            request += "<ws:movementInList>\n";

            // GetNames by ID
            ArrayList aln = new ArrayList();
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                String idd = dt1.Rows[i]["LotNo"].ToString().Trim() + dt1.Rows[i]["SplitLotNo"].ToString().Trim();
                // A lot is listed once and only when its row is flagged as electronic-ID, so
                // tag-range lots appear in the out list but not in the in list.
                if (!aln.Contains(idd) && dt1.Rows[i]["IsEid"].ToString().Trim() == "1")
                {
                    aln.Add(idd);
                    request += "<Move>\n";
                    d = dt1.Rows[i] as DataRow;

                    int classification = int.Parse(d["Classification"].ToString().Trim());
                    String classification2 = byn.GetName(classification.ToString());

                    String fromTag = d["NationalIDStart"].ToString().Trim();
                    String toTag = d["NationalIDEnd"].ToString().Trim();
                    request = appendXMLField(request, "moveInDoc", d["MoveDocumentNumber"].ToString().Trim());
                    request = appendXMLField(request, "operMode", "SUBMIT");
                    request = appendXMLField(request, "fromFlock", d["MinistryHerdNumber"].ToString().Trim());
                    request += "<animalsOnMove>\n";
                    request = appendMarketSheepDetails(request, (long)d["MovementID"], idd,classification2, fromTag, toTag,"");
                    request += "</animalsOnMove>\n";
                    request = appendXMLField(request, "ws:comment", d["Comment"].ToString().Trim());
                    request = appendXMLField(request, "ws:vehicleReg", d["VehicleReg"].ToString().Trim());
                    request = appendXMLField(request, "ws:nameOfTransporter", d["NameOfTransporter"].ToString().Trim());
                    request = appendXMLField(request, "ws:transPermitNo", d["TransPermitNumber"].ToString().Trim());
                    request = appendXMLField(request, "ws:meansOfTransport", d["MeansOfTransport"].ToString().Trim());
                    request += "</Move>\n";
                }
            }
       

            request += "</ws:movementInList>\n";
           
            request = appendMarketFooter(request, "SheepEIDUpload");
            request = addSoapWrapper(request);

            // Send the request
            HttpWebRequest httpWRqst = (HttpWebRequest)HttpWebRequest.Create(URL);
            httpWRqst.Method = "POST";
            // Five minutes (300000 ms) instead of the HttpWebRequest default of 100 seconds,
            // because this request can carry many lots.
            httpWRqst.Timeout = 300000;
            httpWRqst.ContentType = "text/xml; charset=utf-8";

            Byte[] bytes = Encoding.UTF8.GetBytes(request);

            httpWRqst.ContentLength = bytes.Length;
            Stream requestStream = httpWRqst.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();

            // Look at response
            HttpWResp = (HttpWebResponse)httpWRqst.GetResponse();
            cookies = HttpWResp.Cookies;
            StreamReader sr = new StreamReader(HttpWResp.GetResponseStream(), enc);

            buffer = sr.ReadToEnd();
            HttpWResp.Close();
            sr.Close();
            string warning = "";
            try
            {
                warning = getValue(buffer, "ns3:warningMessage");
            }
            catch
            {
            }
            // Check to see if OK
            try
            {
                // A missing confirm element sets "0" and builds the message from the request ID
                // and whichever error element exists.
                Confirmation = getValue(buffer, "confirm");
            }
            catch
            {
                Confirmation = "0";
                try
                {
                    ErrorMessage = "Request ID: " + getValue(buffer, "requestId") + "</br>";
                }
                catch
                {
                }
                try
                {
                    ErrorMessage += getValue(buffer, "ns3:error");
                }
                catch
                {
                    ErrorMessage += getValue(buffer, "error");
                }
                return;
            }
            if (Confirmation != "1")
            {
                ErrorMessage = "";
                try
                {
                    ErrorMessage = "Request ID: " + getValue(buffer, "requestId") + "</br>";
                }
                catch
                {
                }
                try
                {
                    ErrorMessage += getValue(buffer, "ns3:errorMessage");
                }
                catch
                {
                }
                String fromHerd = getValue(buffer, "ns3:flockInfo");
                if (fromHerd != "")
                {
                    ErrorMessage += String.Format("Error from flock {0}", fromHerd);
                }
                String errors = getUploadErrors(buffer);
                ErrorMessage += errors;
                
            }
            // As with inward uploads, a warning is appended after "-WNGS-".
            if (warning != "")
                ErrorMessage = ErrorMessage + "-WNGS-"+warning;

            return;
        }

        #endregion

#region XML helpers

        // Return values
        private String getValue(String pBuffer,String pToken)
        {
            // Tries three tag forms in turn, an attribute form beginning with VALUE, a bare
            // element and an element with the XML_DEF namespace, and returns the text from the end
            // of the matched tag up to the next "<"; for "<success>1</success>" it returns "1". A
            // missing token is logged and the call can then throw, which is why callers that must
            // survive a missing value wrap it in try/catch.
            String tag = String.Format("<{0} VALUE = \"",pToken);
            
            int top = pBuffer.IndexOf(tag);
            if (top == -1)
            {
                tag = String.Format("<{0}>", pToken);
                top = pBuffer.IndexOf(tag);
            }
            if (top == -1)
            {
                tag = String.Format("<{0} xmlns=\"" + XML_DEF + "\">", pToken);
                top = pBuffer.IndexOf(tag);
                if (top == -1)
                {
                    new Utilities.ErrorLog(new Exception(), "Cant get XML value for " + pToken + " in string " + pBuffer);
                }
            }
            // For the attribute form the result starts just after the opening quote of the value.
            top += tag.Length;
            int from = top;
            int last = pBuffer.IndexOf("<", top);
            return pBuffer.Substring(from, last - from);
        }

        private String appendXMLField(String pString, String pToken, String pValue)
        {
            // Only the value is escaped, so "A&B" becomes "A&amp;B"; the token is written as given
            // and must already be a valid element name.
            return pString + "<" + pToken + ">" + System.Security.SecurityElement.Escape(pValue) + "</" + pToken + ">\n";
        }
 
        /// <summary>
        /// Joins the text of every occurrence of the namespaced tag, each preceded by " : ", so two
        /// matches "1" and "2" give " : 1 : 2".
        /// </summary>
        private String getFields(String pBuffer, String pToken)
        {
            String fields = "";
            String tag = String.Format("<{0} xmlns=\"" + XML_DEF + "\">", pToken);
            
            int l =  tag.Length;
            int top = 0;
            try
            {
                top = pBuffer.IndexOf(tag);
            }
            catch
            {
                new Utilities.ErrorLog(new Exception(), "Cant get field in " + pBuffer + pToken);
            }
            while (top != -1)
            {
                top += l;
                int from = top;
                int last = pBuffer.IndexOf("<", top);
                fields +=" : "+ pBuffer.Substring(from, last -from);

                last++;
                top = pBuffer.IndexOf(tag,last);
            }
            return fields;
        }

        /// <summary>
        /// Returns the text of every bare "&lt;token&gt;" occurrence in order, so
        /// "&lt;eid&gt;1&lt;/eid&gt;&lt;eid&gt;2&lt;/eid&gt;" gives "1" and "2"; tags carrying
        /// attributes or a namespace declaration are not matched.
        /// </summary>
        private ArrayList getFields2(String pBuffer, String pToken)
        {
            ArrayList fields = new ArrayList();
            String tag = String.Format("<{0}>", pToken);

            int l = tag.Length;
            int top = 0;
            try
            {
                top = pBuffer.IndexOf(tag);
            }
            catch
            {
                new Utilities.ErrorLog(new Exception(), "Cant get field in " + pBuffer + pToken);
            }
            while (top != -1)
            {
                top += l;
                int from = top;
                int last = pBuffer.IndexOf("<", top);
                fields.Add(pBuffer.Substring(from, last - from));

                // Searching resumes one character past the end of the extracted text, so the same
                // occurrence is never read twice.
                last++;
                top = pBuffer.IndexOf(tag, last);
            }
            return fields;
        }

#endregion

        #endregion

    }
}
