/*
 * Sends SMS text through an HTTP gateway and turns incoming keyword-tagged texts from farmers into
 * breeding, EID birth or sale, treatment, weighing and enquiry records, logging handled messages
 * to the SMSMessage table. A constructor stores the number, message and either a keyword or an
 * enterprise. Outgoing messages then go through Send, which takes a billing unit unless
 * ByPassBilling was called first, and falls back through the gateway URL list on failure. Incoming
 * messages go through ProcessIncoming, which resolves the sender to an enterprise, dispatches on
 * the keyword and may reply by SMS. Apart from early returns, both paths end in addToDatabase,
 * which writes the shared fields resolved, error, direction and msgType as one new row.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Data;
using IDManagement;
using DatabaseInteraction;
using EnterpriseManager;
using Utilities;
using AnimalManager;
using AdminManager;
using UserManager;
using LifecycleManager;

namespace ExternalInterfaceManager
{
    /// <summary>
    /// Each instance carries one message through either Send or ProcessIncoming. The constructor
    /// fills its fields, the method that runs updates them, and writeToDatabase stores them all
    /// together.
    /// </summary>
    public class SMSMessage
    {

        #region data 

        /// <summary>
        /// Array of SMS gateway URLs, tried in order
        /// </summary>
        string[] smsURLs = DatabaseInteraction.DataAccess.Setting("SMSGatewayURLs", string.Join(" ", new string[] { "http://gw1.sms2email.com/sms/postmsg.php" ,
                             "http://gw11.sms2email.com/sms/postmsg.php",
                             "http://gw2.sms2email.com/sms/postmsg.php" ,
                             "http://gw22.sms2email.com/sms/postmsg.php" })).Split(' ') ;                       


        /// <summary>
        /// Keywords 
        /// </summary>
        const string AI_KEY = "ai" ;
        /// <summary>
        /// ProcessIncoming compares these values with the incoming keyword after Trim and ToLower,
        /// so each must stay lowercase. The breed and beef keywords ask for information that is
        /// sent back by SMS rather than recorded.
        /// </summary>
        const string HEAT_KEY = "heat";
        const string BULL_KEY = "bull";
        const string FW_KEY = "fw";
        const string MED_KEY = "med";
        const string CALF_KEY = "calf";
        const string BREED_ENQUIRY_KEY = "breed";
        const string BEEF_ENQUIRY_KEY = "beef";

        /// <summary>
        /// Note databsed if this is a SMS entered by a farmer 
        /// </summary>
        const string SMS_NOTES = "From SMS";

        /// <summary>
        /// A bull name over 60 characters in a heat or bull-service message sets an error and no
        /// event is recorded. AINAME_SIZE does the same for the sire name in an ai message.
        /// </summary>
        static int BULLNAME_SIZE = 60;
        static int AINAME_SIZE = 60;

        /// <summary>
        /// The two eid keywords lead to the EID reader branch, whose messages are split on
        /// semicolons instead of spaces.
        /// </summary>
        const string WEIGH_KEY = "weigh" ;
        const string EID_CALF_KEY = "eidbirth" ;
        const string EID_SEL_KEY = "eidsel" ;

        /// <summary>
        /// This message has got the necessary credits
        /// </summary>
        bool creditOK;

        /// <summary>
        /// How long can one message be before several messages are send 
        /// </summary>
        public static int MAX_SMS_CHARS = 160;

        int MAX_WORDS = 40;

        string number;
        string message;

        /// <summary>
        /// Keyword of message. This vaoues for the values 
        /// will be later set to enume eventypes etc which MobileReceiver form expects.
        /// </summary>
        string keyword;

        /// <summary>
        /// Error if message did not resolve correctly
        /// </summary>
        string error;

        /// <summary>
        /// Have we resolved the SMS correctly
        /// </summary>
        int resolved;

        /// <summary>
        /// Sent or received
        /// </summary>
        int direction;

        /// <summary>
        /// Each constructor takes this from IDManager("SmsID").CurrentID, and it is written as the
        /// SmsID column. The update path of writeToDatabase also uses it to find the row.
        /// </summary>
        long smsID;
        /// <summary>
        /// For outgoing messages the constructor sets this, and it chooses whose billing units Send
        /// charges. The keyword constructor leaves it at 0. For incoming messages ProcessIncoming
        /// replaces it with the enterprise resolved from the sender's number.
        /// </summary>
        long enterpriseID;

        /// <summary>
        /// Only the keyword switch in ProcessIncoming sets this, and it is stored as its enum name
        /// in the Type column. Outgoing messages therefore record the enum's default value.
        /// </summary>
        eSmsMessageType msgType;
        #endregion
        #region constructors and destructors


        /// <summary>
        /// Create an SMS message, MUST use Send after this is constructed
        /// </summary>
        /// <param name="pNumber"></param>
        /// <param name="pMessage"></param>
        /// <param name="pKeyWord"></param>
        public SMSMessage(string pNumber, string pMessage, string pKeyword)
        {

            // On a blank argument the constructor logs and returns at once, so no SmsID is drawn
            // and the fields keep their defaults. This overload leaves enterpriseID at 0, and it
            // is the only one that stores the keyword ProcessIncoming reads.
            if (pNumber == "" || pMessage == "" || pKeyword == "")
            {
                ErrorLog el = new ErrorLog(new Exception(), "Number or message blank");
                return;
            }

            // The manager's current SmsID value becomes the identifier of the row that
            // addToDatabase writes later.
            IDManager ID = new IDManager("SmsID");
            smsID = ID.CurrentID;

            number = pNumber;
            message = pMessage;
            keyword = pKeyword;

            resolved = 0;
            error = "";
        }

        /// <summary>
        /// Create an SMS message, MUST use Send after this is constructed
        /// </summary>
        /// <param name="pNumber"></param>
        /// <param name="pMessage"></param>
        /// <param name="pKeyWord"></param>
        public SMSMessage(string pNumber, string pMessage, long pEnterpriseID)
        {


            // This is the same blank check as the keyword overload, but no keyword is taken, so
            // the keyword field stays null for messages built this way.
            if (pNumber == "" || pMessage == "")
            {
                ErrorLog el = new ErrorLog(new Exception(), "Number or message blank");
                return;
            }

            IDManager ID = new IDManager("SmsID");
            smsID = ID.CurrentID;

            number = pNumber;
            message = pMessage;

            resolved = 0;
            error = "";

            enterpriseID = pEnterpriseID;
        }


        /// <summary>
        /// Create SMS message but have number taken from specified enterpriseID
        /// acn use Send after this is constructed
        /// </summary>
        /// <param name="pMessage"></param>
        /// <param name="pEnterpriseID"></param>
        public SMSMessage(string pMessage, long pEnterpriseID)
        {
            // The number comes from the enterprise's contact details, trimmed. It is assigned
            // before the blank check, so on a blank number or message the object keeps the number
            // but gets no ID and no message.
            DataRow dr = Enterprise.ViewEnterpriseContactDetails(pEnterpriseID);
            number = dr["MobileNumber"].ToString().Trim() ;

            if (number == "" || pMessage == "")
            {
                ErrorLog el = new ErrorLog(new Exception(), "Number or message blank");
                return;
            }

            IDManager ID = new IDManager("SmsID");
            smsID = ID.CurrentID;

         
            message = pMessage;

            resolved = 0;
            error = "";

            enterpriseID = pEnterpriseID;
        }
        



        
        #endregion

        /// <summary>
        /// Tell this message not to pay for credit
        /// </summary>
        public void ByPassBilling()
        {
            // Setting creditOK makes Send skip BillingControl entirely, so this must be called
            // before Send to have any effect. Nothing in this class sets it back.
            creditOK = true;
        }

        /// <summary>
        /// Send the message
        /// </summary>
        public bool Send ()
        {
            /// Get credit for sms 
            if (!creditOK)
            {
                // Unless billing is bypassed, one SMS unit is checked and taken from the
                // enterprise. If that fails, Send returns false before any HTTP call and writes no
                // SMSMessage row.
                BillingControl myBc = new BillingControl(enterpriseID);
                if (myBc.CheckAndDecrementUnits(eNotificationMethod.SMS) == false)
                {
                    return (false);
                }
            }
                
            // nee to urlencode message
            string s = string.Format("?username=YOUR_SMS_USERNAME&password=YOUR_SMS_PASSWORD&to_num={0}&orig=jaldezo&message={1}", 
                        number.Trim(), System.Web.HttpUtility.UrlEncode(message));

            // The query string is built once and appended to each gateway URL in turn. smsURLs is
            // the SMSGatewayURLs setting split on single spaces, with the four built-in gateways
            // joined by spaces passed as the second argument. The order of that list decides which
            // gateway is tried first. Direction 2 marks the row as sent.
            string url = this.smsURLs[0] + s ;
            direction = 2;

            try
            {
                

               
                          
                    // Any response GetResponse returns within the 10-second timeout without
                    // throwing counts as success. The status code is not inspected.
                    HttpWebRequest WReq = (HttpWebRequest)WebRequest.Create(url);
                    WReq.Timeout = 10000;

                    HttpWebResponse WResp = (HttpWebResponse)WReq.GetResponse();
                    WResp.Close();
                    resolved = 1;
                


            }
            catch    
            {
                // If we here we got out of date URl (9/6/11 and in general
                // need to reset array

                int step = 1;


                // Any exception on the first gateway starts this loop at index 1. Each further
                // failure moves to the next URL, and a failure on the last one sets the error text
                // and stops. With four URLs, failures at indexes 0, 1 and 2 followed by success at
                // 3 leave resolved at 1 and error empty.
                while (resolved == 0)
                {

                    url = this.smsURLs[step] + s;

                    try{
                        HttpWebRequest WReq = (HttpWebRequest)WebRequest.Create(url);
                        WReq.Timeout = 10000;

                        HttpWebResponse WResp = (HttpWebResponse)WReq.GetResponse();
                        WResp.Close();
                        resolved = 1;

                    }
                    catch{
                        if (step == this.smsURLs.Length - 1)
                        {
                            error = "Send Message failed";
                            break;
                        }
                        else
                            step = step + 1;
                    }


                }
                


            }

            
            
            // The attempt is recorded whether or not a gateway accepted it, with resolved and
            // error showing the outcome. The return value mirrors resolved.
            addToDatabase();


            if (resolved == 1)
                return (true);
            else
                return (false);

                    
        }

        /// <summary>
        /// Process a received messages. Resolves whether an animal on BCM
        /// or a herd is setup to see use of directory service.
        /// </summary>
        public void ProcessIncoming()
        {
            // The EID path and the tag lookups below each fill animalID, and each lookup family
            // sets it back to 0 before searching.
            long animalID = 0;
            long herdID;




            eBreedingEventType bet = (eBreedingEventType)0;



            // This is today's short date string, used as the event date for heat, AI, treatment
            // and weigh records, and as both dates of a treatment.
            string heatDate = DateTime.Now.ToShortDateString();

            string[] words = new string[MAX_WORDS];
            char[] delimiter = { ' ' };

            /// Resolve Enterprise and user, 
            /// UK/Ireland  number format 
            string checkingNumber = "0" + number.Trim().Substring(2);
            // Senders arrive in international form. checkingNumber drops the first two characters
            // and adds a leading 0, so 353871234567 becomes 0871234567, and contacts stored in
            // either form match. Single quotes are doubled because the filter is a literal row
            // expression.
            string filter = string.Format("(MobileNumber = '{0}' OR MobileNumber = '{1}')",
                                            number.Trim().Replace("'", "''"), checkingNumber.Trim().Replace("'", "''"));

            DataAccess da = new DataAccess();
            // The first lookup reads ContactDetails with InternalUserID and 0 plus the number
            // filter. A matching row gives the enterprise and contact name directly.
            da.LoadDatabaseTable("InternalUserID", "0", "ContactDetails", filter);

            string s = string.Format("No single mobile number, sender {0}, time {1},message {2} ",
                                      number, DateTime.Now.ToString(), message);

                                           

            string personName ;
            // With no such row, a second ContactDetails query keyed on EnterpriseID and 0 supplies
            // an InternalUserID, which EnterpriseUserMapper maps to an enterprise. Both checks get
            // the prepared no-single-number text through CheckSingleRow. The contact name always
            // comes from a ContactDetails row.
            if (da.ds.Tables[0].Rows.Count == 0)
            {
                DataAccess da1 = new DataAccess();
                da1.LoadDatabaseTable("EnterpriseID", "0", "ContactDetails", filter);
                da1.CheckSingleRow(s);
                long internalUserID = (long)da1.ds.Tables[0].Rows[0]["InternalUserID"];

                DataAccess da2 = new DataAccess();
                da2.LoadDatabaseTable("InternalUserID", internalUserID, "EnterpriseUserMapper");
                da2.CheckSingleRow(s);
                enterpriseID = (long)da2.ds.Tables[0].Rows[0]["EnterpriseID"];

                personName = da1.ds.Tables[0].Rows[0]["ContactName"].ToString().Trim() ;

            }
            else
            {
                enterpriseID = (long)da.ds.Tables[0].Rows[0]["EnterpriseID"];
                personName = da.ds.Tables[0].Rows[0]["ContactName"].ToString().Trim();
            }

            // s is rebuilt so that an unrecognised keyword is logged with its sender, time,
            // keyword and message.
            s = string.Format("Cannnot resolve received SMS, sender {0}, time {1},keyword {2}, message {3} ",
                               number, DateTime.Now.ToString(), keyword, message); 

            // 
            // first check this is valid keyword
            //
            direction = 1;
            // The keyword sets the breeding event type bet and the handler family msgType, and
            // keywords that are not breeding events leave bet unchanged. An unrecognised keyword
            // is logged and the method returns before addToDatabase, so no SMSMessage row is
            // written for it.
            switch (keyword.Trim().ToLower())
            {
                case AI_KEY:
                    bet = eBreedingEventType.AIService;
                    msgType = eSmsMessageType.BreedEvent;
                    break;

                case CALF_KEY:
                    bet = eBreedingEventType.Birth;
                    msgType = eSmsMessageType.BreedEvent;
                    break;

                // eidbirth and calf both set bet to Birth, but msgType separates them. eidbirth
                // takes the semicolon-split EID path and calf takes the space-split breeding path.
                case EID_CALF_KEY:
                    bet = eBreedingEventType.Birth;
                    msgType = eSmsMessageType.EIDReader;
                    break;

                // eidsel leaves bet unchanged, and the EID branch handles every bet other than
                // Birth as a sale.
                case EID_SEL_KEY:
                    msgType = eSmsMessageType.EIDReader;
                    break;

                case HEAT_KEY:
                    bet = eBreedingEventType.Heat;
                    msgType = eSmsMessageType.BreedEvent;
                    break;

                case BULL_KEY:
                    bet = eBreedingEventType.BullService;
                    msgType = eSmsMessageType.BreedEvent;
                    break;

                // fw only sets FreeHand, and no branch below handles that type. The message is
                // recorded by addToDatabase with resolved still 0.
                case FW_KEY:
                    msgType = eSmsMessageType.FreeHand;
                    break;

                case MED_KEY:
                msgType = eSmsMessageType.VetTreatment;
                break;

                case WEIGH_KEY:
                msgType = eSmsMessageType.Weighing;
                break;

                case BEEF_ENQUIRY_KEY:
                    msgType = eSmsMessageType.BeefEnquiry;
                    break;

                case BREED_ENQUIRY_KEY:
                    msgType = eSmsMessageType.BreedingEnquiry;
                    break;

                default:
                    ErrorLog el = new ErrorLog(new Exception(), s);
                    return;
            }

            //  Split incoung message up into its parts
            words = message.Split(delimiter);
            if (words.Length == 0)
            {
                error = "Blank message";
                words = message.Split(delimiter);

            }
            else
            {
               // EID reader messages are split on semicolons, and the herd is always taken from
               // the first Herd row of the enterprise.
               if ( msgType == eSmsMessageType.EIDReader)
               {
                   char[] delimiter2 = { ';' };
                   words = message.Split(delimiter2);

                   DataAccess da3 = new DataAccess();
                   da3.LoadDatabaseTable("EnterpriseID", enterpriseID, "Herd");
                   herdID = (long)da3.ds.Tables[0].Rows[0]["InternalHerdID"]; 

                   if (bet == eBreedingEventType.Birth)
                   {
                       // Birth fields are read by position: index 1 is the dam's tag, 2 the calf
                       // tag, 3 the colour code, 4 the sex and 5 the breed code. Index 0 is not
                       // read here.
                       string animalTag = words[1].Trim();
                       string calfTag = words[2].Trim();
                       string sex = words[4].Trim();
                       string colour = words[3].Trim();
                       string breed = words[5].Trim();

                       // 
                       long mumEIDtag = long.Parse(animalTag.Substring(animalTag.Length - 16));

                       // GetItemNameFromAphis turns the reader's colour and breed codes into list
                       // item names before they are stored with the calf.
                       ListManager lm = new ListManager("AnimalColours");
                       string colourName = lm.GetItemNameFromAphis(colour);

                       ListManager lmb = new ListManager("AnimalBreeds");
                       string breedName = lmb.GetItemNameFromAphis(breed);

                       // Only an exact upper-case F gives Female. Any other sex code is recorded
                       // as Male.
                       if (sex == "F")
                       {
                           sex = "Female";
                       }
                       else
                       {
                           sex = "Male"; 
                       }

                       // The dam is found by the last 16 characters of its tag, parsed as a
                       // number. For example, ABC1234567890123456 gives 1234567890123456. A tag
                       // shorter than 16 characters makes Substring throw.
                       animalID = Animal.GetInternalIDFromEID(mumEIDtag, herdID);

                       BreedingEvent be = new BreedingEvent(eBreedingEventType.Birth);

                       // The calf's herd tag is the first entry of the herd's free tag list, so
                       // that list must hold at least one tag. The calf tag from the message is
                       // passed alongside it.
                       TagList tl = new TagList(herdID);
                       ArrayList freeTags = tl.GetFreeTagList();

                       be.AddBirthEvent(animalID, freeTags[0].ToString().Trim(),
                                           sex, colourName, breedName, calfTag,
                                           "Both" , "", "Stick Reader", "NoAssistance",
                                           "Yes", "Yes", "", "", "", "Straw", true, false, true, false, false, "", "", 0, "", "", 0, false, "", 0, 0, false, 0);

                       // The birth event is saved here directly, and this path never reaches the
                       // later breeding-event save.
                       be.AddToDatabase();


                   }
                   else
                   {
                       // A sale message carries the animal's tag at index 0 and the buyer name at
                       // index 1. The animal gets that buyer, state 3 and today's movement date,
                       // then is saved.
                       string animalTag = words[0].Trim();
                       string commericalPersonName = words[1].Trim();
                       animalID = Animal.GetInternalIDFromEID(long.Parse(animalTag.Substring(animalTag.Length - 16)), herdID);

                       Animal sAnimal = new Animal(animalID);
                       sAnimal.MarketPersonBought = commericalPersonName;
                       sAnimal.State = 3;
                       sAnimal.DateOfMovement = DateTime.Now;

                       sAnimal.UpdateDatabase ();
                   
                   }
               }
               else if (msgType == eSmsMessageType.BreedingEnquiry ||
                        msgType == eSmsMessageType.BreedEvent)
                {

                   // A breeding message starts with the animal's tag, and any further words depend
                   // on the keyword.
                   string earTag = words[0].Trim();


                   DataAccess da3 = new DataAccess();
                   da3.LoadDatabaseTable("EnterpriseID", enterpriseID , "Herd");

                   /// reset the ID incase it was picked up from EID msg above 
                   animalID = 0;

                   // Each herd of the enterprise is tried in order. A lookup that throws moves on
                   // to the next herd, and the first lookup that returns without throwing ends the
                   // search, so the earliest matching herd wins.
                   for (int i = 0; i < da3.ds.Tables[0].Rows.Count; i++)
                   {
                        herdID = (long)da3.ds.Tables[0].Rows[i]["InternalHerdID"];
                       
                    

                        try
                        {
                            animalID = Animal.GetInternalIDFromFb(earTag, herdID);

                        }
                        catch
                        {
                            animalID = 0;
                            continue;
                        }

                        break;


                   }

                   // An unknown animal is reported back by SMS only for enquiries. Event keywords
                   // just store the error text in the logged row.
                   if (animalID == 0)
                    {
                        error = "No herd/animal information for " + earTag;
                        if (msgType == eSmsMessageType.BreedingEnquiry)
                        {
                            BreedingNotification bn = new BreedingNotification(enterpriseID, eNotificationMethod.SMS);
                            bn.SendSingleMessage(error);
                        }
                    }

                    if (animalID != 0)
                    {

                        if (msgType == eSmsMessageType.BreedEvent)
                        {

                            // Events are recorded only for animals whose UsedForBreeding is 1. Any
                            // other animal sets an error and nothing is added.
                            Animal myAnimal = new Animal(animalID);

                            // if animal not used for breeding then abort
                            if (myAnimal.UsedForBreeding != 1)
                            {
                                error = String.Format("Specified cow {0} not on BCM", words[0].Trim());
                            }
                            else
                            {


                                // be serves heat, AI and bull service, and is saved once after the
                                // branches. The birth branch builds its own event objects instead.
                                BreedingEvent be = new BreedingEvent(bet);

                                //
                                // Create and complete the heat
                                //
                                if (bet == eBreedingEventType.Heat)
                                {
                                    // A heat message takes one of three forms: tag alone records a
                                    // plain heat, tag ai sets the AI flag, and tag bull with an
                                    // optional name sets the bull flag and name. Anything else is
                                    // an error. Each accepted form sets resolved.
                                    if (words.Length == 1)
                                    {

                                        be.AddHeatEvent(animalID, personName, heatDate, false, "", "", false, SMS_NOTES, true);
                                        resolved = 1;
                                    }
                                    else if (words[1].Trim().ToLower() == AI_KEY)
                                    {
                                        be.AddHeatEvent(animalID, personName, heatDate, false, "", "", true, SMS_NOTES, true);
                                        resolved = 1;
                                    }
                                    else if (words[1].ToLower() == BULL_KEY)
                                    {
                                        /// Bull name is optional
                                        string bullname = "";
                                        if (words.Length >= 3)
                                            bullname = words[2].Trim();

                                        if (bullname.Length > BULLNAME_SIZE)
                                        {
                                            error = "Bull Name size too large";
                                        }
                                        else
                                        {
                                            be.AddHeatEvent(animalID, personName, heatDate, true, bullname, "", false, SMS_NOTES, true);
                                            resolved = 1;
                                        }
                                    }
                                    else
                                    {
                                        error = "Heat message in wrong format";
                                    }
                                    //
                                    // Add AI service 
                                    //
                                }
                                else if (bet == eBreedingEventType.AIService)
                                {

                                    // Sire name is optional
                                    string sirename = "";
                                    // An ai message takes an optional sire name as its second
                                    // word. With the semen stock plug-in, that name must match
                                    // exactly one stock entry.
                                    if (words.Length >= 2)
                                    {
                                        sirename = words[1].Trim();
                                    }

                                    if (sirename.Length > AINAME_SIZE)
                                    {
                                        error = "AI Name size too large";
                                    }
                                    else
                                    {
                                        if (UserPlugIn.CheckForPlugIn(enterpriseID,
                                                    ePlugIns.SemenStock))

                                        {
                                            int userError = 0;

                                            SireStock ss = new SireStock(enterpriseID);
                                            // FindStockID returns 0 when no single entry is found,
                                            // and userError tells no match (0) from several
                                            // matches. Either case sends the farmer an SMS with
                                            // the reason and leaves resolved at 0, so no event is
                                            // saved and the error field stays empty.
                                            long sireStockID = ss.FindStockID(sirename, out userError);

                                            if (sireStockID != 0)
                                            {
                                                be.AddAIServiceEvent(animalID, heatDate, SMS_NOTES,
                                                                "", sireStockID.ToString(), personName, true,
                                                                "1", enterpriseID);
                                                resolved = 1;
                                            }
                                            else
                                            {
                                                string errorMessage = "";

                                                if (userError == 0)
                                                {
                                                    errorMessage = string.Format("Sire name, {0}, cannot be found in stock", sirename); ;
                                                }
                                                else
                                                {
                                                    errorMessage = string.Format("Sire name, {0}, more than one matching entry in stock", sirename); ;
                                                }
                                                BreedingNotification bn = new BreedingNotification(enterpriseID, eNotificationMethod.SMS);
                                                bn.SendSingleMessage(string.Format(errorMessage));

                                            }
                                        }
                                        else
                                        {

                                            // Without the plug-in, the sire name is stored as
                                            // given, even when it is empty.
                                            be.AddAIServiceEvent(animalID, heatDate, SMS_NOTES,
                                                            "", sirename, personName, true);
                                            resolved = 1;
                                        }



                                    }
                                    //
                                    // Add Bull service 
                                    //
                                }
                                else if (bet == eBreedingEventType.BullService)
                                {

                                    // Bull service can be with any cow 
                                    string bullname = "";
                                    // A bull service needs only the tag. The optional second word
                                    // is the bull name, held to the same 60-character limit, and
                                    // the service is dated now.
                                    if (words.Length >= 2)
                                    {
                                        bullname = words[1].Trim();
                                    }

                                    if (bullname.Length > BULLNAME_SIZE)
                                    {
                                        error = "Bull Name size too large";
                                    }
                                    else
                                    {
                                        be.AddBullServiceEvent(animalID, DateTime.Now, bullname, "", personName, SMS_NOTES);
                                        resolved = 1;
                                    }


                                }
                                else if (bet == eBreedingEventType.Birth)
                                {
                                    // Every word after the tag is joined, each with a leading
                                    // space, into the notes. K12 Smith Jones gives " Smith Jones",
                                    // and a lone tag gives an empty string.
                                    string breeders = "";
                                    for (int i = 1; i < words.Length; i++)
                                        breeders = breeders + " " + words[i].Trim();

                                    BreedingEvent bev = new BreedingEvent(animalID, eBreedingEventType.Birth);
                                    // If the animal already has a birth event, it is updated with
                                    // these notes, today as its due date and the SMS flag.
                                    // Otherwise a due birth event is created for today. Either way
                                    // the message counts as resolved.
                                    if (bev.DoesExist())
                                    {
                                        bev.Notes = breeders;
                                        bev.DueDate = DateTime.Now;
                                        bev.SmsReported = 1;
                                        bev.UpdateDatabase();
                                    }
                                    else
                                    {
                                        BreedingEvent dev = new BreedingEvent(bet);
                                        dev.CreateEventDue(animalID, DateTime.Now);
                                        dev.Notes = breeders;
                                        dev.SmsReported = 1;
                                        dev.AddToDatabase();
                                    }
                                    resolved = 1;

                                    //
                                    // dont know what this is
                                    //
                                }
                                else
                                {
                                    ErrorLog el = new ErrorLog(new Exception(), "Cant have got here");
                                    return;
                                }


                                // Heat, AI and bull service events are saved here only when their
                                // branch succeeded. A save failure is caught and written to error,
                                // but resolved stays 1.
                                if (resolved == 1 && bet != eBreedingEventType.Birth)
                                {
                                    try
                                    {
                                        be.AddToDatabase();
                                    }
                                    catch
                                    {
                                        error = "Cant record breed event";
                                    }
                                }
                            }
                        }
                        else if (msgType == eSmsMessageType.BreedingEnquiry)
                        {
                            string bMessage = "";

                            Animal bAnimal = new Animal(animalID);

                            if (bAnimal.UsedForBreeding != 1)
                            {
                                bMessage = string.Format("{0} not on BCM", words[0].Trim());
                            }
                            else
                            {
                                BreedingEventList bel = new BreedingEventList();

                                // The reply lists the history entries for the animal's current
                                // breeding stage, newest due date first, one per line under the
                                // tag. A done event reads as type, (Done), day/month and an
                                // optional :description, and other events read as type, (Due) and
                                // day/month. For example, an AIService done on 3 May reads
                                // AIService(Done)3/5.
                                DataView dv = new DataView(bel.ListBreedingHistory(animalID).Tables[0]);
                                dv.RowFilter = string.Format("BreedingStage = '{0}'", bAnimal.CurrentBreedingStage);
                                dv.Sort = "DueDate DESC";
                                if (dv.Count == 0)
                                {
                                    bMessage = string.Format("No breed history for {0}", words[0].Trim());
                                }
                                else
                                {

                                    bMessage = earTag + "\n";

                                    for (int i = 0; i < dv.Count; i++)
                                    {
                                        eBreedingEventType bEventType = (eBreedingEventType)dv[i]["EventType"];
                                        eEventState bEventState = (eEventState)dv[i]["State"];


                                        bMessage = bMessage + bEventType.ToString();

                                        if (bEventState == eEventState.Done)
                                        {
                                            DateTime dateSMS = (DateTime)dv[i]["DoneDate"];
                                            bMessage = bMessage + "(Done)" + dateSMS.Day.ToString() + "/" + dateSMS.Month.ToString();
                                            string desp = dv[i]["ShortDescriptionText"].ToString();
                                            if (desp != "")
                                                bMessage = bMessage + ":" + desp;
                                        }
                                        else
                                        {
                                            DateTime dateSMS = (DateTime)dv[i]["DueDate"];
                                            bMessage = bMessage + "(Due)" + dateSMS.Day.ToString() + "/" + dateSMS.Month.ToString();

                                        }

                                        bMessage = bMessage + "\n";

                                    }
                                }
                                // 
                                /// send confirmation message back. 
                                BreedingNotification bn = new BreedingNotification(enterpriseID, eNotificationMethod.SMS);
                                bn.SendSingleMessage(bMessage);
                            }


                        }
                    }
                }
                else if (msgType == eSmsMessageType.VetTreatment ||
                         msgType == eSmsMessageType.Weighing ||
                         msgType == eSmsMessageType.BeefEnquiry)
                {


                    // Treatment, weighing and beef enquiry messages identify the animal by short
                    // code. animals holds the match count from the last herd searched, and the
                    // search stops at the first herd with at least one match.
                    int animals = 0;
                    string earTag = words[0].Trim();


                    DataAccess da3 = new DataAccess();
                    da3.LoadDatabaseTable("EnterpriseID", enterpriseID, "Herd");

                    animalID = 0;

                    for (int i = 0; i < da3.ds.Tables[0].Rows.Count; i++)
                    {
                        herdID = (long)da3.ds.Tables[0].Rows[i]["InternalHerdID"];
                        
                        animals = Animal.GetInternalIDFromShortCode(earTag, herdID, out animalID);
                        if (animals >= 1)
                            break;
                    }

                    // Treatment and weighing need exactly one match. A beef enquiry goes on with
                    // any count and reports the count back when it is not 1.
                    if (animals != 1 && msgType != eSmsMessageType.BeefEnquiry)
                    {
                        error = animals.ToString() + " animal entries for " + earTag;
                    }
                    else
                    {
                        if (msgType == eSmsMessageType.VetTreatment)
                        {
                            long ms_id = 0;
                            int userError = 0;

                            // A treatment message has the form tag batch quantity. The batch is
                            // resolved to a medical stock ID and the quantity is parsed as an
                            // integer. Lookup and parse exceptions are swallowed and leave 0,
                            // which picks the error text, so a quantity of 0 is rejected like a
                            // non-numeric one.
                            if (words.Length != 3)
                            {
                                error = "Incorrectly formatted treatment message";
                            }
                            else
                            {
                                try
                                {
                                    ms_id = MedicalStock.GetMedicalStockID(enterpriseID, words[1].Trim());
                                }
                                catch { }
                                try
                                {
                                    userError = int.Parse(words[2].Trim());
                                }
                                catch { }

                                if (ms_id == 0)
                                {
                                    error = "Dont recognised batch number: or non unique" + words[1].Trim();
                                }
                                else if (userError == 0)
                                {
                                    error = "Quantity not numeric: " + words[2].Trim();
                                }
                                else
                                {

                                    try
                                    {
                                        // Today's date string is passed for both date arguments,
                                        // and the quantity is passed back as text.
                                        VetinaryTreatment vetTeatment = new VetinaryTreatment(animalID, ms_id, heatDate, personName, heatDate,
                                                                                                    userError.ToString(), SMS_NOTES, "", 0, 0);
                                        vetTeatment.AddToDatabase();
                                        resolved = 1;

                                    }
                                    catch
                                    {
                                        error = "Unable to add to treatment history";
                                    }
                                }
                            }
                        }
                        else if (msgType == eSmsMessageType.Weighing)
                        {
                            // Weighing needs the BeefManager plug-in and the form tag weight. The
                            // weight is parsed only to check it, and the beef event stores the
                            // original text. A weight that parses to 0 records nothing and leaves
                            // error empty.
                            if (UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.BeefManager) == false)
                            {
                                error = "User doesnt have beef plugin";
                            }
                            else if (words.Length != 2)
                            {
                                error = "Incorrectly formatted weigh message";
                            }
                            else
                            {
                                double weight = 0;
                                try
                                {
                                    weight = double.Parse(words[1].Trim());
                                }
                                catch
                                {
                                    error = "Cant parse weight value " + words[1].Trim();
                                }

                                if (weight != 0)
                                {
                                    try
                                    {
                                        BeefEvent bevent = new BeefEvent(eBeefEventType.Weigh, words[1].Trim(), heatDate, "", SMS_NOTES, animalID);
                                        bevent.AddToDatabase();
                                        resolved = 1;
                                    }
                                    catch
                                    {
                                        error = "Cant add weight event to database";
                                    }
                                }
                            }
                        }
                        /// status request
                        else if (msgType == eSmsMessageType.BeefEnquiry)
                        {
                            // A beef enquiry must be the tag alone. With exactly one match, the
                            // reply gives the national ID, birth date and join date, then each
                            // beef event in done-date order as type, colon, date and value. Price
                            // rows show the price and other rows show the weight with Kg, for
                            // example Weigh:date 350Kg.
                            if (UserPlugIn.CheckForPlugIn(enterpriseID, ePlugIns.BeefManager) == false)
                            {
                                error = "User doesnt have beef plugin";
                            }
                            else if (words.Length != 1)
                            {
                                error = "Incorrectly formatted Beef Enquiry message";
                            }
                            else
                            {
                                string bMessage = "" ;
                                if (animals == 1)
                                {
                                    BeefEvent be = new BeefEvent();
                                    DataTable dt = be.ListAnimalBeefEvents(animalID);

                                    Animal bAnimal = new Animal(animalID);
                                    bAnimal.LoadFromDatabase();

                                
                                    DataView dv = new DataView(dt);
                                    dv.Sort = "DoneDate";

                                    bMessage = bAnimal.NationalID + "\n" ; 
                                    bMessage = bMessage + "DOB: " + bAnimal.DateOfBirth.ToShortDateString() + "\n";
                                    bMessage = bMessage + "Joined: " + bAnimal.JoinDate.ToShortDateString() + "\n"; 
                                    if (dv.Count == 0)
                                    {
                                        bMessage = bMessage + "No price or weight info recorded";
                                    }
                                    else
                                    {
                                        for (int b = 0; b < dv.Count; b++)
                                        {
                                            eBeefEventType et = (eBeefEventType)dv[b]["EventType"];
                                            bMessage = bMessage + et.ToString() + ":";
                                            bMessage = bMessage + ((DateTime)dv[b]["DoneDate"]).ToShortDateString() + " ";
                                            if (et == eBeefEventType.Price)
                                                bMessage = bMessage +  dv[b]["Price"].ToString().Trim(); 
                                            else
                                                bMessage = bMessage +  dv[b]["Weight"].ToString().Trim() + "Kg";
                                            bMessage = bMessage + "\n";
                                        }
                                    }
                                }
                                else
                                {
                                    bMessage = animals.ToString() + " animals contain Ear Tag " + earTag;
                                }

                                BreedingNotification bn = new BreedingNotification(enterpriseID, eNotificationMethod.SMS);
                                bn.SendSingleMessage(bMessage);

                            }
                            
                        }
                    }
                }
            }


            // Incoming messages that get past the keyword switch are recorded here, with the
            // received text, the resolved flag and any error, as a new row.
            addToDatabase();

        }

        /// <summary>
        /// Write a new entry out the sms table
        /// </summary>
        private void addToDatabase()
        {
            // This always uses a fresh DataAccess and writes a new row outside any transaction, so
            // the update path of writeToDatabase is not reached from here.
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        /// <summary>
        /// Writes routine 
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder newsqlString;

            if (pNewEntry)
            {

                // Insert into account type field
                newsqlString = new SqlStringBuilder(eSqlStringType.Insert);
            }

            else
            {


                // Create an update string
                newsqlString = new SqlStringBuilder(eSqlStringType.Update);

            }
            // The insert and the update use the same columns, and Type is added last through
            // LastNameValue.
            newsqlString.AddNameValue("SmsID", smsID);
            newsqlString.AddNameValue("EnterpriseID", enterpriseID);
            newsqlString.AddNameValue("Message", message);
            // DateTransmitted is the time the row is written, not the time the gateway call or the
            // incoming message happened.
            newsqlString.AddNameValue("DateTransmitted", DateTime.Now);
            newsqlString.AddNameValue("Direction", direction);
            newsqlString.AddNameValue("Error", error);
            newsqlString.AddNameValue("Keyword", keyword);
            newsqlString.AddNameValue("Resolved", resolved);
            newsqlString.LastNameValue("Type", msgType.ToString());

            if (pNewEntry)
            {
                // The builder's Columns and Values fill the insert. The update form instead uses
                // SetString and matches the row by the quoted SmsID.
                string sqlString = string.Format("INSERT INTO [SMSMessage] ({0}) VALUES ({1})",
                      newsqlString.Columns, newsqlString.Values);

                pDa.InsertRow(sqlString, pTransaction);
            }
            else
            {


                string sqlString = string.Format("UPDATE [SMSMessage] SET {0} WHERE SmsID = '{1}'", newsqlString.SetString,
                                                smsID);
                pDa.UpdateTable(sqlString, pTransaction, true);
            }

        }
    }
}
