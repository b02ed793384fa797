/*
 * Moves herd breeding data between this system and parlour software, in fixed-width, CSV or XML
 * layouts chosen by interfaceProtocol. Outbound, getCowBreedingEvents selects due events (and
 * parlour-noted done births) by the public Include flags and GroupID. BuildCowEventGrid folds them
 * into one summary row per cow in CowEvents, and the Build methods write rows or events to a
 * per-herd file or a string. Inbound, SilentUpload parses an export, skips items
 * DoesSimiliarEventExist already finds, queues the rest in lists and saves them in one
 * transaction; TranslateUploadedFile instead returns a preview grid. The constructor's
 * eventTranslationTable lets translateEvent map labels both ways, so set the flags before
 * building.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Globalization;
using System.Xml;
using DatabaseInteraction;
using AnimalManager;
using EnterpriseManager;
using FeedManager;
using LifecycleManager;
using UserManager;
using Utilities;

namespace ExternalInterfaceManager
{
	/// <summary>
	/// Each instance is bound to one herd, parlour manufacturer and interface protocol given at
	/// construction. Almost every method branches on interfaceProtocol, so supporting another
	/// protocol touches the constructor, BuildTGeneralCow, SilentUpload and TranslateUploadedFile.
	/// </summary>
	public class ParlourLink
	{
		/// <summary>
		/// Used for every outbound date field. It yields exactly eight characters, the same width
		/// as the eight-question-mark placeholder written when a date is missing, so fixed-width
		/// columns stay aligned either way.
		/// </summary>
		private const string T_DATE_FORMAT			= "yyyyMMdd";
		private const int EVENT_BACK_DATE = 3;

		/// <summary>
		/// Record identifiers: outbound lines start with them, and inbound parsing compares them
		/// with the first eight characters of each VN line. T_201863 marks a cow line and T_201866
		/// a yield line in the Taurus2 and Westfalia uploads. T_201861 starts the header line,
		/// A_900007 marks Alpro cow and feed lines, and A_990008 marks Alpro yield lines.
		/// </summary>
		private const string T_201863 =  "VN201863";
		private const string T_201861 =  "VH201861";
		private const string T_201866 =  "VN201866";
		private const string A_900007 =  "VN900007";
		private const string A_990008 =  "VN990008";
		/// <summary>
		/// Text placed in the third column of each feed line that BuildCrystalSDKEvents appends
		/// after the breeding-event lines.
		/// </summary>
		private const string CRYSTAL_SDK_FEED = "FeedSetting";

		/// <summary>
		/// T_EN then T_ZN close every Taurus-style and Alpro file through BuildTFooter; T_ZN alone
		/// also ends the ADAS file.
		/// </summary>
		private const string T_EN					= "EN";
		private const string T_ZN					= "ZN";

#region "header strings"
		/// <summary>
		/// Blocks written verbatim: AF_HDR opens every AfiMilk file, and each other AF_ block
		/// precedes one section of it. Line breaks and spacing are part of the output, so any edit
		/// here changes the written file byte for byte.
		/// </summary>
		private const string AF_HDR =		"CNAfi_Ms.dat, so from management system to Afifarm\r\n" +
											"CN------------------------------------------------\r\n" +
											"CHHeader data\r\n" +
											"DH99000100900000080009000030800090000406000900006240009000072400090000808000900009080\r\n" +
											"VH990001DD      19990625124300Management System       AfiFarm System          3.1     1.1";
		private const string AF_CALF_HDR = "CN*****Calving*****\r\n" +
											"CN        |Cow  ||   |Date ||   |Lact ||   |Mann ||   |Offs ||   |Twin ||   |Comm ||\r\n" +
											"DN03058500030259060000304010800003041702000030588060000303910100003260906000030219060";
		private const string AF_SCAN_HDR =	"CN*****Veterinary + Pregnancy*****\r\n" +
											"CN        |Cow  ||   |Date ||   |VName||   |Diagn||   |Treat||   |Drugs||   |Comme||\r\n" +
											"DN03162400030259060000316250800003032306000031341060000313420600003039306000032114060";
		private const string AF_DRY_HDR =	"CN*****Dry*****\r\n" +
											"CN        |Cow  ||   |Date ||   |Pharm||   |Comme||\r\n" +
											"DN03058400030259060000304130800003022806000030074060";
		private const string AF_INSEM_HDR =	"CN*****Insemination*****\r\n" +
											"CN        |Cow  ||   |Date ||   |Insem||   |Bull ||   |Semen||   |Comme||\r\n" +
											"DN030579000302590600003040908000030345060000305871500003008706000030070060";
		private const string AF_HEAT_HDR =	"CN*****Heat*****\r\n" +
											"CN        |Cow  ||   |Date ||   |Sympt||   |Comme||\r\n" +
											"DN03057800030259060000304050800003100006000030068060";
		private const string AF_EXIT_HDR =	"CN*****Exit*****\r\n" +
											"CN        |Cow  ||   |Date ||   |Type ||   |Reaso||   |Desti||   |Weigh||   |Docum||   |Price||   |Comme||\r\n" +
											"DN030536000302590600003057208000030573060000309990600003117806000030574040000321061800003210705000031041060";
		/// <summary>
		/// Taurus-style header lines. BuildTHeader writes the HDR pair, and BuildTaurusOutputFile
		/// writes T_COW_HDR1 followed by the one column line for the protocol. That column line has
		/// to agree with the row layout BuildTGeneralCow produces for the same protocol.
		/// </summary>
		private const string T_HDR_HDR1  =	"CN|Header information";
		private const string T_HDR_HDR2  =	"DH20186100000000080002015750800020157606000201681240002016822400020168408000201685080";
		private const string T_COW_HDR1  =	"CN|General cow data to the process computer";
		private const string T_COW_HDR2  =	"DN2018630020189606000201812150002000640200020169508000200042080002000500800020051308000201743080009000580200090008501000900059080";
		private const string T3_COW_HDR2  =	"DN201863002018960600020181215000200062030002016950800020004208000200050080002005130800020174308000900058020009000850100090005908000900094020";
		private const string T_COW_HDR_NP  =	"DN2018630020189606000201812040002000640200020169508000200042080002000500800020051308000201743080";
		private const string T_COW_HDR_BMI  =	"DN201863002018960600020181232000200064020002016950800020004208000200050080002005130800020174308000900058020009000850100090005908000989346060";
		/// <summary>
		/// Alpro header lines: AL_HDR_1 always, then one of AL_HDR_DRAFT, AL_HDR_NEW_COW or
		/// AL_HDR_2 by export mode, and AL_HDR_FEED ahead of the feed lines when IncludeFeed is
		/// set.
		/// </summary>
		private const string AL_HDR_1 =			"DH990001000000000800090000624000900008080009000111000090000208000900009080009000120800090000308000900004060";
		private const string AL_HDR_2 =			"DN90000700300001060003040640100030003508000300034080003003570800030037415000304058010003040610100030019408000351141080";
		private const string AL_HDR_NEW_COW =	"DN9000070031200806000304064010003000350800030003408000300357080003003741500030405801000304061010003001940800035114108000303930150";
		private const string AL_HDR_DRAFT = "DN9000070030000106000300092010003000930100030009401000300095010003000960100030010102000300102020";
		private const string AL_HDR_FEED = "DN9000070030000106000300197042";
		/// <summary>
		/// DairyMaster event labels. DM_SCAN tells the upload parsers to append the comment to the
		/// label before lookup, and DM_SERVICE is the translation key shared by both service event
		/// types.
		/// </summary>
		private const string DM_SCAN = "Pregnancy Check";
		private const string DM_SERVICE = "Inseminated";
		#endregion
		/// <summary>
		/// ADAS block lines serve both directions. BuildADASVetFile writes them as section headers,
		/// and the ADAS branch of SilentUpload compares each trimmed incoming DN line with them to
		/// decide which event type the following VN lines carry. A change here therefore alters
		/// both export and import.
		/// </summary>
		private const string ADAS_DRAFTING_BLOCK = "DN0000000090007006000002180090000021810200000218202000002183020000021840200000218502000002186020";
		private const string ADAS_CALVING_BLOCK = "DN     0  900070 60  900028 80";
		private const string ADAS_HEAT_BLOCK = "DN     0  900070 60  900055 80";
		private const string ADAS_INSEM_BLOCK = "DN     0  900070 60  900030 80  900076150";
		private const string ADAS_PD_BLOCK = "DN     0  900070 60  900059 80  900085010";
		private const string ADAS_DRY_BLOCK = "DN     0  900070 60  900044 80";
		private const string ADAS_YIELD_BLOCK = "DN     0  900070 6000201729 80  900042 41  900078 40";
		private const string ADAS_STATUS_BLOCK = "DN0000000090007006000900092030";
		private const string ADAS_DRY_STATUS =	" 12";
		/// <summary>
		/// Two-character placeholder written by the Taurus3 row when the insemination count is
		/// empty.
		/// </summary>
		private const string T_BLANK = "??";
		/// <summary>
		/// Fixed output names inside the herd folder; each export overwrites the previous file of
		/// the same name. DM_VET_FILENAME is shared by BuildADASVetFile and
		/// BuildDairyMasterVetFile, so either replaces the other's output.
		/// </summary>
		private const string T3_FILENAME					= "TAU_MS.3";
		private const string T2_FILENAME					= "TAU_MS.2";
		private const string AL_FILENAME					= "infile.txt";
		private const string AF_FILENAME					= "Afi_Ms.dat";
		private const string DM_VET_FILENAME				= "Vet.csv";
		/// <summary>
		/// Times attached to a milking date by processDmYield, so the morning, afternoon and night
		/// yields of one day get three distinct timestamps. This lets them be found again as
		/// existing records on a later upload.
		/// </summary>
		private const string DM_NIGHT_STRING = "23:00:00";
		private const string DM_PM_STRING = "17:00:00";
		private const string DM_AM_STRING = "08:00:00";
		public const string DIRECTORY_NAME				= @"C:\ParlourLink";

		/// <summary>
		/// Scopes every query, folder name and animal lookup in this class to one herd.
		/// </summary>
		private long internalHerdID;
		/// <summary>
		/// Its ToString text is stored as client, tester or source on the events and yields created
		/// during upload. It also selects the ENGS branch of SilentUpload.
		/// </summary>
		private eParlourManufacturerType manufacturer;
		/// <summary>
		/// Chooses the file layout in every build and parse method, and which translation rows the
		/// constructor loads.
		/// </summary>
		private eInterfaceProtocolType interfaceProtocol;
		/// <summary>
		/// Enterprise used by matchCreateSireStock when finding or creating sire stock for
		/// Uni2Sabre uploads. SilentUpload logs an error when it is 0 for that protocol but carries
		/// on.
		/// </summary>
		public long EnterpriseID = 0;
		/// <summary>
		/// When above 0, restricts exported cows to that group and is passed to the animal lookups
		/// of most upload branches; 0 means the whole herd.
		/// </summary>
		public int GroupID = 0;
		/// <summary>
		/// These flags select which event types getCowBreedingEvents returns for export. With all
		/// five false no query runs, and exports contain no events. IncludeFeed adds feed lines to
		/// the Alpro and CrystalSDK exports.
		/// </summary>
		public bool IncludeBirths = false;
		public bool IncludeServices = false;
		public bool IncludeHeats = false;
		public bool IncludeScans = false;
		public bool IncludeDryOffs = false;
		public bool IncludeFeed = false;
		/// <summary>
		/// Rows of external label, event type name and pregnant flag, loaded by the constructor for
		/// the current protocol and read only by translateEvent.
		/// </summary>
		private DataTable eventTranslationTable;
		/// <summary>
		/// Shared per-cow table. BuildCowEventGrid and TranslateUploadedFile append to it and
		/// nothing in this class clears it, so it grows with every call on the same instance.
		/// </summary>
		public DataTable CowEvents = new DataTable();
		/// <summary>
		/// Culture date format used to parse dates in DairyMaster, Crystal, DataFlow and AfiMilk
		/// uploads.
		/// </summary>
		public DateTimeFormatInfo DTFormat;

		/// <summary>
		/// Stores the herd, manufacturer, protocol and date format, then loads the translation rows
		/// for DairyMaster, Crystal, CrystalSDK, DataFlow or AfiMilk. Any other protocol leaves
		/// eventTranslationTable empty, so translateEvent returns an empty string for every label.
		/// The CowEvents columns are added last.
		/// </summary>
		public ParlourLink(long pInternalHerdID, eParlourManufacturerType pManufacturer, eInterfaceProtocolType pInterface,  DateTimeFormatInfo pDTF)
		{
			internalHerdID = pInternalHerdID;
			manufacturer = pManufacturer;
			interfaceProtocol = pInterface;
			
			// fw events <=> m event types
			eventTranslationTable = new DataTable();
			// type holds the parlour's label, and fwType the eBreedingEventType name that
			// Enum.Parse turns back into the enum. pregnant holds the 0 or 1 that separates two
			// rows sharing a type, as with positive and negative scans.
			eventTranslationTable.Columns.Add("type", typeof(string));
			eventTranslationTable.Columns.Add("fwType", typeof(string));
			eventTranslationTable.Columns.Add("pregnant", typeof(int));
			DTFormat = pDTF;

			// DairyMaster keys end in a comma because the upload parsers look up the label joined
			// to its comment with a comma. Only scan keys carry text after it: a Pregnancy Check
			// line commented Pregnant becomes Pregnancy Check,+ and matches the Scan row with
			// pregnant 1.
			if(interfaceProtocol == eInterfaceProtocolType.DairyMaster)
			{
				DataRow newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Calved,";
				newRow["fwType"] = eBreedingEventType.Birth.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				// DM_SERVICE appears twice, once per service type. Looking up Inseminated matches
				// both rows; translateEvent sorts by fwType, so AIService comes before BullService
				// and every inbound service is treated as AI. Outbound, either service type finds
				// its own row and writes Inseminated.
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = DM_SERVICE;
				newRow["fwType"] = eBreedingEventType.BullService.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = DM_SERVICE;
				newRow["fwType"] = eBreedingEventType.AIService.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Pregnancy Check,+";
				newRow["fwType"] = eBreedingEventType.Scan.ToString();
				newRow["pregnant"] = 1;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Pregnancy Check,-";
				newRow["fwType"] = eBreedingEventType.Scan.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Dried Off,";
				newRow["fwType"] = eBreedingEventType.DryOff.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Heat,";
				newRow["fwType"] = eBreedingEventType.Heat.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
			}
			else if(interfaceProtocol == eInterfaceProtocolType.Crystal)
			{
				// Crystal labels are whole words with no comment part. Positive and negative scans
				// differ only by label, and there is no bull service row, so a BullService event
				// exports with an empty label.
				DataRow newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Calved";
				newRow["fwType"] = eBreedingEventType.Birth.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Oestrus";
				newRow["fwType"] = eBreedingEventType.Heat.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Service";
				newRow["fwType"] = eBreedingEventType.AIService.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Pregn. diag. neg.";
				newRow["fwType"] = eBreedingEventType.Scan.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Pregn. diag. pos.";
				newRow["fwType"] = eBreedingEventType.Scan.ToString();
				newRow["pregnant"] = 1;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Dry";
				newRow["fwType"] = eBreedingEventType.DryOff.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
			}
			else if(interfaceProtocol == eInterfaceProtocolType.CrystalSDK)
			{
				// CrystalSDK events arrive as numeric codes held as strings. Code 3 maps to both
				// service types and, as with DM_SERVICE, an inbound lookup returns AIService
				// first; codes 6 and 8 give a negative and a positive scan.
				DataRow newRow = eventTranslationTable.NewRow();
				newRow["type"] = "0";
				newRow["fwType"] = eBreedingEventType.Birth.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "2";
				newRow["fwType"] = eBreedingEventType.Heat.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "3";
				newRow["fwType"] = eBreedingEventType.AIService.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "3";
				newRow["fwType"] = eBreedingEventType.BullService.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "6";
				newRow["fwType"] = eBreedingEventType.Scan.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "8";
				newRow["fwType"] = eBreedingEventType.Scan.ToString();
				newRow["pregnant"] = 1;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "9";
				newRow["fwType"] = eBreedingEventType.DryOff.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
			}
			else if(interfaceProtocol == eInterfaceProtocolType.DataFlow)
			{
				// Calving and Freshening both map to Birth, so inbound either label becomes a
				// birth. An outbound birth matches both rows and writes whichever label the view
				// lists first.
				DataRow newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Calving";
				newRow["fwType"] = eBreedingEventType.Birth.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Freshening";
				newRow["fwType"] = eBreedingEventType.Birth.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Heat";
				newRow["fwType"] = eBreedingEventType.Heat.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Breeding";
				newRow["fwType"] = eBreedingEventType.AIService.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Negative Pregnancy Test";
				newRow["fwType"] = eBreedingEventType.Scan.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Positive Pregnancy Test";
				newRow["fwType"] = eBreedingEventType.Scan.ToString();
				newRow["pregnant"] = 1;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Dry-off";
				newRow["fwType"] = eBreedingEventType.DryOff.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
			}
			else if(interfaceProtocol == eInterfaceProtocolType.AfiMilk)
			{
				// AfiMilk has a single Scan row with pregnant 0, so pregnancy is not taken from
				// the label; the AfiMilk upload reads it from a remark column instead.
				DataRow newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Calving";
				newRow["fwType"] = eBreedingEventType.Birth.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Heat";
				newRow["fwType"] = eBreedingEventType.Heat.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Insemination";
				newRow["fwType"] = eBreedingEventType.AIService.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Natural Breeding";
				newRow["fwType"] = eBreedingEventType.BullService.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Veterinary";
				newRow["fwType"] = eBreedingEventType.Scan.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
				newRow = eventTranslationTable.NewRow();
				newRow["type"] = "Dry";
				newRow["fwType"] = eBreedingEventType.DryOff.ToString();
				newRow["pregnant"] = 0;
				eventTranslationTable.Rows.Add(newRow);
			}
			// The column set covers both uses of CowEvents: the latest event dates per cow from
			// BuildCowEventGrid, and the staged parlour values, calf and sire details from
			// TranslateUploadedFile. Date columns stay DBNull where a cow has no such event, and
			// the export code relies on that to write placeholders.
			CowEvents.Columns.Add("FreezeBrand", typeof(string));
			CowEvents.Columns.Add("FreezeBrandNo", typeof(int));
			CowEvents.Columns.Add("NationalID", typeof(string));
			CowEvents.Columns.Add("InternalAnimalID", typeof(long));
			CowEvents.Columns.Add("ElectronicID", typeof(string));
			CowEvents.Columns.Add("GroupNumber", typeof(string));
			CowEvents.Columns.Add("Notes", typeof(string));
			CowEvents.Columns.Add("DateOfBirth", typeof(DateTime));
			CowEvents.Columns.Add("CalvingDate", typeof(DateTime));
			CowEvents.Columns.Add("InseminationDate", typeof(DateTime));
			CowEvents.Columns.Add("DryOffDate", typeof(DateTime));
			CowEvents.Columns.Add("HeatObservationDate", typeof(DateTime));
			CowEvents.Columns.Add("LactationNo", typeof(int));
			CowEvents.Columns.Add("InseminationNo", typeof(int));
			CowEvents.Columns.Add("PregnancyResult", typeof(int));
			CowEvents.Columns.Add("PregnancyCheckDate", typeof(DateTime));
			CowEvents.Columns.Add("SireName", typeof(string));
			CowEvents.Columns.Add("SireHBN", typeof(string));
			CowEvents.Columns.Add("CalfTag", typeof(string));
			CowEvents.Columns.Add("CalfSex", typeof(string));
			CowEvents.Columns.Add("CalfSire", typeof(string));
			CowEvents.Columns.Add("CalfSireStockID", typeof(string));
		}
		#region getDate

		/// <summary>
		/// Reads a six-character year-month-day string, taking the two-digit year as 20yy. An
		/// impossible month or day is logged and returns DateTime with zero ticks. Non-digit year
		/// characters make int.Parse throw to the caller, since that parse sits outside the try.
		/// Only the ENGS upload calls it.
		/// </summary>
		private DateTime getDate(string pDate)
		{
			int year		= int.Parse("20" + pDate.Substring(0, 2));
			//
			DateTime date =new DateTime(0);
			try
			{
				date = new DateTime(year,
									Convert.ToInt32(pDate.Substring(2, 2)),
									Convert.ToInt32(pDate.Substring(4, 2)),
									0,
									0,
									0);
			}
			catch(Exception ex)
			{
				string msg = String.Format("Dont recognise date " + pDate);
				ErrorLog erl = new ErrorLog(ex, msg);

			}
			return date;

		}
		#endregion

		#region getDraftingList
		/// <summary>
		/// Get a list of drafted cows. Used when updating parlour herd lists
		/// </summary>
		/// <param name="pFrom"></param>
		/// <param name="pTo"></param>
		/// <returns></returns>
		private DataTable getDraftingList(DateTime pFrom, DateTime pTo)
		{
			// Joins Animal to DraftingList for the herd and keeps animals not superseded whose
			// draft starts or ends between pFrom and pTo inclusive. A draft starting before pFrom
			// and ending after pTo meets neither condition and is not returned. Dates are written
			// in SystemConstants.CULTURE format inside the SQL text.
			DataAccess dataAccess = new DataAccess();
			string criteria = String.Format(" AND A.Superceded = 0 AND ((B.StartDraft >= '{0}' AND B.StartDraft <= '{1}') OR (B.EndDraft >= '{0}' AND B.EndDraft <= '{1}'))",
				pFrom.ToString(SystemConstants.CULTURE), pTo.ToString(SystemConstants.CULTURE));
			dataAccess.LoadJoinDatabaseTable("InternalAnimalID", "A.InternalHerdID", internalHerdID, "Animal", "DraftingList", criteria);
			return dataAccess.ds.Tables[0];			
		}
		#endregion

		#region CowBreedingEvents

		/// <summary>
		/// get grid of cow events
		/// </summary>
		/// <returns></returns>
		private DataTable getCowBreedingEvents(DateTime pFrom, DateTime pTo)
		{
			// Builds the extra SQL criteria for ListDueDoneHerdBreedingEvents: breeding animals
			// AND (state Due, or a parlour-noted done birth) AND (one clause per selected event
			// type), optionally AND group. With IncludeServices and IncludeScans set, the type
			// group reads BullService OR AIService OR Scan. When no Include flag is set the type
			// group would be empty, so the query is skipped and an empty table with no columns is
			// returned.
			BreedingEventList beList = new BreedingEventList();
			DataTable pBreedingEventTable = new DataTable();
			string extraCriteria = String.Format("AND Animal.UsedForBreeding = '1' AND (LifeCycleRecord.State = '{0}' ",(int)eEventState.Due);
			
			if(IncludeBirths)
			{
				// Done births are also returned when their note is From Parlour, the text
				// SilentUpload assigns to births it records, so those births keep appearing in
				// exports.
				extraCriteria += String.Format(" OR (LifeCycleRecord.State = {0} AND LifeCycleRecord.Notes='From Parlour' AND BreedingEvent.EventType = {1})",(int)eEventState.Done, (int)eBreedingEventType.Birth);
			}

			// Closes the state group and opens the event-type group; the closing bracket is
			// appended after the last type clause.
			extraCriteria += ") AND (";
			// Records whether a type clause has been added, so that OR goes only between clauses
			// and the query runs only when at least one type was chosen.
			bool includeSchedOr = false;


			if(IncludeBirths)
			{
				includeSchedOr = true;
				extraCriteria += String.Format(" BreedingEvent.EventType = '{0}' ",(int)eBreedingEventType.Birth);
			}
			
			if(IncludeServices)
			{
				if(includeSchedOr)
					extraCriteria += " OR ";

				extraCriteria += String.Format(" BreedingEvent.EventType = '{0}' OR BreedingEvent.EventType = '{1}' ",(int)eBreedingEventType.BullService,(int)eBreedingEventType.AIService);

				includeSchedOr = true;
			}
			
			if(IncludeHeats)
			{
				if(includeSchedOr)
					extraCriteria += " OR ";
				// EarlyHeat is fetched together with Heat. The CSV export folds it into Heat
				// because the translation table has no EarlyHeat row.
				extraCriteria += String.Format(" BreedingEvent.EventType = '{0}' OR BreedingEvent.EventType = '{1}' ",(int)eBreedingEventType.Heat,(int)eBreedingEventType.EarlyHeat);

				includeSchedOr = true;
			}

			if(IncludeScans)
			{
				if(includeSchedOr)
					extraCriteria += " OR ";
				extraCriteria += String.Format(" BreedingEvent.EventType = '{0}' ",(int)eBreedingEventType.Scan);

				includeSchedOr = true;
			}
			if(IncludeDryOffs)
			{
				if(includeSchedOr)
					extraCriteria += " OR ";

				extraCriteria += String.Format(" BreedingEvent.EventType = '{0}' ",(int)eBreedingEventType.DryOff);

				includeSchedOr = true;
			}
			extraCriteria += ")";
			if(includeSchedOr)
			{
				// The group filter is added outside the closing bracket, so it narrows every
				// selected event type.
				if(GroupID > 0)
				extraCriteria += " AND Animal.[Group] = " + GroupID;
				pBreedingEventTable = beList.ListDueDoneHerdBreedingEvents(internalHerdID, pFrom, pTo, extraCriteria);
			}
			return pBreedingEventTable;
		}

		#endregion

		#region build CSV string
		/// <summary>
		/// Build the cow event CSV string
		/// Used for Crystal type systems
		/// put here so it can be used from stand alone
		/// </summary>
		/// <returns></returns>
		private string buildBreedEventCSVString(DateTime pFrom, DateTime pTo)
		{
			// Writes one line per event: freeze brand, done date in short-date form, translated
			// label, sire name and service type name, sorted by FreezeBrand then DoneDate.
			// FreezeBrand is a string column, so brand 10 sorts before brand 9. Rows with a blank
			// brand are skipped. The output is shared by the DairyMaster vet file and the
			// CrystalSDK string.
			string str = "";

			DataView dV = new DataView(getCowBreedingEvents(pFrom, pTo));
			if(dV.Count > 0)
			{
				dV.Sort = "FreezeBrand, DoneDate";
				for(int i=0;i<dV.Count;i++)
				{
					if(dV[i]["FreezeBrand"].ToString().Trim() == "")
						continue;

					// EarlyHeat has no translation row, so it is exported under the Heat label.
					eBreedingEventType et = (eBreedingEventType)dV[i]["EventType"];

					if(et == eBreedingEventType.EarlyHeat)
						et = eBreedingEventType.Heat;

					// PregnancyResult picks between scan rows. Under DairyMaster a scan with
					// result 1 translates to Pregnancy Check,+, and its comma fills both the Event
					// and Comment columns of the written line.
					int pregnancyResult = (int)dV[i]["PregnancyResult"];
					int pregnant;
					string sname = "";
					string sirestr="";
					// Only services carry sire text. For AI it is the sire stock name when
					// SireStockID is set, otherwise the free-text service name; for a bull service
					// it is the bull's name and ear tag joined by a space. sirestr holds the event
					// type name in both cases.
					if(et == eBreedingEventType.AIService )
					{
						sirestr = et.ToString();
						long sireID = (long)dV[i]["SireStockID"];
						if(sireID != 0)
						{
							SireStock ss1 = new SireStock();
							sname = ss1.View(sireID)["Name"].ToString().Trim();
						}
						else
							sname = dV[i]["NameOfService"].ToString().Trim();
					}
					else if(et == eBreedingEventType.BullService)
					{
						sirestr = et.ToString();
						sname = dV[i]["NameBullPresent"].ToString().Trim() + " " + dV[i]["EarTagBullPresent"].ToString().Trim();
					}
					// DoneDate is DBNull for events still due, so the cast throws and the catch
					// retries births with their DueDate. Any other undone event, or a brand that
					// int.Parse cannot read, is dropped without a line. int.Parse also strips
					// leading zeros, so brand 007 is written as 7.
					try
					{
						str += int.Parse(dV[i]["FreezeBrand"].ToString().Trim()) + "," +
							((DateTime)dV[i]["DoneDate"]).ToShortDateString() + "," +
							translateEvent(et.ToString(), pregnancyResult, true, out pregnant) + "," +
							sname + "," +
							sirestr + "\n";
					}
					catch
					{
						try
						{
							if(et == eBreedingEventType.Birth)		
							{
								str += int.Parse(dV[i]["FreezeBrand"].ToString().Trim()) + "," +
									((DateTime)dV[i]["DueDate"]).ToShortDateString() + "," +
									translateEvent(et.ToString(), pregnancyResult, true, out pregnant) + "," +
									sname + "," +
									sirestr + "\n";
							}
						}
						catch{}
						continue;
					}
				}
			}
			return str;
		}
		#endregion

		/// <summary>
		/// Maps an event label in either direction using eventTranslationTable. With fromFw true,
		/// pEventType is an eBreedingEventType name, pregnancyResult must match the row's pregnant
		/// value, and the parlour label is returned. With fromFw false, pEventType is the parlour
		/// label and the type name is returned for Enum.Parse. pregnant receives the matched row's
		/// flag. With no match the result is an empty string and pregnant stays 0, which the upload
		/// parsers treat as an unknown event.
		/// </summary>
		private string translateEvent(string pEventType, int pregnancyResult, bool fromFw, out int pregnant)
		{
			pregnant = 0;

			string filter = String.Format("type = '{0}'", pEventType);
			string fld = "fwType";
			if(fromFw)
			{
				// Pregnant is compared in the row filter, so a pregnancyResult of 1 only matches
				// rows whose flag is 1. Non-scan rows are stored with 0, so any other result value
				// finds nothing for them.
				filter = String.Format("fwType = '{0}' and Pregnant = '{1}'", pEventType, pregnancyResult);
				fld = "type";
			}

			DataView dV = new DataView(eventTranslationTable);
			// When several rows share a key, the fwType order decides which is returned first.
			dV.Sort = "fwType";
			dV.RowFilter = filter;

			
			if(dV.Count == 0)
			{
				return "";
			}
			pregnant = (int)dV[0]["Pregnant"];
			return dV[0][fld].ToString().Trim();
		}

		/// <summary>
		/// Summarises the last three years of selected events into one CowEvents row per cow. Rows
		/// are sorted by brand and newest DoneDate first, so within each cow the first event of a
		/// kind is its latest; once a birth is seen, older services, scans, dry-offs and heats are
		/// ignored. A row is written when the next row belongs to another animal. Cows on the farm
		/// today with no selected events then get a bare identity row. The rows are appended to
		/// CowEvents, which is also returned.
		/// </summary>
		public DataTable BuildCowEventGrid()
		{
			DataTable cowEvents = getCowBreedingEvents(DateTime.Now.AddYears(-3), DateTime.Now);

			DataView dv = new DataView(cowEvents);

			// Holds every animal id already summarised, so the second pass does not add a bare row
			// for the same cow.
			ArrayList addedCows = new ArrayList();
			if(cowEvents.Rows.Count > 0)
				dv.Sort = "FreezeBrand, DoneDate desc";

			// One row is filled across consecutive events of the same cow and replaced by a fresh
			// row once that cow's last event has been read.
			DataRow row = CowEvents.NewRow();

			// Per-cow flags: each keeps the first, that is newest, value of its kind, and all are
			// reset when the cow's row is written.
			bool foundCalv = false;
			bool foundHeat = false;
			bool foundServ = false;
			bool foundScan = false;
			int iNseminations = 0;

			for(int i=0;i<dv.Count;i++)
			{
				long animalIntID = (long)dv[i]["InternalAnimalID"];

				addedCows.Add(animalIntID);

				eBreedingEventType et = (eBreedingEventType)dv[i]["EventType"];

				if(et == eBreedingEventType.Birth)
				{
					if(!foundCalv)
					{
						// A birth still due has no DoneDate, so its expected date is used as the
						// calving date.
						if((eEventState)dv[i]["State"] == eEventState.Due)
						{
							row["CalvingDate"] = dv[i]["DueDate"];
						}
						else
						{
							row["CalvingDate"] = dv[i]["DoneDate"];
						}
						foundCalv = true;
					}
				}

				if(et == eBreedingEventType.AIService || et == eBreedingEventType.BullService)
				{
					// Only the newest service before any birth sets the insemination date and
					// sire.
					if(!foundCalv && !foundServ)
					{
						row["InseminationDate"] = dv[i]["DoneDate"];

						long sireID = 0;
						// ToString gives an empty string for DBNull, so the lookup only runs for a
						// stored nonzero id. Without one, the sire name falls back to the
						// free-text service name and then to the bull's name.
						if(dv[i]["SireStockID"].ToString().Trim() != "" &&
						dv[i]["SireStockID"].ToString().Trim() != "0" )
						{
							sireID = (long)dv[i]["SireStockID"];
							SireStock ss = new SireStock();

							DataRow sireRow = ss.View(sireID);
							row["SireHBN"] = sireRow["HerdBookNumber"].ToString().Trim();
							row["SireName"] = sireRow["Name"].ToString().Trim();
						}
						else
						{
							row["SireName"] = dv[i]["NameOfService"].ToString().Trim();
							if(row["SireName"].ToString().Trim() == "")
								row["SireName"] = dv[i]["NameBullPresent"].ToString().Trim();
						}
						
						foundServ = true;
					}
					// Counts every service that precedes the first birth in sort order,
					// independent of foundServ. Rows AI, AI, Birth, AI give an insemination date
					// from the first row and a count of 2.
					if(!foundCalv)
						iNseminations++;
				}

				if(et == eBreedingEventType.Scan)
				{
					if(!foundCalv && !foundScan)
					{
						row["PregnancyCheckDate"] = dv[i]["DoneDate"];
						row["PregnancyResult"] = dv[i]["PregnancyResult"];
						foundScan = true;
					}
				}

				// There is no found flag here, so each dry-off before a birth overwrites the last,
				// and the value kept is the last one in sort order.
				if(et == eBreedingEventType.DryOff )
				{
					if(!foundCalv)
						row["DryOffDate"] = dv[i]["DoneDate"];
				}

				if(et == eBreedingEventType.Heat || et == eBreedingEventType.EarlyHeat)
				{
					if(!foundCalv && !foundHeat)
					{
						row["HeatObservationDate"] = dv[i]["DoneDate"];
						foundHeat = true;
					}
				}

				// The cow's row is complete when the next row is for another animal or there is no
				// next row. Short-circuit evaluation keeps dv[i+1] from being read past the end.
				if(i+1 == dv.Count || animalIntID != (long)dv[i+1]["InternalAnimalID"])
				{
					row["InternalAnimalID"] = dv[i]["InternalAnimalID"];
					row["FreezeBrand"] = dv[i]["FreezeBrand"];
					row["FreezeBrandNo"] = Animal.GetOrderFreezeBrandNo(dv[i]["FreezeBrand"].ToString().Trim());
					row["ElectronicID"] = dv[i]["ElectronicID"];
					row["GroupNumber"] = dv[i]["Group"];
					row["InseminationNo"] = iNseminations;
					row["DateOfBirth"] = dv[i]["DateOfBirth"];
					// Lactation number is CurrentBreedingStage minus 1, so stage 3 gives lactation
					// 2. The Uni2Sabre and DairyMaster upload paths add 1 when storing a stage.
					row["LactationNo"] = (int)dv[i]["CurrentBreedingStage"] - 1;
					CowEvents.Rows.Add(row);
					row = CowEvents.NewRow();
					foundCalv = false;
					foundHeat = false;
					foundServ = false;
					foundScan = false;
					iNseminations = 0;
				}
			}

			// Second pass: cows present on today's date that had no selected event still need a
			// row, limited to GroupID when it is set.
			Herd herd = new Herd(internalHerdID);

			DataTable j = herd.ListCowsOnBcm(DateTime.Today);

			for(int i=0; i < j.Rows.Count; i++)
			{
				long animalIntID = (long)j.Rows[i]["InternalAnimalID"];

				if(GroupID > 0 && (int)j.Rows[i]["Group"] != GroupID)
					continue;

				if(!addedCows.Contains(animalIntID))
				{
					row = CowEvents.NewRow();
					row["InternalAnimalID"] = j.Rows[i]["InternalAnimalID"];
					row["FreezeBrand"] = j.Rows[i]["FreezeBrand"];
					row["FreezeBrandNo"] = Animal.GetOrderFreezeBrandNo(j.Rows[i]["FreezeBrand"].ToString().Trim());
					row["ElectronicID"] = j.Rows[i]["ElectronicID"];
					row["GroupNumber"] = j.Rows[i]["Group"];
					row["DateOfBirth"] = j.Rows[i]["DateOfBirth"];
					row["LactationNo"] = (int)j.Rows[i]["CurrentBreedingStage"] - 1;
					CowEvents.Rows.Add(row);
				}
			}
			return CowEvents;
		}

		public string BuildTaurusOutputFile()
		{			
			return BuildTaurusOutputFile(false);
		}

		/// <summary>
		/// Writes the Taurus-style cow file into the herd's folder: header lines, a cow section
		/// caption, the column line for the protocol, one line per cow from BuildTGeneralCow, and
		/// the footer. Taurus2 and Needap use the version-2 file name and every other protocol the
		/// version-3 name. Only the file name is returned, not its folder.
		/// </summary>
		public string BuildTaurusOutputFile(bool pDownloadDraftingList )
		{			
			// create taurus file			
			string fileName = T3_FILENAME;

			if(interfaceProtocol == eInterfaceProtocolType.Taurus2 ||
				interfaceProtocol == eInterfaceProtocolType.Needap)
				fileName = T2_FILENAME;


			// check that the herd directory exists
			DirectoryInfo di = new DirectoryInfo(@"C:\Parlour");
			// Creates the folder named after the herd id. Calling it when the folder already
			// exists does not fail, so this runs on every export.
			di.CreateSubdirectory(Convert.ToString(internalHerdID));


			FileInfo file = new FileInfo(@"C:\Parlour\" + internalHerdID + @"\" + fileName);
			// CreateText replaces any earlier file of the same name.
			StreamWriter writer = file.CreateText();				

			BuildTHeader(ref writer);
			writer.WriteLine(T_COW_HDR1);
			// The column line written here has to describe the same fields, in the same order, as
			// the row branch BuildTGeneralCow picks for this protocol.
			if(interfaceProtocol == eInterfaceProtocolType.Needap)
				writer.WriteLine(T_COW_HDR_NP);
			else if(interfaceProtocol == eInterfaceProtocolType.Taurus3)

				writer.WriteLine(T3_COW_HDR2);
			else if(interfaceProtocol == eInterfaceProtocolType.BoumaticBMI)
			   writer.WriteLine(T_COW_HDR_BMI);			
			else
				writer.WriteLine(T_COW_HDR2);
			BuildTGeneralCow(ref writer);
			BuildTFooter(ref writer);

			writer.Close();

			return file.Name;
		}

		/// <summary>
		/// Writes the AfiMilk file for events in pFrom..pTo: exits from ListMovedCows first, then
		/// due calvings, heats, services, dry-offs and scans. Each section is headed by its block
		/// only when it has rows. Every data line is VN, a record code, the brand right-aligned in
		/// six characters, a yyyyMMdd date, coded fields and question-mark filler. Only events in
		/// state Due are written, and getCowBreedingEvents returns only the types enabled by the
		/// Include flags.
		/// </summary>
		public string BuildAFIMilkOutputFile(DateTime pFrom, DateTime pTo)
		{
			// create Afimilk file
			string fileName = AF_FILENAME;
			Herd herd = new Herd(internalHerdID);

			DataSet movedCows = herd.ListMovedCows(pFrom, pTo);
			DataTable allBreedingEvents = getCowBreedingEvents(pFrom, pTo);

			// check that the herd directory exists
			DirectoryInfo di = new DirectoryInfo(@"C:\Parlour");
			di.CreateSubdirectory(Convert.ToString(internalHerdID));


			FileInfo file = new FileInfo(@"C:\Parlour\" + internalHerdID + @"\" + fileName);
			StreamWriter writer = file.CreateText();		
			// The fixed header is written first, whether or not any section follows.
			writer.WriteLine(AF_HDR);

			DataView dV = new DataView(movedCows.Tables[0]);

			if(dV.Count > 0)
				writer.WriteLine(AF_EXIT_HDR);
			
			for(int i=0;i<dV.Count;i++)
			{				
				string date		= ((DateTime)dV[i]["DateOfMovement"]).ToString(T_DATE_FORMAT);				
				// Moved cows get one reason code and deceased ones another; the codes are written
				// as given.
				string reason = "030057";
				if((int)dV[i]["State"] == (int)eAnimalState.Deceased)
				{
					reason = "030368";
				}
				// Each exit line carries the brand right-aligned in six characters, the movement
				// date, the reason code and question-mark filler.
				string str		= String.Format("VN030536{0}{1}{2}?????????????????????????????????????????????",
					dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6), // 2-8
					date,											// 9-16
					reason);						// 17-24 
				writer.WriteLine(str);
			}					
			
			dV = new DataView(allBreedingEvents);
			// Calvings are taken from due events only; done births that getCowBreedingEvents also
			// returns are left out.
			dV.RowFilter = String.Format("EventType = {0}  AND State = {1}",(int)eBreedingEventType.Birth,(int)eEventState.Due);
			// remove multiple calvings
			ArrayList addedCows = new ArrayList();			
			if(dV.Count > 0)
				writer.WriteLine(AF_CALF_HDR);			
			for(int i=0;i<dV.Count;i++)
			{			
				if(!addedCows.Contains(dV[i]["FreezeBrand"].ToString().Trim()))
				{
					addedCows.Add(dV[i]["FreezeBrand"].ToString().Trim());
					
					string date		= ((DateTime)dV[i]["DueDate"]).ToString(T_DATE_FORMAT);
					// CurrentBreedingStage is written as two digits via D2, so stage 3 becomes 03,
					// followed by the fixed bloodline code.
					int lactation	= int.Parse(dV[i]["CurrentBreedingStage"].ToString().Trim());
					string BloodLine = "0301021";
					string str		= String.Format("VN030585{0}{1}{2:D2}{3}????????????",
						dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6),	// 2-8
						date,												// 9-16
						lactation,											// 17-22 
						BloodLine);
					
					writer.WriteLine(str);
				}
			}			

			dV = new DataView(allBreedingEvents);
			// Heat lines always carry the same description code after the due date.
			dV.RowFilter = String.Format("EventType = {0}  AND State = {1}",(int)eBreedingEventType.Heat,(int)eEventState.Due);
			if(dV.Count > 0)
				writer.WriteLine(AF_HEAT_HDR);
			for(int i=0;i<dV.Count;i++)
			{			
				
				string date		= ((DateTime)dV[i]["DueDate"]).ToString(T_DATE_FORMAT);
				string description			= "030050";
				string str		= String.Format("VN030578{0}{1}{2}??????",
					dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6),	// 2-8
					date,												// 9-16
					description);											// 17-22 
				writer.WriteLine(str);
			}
			
			dV = new DataView(allBreedingEvents);
			// Both service types share one section.
			dV.RowFilter = String.Format("(EventType = {0} OR EventType = {1})  AND State = {2}",(int)eBreedingEventType.AIService, (int)eBreedingEventType.BullService,(int)eEventState.Due);
			if(dV.Count > 0)
				writer.WriteLine(AF_INSEM_HDR);
			for(int i=0;i<dV.Count;i++)
			{			
				string date		= ((DateTime)dV[i]["DueDate"]).ToString(T_DATE_FORMAT);
				// The sire field is the bull's ear tag, or the service name when that is blank. It
				// is replaced by the sire stock herd book number when a stock id exists. The cast
				// sits in a try because a DBNull id throws; the id then stays 0.
				string sireTag = dV[i]["EarTagBullPresent"].ToString().Trim();
				if(sireTag == "")
					sireTag = dV[i]["NameofService"].ToString().Trim();
				long sireID = 0;
				try
				{
					sireID = (long)dV[i]["SireStockID"];
				}
				catch
				{}

				if(sireID != 0)
				{
					SireStock ss1 = new SireStock();
					sireTag = ss1.View(sireID)["HerdBookNumber"].ToString().Trim();
				}


				string str		= String.Format("VN030579{0}{1}??????{2}????????????",
					dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6),	// 2-8
					date,												// 9-16
					sireTag.PadLeft(15));
				writer.WriteLine(str);
			}
			
			dV = new DataView(allBreedingEvents);
			// Dry-off lines carry only brand and due date before the filler.
			dV.RowFilter = String.Format("EventType = {0}  AND State = {1}",(int)eBreedingEventType.DryOff,(int)eEventState.Due);
			if(dV.Count > 0)
				writer.WriteLine(AF_DRY_HDR);
			for(int i=0;i<dV.Count;i++)
			{			
				string date		= ((DateTime)dV[i]["DueDate"]).ToString(T_DATE_FORMAT);
				string str		= String.Format("VN030584{0}{1}????????????",
					dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6),	// 2-8
					date );												// 9-16 
				writer.WriteLine(str);
			}
			
			dV = new DataView(allBreedingEvents);
			dV.RowFilter = String.Format("EventType = {0}  AND State = {1}",(int)eBreedingEventType.Scan,(int)eEventState.Due);
			if(dV.Count > 0)
				writer.WriteLine(AF_SCAN_HDR);
			for(int i=0;i<dV.Count;i++)
			{
				string date		= ((DateTime)dV[i]["DueDate"]).ToString(T_DATE_FORMAT);
				
				// Result 1 selects the other result code; any other value, DBNull included, keeps
				// the default.
				string resultCode = "030240";
				if(dV[i]["PregnancyResult"].ToString().Trim() == "1")
					resultCode	="030239";
				
				string str		= String.Format("VN031624{0}{1}??????{2}??????????????????",
					dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6),	// 2-8
					date,												// 9-16
					resultCode);											// 17-22 
				writer.WriteLine(str);
			}

			writer.Close();

			return file.Name;
		}

		/// <summary>
		/// Defaults to a full export rather than drafts only.
		/// </summary>
		public string BuildAlproOutputFile(bool pIsNewCow)
		{
			return BuildAlproOutputFile(pIsNewCow, false);
		}

		/// <summary>
		/// Writes the Alpro infile: fixed header, a VH line stamped with the current time, then one
		/// body chosen in this order. That is today's drafting list when pDraftOnly, otherwise cow
		/// lines with electronic ids when pIsNewCow, otherwise plain cow lines. Feed lines follow
		/// when IncludeFeed is set, then the footer.
		/// </summary>
		public string BuildAlproOutputFile(bool pIsNewCow, bool pDraftOnly)
		{
			// create Alpro file
			string fileName = AL_FILENAME;

			// check that the herd directory exists
			DirectoryInfo di = new DirectoryInfo(@"C:\Parlour");
			di.CreateSubdirectory(Convert.ToString(internalHerdID));


			FileInfo file = new FileInfo(@"C:\Parlour\" + internalHerdID + @"\" + fileName);
			StreamWriter writer = file.CreateText();
			writer.WriteLine(AL_HDR_1);
			// The time field is hours, minutes and seconds, each padded to two digits, so 7:05:09
			// becomes 070509.
			string str		= String.Format("VH990001DD      JaldeZo                      JaldeZo        ALPRO_DD660     {0}{1}",
				DateTime.Now.Date.ToString(T_DATE_FORMAT), // 23-30
				DateTime.Now.TimeOfDay.Hours.ToString().PadLeft(2, '0') + DateTime.Now.TimeOfDay.Minutes.ToString().PadLeft(2, '0') + DateTime.Now.TimeOfDay.Seconds.ToString().PadLeft(2, '0')		);	// 31 40
			writer.WriteLine(str);
			if(pDraftOnly)
			{
				DateTime start = DateTime.Now.Date;
				// Covers drafts starting or ending between midnight today and midnight tomorrow.
				DataTable dt = getDraftingList(start, DateTime.Now.AddDays(1).Date);
				if(dt.Rows.Count > 0)
				{
					writer.WriteLine(AL_HDR_DRAFT);
					for(int i=0;i<dt.Rows.Count;i++)
					{
						string fb = dt.Rows[i]["FreezeBrand"].ToString().Trim();
						// Each drafted cow gets the A_900007 prefix, its brand right-aligned in
						// six characters and a fixed code tail.
						writer.WriteLine(String.Format("VN900007{0}100010001", fb.PadLeft(6)));
					}
				}
			}
			else if(pIsNewCow)
			{
				writer.WriteLine(AL_HDR_NEW_COW);
				// true appends each cow's electronic id to its line, matching the longer new-cow
				// column line written just above.
				BuildTGeneralCow(ref writer, true);
			}
			else
			{
				writer.WriteLine(AL_HDR_2);
				BuildTGeneralCow(ref writer, false);
			}
			if(IncludeFeed)
			{
				writer.WriteLine(AL_HDR_FEED);
				// Feed lines follow the cow or draft lines, before the footer.
				BuildTFeedSettings(ref writer);
			}
			BuildTFooter(ref writer);

			writer.Close();

			return file.Name;
		}

		public string BuildADASVetFile(DateTime pFrom, DateTime pTo)
		{
			return BuildADASVetFile(pFrom, pTo, false);
		}

		/// <summary>
		/// Writes the ADAS file under the shared vet file name. In drafting mode it lists the
		/// drafting list for pFrom..pTo, every line dated pTo. Otherwise it writes calving, heat,
		/// dry-off, service and scan sections from getCowBreedingEvents, each opened by its ADAS
		/// block and closed by TN after its last line. ZN ends the file in both modes. Event lines
		/// use DueDate, whatever the event state.
		/// </summary>
		public string BuildADASVetFile(DateTime pFrom, DateTime pTo, bool pDraftingOnly)
		{
			// create ADAS file
			// check that the herd directory exists
			DirectoryInfo di = new DirectoryInfo(@"C:\Parlour");
			di.CreateSubdirectory(Convert.ToString(internalHerdID));


			FileInfo file = new FileInfo(@"C:\Parlour\" + internalHerdID + @"\" + DM_VET_FILENAME);
			StreamWriter writer = file.CreateText();

			// A comment line opens the file in both modes.
			writer.WriteLine("CN  This header was created by JaldeZo");

			if(pDraftingOnly)
			{
				DataTable dt = getDraftingList(pFrom.Date, pTo.Date);
				if(dt.Rows.Count > 0)
				{
					writer.WriteLine(ADAS_DRAFTING_BLOCK);
			
					for(int i=0;i<dt.Rows.Count;i++)
					{
						string fb = dt.Rows[i]["FreezeBrand"].ToString().Trim();
						string date		= pTo.ToString(T_DATE_FORMAT);
						// Drafting lines hold a blank id field, the brand right-aligned in six
						// characters, the end date and a fixed flag tail.
						writer.WriteLine(String.Format("VN000000{0}{1}  1 0 0 0 0 0", fb.PadLeft(6), date));
					}
					writer.WriteLine("TN");
				}
			}
			else
			{
				ArrayList dryCows = new ArrayList();
				DataTable allBreedingEvents = getCowBreedingEvents(pFrom, pTo);
				DataView dV = new DataView(allBreedingEvents);
				dV.RowFilter = String.Format("EventType = {0}", (int)eBreedingEventType.Birth);
				// Calvings are written in due-date order; the other sections keep the view's
				// default order.
				dV.Sort = "DueDate";
				if(dV.Count > 0)
					writer.WriteLine(ADAS_CALVING_BLOCK);			
				for(int i=0;i<dV.Count;i++)
				{
					if(dryCows.Contains(dV[i]["FreezeBrand"].ToString().Trim()))
						dryCows.Remove(dV[i]["FreezeBrand"].ToString().Trim());
					string date		= ((DateTime)dV[i]["DueDate"]).ToString(T_DATE_FORMAT);
					writer.WriteLine(String.Format("VN     0{0}{1}", dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6), date));
					// TN follows only the last line, so an empty section writes neither its block
					// nor TN.
					if(i == dV.Count - 1)
						writer.WriteLine("TN");
				}

				dV = new DataView(allBreedingEvents);
				dV.RowFilter = String.Format("EventType = {0}", (int)eBreedingEventType.Heat);
				
				if(dV.Count > 0)
					writer.WriteLine(ADAS_HEAT_BLOCK);			
				for(int i=0;i<dV.Count;i++)
				{			
				
					string date		= ((DateTime)dV[i]["DueDate"]).ToString(T_DATE_FORMAT);
					writer.WriteLine(String.Format("VN     0{0}{1}", dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6), date));
					if(i == dV.Count - 1)
						writer.WriteLine("TN");
				}

				dV = new DataView(allBreedingEvents);
				dV.RowFilter = String.Format("EventType = {0}", (int)eBreedingEventType.DryOff);
				
				if(dV.Count > 0)
					writer.WriteLine(ADAS_DRY_BLOCK);			
				for(int i=0;i<dV.Count;i++)
				{
					dryCows.Add(dV[i]["FreezeBrand"].ToString().Trim());
					string date		= ((DateTime)dV[i]["DueDate"]).ToString(T_DATE_FORMAT);
					writer.WriteLine(String.Format("VN     0{0}{1}", dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6), date));
					if(i == dV.Count - 1)
						writer.WriteLine("TN");
				}

				dV = new DataView(allBreedingEvents);
				dV.RowFilter = String.Format("EventType = {0} or EventType = {1}", (int)eBreedingEventType.BullService, (int)eBreedingEventType.AIService);
			
				if(dV.Count > 0)
					writer.WriteLine(ADAS_INSEM_BLOCK);			
				for(int i=0;i<dV.Count;i++)
				{			
					// Starts from service name, bull name and bull tag joined by spaces; a nonzero
					// SireStockID replaces this with the stock's name. The DBNull check works
					// through ToString giving an empty string, so the long cast runs only on a
					// real id.
					string sireName = dV[i]["NameOfService"].ToString().Trim() + " " +
						dV[i]["NameBullPresent"].ToString().Trim() + " " +
						dV[i]["EarTagBullPresent"].ToString().Trim();
					if(dV[i]["SireStockID"] != null && dV[i]["SireStockID"].ToString().Trim() != "" && (long)dV[i]["SireStockID"] != 0)
					{
						SireStock ss1 = new SireStock();
						sireName = ss1.View((long)dV[i]["SireStockID"])["Name"].ToString().Trim();
					}
					// Trim, cut to 15 and left-pad to 15 keep the field exactly 15 wide. A
					// 20-character name keeps its first 15 characters, and a 6-character one gets
					// 9 leading spaces.
					sireName = sireName.Trim();
					if(sireName.Length > 15)
						sireName = sireName.Substring(0,15);
					string date		= ((DateTime)dV[i]["DueDate"]).ToString(T_DATE_FORMAT);
					writer.WriteLine(String.Format("VN     0{0}{1}{2}", dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6), date, sireName.PadLeft(15)));
					if(i == dV.Count - 1)
						writer.WriteLine("TN");
				}

				dV = new DataView(allBreedingEvents);
				dV.RowFilter = String.Format("EventType = {0}",(int)eBreedingEventType.Scan);
				
				if(dV.Count > 0)
					writer.WriteLine(ADAS_PD_BLOCK);			
				for(int i=0;i<dV.Count;i++)
				{			
				
					// The result is written as stored; DBNull writes nothing, which makes that
					// line one character shorter.
					string resultCode = dV[i]["PregnancyResult"].ToString().Trim();
					string date		= ((DateTime)dV[i]["DueDate"]).ToString(T_DATE_FORMAT);
					writer.WriteLine(String.Format("VN     0{0}{1}{2}", dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6), date, resultCode));
					if(i == dV.Count - 1)
						writer.WriteLine("TN");
				}
			}

			writer.WriteLine(T_ZN);

			writer.Close();

			return file.Name;
		}

		/// <summary>
		/// Returns the breeding-event CSV text, plus one feed line per cow when IncludeFeed is set,
		/// without writing a file. Each feed line is brand number, today's short date,
		/// CRYSTAL_SDK_FEED and the amount truncated to a whole number, so 12.7 becomes 12. Brand
		/// number 99999 is skipped.
		/// </summary>
		public string BuildCrystalSDKEvents(DateTime pFrom, DateTime pTo)
		{

			// The event lines come first; feed lines are appended after them.
			string str = buildBreedEventCSVString(pFrom, pTo);

			if(IncludeFeed)
			{
				FeedAllocation fa = new FeedAllocation(internalHerdID);
				DataTable feedTable = fa.BuildHerdFeedAllocationTable();
				DataView dV1 = new DataView(feedTable);
				dV1.Sort = "FreezeBrandNo";

				for(int i=0;i<feedTable.Rows.Count;i++)
				{
					string feedAmount = ((int)((double)dV1[i]["FeedAmount"])).ToString();
					if(dV1[i]["FreezeBrandNo"].ToString().Trim() != "99999")
						str += string.Format("{0},{1},{2},{3}\n",dV1[i]["FreezeBrandNo"].ToString().Trim(), DateTime.Now.ToShortDateString(), CRYSTAL_SDK_FEED, feedAmount);
				}
			}
			return str;
		}

		/// <summary>
		/// Writes the DairyMaster vet file only when at least one event line exists. With none it
		/// returns an empty string and leaves any earlier file alone. The header line is the one
		/// the DairyMaster upload parser recognises as an event file.
		/// </summary>
		public string BuildDairyMasterVetFile(DateTime pFrom, DateTime pTo)
		{

			string str = buildBreedEventCSVString(pFrom, pTo);
			if(str == "")
				return str;

			// check that the herd directory exists
			DirectoryInfo di = new DirectoryInfo(@"C:\Parlour");
			di.CreateSubdirectory(Convert.ToString(internalHerdID));

			FileInfo file = new FileInfo(@"C:\Parlour\" + internalHerdID + @"\" + DM_VET_FILENAME);
			StreamWriter writer = file.CreateText();

			// The header names four columns, and the event key of a DairyMaster scan supplies two
			// of them through its comma.
			writer.WriteLine("CowID,RecDate,Event,Comment");
			writer.Write(str);

			writer.Close();
			return file.Name;
		}

		private void BuildTGeneralCow(ref StreamWriter pWriter)
		{
			BuildTGeneralCow(ref pWriter, false);
		}

		/// <summary>
		/// Writes one Alpro feed line per cow, sorted by brand number: A_900007, the brand
		/// right-aligned in six characters, then the amount divided by 10, truncated and
		/// right-aligned in four. So 125.0 is written as 12 padded to four characters. Brand number
		/// 99999 is skipped.
		/// </summary>
		private void BuildTFeedSettings(ref StreamWriter pWriter)
		{
			FeedAllocation fa = new FeedAllocation(internalHerdID);
			DataTable feedTable = fa.BuildHerdFeedAllocationTable();
			DataView dV1 = new DataView(feedTable);
			dV1.Sort = "FreezeBrandNo";

			for(int i=0;i<feedTable.Rows.Count;i++)
			{
				string feedAmount = ((int)((double)dV1[i]["FeedAmount"]/10.0)).ToString();
				if(dV1[i]["FreezeBrandNo"].ToString().Trim() != "99999")
				{
					string row = String.Format("{0}{1}{2}",				
						A_900007,
						dV1[i]["FreezeBrandNo"].ToString().Trim().PadLeft(6), // 2-8
						feedAmount.PadLeft(4));
					pWriter.WriteLine(row);
				}

			}
		}

		/// <summary>
		/// Writes one line per cow from BuildCowEventGrid, sorted by brand number, in the layout of
		/// the current protocol. Each date defaults to eight question marks and is replaced when
		/// its cell holds a date. A DBNull cell makes the cast throw, and the empty catch keeps the
		/// placeholder. pIncMID appends the electronic id to Alpro lines only.
		/// </summary>
		private void BuildTGeneralCow(ref StreamWriter pWriter, bool pIncMID)
		{
			DataTable allCowEvents = BuildCowEventGrid();

			// With no cows the method writes nothing, and the caller still writes the section
			// captions and footer.
			if(allCowEvents.Rows.Count == 0)
				return;
			DataView dV = new DataView(allCowEvents);
			// FreezeBrandNo is an int column, so brands sort numerically here, unlike the string
			// sort used for the CSV export.
			dV.Sort = "FreezeBrandNo";


			for(int i=0;i<dV.Count; i++)
			{
				string strCalvingDate = "".PadLeft(8,'?');
				string strInseminationDate = "".PadLeft(8,'?');
				string strDryOffDate = "".PadLeft(8,'?');
				string strHeatObservationDate = "".PadLeft(8,'?');
				string strPregnancyCheckDate = "".PadLeft(8,'?');
				string pregnancyResult		= "".PadLeft(1,'?');

				try
				{
					strCalvingDate = ((DateTime)dV[i]["CalvingDate"]).ToString(T_DATE_FORMAT);
				}
				catch
				{}
				try
				{
					strInseminationDate = ((DateTime)dV[i]["InseminationDate"]).ToString(T_DATE_FORMAT);
				}
				catch
				{}
				try
				{
					strDryOffDate = ((DateTime)dV[i]["DryOffDate"]).ToString(T_DATE_FORMAT);
				}
				catch
				{}
				try
				{
					strHeatObservationDate = ((DateTime)dV[i]["HeatObservationDate"]).ToString(T_DATE_FORMAT);
				}
				catch
				{}
				// The result is read only when a check date exists, so a cow without a scan keeps
				// the one-character placeholder.
				try
				{
					strPregnancyCheckDate = ((DateTime)dV[i]["PregnancyCheckDate"]).ToString(T_DATE_FORMAT);
					pregnancyResult = dV[i]["PregnancyResult"].ToString().Trim();
				}
				catch
				{}

				
				// Alpro lines skip cows whose brand is not a whole number. The layout matches what
				// the Alpro upload reads back: brand at 8, a question mark at 14, calving at 15,
				// heat at 23, service at 31, sire at 39, result at 54, a question mark, dry-off at
				// 56 and check at 64.
				if(interfaceProtocol == eInterfaceProtocolType.Alpro)
				{
					string sireName = dV[i]["SireName"].ToString().Trim();
					if(sireName.Length > 15)
						sireName = sireName.Substring(0, 15);
					int freezeBrand;
					if(!int.TryParse(dV[i]["FreezeBrand"].ToString().Trim(), out freezeBrand))
						continue;
					
					string rowt		= String.Format("VN900007{0}?{1}{2}{3}{4}{5}?{6}{7}",
						dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6),	// 2-8
						strCalvingDate,										// 9-16
						strHeatObservationDate,										// 17-24
						strInseminationDate,									// 25-32
						sireName.PadRight(15),								// 33-48
						pregnancyResult,									// 49
						strDryOffDate,										// 50-56
						strPregnancyCheckDate);								// 57-64 
					// The electronic id is appended only for the new-cow export.
					if(pIncMID)
						rowt += dV[i]["ElectronicID"].ToString().Trim();	// 65:78

					pWriter.WriteLine(rowt);
				}
				else if(interfaceProtocol == eInterfaceProtocolType.Crystal)
				{
					if(pregnancyResult == "0") // wierd but crystal wants 2 for not pregnant
						pregnancyResult = "2";
					// The electronic id is right-aligned in 15 characters. PadLeft never shortens,
					// so a longer id pushes every later field along.
					string eid = dV[i]["ElectronicID"].ToString().Trim();
					string row = String.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}",
						T_201863,	
						(dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6)),		
						eid.PadLeft(15),					
						"".PadLeft(2,'?'),							
						((DateTime) dV[i]["DateOfBirth"]).ToString(T_DATE_FORMAT),	
						strCalvingDate,							
						strInseminationDate,						
						strDryOffDate,				
						strHeatObservationDate,						
						dV[i]["LactationNo"].ToString().Trim().PadLeft(2),			
						pregnancyResult,									/* 0 not preg 1 preg */
						strPregnancyCheckDate);										
			
					pWriter.WriteLine(row);
				}
				else if(interfaceProtocol == eInterfaceProtocolType.Needap)
				{
					if(pregnancyResult == "0") // wierd but crystal wants 2 for not pregnant
						pregnancyResult = "2";
					// Needap lines end after the heat date and right-align the electronic id in
					// only four characters, again without shortening a longer id.
					string eid = dV[i]["ElectronicID"].ToString().Trim();
					string row = String.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}",
						T_201863,	
						(dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6)),		
						eid.PadLeft(4),					
						"".PadLeft(2,'?'),							
						((DateTime) dV[i]["DateOfBirth"]).ToString(T_DATE_FORMAT),	
						strCalvingDate,				
						strInseminationDate,
						strDryOffDate,
						strHeatObservationDate);

					pWriter.WriteLine(row);
				}
				else if(interfaceProtocol == eInterfaceProtocolType.Taurus3)
				{
					// Taurus3 skips cows with a blank brand and fills missing values. A blank or 0
					// electronic id becomes 15 question marks, an empty insemination count becomes
					// T_BLANK, and an empty group becomes 0 padded to three characters. Cows added
					// in BuildCowEventGrid's second pass have no InseminationNo, so they get
					// T_BLANK.
					if(dV[i]["FreezeBrand"].ToString().Trim() == "")
						continue;

					if(pregnancyResult == "0") // wierd but crystal wants 2 for not pregnant
						pregnancyResult = "2";

					string eid = dV[i]["ElectronicID"].ToString().Trim();
					if(eid == "" || eid == "0")
						eid = "".PadLeft(15, '?');
					string insemNo = dV[i]["InseminationNo"].ToString().Trim().PadLeft(2);
					if(insemNo.Trim() == "")
						insemNo = T_BLANK;
					string groupNo = dV[i]["GroupNumber"].ToString().Trim().PadLeft(3);
					if(groupNo.Trim() == "")
						groupNo = "0";

					string row = String.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}",
						T_201863,
						(dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6)),
						eid.PadLeft(15),
						groupNo.PadLeft(3),
						((DateTime) dV[i]["DateOfBirth"]).ToString(T_DATE_FORMAT),
						strCalvingDate,
						strInseminationDate,
						strDryOffDate,
						strHeatObservationDate,
						dV[i]["LactationNo"].ToString().Trim().PadLeft(2),
						pregnancyResult,									/* 0 not preg 1 preg */
						strPregnancyCheckDate,
						insemNo);										
			
					pWriter.WriteLine(row);
				}
				else
				{
					
					if(pregnancyResult == "0") // wierd but crystal wants 2 for not pregnant
						pregnancyResult = "2";
					// The remaining protocols skip any cow without an electronic id, and give the
					// id 15 characters, or 32 for BoumaticBMI.
					int realFieldWidth = 15;
					if(interfaceProtocol == eInterfaceProtocolType.BoumaticBMI)
						realFieldWidth = 32;
					string eid = dV[i]["ElectronicID"].ToString().Trim();
					if(eid != "0" && eid!="")
					{
						string row = String.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}",
							T_201863,
							(dV[i]["FreezeBrand"].ToString().Trim().PadLeft(6)),
							eid.PadLeft(realFieldWidth),
							"".PadLeft(2,'?'),
							((DateTime) dV[i]["DateOfBirth"]).ToString(T_DATE_FORMAT),
							strCalvingDate,
							strInseminationDate,
							strDryOffDate,
							strHeatObservationDate,
							dV[i]["LactationNo"].ToString().Trim().PadLeft(2),
							pregnancyResult,									/* 0 not preg 1 preg */
							strPregnancyCheckDate);

						if(interfaceProtocol == eInterfaceProtocolType.BoumaticBMI)
						{
							//sirehbn at the end
							string sireHBN = dV[i]["SireHBN"].ToString().Trim();
							// BoumaticBMI appends the last six characters of the sire herd book
							// number, right-aligned, so a ten-character number keeps its final
							// six.
							if(sireHBN.Length > 6)
								sireHBN = sireHBN.Substring(sireHBN.Length - 6);
							row += sireHBN.PadLeft(6);
						}
						pWriter.WriteLine(row);					
					}
				}
			}
		}

		/// <summary>
		/// Reads a four-character yield field. Four question marks mean no value and give 0; an
		/// unparseable field is logged and also gives 0. Callers divide by 100, so 1234 becomes
		/// 12.34.
		/// </summary>
		private double getT4Double(string pDouble)
		{
			double dbl = 0;
			if(pDouble == "????")
				return dbl;
			try
			{			
				dbl = double.Parse(pDouble);
			}
			catch(Exception ex)
			{ 
				ErrorLog erl = new ErrorLog(ex, pDouble);
			}
			return dbl;
		}

		/// <summary>
		/// Writes the two header constants, then the VH line with T_201861, today's yyyyMMdd date
		/// and the current time as HHmmss built from padded parts.
		/// </summary>
		private void BuildTHeader(ref StreamWriter pWriter)
		{
			pWriter.WriteLine(T_HDR_HDR1);
			pWriter.WriteLine(T_HDR_HDR2);

			string rowt		= String.Format("{0}DD      {1}{2}JaldeZo              JaldeZo              2.47    2.47    ",	
				T_201861,	// 2-9 
				DateTime.Now.Date.ToString(T_DATE_FORMAT), // 22-29
				DateTime.Now.TimeOfDay.Hours.ToString().PadLeft(2, '0') + DateTime.Now.TimeOfDay.Minutes.ToString().PadLeft(2, '0') + DateTime.Now.TimeOfDay.Seconds.ToString().PadLeft(2, '0')		);	// 30 37
			pWriter.WriteLine(rowt);
		}

		private void BuildTFooter(ref StreamWriter pWriter)
		{
			pWriter.WriteLine(T_EN);
			pWriter.WriteLine(T_ZN);
		}

		/// <summary>
		/// Shorter form of SilentUpload with activity, animal update, overwrite and moves-off
		/// turned off.
		/// </summary>
		public bool SilentUpload(string inputString,
									out string pDebug,
									bool pIncludeBirths,
									bool pIncludeHeats,
									bool pIncludeServices,
									bool pIncludeDryOffs,
									bool pIncludeScans,
									bool pIncludeDrafts)
		{
			return SilentUpload(inputString, out pDebug, pIncludeBirths, pIncludeHeats, pIncludeServices, pIncludeDryOffs, pIncludeScans, pIncludeDrafts, false, false, false, false);
		}

		/// <summary>
		/// Finds sire stock in EnterpriseID by name, creating a record with the given id and breed
		/// when none is found. A new record is saved immediately rather than in the upload
		/// transaction. Returns the stock id. Only the Uni2Sabre upload calls it.
		/// </summary>
		private long matchCreateSireStock(string pSireName, string pSireID, string pSireBreed)
		{
			int count;
			long sireStockID = 0;
			SireStock ss = new SireStock(EnterpriseID);
			if((sireStockID = ss.FindStockID(pSireName, out count))==0)		
			{
				SireStock ss2 = new SireStock(EnterpriseID,
					"UNKNOWN_PREFIX", pSireBreed, "", 
					pSireID, "", "1", 
					System.DateTime.Now.ToShortDateString(), 
					"", pSireName, "", 0.0, "", "");
				ss2.AddToDatabase();
				sireStockID = ss2.SireStockID;
			}
			return sireStockID;
		}

		/// <summary>
		/// Imports a parlour export held in inputString. interfaceProtocol chooses the parser, with
		/// the ENGS manufacturer as a later fallback. Each parser finds animals by freeze brand,
		/// skips events DoesSimiliarEventExist already finds within a window of days, and queues
		/// animals, yields, drafts, notes and breeding events in the lists below. The queues are
		/// saved in one transaction at the end, and counts are appended to pDebug, which also
		/// collects per-line messages. Updates to existing birth records, new sire stock and
		/// DairyMaster draft clearing are saved at once instead.
		/// </summary>
		public bool SilentUpload(string inputString,
									out string pDebug, 
									bool pIncludeBirths,
									bool pIncludeHeats,
									bool pIncludeServices,
									bool pIncludeDryOffs,
									bool pIncludeScans,
									bool pIncludeDrafts,
									bool pIncludeActivity,
									bool pIncludeAnimalUpdate,
									bool pOverwriteAnimal,
									bool pIncludeMovesOff)
		{
			ArrayList animalsToUpdateEIDNat = new ArrayList();
			ArrayList yieldsToUpdate = new ArrayList();
			ArrayList newYields = new ArrayList();
			ArrayList AllNewEvents = new ArrayList();
			ArrayList cowsToUpdate = new ArrayList();
			ArrayList draftsToAdd = new ArrayList();
			ArrayList activeAnimals = new ArrayList();
			// DraftOnActivity decides whether DairyMaster activity lines become drafts or notes.
			HerdBreedingInfo hbi = new HerdBreedingInfo(this.internalHerdID);
			hbi.LoadFromDatabase();
			int makeDrafts = hbi.DraftOnActivity;
			Herd h = new Herd(this.internalHerdID);
			// Herd list used to find an animal by national id when its brand is not yet known.
			DataView dv_animals = new DataView(h.ListHerd().Tables[0]);

			pDebug = "";

			// Lines are split on line feed only, so any carriage return stays at the end of each
			// line.
			char[] delimiter = "\n".ToCharArray();

			// Logged only; both kinds are still processed.
			if(pIncludeScans && pIncludeServices)
				new ErrorLog(new Exception(), "Cant do scans and services at same time");

			// In the ADAS branch, holds the event type of the current section, set by each DN line
			// and used by the VN lines that follow.
			eBreedingEventType bet = eBreedingEventType.Birth;
			bool foundYield = false;

			if(this.interfaceProtocol == eInterfaceProtocolType.Uni2Sabre)
			{
				if(this.EnterpriseID == 0)
					new ErrorLog(new Exception(), "No EnterpriseID set for Uni2Sabre file upload");

				// A window of 0 days is passed to DoesSimiliarEventExist for every Uni2Sabre
				// event.
				int evBackDate = 0;
				// Section headers are recognised by their first ten characters.
				int T_ID_LEN = 10;
				string[] headerLines = inputString.Trim().Split(delimiter);

				// True while inside an enabled section: lines are then data until a line beginning
				// C: ends the section. That ending line is not checked as a header itself.
				bool readNextLine = false;

				string lineType = "";

				for(int j=0; j < headerLines.Length; j++)
				{
					// Each line is trimmed before use, so the positions below count from the first
					// non-blank character.
					string line = headerLines[j].Trim();
					if(line == "")
						continue;

					if(!readNextLine)
					{
						// A line of ten characters or fewer keeps the previous lineType.
						if(line.Length > T_ID_LEN)
							lineType = line.Substring(0, T_ID_LEN);
						switch(lineType)
						{
							case "C:Identifi":
								// continue inside the switch moves the for loop on, so a disabled
								// section's header is dropped. Its data lines then fall through to
								// the header check and are ignored unless their first ten
								// characters match a header.
								if(!pIncludeAnimalUpdate)
									continue;
								readNextLine = true;						
								break;
							case "C:Left her":
								if(!pIncludeMovesOff)
									continue;
								readNextLine = true;						
								break;
							case "C:Dry cows":
								if(!pIncludeDryOffs)
									continue;
								readNextLine = true;						
								break;
							case "C:Abort da":
							case "C:Calving ":
								if(!pIncludeBirths)
									continue;
								readNextLine = true;						
								break;
							case "C:Breeding":
								if(!pIncludeServices)
									continue;
								readNextLine = true;						
								break;
							case "C:Pregnanc":
								if(!pIncludeScans)
									continue;
								readNextLine = true;						
								break;
							default:
								continue;
						}
						// An enabled header also skips the line after it, which is never read as
						// data.
						if(readNextLine)
						{
							j++;
							continue;
						}
					}

					// headerLines[j] is untrimmed here, unlike line.
					if(headerLines[j].Length >= 2 && headerLines[j].Substring(0, 2) == "C:")
						readNextLine = false;
					else
					{
						string freezeBrand = "";
						string uniID = "";
						try
						{
							//freezeBrands in uni are unique within herd
							if(line.Length >= 4)
							{
								//need to convert to integer and back to string
								//to get rid of leading 0s
								int iTemp = int.Parse(line.Substring(0, 4));
								freezeBrand = iTemp.ToString();
							}
							// The twenty characters after the brand become the Uni id, used as the
							// animal name on identification lines.
							if(line.Length >= 24)
								uniID = line.Substring(4,20);


							string nationalID = "";
							
							// Returns 0 when no animal has this brand; identification lines go on
							// to search by national id instead.
							long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand, this.internalHerdID, out nationalID, this.GroupID);
							// Except on identification lines, an unknown brand is reported and the
							// line skipped.
							if(internalAnimalID == 0 && lineType != "C:Identifi")
							{
								pDebug += "\nCant locate cow no " + freezeBrand;
								continue;
							}
							switch(lineType)
							{
								case "C:Identifi":									
									if(internalAnimalID == 0)
									{
										//the UNOLS_ID is actually the real animal id
										nationalID = line.Substring(26, 12);
										// The national id from characters 26 to 37 is matched
										// anywhere inside stored ids. Only a single match is
										// accepted; none or several are reported in pDebug.
										dv_animals.RowFilter = String.Format("NationalID LIKE '*{0}*'", nationalID);
										if(dv_animals.Count == 1)
											internalAnimalID = (long)dv_animals[0]["InternalAnimalID"];
										else
										{
											pDebug += "\nCant find uniform cow tagged " + nationalID;
											continue;
										}
									}
									Animal ani = new Animal(internalAnimalID);

									// Brand, name and sire are only filled when empty, unless
									// pOverwriteAnimal is set. Breeding use is always set, and the
									// stage is the two-digit lactation plus 1, so 03 gives stage
									// 4.
									if(ani.FreezeBrand == "" || pOverwriteAnimal)
										ani.FreezeBrand = line.Substring(62, 4).Trim();
									if(ani.Name == "" || pOverwriteAnimal)
										ani.Name = uniID;
									ani.UsedForBreeding = 1;
									ani.CurrentBreedingStage = int.Parse(line.Substring(46, 2)) + 1;
									if(ani.SireStockID == 0 || pOverwriteAnimal)
									{
										// Sire name, id and breed come from fixed columns; a blank
										// name leaves the sire unset.
										string sName = line.Substring(79, 10).Trim();
										string sid = line.Substring(67, 12).Trim();
										string sbreed = line.Substring(89, 2).Trim();
										if(sName != "")
											ani.SireStockID = matchCreateSireStock(sName, sid, sbreed);
									}
									animalsToUpdateEIDNat.Add(ani);
									break;
								// Cows that left are marked Gone, or Deceased when the
								// two-character type field is 14. The movement date comes from
								// characters 24 to 31.
								case "C:Left her":
									Animal ani1 = new Animal(internalAnimalID);
									ani1.State = (int)eAnimalState.Gone;
									string type = line.Substring(32, 2);
									if(type == "14")
										ani1.State = (int)eAnimalState.Deceased;
									ani1.DateOfMovement = getTDate(line.Substring(24, 8));
									
									animalsToUpdateEIDNat.Add(ani1);
									continue;
								case "C:Dry cows":
								{
									// Every Uni2Sabre event takes its yyyyMMdd date from
									// characters 24 to 31.
									DateTime dt = getTDate(line.Substring(24, 8));
									if(BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.DryOff, dt, evBackDate))
										continue;

									BreedingEvent dryOff = new BreedingEvent(eBreedingEventType.DryOff);
									dryOff.AddDryOffEvent(internalAnimalID,
										0,				//			animalStatusChangesID, 
										dt.ToShortDateString(),				//			doneDate, // formated date string
										"",				//			service period
										"",				//			notes
										manufacturer.ToString(),				//			client, 
										true);
									AllNewEvents.Add(dryOff);
									break;
								}
								// Abortion lines share the pIncludeBirths switch with calving
								// lines.
								case "C:Abort da":
									{
										DateTime dt = getTDate(line.Substring(24, 8));
										if(BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Abortion, dt, evBackDate))
											continue;

										BreedingEvent abortion = new BreedingEvent(eBreedingEventType.Abortion);
										abortion.AddAbortionEvent(internalAnimalID,
											dt.ToShortDateString(),				//			doneDate, // formated date string
											"",				//			notes
											manufacturer.ToString(),				//			client, 
											false);
										AllNewEvents.Add(abortion);
										break;
									}
								case "C:Breeding":							
								{
									DateTime dt = getTDate(line.Substring(24, 8));

									if(BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, dt, evBackDate) ||
										BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, dt, evBackDate))
										continue;

									// A blank sire name is stored as Unknown with breed 01, so
									// matchCreateSireStock can still find or create a stock
									// record. Characters 56 to 59 are passed to the event as
									// given.
									string sireName = line.Substring(34, 10).Trim();
									string sid = line.Substring(44, 12).Trim();
									string sbreed = line.Substring(32, 2).Trim();
									string aNo = line.Substring(56, 4);
									long stockId = 0;
									if(sireName == "")
									{
										sireName = "Unknown";
										sbreed = "01";
									}

									// The sire is found or created before the event so the event
									// can point at its stock id.
									stockId = matchCreateSireStock(sireName, sid, sbreed);
									
									BreedingEvent aiService = new BreedingEvent(eBreedingEventType.AIService);
									aiService.AddAIServiceEvent(
										internalAnimalID,				//			int intAnimalId	
										dt.ToShortDateString(), //			string pDoneDate			
										manufacturer.ToString(),			//			string pClient
										"0",				//			string pSireStockItemID this is the pure compinoent
										stockId.ToString(),				//			string pSireStockID    
										aNo,			
										true,
										"1",
										EnterpriseID);
									AllNewEvents.Add(aiService);
									break;
								}
								case "C:Pregnanc":
								{
									DateTime dt = getTDate(line.Substring(24, 8));
									if(BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Scan, dt, evBackDate))
										continue;

									// Result character 7 marks a positive scan, which needs the
									// cow's most recent service. The days from that service to the
									// scan are passed, so a service 30 days earlier gives 30.
									// Without a service only a pDebug line is written. Any other
									// character records a negative scan.
									string r = line.Substring(32, 1);
									BreedingEvent scan = new BreedingEvent(internalAnimalID, eBreedingEventType.Scan);
									if(r == "7")																
									{

										BreedingEvent be = BreedingEvent.FindMostRecentService(internalAnimalID);
										if(be != null)
										{
											scan.AddScanEvent(
												internalAnimalID,					
												dt.ToShortDateString(),					
												manufacturer.ToString(),		
												"",				
												"Yes",										
												"",				
												"",						
												"0"	,					
												true,
												(dt - be.DoneDate).Days,
												"");

											AllNewEvents.Add(scan);
										}
										else
											pDebug += "\nCant find AI for pos scan for cow  " + freezeBrand;
									}

									if(r != "7")
									{
										scan.AddScanEvent(
											internalAnimalID,					
											dt.ToShortDateString(),					
											manufacturer.ToString(),		
											"",				
											"No",					
											"",				
											"0",
											"0"	,					
											true);
										AllNewEvents.Add(scan);
									}
									break;
								}
								case "C:Calving ":
								{
									DateTime dt = getTDate(line.Substring(24, 8));
									if(BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Birth, dt, evBackDate))
										continue;

									BreedingEvent be = new BreedingEvent(eBreedingEventType.Birth);

									// The rest of the line from character 36 is passed as one text
									// argument.
									be.AddHistoricBirthEvent(internalAnimalID, 
										dt.ToShortDateString(),
										"",
										line.Substring(36),
										true);

									AllNewEvents.Add(be);
									break;
								}
							}


						}
						catch(Exception ex)
						{
							// A bad line, including one too short for a Substring, is logged and
							// the loop moves to the next line.
							new ErrorLog(ex, "Problem with " + line);
						}
					}
				}
			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.ADAS)
			{
				// ADAS uploads are section based: DN lines set the kind of the following VN data
				// lines, and all other lines are skipped.
				string[] dataLines = inputString.Trim().Split(delimiter);
				foreach(string dataLine in dataLines)
				{
					string thisLine = dataLine;
					if(thisLine.Substring(0,2) != "VN" && thisLine.Substring(0,2) != "DN")
						continue;

					if(thisLine.Substring(0,2) == "DN")
					{
						thisLine = thisLine.Trim(); // there are added spaces in some lines

						// A yield block switches to yield parsing. Any other DN line ends yield
						// parsing and sets bet; an unknown DN line is logged while bet keeps its
						// previous value.
						if(thisLine == ADAS_YIELD_BLOCK)
							foundYield = true;
						else
						{
							foundYield = false;

							if(thisLine == ADAS_CALVING_BLOCK)
								bet = eBreedingEventType.Birth;
							else if(thisLine == ADAS_HEAT_BLOCK)
								bet = eBreedingEventType.Heat;
							else if(thisLine == ADAS_INSEM_BLOCK)
								bet = eBreedingEventType.AIService;
							else if(thisLine == ADAS_PD_BLOCK)
								bet = eBreedingEventType.Scan;
							else if(thisLine == ADAS_DRY_BLOCK)
								bet = eBreedingEventType.DryOff;
							else
								new ErrorLog(new Exception(), "Dont recognise DN line " + thisLine);
						}
						continue;
					}

					// A brand of six question marks has no cow and is skipped.
					if(thisLine.Substring(8,6) == ("??????"))
						continue;

					// int.Parse accepts the leading spaces of the right-aligned brand, so a field
					// of four spaces followed by 42 gives 42.
					int freezeBrand = int.Parse(thisLine.Substring(8,6));

					//first find the animal
					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand.ToString(), this.internalHerdID, out nationalID, this.GroupID);

					if(internalAnimalID == 0)
					{
						pDebug += "\nCant locate cow no " + freezeBrand;
						continue;
					}

					// The eight characters after the brand are the yyyyMMdd date of every VN line.
					string dateStr = thisLine.Substring(14, 8);
					DateTime date = getTDate(dateStr);

					// Yield lines carry a four-character yield in tenths and a four-character HHmm
					// time, so 0123 is 12.3.
					if(foundYield)
					{
						string time = thisLine.Substring(26, 4);
						double yield = getTDouble(thisLine.Substring(22,4))/10;

						// The yield line's four-character time is combined with the date;
						// getTDateTime adds 00 seconds.
						YieldEvent ye = new YieldEvent(getTDateTime(dateStr, time), internalAnimalID);
						ye.SetValues(manufacturer.ToString(), yield, 0, "");
						if(ye.Exists)
							yieldsToUpdate.Add(ye);
						else
							newYields.Add(ye);
					}
					else
					{
						if(pIncludeBirths && bet == eBreedingEventType.Birth)
						{ 
							// Only births within the last month are imported. An existing birth
							// record has its due date changed and saved at once, then is queued
							// for update. Otherwise a new due birth is queued, and a failure is
							// reported in pDebug.
							if(date > DateTime.Now.AddMonths(-1))
							{
								if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Birth, date, 7))
								{
									BreedingEvent breedingEvent = new BreedingEvent(internalAnimalID, eBreedingEventType.Birth);

									if(breedingEvent.DoesExist())
									{
										breedingEvent.DueDate = date;
										breedingEvent.UpdateDatabase();
										cowsToUpdate.Add(breedingEvent);
									}
									else
									{
										BreedingEvent newBD = new BreedingEvent(eBreedingEventType.Birth);
										try
										{
											newBD.CreateEventDue(internalAnimalID, date);
											AllNewEvents.Add(newBD);
										}
										catch
										{
											pDebug += string.Format("\nCow no {0} perhaps has no lactation set, calf due event ignored", freezeBrand);
										}
										
									}
								}
							}
						}
						if(pIncludeHeats && bet == eBreedingEventType.Heat)
						{
							// heat event
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Heat, date, 7))
							{
								BreedingEvent heatEvent = new BreedingEvent(eBreedingEventType.Heat);
								heatEvent.AddHeatEvent(
									internalAnimalID,
									this.manufacturer.ToString(),
									date.ToShortDateString(),
									false,
									"",
									"",
									false,
									this.manufacturer.ToString(),
									true);
				
				
								AllNewEvents.Add(heatEvent);
							}
						}

						if(pIncludeDryOffs && bet == eBreedingEventType.DryOff)
						{
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.DryOff, date, 7))
							{
								BreedingEvent bDO = new BreedingEvent(eBreedingEventType.DryOff);
							
							
								bDO = new BreedingEvent(eBreedingEventType.DryOff);
								bDO.AddDryOffEvent(internalAnimalID,
									0,				//			animalStatusChangesID, 
									date.ToShortDateString(),				//			doneDate, // formated date string
									"",				//			service period
									"",				//			notes
									this.manufacturer.ToString(),				//			client, 
									true);

								AllNewEvents.Add(bDO);
							}
						}

						if(pIncludeServices && bet == eBreedingEventType.AIService)
						{
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, date, 7) &&
								!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, date, 7))
							{
								// The 15 characters after the date hold the semen description,
								// passed as the sire name.
								string semenDesc = thisLine.Substring(22,15);
								try
								{
									BreedingEvent be = matchCreateAIService(date.ToShortDateString(), semenDesc, internalAnimalID, "");
									AllNewEvents.Add(be);
								}
								catch
								{
									pDebug += string.Format("\nCow no {0} perhaps has no lactation set, AI event ignored", freezeBrand);
								}
							}
						}

						if(pIncludeScans && bet == eBreedingEventType.Scan)
						{
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Scan, date, 7))
							{
								// Result 1 records a positive scan timed from the most recent
								// service, and is skipped without a message when there is none.
								// Any other result records a negative scan with pregnancy period
								// 2.
								string r = thisLine.Substring(22,1);
								BreedingEvent scanBE = new BreedingEvent(internalAnimalID, eBreedingEventType.Scan);
								if(r == "1")
								{
									BreedingEvent be = BreedingEvent.FindMostRecentService(internalAnimalID);
									if(be != null)
									{
										scanBE.AddScanEvent(
											internalAnimalID,				//			int intAnimalId	
											date.ToShortDateString(),			//			string pDoneDate			
											this.manufacturer.ToString(),		//			string pClient
											"",				//			string pTechnician
											"Yes",			//			string pResult
											this.manufacturer.ToString(),	//			string pTester
											"",			//			string pPregnancyPeriod
											"0",			//			string pPregnancyComponent
											true,
											(date - be.DoneDate).Days,
											"");
										AllNewEvents.Add(scanBE);
									}
								}
								else
								{
									scanBE.AddScanEvent(
										internalAnimalID,				//			int intAnimalId	
										date.ToShortDateString(),			//			string pDoneDate			
										"",		//			string pClient
										"",				//			string pTechnician
										"No",			//			string pResult
										this.manufacturer.ToString(),	//			string pTester
										"2",			//			string pPregnancyPeriod
										"0",			//			string pPregnancyComponent
										true);
									AllNewEvents.Add(scanBE);
								}
							}
						}
					}
				}

			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.CrystalSDK)
			{
				// CrystalSDK uploads are XML. The two SelectNodes paths are absolute and a
				// document has only one root, so one input yields either yield records or event
				// records.
				XmlDocument doc = new XmlDocument();

				doc.LoadXml(inputString);

				XmlNode root = doc.DocumentElement;
				XmlNodeList nodes;

				// yields
				nodes = root.SelectNodes("/ArrayOfYieldData/YieldData");

				for(int i=0; i < nodes.Count; i++)
				{
					string animalNo = nodes.Item(i)["AnimalNo"].InnerText;
					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(animalNo, this.internalHerdID, out nationalID, GroupID);

					if(internalAnimalID == 0)
					{
						pDebug += "\nCant locate cow no " + animalNo;
						continue;
					}

					// A zero yield is skipped.
					double yield = double.Parse(nodes.Item(i)["RecProduction"].InnerText.Trim());

					if(yield == 0)
						continue;

					// The yield's timestamp comes straight from RecMilkTimestamp, parsed in the
					// current culture.
					YieldEvent ye = new YieldEvent(DateTime.Parse(nodes.Item(i)["RecMilkTimestamp"].InnerText.Trim()), internalAnimalID);
					ye.SetValues(yield, 0, manufacturer.ToString());
					if(ye.Exists)
						yieldsToUpdate.Add(ye);
					else
						newYields.Add(ye);				
				}

				// events
				nodes = root.SelectNodes("/ArrayOfEventData/EventData");

				for(int i=0; i < nodes.Count; i++)
				{
					string animalNo = nodes.Item(i)["AnimalNo"].InnerText;
					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(animalNo, this.internalHerdID, out nationalID);

					if(internalAnimalID == 0)
					{
						pDebug += "\nCant locate cow no " + animalNo;
						continue;
					}
					// Event lines are only read when at least one event type is enabled.
					if(pIncludeBirths | pIncludeHeats | pIncludeServices | pIncludeDryOffs | pIncludeScans)
					{
						string evLabel = nodes.Item(i)["AgendaEvent"].InnerText;
						string evDateStr = nodes.Item(i)["EventDate"].InnerText;
						int foundPregnant = 0;

						// The numeric AgendaEvent code is translated through the table, for
						// example 8 to a positive scan, and foundPregnant carries the row's flag.
						string et = this.translateEvent(evLabel, 0 , false, out foundPregnant);

						if(et == "")
						{
							pDebug += "\nDont recognise event " + evLabel + " ani " + animalNo;
							continue;
						}

						// Enum.Parse relies on fwType holding exact eBreedingEventType names, as
						// the constructor stores them with ToString.
						eBreedingEventType be = (eBreedingEventType) Enum.Parse(typeof(eBreedingEventType), et);

						DateTime evDate = DateTime.Parse(evDateStr);
						// Events older than two months or in the future are skipped before any
						// type check.
						if(evDate < DateTime.Now.AddMonths(-2)  || evDate > DateTime.Now)
							continue;
						if(pIncludeBirths && be == eBreedingEventType.Birth)
						{
							if(evDate > DateTime.Now.AddMonths(-4))
							{
								if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Birth, evDate, 7))
								{
									BreedingEvent breedingEvent = new BreedingEvent(internalAnimalID, eBreedingEventType.Birth);

									if(breedingEvent.DoesExist())
									{
										breedingEvent.DueDate = evDate;
										// From Parlour lets getCowBreedingEvents keep exporting
										// this birth once done.
										breedingEvent.Notes = "From Parlour";
										breedingEvent.DoneDate = evDate;
										breedingEvent.UpdateDatabase();
										cowsToUpdate.Add(breedingEvent);
									}
									else
									{
										BreedingEvent newBD = new BreedingEvent(eBreedingEventType.Birth);
										newBD.CreateEventDue(internalAnimalID, evDate);
										newBD.DoneDate = evDate;
										newBD.Notes = "From Parlour";
										AllNewEvents.Add(newBD);
									}
								}
							}
						}
						if(pIncludeHeats && be == eBreedingEventType.Heat)
						{
							// heat event
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Heat, evDate, 7))
							{
								BreedingEvent heatEvent = new BreedingEvent(eBreedingEventType.Heat);
								heatEvent.AddHeatEvent(
									internalAnimalID,
									this.manufacturer.ToString(),
									evDateStr,
									false,
									"",
									"",
									false,
									this.manufacturer.ToString(),
									true);				
				
								AllNewEvents.Add(heatEvent);
							}
						}

						if(pIncludeServices)
						{
							// Both service types go through matchCreateAIService and are recorded
							// as AI services, with the mating sire as name.
							if(be == eBreedingEventType.AIService ||
								be == eBreedingEventType.BullService)
							{
								if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, evDate, 7) &&
									!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, evDate, 7))
								{
									string bullName = nodes.Item(i)["MatingSire"].InnerText;
									BreedingEvent ae = matchCreateAIService(evDateStr, bullName, internalAnimalID, "");
									AllNewEvents.Add(ae);
								}
							}
						}

						if(pIncludeDryOffs && be == eBreedingEventType.DryOff)
						{
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.DryOff, evDate, 7))
							{
								BreedingEvent bDO = new BreedingEvent(eBreedingEventType.DryOff);
							
							
								bDO = new BreedingEvent(eBreedingEventType.DryOff);
								bDO.AddDryOffEvent(internalAnimalID,
									0,				//			animalStatusChangesID, 
									evDateStr,				//			doneDate, // formated date string
									"",				//			service period
									"",				//			notes
									manufacturer.ToString(),				//			client, 
									true);

								AllNewEvents.Add(bDO);
							}
						}

						if(pIncludeScans && be == eBreedingEventType.Scan)
						{
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Scan, evDate, 7))
							{
								BreedingEvent scanBE = new BreedingEvent(internalAnimalID, eBreedingEventType.Scan);
								if(foundPregnant == 1)
								{
									BreedingEvent thisBE = BreedingEvent.FindMostRecentService(internalAnimalID);
									if(thisBE != null)
									{
										scanBE.AddScanEvent(
											internalAnimalID,				//			int intAnimalId	
											evDateStr,			//			string pDoneDate			
											"Crystal",		//			string pClient
											"",				//			string pTechnician
											"Yes",			//			string pResult
											this.manufacturer.ToString(),	//			string pTester
											"",			//			string pPregnancyPeriod
											"0",			//			string pPregnancyComponent
											true,
											(DateTime.Parse(evDateStr) - thisBE.DoneDate).Days,
											"");	
										AllNewEvents.Add(scanBE);
									}
								}
								else
								{
									scanBE.AddScanEvent(
										internalAnimalID,				//			int intAnimalId	
										evDateStr,			//			string pDoneDate			
										"",		//			string pClient
										"",				//			string pTechnician
										"No",			//			string pResult
										manufacturer.ToString(),	//			string pTester
										"2",			//			string pPregnancyPeriod
										"0",			//			string pPregnancyComponent
										true);
									AllNewEvents.Add(scanBE);
								}
							}
						}
					}
				}
			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.Taurus2)
			{
				// Taurus2 uploads read VN lines identified by their first eight characters.
				// T_201866 lines carry yields and T_201863 lines a cow's dates and electronic id;
				// others are skipped.
				string[] dataLines = inputString.Trim().Split(delimiter);
				foreach(string dataLine in dataLines)
				{
					if(dataLine.Substring(0,2) != "VN")
						continue;
					// The first eight characters identify the record.
					string lineId = dataLine.Substring(0,8);
					if(lineId != T_201863  && lineId != T_201866)
						continue;

					// The brand field is six characters, right-aligned; int.Parse drops the
					// leading spaces.
					int freezeBrand = int.Parse(dataLine.Substring(8,6));

					//first find the animal
					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand.ToString(), this.internalHerdID, out nationalID, GroupID);

					if(internalAnimalID == 0)
					{
						pDebug += "\nCant locate cow no" + freezeBrand;
						continue;
					}
				

					if(lineId == T_201866  )
					{
						// Yield lines hold a yyyyMMdd date at 14, an HHmmss time at 22, and a
						// three-character yield and a six-character value at 28 and 31. Both
						// values are in tenths, so 123 becomes 12.3.
						string dateStr = dataLine.Substring(14, 8);
						string time = dataLine.Substring(22, 6);
						YieldEvent ye = new YieldEvent(getTDateTime(dateStr, time), internalAnimalID);
						ye.SetValues(manufacturer.ToString(), getTDouble(dataLine.Substring(28, 3))/10, getTDouble(dataLine.Substring(31, 6))/10, "");
						if(ye.Exists)
							yieldsToUpdate.Add(ye);
						else
							newYields.Add(ye);

						continue;
					}

					/* bring in dates */
					try
					{
						// Cow lines hold five yyyyMMdd dates from character 31: date of birth,
						// calving, service, dry-off and heat. getTDate returns zero ticks for
						// placeholders, which each check below reads as no event.
						DateTime firstBirthDate = getTDate(dataLine.Substring(31,8));
						DateTime secondBirthDate = getTDate(dataLine.Substring(39,8));
						DateTime serviceDate = getTDate(dataLine.Substring(47,8));
						DateTime dryOffDate = getTDate(dataLine.Substring(55,8));
						DateTime heatDate = getTDate(dataLine.Substring(63,8));

						if(pIncludeBirths & secondBirthDate != new DateTime(0) )
						{
							if(secondBirthDate > DateTime.Now.AddMonths(-2))
							{
								// Births use a 14-day duplicate window and must fall within the
								// last two months.
								if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Birth, secondBirthDate, 14))
								{
									BreedingEvent breedingEvent = new BreedingEvent(internalAnimalID, eBreedingEventType.Birth);

									if(breedingEvent.DoesExist())
									{
										breedingEvent.DueDate = secondBirthDate;
										breedingEvent.Notes = "From Parlour";
										breedingEvent.UpdateDatabase();
										cowsToUpdate.Add(breedingEvent);
									}
									else
									{
										BreedingEvent newBD = new BreedingEvent(eBreedingEventType.Birth);
										try
										{
											newBD.Notes = "From Parlour";
											newBD.CreateEventDue(internalAnimalID, secondBirthDate);
											AllNewEvents.Add(newBD);
										}
										catch
										{
											pDebug += string.Format("\nCow no {0} perhaps has no lactation set, calf due event ignored", freezeBrand);
										}
									}
								}
							}
						}
						// A heat is skipped when a heat is already recorded within 7 days or any
						// service within 2 days.
						if(pIncludeHeats && heatDate != new DateTime(0))
						{
							// heat event
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Heat, heatDate, 7)&&
								!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, heatDate, 2) &&
								!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, heatDate, 2))
							{
								BreedingEvent heatEvent = new BreedingEvent(eBreedingEventType.Heat);
								heatEvent.AddHeatEvent(
									internalAnimalID,
									manufacturer.ToString(),
									heatDate.ToShortDateString(),
									false,
									"",
									"",
									false,
									manufacturer.ToString(),
									true);
				
				
								AllNewEvents.Add(heatEvent);
							}
						}

						if(pIncludeDryOffs && dryOffDate != new DateTime(0))
						{
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.DryOff, dryOffDate, 7))
							{
								BreedingEvent dryOff = new BreedingEvent(eBreedingEventType.DryOff);
							
							
								dryOff = new BreedingEvent(eBreedingEventType.DryOff);
								dryOff.AddDryOffEvent(internalAnimalID,
									0,				//			animalStatusChangesID, 
									dryOffDate.ToShortDateString(),				//			doneDate, // formated date string
									"",				//			service period
									"",				//			notes
									manufacturer.ToString(),				//			client, 
									true);

								AllNewEvents.Add(dryOff);
							}
						}

						if(pIncludeServices)
						{
							if(serviceDate != new DateTime(0))
							{
								if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, serviceDate, 7) &&
									!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, serviceDate, 7))
								{
									//AI SERVICE EVENT
									try
									{
										// The service date carries no sire, so the AI event is
										// recorded against UNKNOWN.
										BreedingEvent aiEvent = this.matchCreateAIService(serviceDate.ToShortDateString(), "UNKNOWN", internalAnimalID, "");
										AllNewEvents.Add(aiEvent);
									}
									catch
									{
										pDebug += string.Format("\nCow no {0} perhaps has no lactation set, AI event ignored", freezeBrand);
									}
								}
							}
						}
						long electID = 0;
						// Characters 14 to 28 are the electronic id; TryParse leaves 0 when they
						// are not a number. The animal is queued for update whenever the stored id
						// differs.
						long.TryParse(dataLine.Substring(14,15), out electID);
						Animal newAni = new Animal(internalAnimalID);
						if(newAni.ElectronicID == 0 || newAni.ElectronicID != electID)
						{
							newAni.ElectronicID = electID;
							animalsToUpdateEIDNat.Add(newAni);
						}
						// A mismatched date of birth is only reported; the stored one is kept.
						if(newAni.DateOfBirth.Date != firstBirthDate.Date)
						{
							pDebug += string.Format("\nCow no {0} date of births dont match Parlour:{1}, JaldeZo {2}", freezeBrand, firstBirthDate.ToShortDateString(), newAni.DateOfBirth.ToShortDateString());
						}
					}
					catch(Exception ex)
					{
						// Any failure on a cow line is logged, and that line is skipped.
						new ErrorLog(ex, dataLine);
					}
				}
			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.Westfalia)
			{
				// Westfalia uses the same VN layout as Taurus2. Unlike the Taurus2 branch, cow
				// lines are not wrapped in a try, so an exception ends the upload before the
				// transaction.
				string[] dataLines = inputString.Trim().Split(delimiter);
				foreach(string dataLine in dataLines)
				{
					if(dataLine.Substring(0,2) != "VN")
						continue;
					string lineId = dataLine.Substring(0,8);
					if(lineId != T_201863  && lineId != T_201866)
						continue;

					int freezeBrand = int.Parse(dataLine.Substring(8,6));

					//first find the animal
					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand.ToString(), this.internalHerdID, out nationalID, GroupID);

					if(internalAnimalID == 0)
					{
						pDebug += "\nCant locate cow no" + freezeBrand;
						continue;
					}

					if(lineId == T_201866)
					{
						string dateStr = dataLine.Substring(14, 8);
						string time = dataLine.Substring(22, 6);
						YieldEvent ye = new YieldEvent(getTDateTime(dateStr, time), internalAnimalID);
						ye.SetValues(manufacturer.ToString(), getTDouble(dataLine.Substring(28, 3))/10, getTDouble(dataLine.Substring(31, 6))/10, "");
						if(ye.Exists)
							yieldsToUpdate.Add(ye);
						else
							newYields.Add(ye);

						continue;
					}

					DateTime firstBirthDate = getTDate(dataLine.Substring(31,8));
					DateTime secondBirthDate = getTDate(dataLine.Substring(39,8));
					DateTime serviceDate = getTDate(dataLine.Substring(47,8));
					DateTime dryOffDate = getTDate(dataLine.Substring(55,8));
					DateTime heatDate = getTDate(dataLine.Substring(63,8));

					if(pIncludeBirths && secondBirthDate != new DateTime(0) &&
						!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Birth, secondBirthDate, 7))
					{
						BreedingEvent breedingEvent = new BreedingEvent(internalAnimalID, eBreedingEventType.Birth);
						// Births not already recorded within 7 days and within the last month go
						// to the due-birth path; older ones are recorded as historic births.
						if(secondBirthDate > DateTime.Now.AddMonths(-1))
						{
							if(breedingEvent.DoesExist())
							{
								breedingEvent.DueDate = secondBirthDate;
								breedingEvent.UpdateDatabase();
								cowsToUpdate.Add(breedingEvent);
							}
							else
							{
								BreedingEvent newBD = new BreedingEvent(eBreedingEventType.Birth);
								try
								{
									newBD.CreateEventDue(internalAnimalID, secondBirthDate);
									AllNewEvents.Add(newBD);
								}
								catch
								{
									pDebug += string.Format("\nCow no {0} perhaps has no lactation set, calf due event ignored", freezeBrand);
								}
							}
						}
						else
						{
							breedingEvent.AddHistoricBirthEvent(internalAnimalID, secondBirthDate.ToShortDateString(), "Westfalia", "Westfalia", false);
							AllNewEvents.Add(breedingEvent);
						}
					}

					// Heats are checked only against earlier heats here, not against services.
					if(pIncludeHeats && heatDate != new DateTime(0) &&
						!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Heat, heatDate, 7))
					{
						BreedingEvent heatEvent = new BreedingEvent(eBreedingEventType.Heat);
						heatEvent.AddHeatEvent(
							internalAnimalID,
							manufacturer.ToString(),
							heatDate.ToShortDateString(),
							false,
							"",
							"",
							false,
							manufacturer.ToString(),
							true);

						AllNewEvents.Add(heatEvent);
					}

					if(pIncludeDryOffs && dryOffDate != new DateTime(0) &&
						!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.DryOff, dryOffDate, 7))
					{
						BreedingEvent dryOff = new BreedingEvent(eBreedingEventType.DryOff);
						dryOff = new BreedingEvent(eBreedingEventType.DryOff);
						dryOff.AddDryOffEvent(internalAnimalID,
							0,				//			animalStatusChangesID, 
							dryOffDate.ToShortDateString(),				//			doneDate, // formated date string
							"",				//			service period
							"",				//			notes
							manufacturer.ToString(),				//			client, 
							true);

						AllNewEvents.Add(dryOff);
					}

					if(pIncludeServices && serviceDate != new DateTime(0) &&
						!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, serviceDate, 7) &&
						!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, serviceDate, 7))
					{
						try
						{
							BreedingEvent aiEvent = this.matchCreateAIService(serviceDate.ToShortDateString(), "UNKNOWN", internalAnimalID, "");
							AllNewEvents.Add(aiEvent);
						}
						catch
						{
							pDebug += string.Format("\nCow no {0} perhaps has no lactation set, AI event ignored", freezeBrand);
						}
					}

					long electID = 0;
					long.TryParse(dataLine.Substring(14,15), out electID);
					Animal newAni = new Animal(internalAnimalID);
					if(newAni.ElectronicID == 0 || newAni.ElectronicID != electID)
					{
						newAni.ElectronicID = electID;
						animalsToUpdateEIDNat.Add(newAni);
					}
					if(newAni.DateOfBirth.Date != firstBirthDate.Date)
					{
						pDebug += string.Format("\nCow no {0} date of births dont match Parlour:{1}, JaldeZo {2}", freezeBrand, firstBirthDate.ToShortDateString(), newAni.DateOfBirth.ToShortDateString());
					}
				}
			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.Alpro)
			{
				// Alpro uploads read A_900007 cow lines and A_990008 yield lines.
				string[] dataLines = inputString.Trim().Split(delimiter);
				foreach(string dataLine in dataLines)
				{
					if(dataLine.Substring(0,2) != "VN")
						continue;
					string lineId = dataLine.Substring(0,8);
					if(lineId != A_900007 && lineId != A_990008)
						continue;

					int freezeBrand = int.Parse(dataLine.Substring(8,6));

					//first find the animal
					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand.ToString(), this.internalHerdID, out nationalID, GroupID);

					if(internalAnimalID == 0)
					{
						pDebug += "\nCant locate cow no" + freezeBrand;
						continue;
					}

					// Yield lines hold eight four-character values: today's morning, afternoon,
					// night and total, then the same for yesterday. Values are in hundredths, so
					// each milking is divided by 100 before it goes to processDmYield.
					if(lineId == A_990008)
					{
						// yields of today and of yesterday
						double todayAm = getT4Double(dataLine.Substring(14, 4));
						double todayPm = getT4Double(dataLine.Substring(18, 4));
						double todayNight = getT4Double(dataLine.Substring(22, 4));
						double todayTotal = getT4Double(dataLine.Substring(26, 4));
						double yesterdayAm = getT4Double(dataLine.Substring(30, 4));
						double yesterdayPm = getT4Double(dataLine.Substring(34, 4));
						double yesterdayNight = getT4Double(dataLine.Substring(38, 4));
						double yesterdayTotal = getT4Double(dataLine.Substring(42, 4));

						// Yesterday's milkings are dated from the clock at upload time, not from
						// the file.
						processDmYield(todayAm/100, todayPm/100, todayNight/100,
							ref yieldsToUpdate,
							ref newYields,
							DateTime.Now.ToShortDateString(),
							internalAnimalID);
						processDmYield(yesterdayAm/100, yesterdayPm/100, yesterdayNight/100,
							ref yieldsToUpdate,
							ref newYields,
							DateTime.Now.AddDays(-1).ToShortDateString(),
							internalAnimalID);
						continue;
					}

					// Fields sit where BuildTGeneralCow writes them for Alpro: calving at 15, heat
					// at 23, service at 31, sire name over 15 characters at 39, result at 54,
					// dry-off at 56 and check at 64.
					DateTime calvingDate = getTDate(dataLine.Substring(15,8));
					DateTime heatDate = getTDate(dataLine.Substring(23,8));
					DateTime serviceDate = getTDate(dataLine.Substring(31,8));
					string sireName = dataLine.Substring(39, 15).Trim();
					int pregnancyResult = int.Parse(dataLine.Substring(54,1));
					DateTime dryOffDate = getTDate(dataLine.Substring(56,8));
					DateTime pregnancyCheckDate = getTDate(dataLine.Substring(64,8));

					if(pIncludeBirths && calvingDate != new DateTime(0))
					{
						if(calvingDate > DateTime.Now.AddMonths(-1) &&
							!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Birth, calvingDate, 7))
						{
							BreedingEvent breedingEvent = new BreedingEvent(internalAnimalID, eBreedingEventType.Birth);

							if(breedingEvent.DoesExist())
							{
								breedingEvent.DueDate = calvingDate;
								breedingEvent.UpdateDatabase();
								cowsToUpdate.Add(breedingEvent);
							}
							else
							{
								BreedingEvent newBD = new BreedingEvent(eBreedingEventType.Birth);
								newBD.CreateEventDue(internalAnimalID, calvingDate);
								AllNewEvents.Add(newBD);
							}
						}
					}

					// A heat is dropped when a heat or any service already exists within 7 days.
					if(pIncludeHeats && heatDate != new DateTime(0) &&
						!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Heat, heatDate, 7) &&
						!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, heatDate, 7) &&
						!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, heatDate, 7))
					{
						BreedingEvent heatEvent = new BreedingEvent(eBreedingEventType.Heat);
						heatEvent.AddHeatEvent(
							internalAnimalID,
							manufacturer.ToString(),
							heatDate.ToShortDateString(),
							false,
							"",
							"",
							false,
							manufacturer.ToString(),
							true);

						AllNewEvents.Add(heatEvent);
					}

					if(pIncludeServices && serviceDate != new DateTime(0) &&
						!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, serviceDate, 7) &&
						!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, serviceDate, 7))
					{
						try
						{
							BreedingEvent aiEvent = matchCreateAIService(serviceDate.ToShortDateString(), sireName, internalAnimalID, "");
							AllNewEvents.Add(aiEvent);
						}
						catch
						{
							pDebug += string.Format("\nCow no {0} perhaps has no lactation set, AI event ignored", freezeBrand);
						}
					}

					if(pIncludeDryOffs && dryOffDate != new DateTime(0) &&
						!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.DryOff, dryOffDate, 7))
					{
						BreedingEvent bDO = new BreedingEvent(eBreedingEventType.DryOff);
						bDO = new BreedingEvent(eBreedingEventType.DryOff);
						bDO.AddDryOffEvent(internalAnimalID,
							0,				//			animalStatusChangesID, 
							dryOffDate.ToShortDateString(),				//			doneDate, // formated date string
							"",				//			service period
							"",				//			notes
							manufacturer.ToString(),				//			client, 
							true);

						AllNewEvents.Add(bDO);
					}

					// Only a positive result imports a scan. It is dated 244 days before the cow's
					// expected calving and passed 40 as the day value. A cow without a birth
					// record gets a pDebug line instead.
					if(pIncludeScans && pregnancyResult == 1)
					{
						BreedingEvent scanBE = new BreedingEvent(internalAnimalID, eBreedingEventType.Scan);
						BreedingEvent birthEvent = new BreedingEvent(internalAnimalID, eBreedingEventType.Birth);
						if(birthEvent.DoesExist())
						{
							try
							{
								scanBE.AddScanEvent(
									internalAnimalID,
									birthEvent.DueDate.AddDays(-244).ToShortDateString(),
									"",
									"",
									"Yes",
									manufacturer.ToString(),
									"",
									"0",
									true,
									40,
									"");
								AllNewEvents.Add(scanBE);
							}
							catch
							{
								pDebug += string.Format("\nCow no {0} perhaps has no lactation set, Scan event ignored", freezeBrand);
							}
						}
						else
							pDebug += string.Format("\nCow no {0} no expected calving date, Scan event ignored", freezeBrand);
					}
				}
			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.DairyMaster)
			{
				// Pinpoint drafts for the herd are cleared at once, before parsing and outside the
				// transaction, so a failed upload still leaves them cleared.
				if(pIncludeDrafts)
				{
					// erase all drafts for this herd originating from parlour
					AnimalManager.DraftingList draft = new AnimalManager.DraftingList();
					draft.ClearForHerd(this.internalHerdID, AnimalManager.eDraftType.Pinpoint);
				}
				string[] dataLines = inputString.Trim().Split(delimiter);

				// At most one of these is set from the header; all false means an event file.
				bool isYields = false;
				bool isAnimalUpdate = false;
				bool isActivityUpdate = false;

				// The header line decides the file kind: events, yields, animal update or
				// activity. Events is the default and also covers an unrecognised header, which is
				// logged.
				if(dataLines[0].Trim().Substring(0, 27) != "CowID,RecDate,Event,Comment")
				{
					if(dataLines[0].Trim().Substring(0, 29) == "CowID,RecDate,YieldAM,YieldPM")
					{
						isYields = true;
					}
					else if(dataLines[0].Trim().Substring(0, 27) == "CowID,TagNumber,GroupNumber")
					{
						isAnimalUpdate = true;
					}
					else if(dataLines[0].Trim().Substring(0, 26) == "CowID,ActGroup,MaxActivity")
					{
						isActivityUpdate = true;
					}
					else
						new ErrorLog(new Exception(), "Bad 1st line DM file");
				}
				for(int i=1; i < dataLines.Length; i++)
				{
					char[] commaDelim = ",".ToCharArray();
					string[] strings = dataLines[i].Split(commaDelim) ;
					if(strings.Length < 2)
						continue;

					string freezeBrand = strings[0].Trim();
					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand, this.internalHerdID, out nationalID, GroupID);

					if(internalAnimalID == 0)
					{
						if(isAnimalUpdate)
						{
							// An unknown brand in an animal update is matched by the national id
							// in column 28, with dashes turned into spaces, and must match exactly
							// one animal.
							nationalID = strings[28].Trim().Replace("-", " ");
							dv_animals.RowFilter = String.Format("NationalID LIKE '*{0}*'", nationalID);
							
							if(dv_animals.Count == 1)
							{
								Animal ani = new Animal((long)dv_animals[0]["InternalAnimalID"]);
								// The parlour brand is only taken when the animal has none. The
								// stage is the lactation in column 44 plus 1, or 2 when that
								// column does not parse. A differing brand is reported instead.
								if(ani.FreezeBrand == "")
								{
									ani.FreezeBrand = freezeBrand;
									ani.UsedForBreeding = 1;
									try
									{
										ani.CurrentBreedingStage = int.Parse(strings[44].Trim()) + 1;
									}
									catch
									{
										ani.CurrentBreedingStage = 2;
									}
									animalsToUpdateEIDNat.Add(ani);
								}
								else
								{
									pDebug += "\nCow in dairymaster with no " + freezeBrand + " is set differently in JaldeZo as " + ani.FreezeBrand;
								}
							}
							else
							{
								pDebug += "\nCant find dairymaster cow tagged " + nationalID;
							}
						}
						else
							pDebug += "\nCant locate cow no " + freezeBrand;
						continue;
					}

					// Animal update files change only animals found by national id above; known
					// brands need nothing.
					if(isAnimalUpdate)
						continue;

					if(isActivityUpdate)
					{
						// Activity lines become a one-day draft starting on the date in column 11,
						// or now when it does not parse, when the herd drafts on activity and
						// drafts are enabled. Otherwise they become a note citing column 2.
						string note = "Active on Pinpoint at " + strings[2].Trim();
						string strDate = strings[11].Trim();
						DateTime thisDate = DateTime.Now;
						if(!DateTime.TryParse(strDate, out thisDate))
							thisDate = DateTime.Now;

						if(makeDrafts == 1 & pIncludeDrafts)
						{
							pDebug += "\nAdding draft for " + freezeBrand;
							AnimalManager.DraftingList draft = new AnimalManager.DraftingList(internalAnimalID);
							draft.SetValues(thisDate, thisDate.AddDays(1), AnimalManager.eDraftType.Pinpoint);
							draftsToAdd.Add(draft);
						}
						else
						{
							LifecycleRecord notes = new LifecycleRecord(internalAnimalID, thisDate, eLifeCycleEventType.Note, "" , note);
							activeAnimals.Add(notes);
						}
						continue;
					}
				
					string dateStr = strings[1].Trim();
					// The date is parsed with DTFormat and rewritten as a short date in the
					// current culture, the form used for every event and yield created below.
					DateTime date = DateTime.Parse(dateStr, this.DTFormat);
					dateStr = date.ToShortDateString();
					if(isYields)
					{
						// Columns 2 to 4 are the morning, afternoon and night yields.
						processDmYield(double.Parse(strings[2].Trim()),
							double.Parse(strings[3].Trim()),
							double.Parse(strings[4].Trim()),
							ref yieldsToUpdate,
							ref newYields,
							dateStr,
							internalAnimalID);
					}
					else if(pIncludeBirths | pIncludeHeats | pIncludeServices | pIncludeDryOffs | pIncludeScans)
					{
						string evLabel = strings[2].Trim();
						string notes = "";						
						int foundPregnant = 0;

						if(strings.Length > 3)
							notes = strings[3].Trim();
						// The lookup key is the label, a comma and, for scans only, the comment
						// with Pregnant turned into +. A scan commented Pregnant becomes Pregnancy
						// Check,+, and a dry-off becomes Dried Off, whatever its comment. A scan
						// with any comment other than + or - is reported as unrecognised.
						string evLabelAndComment = evLabel + ",";
						if(evLabel == DM_SCAN)
						{
							if(notes == "Pregnant")
								notes = "+";
							evLabelAndComment += notes;
						}

						// Passing 0 and fromFw false matches by label only; foundPregnant comes
						// from the matched row.
						string et = this.translateEvent(evLabelAndComment , 0 , false, out foundPregnant);

						if(et == "")
						{
							pDebug += "\nDont recognise event " + evLabelAndComment + " ani " + freezeBrand;
							continue;
						}

						// The translated name is parsed back into the enum for the type checks
						// below.
						eBreedingEventType be = (eBreedingEventType) Enum.Parse(typeof(eBreedingEventType), et);
						DateTime evDate = DateTime.Parse(dateStr);
						// Events older than two months or in the future are skipped.
						if(evDate < DateTime.Now.AddMonths(-2)  || evDate > DateTime.Now)
							continue;
						if(pIncludeBirths && be == eBreedingEventType.Birth)
						{
							if(evDate > DateTime.Now.AddMonths(-4))
							{
								if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Birth, evDate, 7))
								{
									BreedingEvent breedingEvent = new BreedingEvent(internalAnimalID, eBreedingEventType.Birth);

									if(breedingEvent.DoesExist())
									{
										breedingEvent.DueDate = evDate;
										breedingEvent.Notes = "From Parlour";
										breedingEvent.DoneDate = evDate;
										breedingEvent.UpdateDatabase();
										cowsToUpdate.Add(breedingEvent);
									}
									else
									{
										BreedingEvent newBD = new BreedingEvent(eBreedingEventType.Birth);
										newBD.CreateEventDue(internalAnimalID, evDate);
										newBD.DoneDate = evDate;
										newBD.Notes = "From Parlour";
										AllNewEvents.Add(newBD);
									}
								}
							}
						}
						if(pIncludeHeats && be == eBreedingEventType.Heat)
						{
							// heat event
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Heat, evDate, 7))
							{
								BreedingEvent heatEvent = new BreedingEvent(eBreedingEventType.Heat);
								heatEvent.AddHeatEvent(
									internalAnimalID,
									this.manufacturer.ToString(),
									dateStr,
									false,
									"",
									"",
									false,
									this.manufacturer.ToString(),
									true);				
				
								AllNewEvents.Add(heatEvent);
							}
						}

						if(pIncludeServices)
						{
							if(be == eBreedingEventType.AIService ||
								be == eBreedingEventType.BullService)
							{
								if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, evDate, 7) &&
									!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, evDate, 7))
								{
									// The comment is used as the sire name, or UNSPECIFIED when
									// blank.
									if(notes == "")
										notes = "UNSPECIFIED";
									BreedingEvent ae = matchCreateAIService(dateStr, notes, internalAnimalID, "");
									AllNewEvents.Add(ae);
								}
							}
						}

						if(pIncludeDryOffs && be == eBreedingEventType.DryOff)
						{
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.DryOff, evDate, 7))
							{
								BreedingEvent bDO = new BreedingEvent(eBreedingEventType.DryOff);
							
							
								bDO = new BreedingEvent(eBreedingEventType.DryOff);
								bDO.AddDryOffEvent(internalAnimalID,
									0,				//			animalStatusChangesID, 
									dateStr,				//			doneDate, // formated date string
									"",				//			service period
									"",				//			notes
									manufacturer.ToString(),				//			client, 
									true);

								AllNewEvents.Add(bDO);
							}
						}

						if(pIncludeScans && be == eBreedingEventType.Scan)
						{
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Scan, evDate, 7))
							{
								BreedingEvent scanBE = new BreedingEvent(internalAnimalID, eBreedingEventType.Scan);
								if(foundPregnant == 1)
								{
									BreedingEvent thisBE = BreedingEvent.FindMostRecentService(internalAnimalID);
									if(thisBE != null)
									{
										scanBE.AddScanEvent(
											internalAnimalID,				//			int intAnimalId	
											dateStr,			//			string pDoneDate			
											"Dairy master",		//			string pClient
											"",				//			string pTechnician
											"Yes",			//			string pResult
											manufacturer.ToString(),	//			string pTester
											"",			//			string pPregnancyPeriod
											"0",			//			string pPregnancyComponent
											true,
											(DateTime.Parse(dateStr) - thisBE.DoneDate).Days,
											"");
										AllNewEvents.Add(scanBE);
									}
								}
								else
								{
									scanBE.AddScanEvent(
										internalAnimalID,				//			int intAnimalId	
										dateStr,			//			string pDoneDate			
										"",		//			string pClient
										"",				//			string pTechnician
										"No",			//			string pResult
										manufacturer.ToString(),	//			string pTester
										"2",			//			string pPregnancyPeriod
										"0",			//			string pPregnancyComponent
										true);
									AllNewEvents.Add(scanBE);
								}
							}
						}
					}
				}
			}
			else if(this.manufacturer == eParlourManufacturerType.ENGS)
			{
				// ENGS activity lines are brand, from, to and activity. The first six characters
				// of from give the note's date through getDate, and every line becomes a lifecycle
				// note.
				string[] dataLines = inputString.Trim().Split(delimiter);
				for(int i=0; i < dataLines.Length; i++)
				{
					char[] commaDelim = ",".ToCharArray();
					string[] strings = dataLines[i].Split(commaDelim) ;
					string freezeBrand = strings[0].Trim();
					string date = strings[1].Trim().Substring(0,6);
					string note = "From " + strings[1].Trim() + " To " +
						strings[2].Trim()	+ " activity recorded at " + 
						strings[3].Trim();

					long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand, this.internalHerdID, GroupID);
					if(internalAnimalID == 0)
					{
						pDebug += "\nCant locate cow no " + freezeBrand;
						continue;
					}
					LifecycleRecord notes = new LifecycleRecord(internalAnimalID, getDate(date), eLifeCycleEventType.Note, "" , note);
					activeAnimals.Add(notes);
				}
			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.Crystal ||
				this.interfaceProtocol == eInterfaceProtocolType.DataFlow)
			{
				string[] dataLines = inputString.Trim().Split(delimiter);
				ArrayList drafts = new ArrayList();
				bool updateYields = false;
				bool updateActivity = false;

				if(dataLines[0].Trim().IndexOf("Yields") >= 0)
				{
					updateYields = true;
				}
				else if(dataLines[0].Trim().IndexOf("Activity") >= 0)
					updateActivity = true;
				for(int i=1; i < dataLines.Length; i++)
				{
					char[] commaDelim = ",".ToCharArray();
					string[] strings = dataLines[i].Split(commaDelim) ;
					string freezeBrand = strings[1].Trim();
					string dateStr = strings[2].Trim();
					
					string nationalID = "";
					// Yield and activity files carry the brand in column 0. Event files carry it
					// in column 1, with the date in 2 and the label in 3.
					if(updateActivity || updateYields)
					{		
						// skip ear tag
						freezeBrand = strings[0].Trim();
						long ani1 = Animal.GetCheckInternalIDFromFb(freezeBrand, this.internalHerdID, out nationalID, GroupID);
						if(ani1 == 0)
						{
							pDebug += "\nCant locate cow no " + freezeBrand;
							continue;
						}
						if(updateActivity)
						{
							// Activity notes quote columns 6 and 7 and are dated now.
							string note = "Activity increased from " + strings[6].Trim()	+ " to " + strings[7].Trim();
							LifecycleRecord notes = new LifecycleRecord(ani1, DateTime.Now, eLifeCycleEventType.Note, "" , note);
							activeAnimals.Add(notes);
						}
						else
						{
							// The yield in column 5 is a daily total dated from column 4.
							processCrystalYield(double.Parse(strings[5].Trim()),
								ref yieldsToUpdate,
								ref newYields,
								strings[4].Trim(),
								ani1);
						}
					}
					else
					{
						// A date of - means no date, and the line is reported.
						if(dateStr == "-")
						{
							pDebug += "\nStrange date, full line " + dataLines[i];
							continue;
						}

						// need to reverse to crystal as Crystal can deliver in wierd format
						if(interfaceProtocol == eInterfaceProtocolType.DataFlow)
						{
							dateStr = dateStr.Replace("a.m.", "");
							dateStr = dateStr.Replace("p.m.", "");
							dateStr = dateStr.Trim();
						}
						// Parsing, rewriting as a short date and parsing again drops the time.
						// noTimeDate is therefore midnight of the event day, and the duplicate
						// checks compare whole days.
						DateTime date = DateTime.Parse(dateStr, this.DTFormat);
						dateStr = date.ToShortDateString();
						DateTime noTimeDate = DateTime.Parse(dateStr);
						long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand, this.internalHerdID, out nationalID, GroupID);
						if(internalAnimalID == 0)
						{
							pDebug += "\nCant locate cow no " + freezeBrand;
							continue;
						}

						string evLabel = strings[3].Trim();

						int foundPregnant = 0;

						string et = this.translateEvent(evLabel, 0 , false, out foundPregnant);

						if(et == "")
						{
							pDebug += "\nDont recognise event " + evLabel;
							continue;
						}

						eBreedingEventType be = (eBreedingEventType) Enum.Parse(typeof(eBreedingEventType), et);

						if(pIncludeBirths && be == eBreedingEventType.Birth)
						{ 
							if(noTimeDate > DateTime.Now.AddMonths(-2))
							{
								if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Birth, noTimeDate, 7))
								{
									string notes = "";
									// With more than six fields, columns 5 and 6 are joined with a
									// comma into the birth notes.
									if(strings.Length > 6)
									{
										notes = strings[5] + "," + strings[6];
									}
									BreedingEvent breedingEvent = new BreedingEvent(internalAnimalID, eBreedingEventType.Birth);
									breedingEvent.Notes = notes;
									if(breedingEvent.DoesExist())
									{
										breedingEvent.DueDate = noTimeDate;
										breedingEvent.UpdateDatabase();
										cowsToUpdate.Add(breedingEvent);
									}
									else if(!drafts.Contains(internalAnimalID))
									{
										// drafts records animals that already got a new due birth
										// in this upload, so a second calving line for the same
										// cow is ignored.
										drafts.Add(internalAnimalID);
										BreedingEvent newBD = new BreedingEvent(eBreedingEventType.Birth);
										try
										{					
											newBD.CreateEventDue(internalAnimalID, noTimeDate);
											AllNewEvents.Add(newBD);
										}
										catch
										{
											pDebug += string.Format("\nCow no {0} perhaps has no lactation set, calf due event ignored", freezeBrand);
										}
									
									}
								}
							}
						}
						if(pIncludeHeats && be == eBreedingEventType.Heat)
						{
							// heat event
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Heat, noTimeDate, 7))
							{
								BreedingEvent heatEvent = new BreedingEvent(eBreedingEventType.Heat);
								heatEvent.AddHeatEvent(
									internalAnimalID,
									this.manufacturer.ToString(),
									dateStr,
									false,
									"",
									"",
									false,
									this.manufacturer.ToString(),
									true);
				
				
								AllNewEvents.Add(heatEvent);
							}
						}

						if(pIncludeServices)
						{
							if(be == eBreedingEventType.AIService ||
								be == eBreedingEventType.BullService)
							{
								if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, noTimeDate, 7) &&
									!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, noTimeDate, 7))
								{
									string semenDesc = strings[4].Trim();
									try
									{
										BreedingEvent be1 = matchCreateAIService(dateStr, semenDesc, internalAnimalID, "");
										AllNewEvents.Add(be1);
									}
									catch
									{
										pDebug += string.Format("\nCow no {0} perhaps has no lactation set, AI event ignored", freezeBrand);
									}

								}

							}
						}

						if(pIncludeDryOffs && be == eBreedingEventType.DryOff)
						{
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.DryOff, noTimeDate, 7))
							{
								BreedingEvent bDO = new BreedingEvent(eBreedingEventType.DryOff);
							
							
								bDO = new BreedingEvent(eBreedingEventType.DryOff);
								bDO.AddDryOffEvent(internalAnimalID,
									0,				//			animalStatusChangesID, 
									dateStr,				//			doneDate, // formated date string
									"",				//			service period
									"",				//			notes
									manufacturer.ToString(),				//			client, 
									true);

								AllNewEvents.Add(bDO);
							}
						}

						if(pIncludeScans && be == eBreedingEventType.Scan)
						{
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Scan, noTimeDate, 7))
							{
								BreedingEvent scanBE = new BreedingEvent(internalAnimalID, eBreedingEventType.Scan);
								if(foundPregnant == 1)
								{
									// The pregnancy period is 40 minus the whole weeks from scan
									// to expected calving by day of year, wrapped over 52 weeks.
									// Calving day 200 and scan day 130 give 70 days, 10 weeks and
									// period 30. Calving day 20 and scan day 300 give -280 days
									// and -40 weeks, 12 after wrapping, so period 28. When the
									// difference is under a week, md is 0 and AddScanEvent is not
									// called.
									int md = 0;
									BreedingEvent birthEvent = new BreedingEvent(internalAnimalID, eBreedingEventType.Birth);
									if(birthEvent.DoesExist())
									{
										int dayOfCalving = birthEvent.DueDate.DayOfYear;

										int dayOfScan = DateTime.Parse(dateStr).DayOfYear;

										md = (dayOfCalving - dayOfScan)/7;
										if(md < 0)
											md = 52 + md;

										if(md > 0)
										{
											md = 40 - md;
											try
											{
												scanBE.AddScanEvent(
													internalAnimalID,				//			int intAnimalId	
													dateStr,			//			string pDoneDate			
													"",		//			string pClient
													"",				//			string pTechnician
													"Yes",			//			string pResult
													manufacturer.ToString(),	//			string pTester
													md.ToString(),			//			string pPregnancyPeriod
													"0",			//			string pPregnancyComponent
													true);			
											}
											catch
											{
												pDebug += string.Format("\nCow no {0} perhaps has no lactation set, Scan event ignored", freezeBrand);
											}
										}

										AllNewEvents.Add(scanBE);
									}
								}
								else
								{
									try
									{
										scanBE.AddScanEvent(
											internalAnimalID,				//			int intAnimalId	
											dateStr,			//			string pDoneDate			
											"",		//			string pClient
											"",				//			string pTechnician
											"No",			//			string pResult
											manufacturer.ToString(),	//			string pTester
											"2",			//			string pPregnancyPeriod
											"0",			//			string pPregnancyComponent
											true);
										AllNewEvents.Add(scanBE);
									}
									catch
									{
										pDebug += string.Format("\nCow no {0} perhaps has no lactation set, Scan event ignored", freezeBrand);
									}
								}
							}
						}
					}
				}
			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.AfiMilk)
			{
				// AfiMilk uploads are tab separated, and data starts at the fifth line. Column 0
				// is the date, 1 the brand, 2 the label, 5 the semen, 7 the bull tag and 10 a
				// remark.
				string[] dataLines = inputString.Trim().Split(delimiter);
				ArrayList drafts = new ArrayList();
				ArrayList allWrong = new ArrayList();

				for(int i=4; i < dataLines.Length; i++)
				{
					char[] commaDelim = ",".ToCharArray();
					string[] strings = dataLines[i].Split('\t') ;
					if(strings.Length == 0)
						continue;

					string freezeBrand = strings[1].Trim();
					string dateStr = strings[0].Trim();
					// The date column is parsed with DTFormat and rewritten as a short date for
					// the events below.
					DateTime date = DateTime.Parse(dateStr, this.DTFormat);
					dateStr = date.ToShortDateString();
					string nationalID = "";
					long internalAnimalID = 0;
					// The lookup throws when the brand matches several animals; allWrong makes
					// each bad brand reported once, however many lines it has.
					try
					{
						internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand, this.internalHerdID, out nationalID, GroupID);
					}
					catch
					{
						// throws an exception here because many animals have no freezebrand & freeze brand = "" then matches
						if(!allWrong.Contains(freezeBrand))
						{
							allWrong.Add(freezeBrand);
							pDebug += "\nCow no " + freezeBrand + " is duplicated, events ignored";
						}
						continue;
					}

					if(internalAnimalID == 0)
					{
						if(!allWrong.Contains(freezeBrand))
						{
							allWrong.Add(freezeBrand);
							pDebug += "\nCant locate cow no " + freezeBrand;
						}
						continue;
					}

					string evLabel = strings[2].Trim();

					int foundPregnant = 0;
					string et = this.translateEvent(evLabel, 0 , false, out foundPregnant);

					// Unrecognised labels are skipped without a message.
					if(et == "")
					{
						continue;
					}

					eBreedingEventType be = (eBreedingEventType) Enum.Parse(typeof(eBreedingEventType), et);
					DateTime evDate = DateTime.Parse(dateStr);
					// Events within six months are considered. Births must also fall within two
					// months and use a 21-day duplicate window.
					if(evDate < DateTime.Now.AddMonths(-6)  || evDate > DateTime.Now)
						continue;
					if(pIncludeBirths && be == eBreedingEventType.Birth)
					{ 
						if(evDate > DateTime.Now.AddMonths(-2))
						{
							if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Birth, evDate, 21))
							{
								BreedingEvent breedingEvent = new BreedingEvent(internalAnimalID, eBreedingEventType.Birth);
								if(breedingEvent.DoesExist())
								{
									breedingEvent.DueDate = evDate;
									breedingEvent.UpdateDatabase();
									cowsToUpdate.Add(breedingEvent);
								}
								else if(!drafts.Contains(internalAnimalID))
								{
									drafts.Add(internalAnimalID);
									BreedingEvent newBD = new BreedingEvent(eBreedingEventType.Birth);
									try
									{		
										newBD.CreateEventDue(internalAnimalID, evDate);
										AllNewEvents.Add(newBD);
									}
									catch
									{
										pDebug += string.Format("\nCow no {0} perhaps has no lactation set, calf due event ignored", freezeBrand);
									}
									
								}
							}
						}
					}
					if(pIncludeHeats && be == eBreedingEventType.Heat)
					{
						// heat event
						if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Heat, evDate, 7))
						{
							BreedingEvent heatEvent = new BreedingEvent(eBreedingEventType.Heat);
							heatEvent.AddHeatEvent(
								internalAnimalID,
								manufacturer.ToString(),
								dateStr,
								false,
								"",
								"",
								false,
								manufacturer.ToString(),
								true);				
				
							AllNewEvents.Add(heatEvent);
						}
					}

					if(pIncludeServices && be == eBreedingEventType.AIService)
					{
						// AI and bull services are handled separately here: AI by semen
						// description through matchCreateAIService, and bull service by the tag in
						// column 7.
						if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, evDate, 7))
						{
							string semenDesc = strings[5].Trim();
							BreedingEvent be1 = matchCreateAIService(dateStr, semenDesc, internalAnimalID, semenDesc);
							AllNewEvents.Add(be1);

						}
					}
					if(pIncludeServices && be == eBreedingEventType.BullService)
					{
						if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, evDate, 7))
						{
							// Bull services are recorded directly, with the tag as service name
							// and the manufacturer as testing organisation.
							BreedingEvent bullEvent = new BreedingEvent(eBreedingEventType.BullService);
							string bullTag = strings[7].Trim();
							bullEvent.AddBullServiceEvent(internalAnimalID, DateTime.Parse(dateStr),
								//NameOfService
								bullTag,
								//NameOfTester,
								"",
								//TestingOrganisation,
								manufacturer.ToString(),
								//siresComponentID
								"");
							AllNewEvents.Add(bullEvent);
						}
					}

					if(pIncludeDryOffs && be == eBreedingEventType.DryOff)
					{
						if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.DryOff, evDate, 7))
						{
							BreedingEvent bDO = new BreedingEvent(eBreedingEventType.DryOff);
							
							
							bDO = new BreedingEvent(eBreedingEventType.DryOff);
							try
							{
								bDO.AddDryOffEvent(internalAnimalID,
									0,				//			animalStatusChangesID, 
									dateStr,				//			doneDate, // formated date string
									"",				//			service period
									"",				//			notes
									manufacturer.ToString(),				//			client, 
									true);

								AllNewEvents.Add(bDO);
							}
							catch
							{
								pDebug += string.Format("\nCow no {0} perhaps has no lactation set, dry off ignored", freezeBrand);
							}
						}
					}

					if(pIncludeScans && be == eBreedingEventType.Scan)
					{
						if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Scan, evDate, 7))
						{
							BreedingEvent scanBE = new BreedingEvent(internalAnimalID, eBreedingEventType.Scan);
							// Only a remark containing PD (Pos) imports a scan; other scans are
							// not imported. Values come from the expected calving by day of year.
							// Calving day 200 and scan day 130 give 70 days and 10 weeks, so
							// period 30 and 214 days. Calving day 20 and scan day 300 give -280
							// days wrapped to 85 and -40 weeks wrapped to 12, so period 28 and 199
							// days.
							if(strings.Length > 10)
							{
								if(strings[10].Trim().IndexOf("PD (Pos)") >= 0)
								{
									int daySinceCalving = 0;
									int weeksSinceCalving = 0;
									BreedingEvent birthEvent = new BreedingEvent(internalAnimalID, eBreedingEventType.Birth);
									if(birthEvent.DoesExist())
									{
										int dayOfCalving = birthEvent.DueDate.DayOfYear;

										int dayOfScan = DateTime.Parse(dateStr).DayOfYear;

										daySinceCalving = dayOfCalving - dayOfScan;

										weeksSinceCalving = daySinceCalving/7;
										if(weeksSinceCalving < 0)
										{
											weeksSinceCalving = 52 + weeksSinceCalving;
											daySinceCalving = 365 + daySinceCalving;
										}

										if(weeksSinceCalving > 0)
										{
											weeksSinceCalving = 40 - weeksSinceCalving;
										
											daySinceCalving = 284 - daySinceCalving;

											scanBE.AddScanEvent(
												internalAnimalID,				//			int intAnimalId	
												dateStr,			//			string pDoneDate			
												manufacturer.ToString(),		//			string pClient
												"",				//			string pTechnician
												"Yes",			//			string pResult
												manufacturer.ToString(),	//			string pTester
												weeksSinceCalving.ToString(),			//			string pPregnancyPeriod
												"0",			//			string pPregnancyComponent
												true,
												daySinceCalving,
												"");
										}

										AllNewEvents.Add(scanBE);
									}
								}
							}
						}
					}
				}
			}

			// Everything queued is saved in one transaction in this order: animals, new yields,
			// drafts, yield updates, birth updates, new breeding events, notes.
			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();
			dataAccess.StartTransaction();
			for(int i=0;i < animalsToUpdateEIDNat.Count; i++)
			{
				((Animal)animalsToUpdateEIDNat[i]).UpdateDatabaseTransaction(dataAccess);
			}
			
			for(int i=0; i < newYields.Count; i++)
			{
				((YieldEvent)newYields[i]).AddToDatabaseTransaction(dataAccess);
			}
			for(int i=0;i < draftsToAdd.Count; i++)
			{
				((AnimalManager.DraftingList)draftsToAdd[i]).AddToDatabaseTransaction(dataAccess);
			}
			for(int i=0; i < yieldsToUpdate.Count; i++)
			{
				((YieldEvent)yieldsToUpdate[i]).UpdateDatabaseTransaction(dataAccess);
			}
			for(int i=0; i < cowsToUpdate.Count; i++)
			{
				
				((BreedingEvent)cowsToUpdate[i]).UpdateDatabaseTransaction(dataAccess);
			}
			for(int i=0; i < AllNewEvents.Count; i++)
			{
				((BreedingEvent)AllNewEvents[i]).AddToDatabaseTransaction(dataAccess);
			}

			for(int i=0;i < activeAnimals.Count; i++)
			{
				((LifecycleRecord)activeAnimals[i]).AddToDatabaseTransaction(dataAccess);
			}

			dataAccess.CommitTransaction();

			// Drafts and notes are saved but not counted in the summary.
			pDebug += String.Format(" {0} EIDs/Fbs written/updated. {1} yields added. {2} yields updated,{3} breeding events written,{4} breeding events updated\n", 
				animalsToUpdateEIDNat.Count, 
				newYields.Count, 
				yieldsToUpdate.Count, 
				AllNewEvents.Count,
				cowsToUpdate.Count);

			// After the commit, a service import is followed by CleanBreedingRecords for the whole
			// herd.
			if(pIncludeServices)
				BreedingEvent.CleanBreedingRecords(this.internalHerdID);
			return true;
		}

		/// <summary>
		/// Removes asterisks and single quotes, then returns the stock id of a sire with this name
		/// from the semen-stock plug-in's enterprise. When none exists it creates one with breed 01
		/// and herd book UNKNOWN_HBN, saved at once. Without the plug-in for this herd it returns
		/// 0.
		/// </summary>
		private long matchCreateSire(string pAISireName)
		{
			long sireStockID = 0;
			long plugInEnterpriseId = 0;
			int count;
			string ais = pAISireName.Replace("*", "");
			ais = ais.Replace("'", "");
			if(UserPlugIn.CheckForPlugInFromHerdID(this.internalHerdID, ePlugIns.SemenStock, out plugInEnterpriseId))
			{
				SireStock ss = new SireStock(plugInEnterpriseId);

				if((sireStockID = ss.FindStockID(ais, out count))==0)		
				{
					SireStock ss2 = new SireStock(plugInEnterpriseId,
						"UNKNOWN_PREFIX", "01", "", 
						"UNKNOWN_HBN", "", "1", 
						System.DateTime.Now.ToShortDateString(), 
						"", ais, "", 0.0, "", "");
					ss2.AddToDatabase();
					sireStockID = ss2.SireStockID;
				}
			}
			return sireStockID;
		}
		/// <summary>
		/// Builds an AI service event for the animal after removing asterisks and single quotes and
		/// trimming the sire name. With the semen-stock plug-in, the name is found or created as
		/// sire stock in the plug-in's enterprise, using pHBN as herd book number when given, and
		/// the event references that stock id. Without it, the cleaned name is passed in the stock
		/// id position. The event is returned for the caller to queue.
		/// </summary>
		private BreedingEvent matchCreateAIService(string pDate, string pAISireName, long internalAnimalID, string pHBN)
		{
			long sireStockID = 0;
			long plugInEnterpriseId = 0;

			BreedingEvent be = new BreedingEvent(eBreedingEventType.AIService);
			string ais = pAISireName.Replace("*", "");

			ais = ais.Replace("'", "");
			ais = ais.Trim();
			if(UserPlugIn.CheckForPlugInFromHerdID(this.internalHerdID, ePlugIns.SemenStock, out plugInEnterpriseId))
			{
				int count;

				SireStock ss = new SireStock(plugInEnterpriseId);

				if((sireStockID = ss.FindStockID(ais, out count))==0)		
				{
					string hbn = "UNKNOWN_HBN";
					if(pHBN != "")
						hbn = pHBN;
					SireStock ss2 = new SireStock(plugInEnterpriseId,
						"UNKNOWN_PREFIX", "01", "", 
						hbn, "", "1", 
						System.DateTime.Now.ToShortDateString(), 
						"", ais, "", 0.0, "", "");
					ss2.AddToDatabase();
					sireStockID = ss2.SireStockID;
				}

				be.AddAIServiceEvent(
					internalAnimalID,				//			int intAnimalId	
					pDate,			//			string pDoneDate			
					manufacturer.ToString(),		//			string pClient
					"0",				//			string pSireStockItemID this is the pure compinoent
					"" + sireStockID,				//			string pSireStockID    
					manufacturer.ToString(),
					true,
					"1",
					plugInEnterpriseId);
			}
			else
			{
				be.AddAIServiceEvent(
					internalAnimalID,				//			int intAnimalId	
					pDate,			//			string pDoneDate			
					manufacturer.ToString(),		//			string pClient
					"",				//			string pSireStockItemID this is the pure compinoent
					ais,				//			string pSireStockID  
					manufacturer.ToString(),
					true);
			}
			return be;
		}

		/// <summary>
		/// Adds one yield per positive milking at the fixed morning, afternoon or night time on
		/// pDateStr. Each is queued for update when it already exists and for insert otherwise.
		/// pDateStr is parsed with en-GB rules, so its first number is read as the day.
		/// </summary>
		private void processDmYield(double pYieldAm, double pYieldPm, double pYieldNight,
									ref ArrayList pUpdateYieldEventList, ref ArrayList pAddYieldEventList,
									string pDateStr, long pInternalAnimalID)
		{
			DateTimeFormatInfo dtFormat = new CultureInfo("en-GB", false).DateTimeFormat;

			if(pYieldAm > 0)
			{
				YieldEvent ye = new YieldEvent(DateTime.Parse(pDateStr + " " + DM_AM_STRING, dtFormat), pInternalAnimalID);
				ye.SetValues(manufacturer.ToString(), pYieldAm, 0, "");
				if(ye.Exists)
					pUpdateYieldEventList.Add(ye);
				else
					pAddYieldEventList.Add(ye);
			}
			if(pYieldPm > 0)
			{
				YieldEvent ye = new YieldEvent(DateTime.Parse(pDateStr + " " + DM_PM_STRING, dtFormat), pInternalAnimalID);
				ye.SetValues(manufacturer.ToString(), pYieldPm, 0, "");
				if(ye.Exists)
					pUpdateYieldEventList.Add(ye);
				else
					pAddYieldEventList.Add(ye);
			}
			if(pYieldNight > 0)
			{
				YieldEvent ye = new YieldEvent(DateTime.Parse(pDateStr + " " + DM_NIGHT_STRING, dtFormat), pInternalAnimalID);
				ye.SetValues(manufacturer.ToString(), pYieldNight, 0, "");
				if(ye.Exists)
					pUpdateYieldEventList.Add(ye);
				else
					pAddYieldEventList.Add(ye);
			}
		}

		/// <summary>
		/// Adds the daily total as one yield timed by pDateStr in the current culture, skipping
		/// totals of 0 or less.
		/// </summary>
		private void processCrystalYield(double pYieldTotal, ref ArrayList pUpdateYieldEventList, ref ArrayList pAddYieldEventList,
						string pDateStr, long pInternalAnimalID)
		{
			if(pYieldTotal > 0)
			{
				YieldEvent ye = new YieldEvent(DateTime.Parse(pDateStr), pInternalAnimalID);
				ye.SetValues(manufacturer.ToString(), pYieldTotal, 0, "");
				if(ye.Exists)
					pUpdateYieldEventList.Add(ye);
				else
					pAddYieldEventList.Add(ye);
			}
		}

		/// <summary>
		/// Return a datatable of the coed events in the herd
		/// </summary>
		/// <param name="pFileName"></param>
		/// <param name="pIncludeBirths"></param>
		/// <param name="pIncludeServices"></param>
		/// <param name="pIncludeScans"></param>
		/// <param name="pIncludeDryOffs"></param>
		/// <param name="pIncludeYields"></param>
		/// <param name="pFromDate"></param>
		/// <param name="pToDate"></param>
		/// <param name="pWarning">Warning errror messages are output</param>
		/// <returns></returns>
		public DataTable TranslateUploadedFile(
								string pFileName,
								bool pIncludeBirths,
								bool pIncludeServices,
								bool pIncludeScans,
								bool pIncludeDryOffs,
								bool pIncludeYields,
								DateTime pFromDate,
								DateTime pToDate,
								out string pWarning)
		{
			// Reads a parlour file into a preview grid of one row per event, without recording
			// most events. Each protocol stages per-cow values in the shared CowEvents table.
			// addEventRow turns each staged date into a grid row when no similar event exists
			// within 7 days and the date lies in pFromDate..pToDate. DairyMaster and
			// Crystal/DataFlow fill the grid directly, and Westfalia notes go straight in.
			// Electronic ids, yields and Westfalia heats and services are saved in the final
			// transaction.
			string error = "Corrupt data reading parlour herd file";
			ArrayList animalsToUpdateEIDNat = new ArrayList();
			ArrayList yieldsToUpdate = new ArrayList();
			ArrayList newYields = new ArrayList();
			ArrayList newEvents = new ArrayList();
			pWarning = "";

			// Grid returned to the caller. FreezeBrand holds brand(nationalID) for display, and
			// FreezeBrandNo the numeric brand, or 9999 when the brand is not a number.
			DataTable cowEvents = new DataTable();
			cowEvents.Columns.Add("FreezeBrand", typeof(string));
			cowEvents.Columns.Add("FreezeBrandNo", typeof(int));
			cowEvents.Columns.Add("InternalAnimalID", typeof(long));
			cowEvents.Columns.Add("EventType", typeof(int));
			cowEvents.Columns.Add("Pregnant", typeof(int));
			cowEvents.Columns.Add("DoneDate", typeof(DateTime));
			cowEvents.Columns.Add("SireName", typeof(string));
			cowEvents.Columns.Add("CalfTag", typeof(string));
			cowEvents.Columns.Add("CalfSex", typeof(string));
			cowEvents.Columns.Add("CalfSire", typeof(string));
			cowEvents.Columns.Add("CalfSireStockID", typeof(string));
			cowEvents.Columns.Add("NationalID", typeof(string));
			cowEvents.Columns.Add("Notes", typeof(string));
			cowEvents.Columns.Add("DoneDateText", typeof(string));
			StreamReader reader = File.OpenText(pFileName);

			// The first line is read before branching. Boumatic, RMS, Taurus2 and DairyMaster
			// check it as a header; the other formats simply consume it.
			string inputLine = reader.ReadLine();

			if(this.interfaceProtocol == eInterfaceProtocolType.Boumatic)
			{
				// A header mismatch is logged and parsing continues.
				if(inputLine.Trim() != "D:numb\\5,lot_\\3,dev_\\6,hold\\3,dim_\\4,avg_\\4,prod\\6,attn\\2,dhet\\4,avtm\\3,dbrd\\4,rpro\\2,sire\\5,lcno\\2,lact\\6,cidn\\8;")
					new ErrorLog(new Exception(), error);
				
				/* Boumatic breeding export file, descriptions of fields as follows:
					
					numb 	= 	Cow's number, 6 characters                    	
					lot_ 	= 	Breeding lot number, 3 characters            	
					dev_ 	= 	Develop date, YYYYMMDD, 6 characters          	
					hold 	= 	Breeding hold days, 3 characters                	
					dim_ 	= 	Days in milk, 4 characters                    	
					avg_ 	= 	Average days between services, 4 characters  	
					prod 	= 	Last cal date, YYYYMMDD, 6 characters        	
					attn 	= 	Number of hits, 2 characters                  	
					dhet 	= 	Days since heat, 4 characters                	
					avtm	= 	Average heat time, 3 character                	
					dbrd 	= 	Days since last breeding, 4 characters        	
					rpro 	= 	Reproduction Status, 2 characters*             	
					sire 	= 	Bull for next breeding, 5 characters          	
					lcno 	= 	Lacta No, 2 characters                        	
					lact 	= 	Rolling Lactation, 6 characters        
					cidn 	=	EID, 15-17 characters, trim of spaces/0s       	

					* Status		Description                                   
					-------		---------------------------                    	
							0 	Empty         - Days From Calving 40 to 100	
							1 	Semen-in      - Days From Calving 40 to 100 	
							2 	Early Preg    - Days From Calving 40 to 100 	
							3 	Veteri        - Days From Calving 40 to 100 	
							4 	Final Preg    - Days From Calving 40 to 100 	
							5 	Repeat Bre    - Days From Calving 40 to 100 	
							6 	Post Calvi    - Days From Calving 40 to 100 	
							7 	Short wait    - Days From Calving 40 to 100 	
							9 	Heat          - Days From Calving 40 to 100 	
							10 	Cow Health    - Days From Calving 40 to 100 	
							11 	Dry           -                              	
							12 	Milk Issues   - Days From Calving 40 to 100 	
							13 	DHR           -                              
				* This value will be blank if the cow has already calved.               
				*/	

			
				while((inputLine = reader.ReadLine()) != null)
				{
					// Fixed columns: brand in 0 to 4, day counts at 17 and 40, status at 44. Each
					// is trimmed and parsed, and a non-number throws out of the method.
					int freezeBrand				= int.Parse(inputLine.Substring(0,5).Trim());
					int daysSincHeat			= int.Parse(inputLine.Substring(40,4).Trim());
					int daysSincScan			= int.Parse(inputLine.Substring(17,4).Trim());
					int repro					= int.Parse(inputLine.Substring(44,2).Trim());

					// Statuses above 11 are logged but still processed by the default case.
					if(repro > 11)
					{
						new ErrorLog(new Exception(), error + " bad repro " + repro);
					}
					// Statuses 0, 11 and 7 stage nothing. Otherwise calving is now minus the count
					// at 17 unless the status is 8, and service is now minus the count at 40
					// unless the status is 1 or 2. Statuses 6 and 9 add a positive scan at service
					// plus the herd's service-to-scan days. Status 9 also adds a dry-off at
					// service plus the service-to-dry days, capped at now. With status 9 and a
					// count of 60 at 40, service is 60 days ago.
					switch(repro)
					{
						case 0:
							break;
						case 11:
							break;
						default:
							if(repro != 7)
							{
								string nationalID = "";
								long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand.ToString(), this.internalHerdID, out nationalID);

								if(internalAnimalID != 0)
								{
									DataRow row = CowEvents.NewRow();

									row["InternalAnimalID"] = internalAnimalID;
									row["FreezeBrand"] = freezeBrand;
									row["NationalID"] = nationalID;
									if(repro != 8)
										row["CalvingDate"] = DateTime.Now.AddDays(-daysSincScan);
									if(!(repro == 1 || repro == 2))
										row["InseminationDate"] = DateTime.Now.AddDays(-daysSincHeat);
									if(repro == 6 || repro == 9)
									{
										row["PregnancyResult"] = 1;
										row["PregnancyCheckDate"] = ((DateTime)row["InseminationDate"]).AddDays(HerdBreedingInfo.GetServiceScanInc(this.internalHerdID));
										if(repro == 9)
										{
											DateTime dT = ((DateTime)row["InseminationDate"]).AddDays(HerdBreedingInfo.GetServiceDryOffInc(this.internalHerdID));
											if(dT > DateTime.Now)
												dT = DateTime.Now;
											row["DryOffDate"] = dT;
										}
									}
									CowEvents.Rows.Add(row);
								}

							}
							break;


					}
				}

				reader.Close();

				/* convert to FW types */

				for(int i=0;i<CowEvents.Rows.Count;i++)
				{
					DataRow row = CowEvents.Rows[i];
					// Each staged date becomes a grid row only for enabled event types.
					if(row["CalvingDate"] != DBNull.Value && pIncludeBirths)
						this.addEventRow(row, eBreedingEventType.Birth, cowEvents, (DateTime)row["CalvingDate"], pFromDate, pToDate);
					if(row["InseminationDate"] != DBNull.Value && pIncludeServices)
						this.addEventRow(row, eBreedingEventType.AIService, cowEvents, (DateTime)row["InseminationDate"], pFromDate, pToDate);
					if(row["PregnancyCheckDate"] != DBNull.Value && pIncludeScans)
						this.addEventRow(row, eBreedingEventType.Scan, cowEvents, (DateTime)row["PregnancyCheckDate"], pFromDate, pToDate);
					if(row["DryOffDate"] != DBNull.Value && pIncludeDryOffs)
						this.addEventRow(row, eBreedingEventType.DryOff, cowEvents, (DateTime)row["DryOffDate"], pFromDate, pToDate);
				}
			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.RMS)
			{
				char[] delimiterLine = ",".ToCharArray();
				string[] header = inputLine.Split(delimiterLine);
				if(header[0].Trim() != "ID" &&
					header[1].Trim() != "FDAT" &&
					header[3].Trim() != "RPRO")
				{
					pWarning = "Error, File not in correct format";
					return cowEvents;
				}
				// Rows whose column 9 is neither blank nor - stage a service dated from column 4,
				// with column 9 as sire.
				while((inputLine = reader.ReadLine()) != null)
				{
					string[] lineStrings1 = inputLine.Split(delimiterLine);
					string almostLast = lineStrings1[9].Trim();

					if(almostLast != "" && almostLast != "-")
					{
						int freezeBrand = int.Parse(lineStrings1[0].Trim());
						string strService = lineStrings1[4].Trim();
						string nationalID = "";
						long internalAnimalID = 0;
						try
						{
							internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand.ToString(), this.internalHerdID, out nationalID);
						}
						catch
						{
							// A brand matching several animals throws; it is reported and the line
							// skipped.
							pWarning += "</br>Duplicate animals with FB " + freezeBrand;
							// this catches duplicates which happens 
							continue;
						}

						if(internalAnimalID == 0)
						{
							// Unknown brands are gathered into one warning line, space separated
							// after the first.
							if(pWarning == "")
								pWarning += "</br>Cant locate animals " + freezeBrand;
							else
								pWarning += " " + freezeBrand;
						}
						else
						{
							DataRow row = CowEvents.NewRow();

							row["InternalAnimalID"] = internalAnimalID;
							row["FreezeBrand"] = freezeBrand;
							row["NationalID"] = nationalID;
							row["InseminationDate"] = DateTime.Parse(strService);
							row["SireName"] = almostLast;
							CowEvents.Rows.Add(row);
						}

					}
				}

				reader.Close();

				/* convert to FW types */

				for(int i=0;i<CowEvents.Rows.Count;i++)
				{
					DataRow row = CowEvents.Rows[i];
					// Every staged RMS row becomes a service row, whatever pIncludeServices says.
					this.addEventRow(row, eBreedingEventType.AIService, cowEvents, (DateTime)row["InseminationDate"], pFromDate, pToDate);
				}
			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.Taurus2)
			{
				// Same VN layout as the Taurus2 branch of SilentUpload: yields are queued, and cow
				// lines stage calving, service and dry-off dates.
				if(inputLine.Trim() != "CN TAURUS Standard interface version 2.0")
					new ErrorLog(new Exception(), error + " T2");
				
				while((inputLine = reader.ReadLine()) != null)
				{
					if(inputLine.Substring(0,2) != "VN")
						continue;
					string lineId = inputLine.Substring(0,8);
					if(lineId != T_201863  && lineId != T_201866)
						continue;

					int freezeBrand = int.Parse(inputLine.Substring(8,6));

					//first find the animal
					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand.ToString(), this.internalHerdID, out nationalID);

					if(internalAnimalID == 0)
					{
						pWarning += "</br>Cant locate cow no" + freezeBrand;
						continue;
					}

					if(lineId == T_201866  )
					{
						string dateStr = inputLine.Substring(14, 8);
						string time = inputLine.Substring(22, 6);
						YieldEvent ye = new YieldEvent(getTDateTime(dateStr, time), internalAnimalID);
						ye.SetValues(manufacturer.ToString(), getTDouble(inputLine.Substring(28, 3))/10, getTDouble(inputLine.Substring(31, 6))/10, "");
						if(ye.Exists)
							yieldsToUpdate.Add(ye);
						else
							newYields.Add(ye);

						continue;
					}

					long nationalI = 0;

					/* bring in dates */
					long.TryParse(inputLine.Substring(14,15), out nationalI);
					string calvIndex = inputLine.Substring(29,2);
					DateTime firstBirthDate = getTDate(inputLine.Substring(31,8));
					DateTime secondBirthDate = getTDate(inputLine.Substring(39,8));
					DateTime serviceDate = getTDate(inputLine.Substring(47,8));
					DateTime dryOffDate = getTDate(inputLine.Substring(55,8));
					DateTime heatDate = getTDate(inputLine.Substring(63,8));

					// The electronic id is only filled when none is stored.
					Animal ani = new Animal(internalAnimalID);
					if(ani.ElectronicID == 0)
					{
						ani.ElectronicID = nationalI;
						animalsToUpdateEIDNat.Add(ani);
					}
					if(ani.DateOfBirth.Date != firstBirthDate.Date)
					{
						pWarning += string.Format("</br>Cow no {0} date of births dont match Parlour:{1}, JaldeZo {2}", freezeBrand, firstBirthDate.ToShortDateString(), ani.DateOfBirth.ToShortDateString());
					}
					DataRow row = CowEvents.NewRow();

					row["InternalAnimalID"] = internalAnimalID;
					row["FreezeBrand"] = freezeBrand;
					row["NationalID"] = nationalID;
					if(secondBirthDate != new DateTime(0) )
						row["CalvingDate"] = secondBirthDate;
					if(serviceDate != new DateTime(0))
						row["InseminationDate"] = serviceDate;
	
					if(dryOffDate != new DateTime(0))
						row["DryOffDate"] = dryOffDate;
					CowEvents.Rows.Add(row);
				}

				reader.Close();
				for(int i=0;i<CowEvents.Rows.Count;i++)
				{
					DataRow row = CowEvents.Rows[i];
					if(row["CalvingDate"] != DBNull.Value && pIncludeBirths)
						this.addEventRow(row, eBreedingEventType.Birth, cowEvents, (DateTime)row["CalvingDate"], pFromDate, pToDate);
					if(row["InseminationDate"] != DBNull.Value && pIncludeServices)
							this.addEventRow(row, eBreedingEventType.AIService, cowEvents, (DateTime)row["InseminationDate"], pFromDate, pToDate);
					if(row["PregnancyCheckDate"] != DBNull.Value && pIncludeScans)
							this.addEventRow(row, eBreedingEventType.Scan, cowEvents, (DateTime)row["PregnancyCheckDate"], pFromDate, pToDate);
					if(row["DryOffDate"] != DBNull.Value && pIncludeDryOffs)
							this.addEventRow(row, eBreedingEventType.DryOff, cowEvents, (DateTime)row["DryOffDate"], pFromDate, pToDate);
				}
			}
			else if(this.interfaceProtocol ==  eInterfaceProtocolType.Alpro)
			{
				// Reads A_900007 lines in the layout BuildTGeneralCow writes.
				while((inputLine = reader.ReadLine()) != null)
				{
					if(inputLine.Substring(0,2) != "VN")
						continue;
					if(inputLine.Substring(0,8) != A_900007)
						continue;

					int freezeBrand = int.Parse(inputLine.Substring(8,6));

					//first find the animal
					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand.ToString(), this.internalHerdID, out nationalID);

					if(internalAnimalID == 0)
					{
						pWarning += "</br>Cant locate cow no" + freezeBrand;
						continue;
					}

					DataRow row = CowEvents.NewRow();

					row["InternalAnimalID"] = internalAnimalID;
					row["FreezeBrand"] = freezeBrand;
					row["NationalID"] = nationalID;

					DateTime calvingDate = getTDate(inputLine.Substring(15,8));
					DateTime heatDate = getTDate(inputLine.Substring(23,8));
					DateTime serviceDate = getTDate(inputLine.Substring(31,8));
					string sireName = inputLine.Substring(39, 15).Trim();
					string pregnancyResult = inputLine.Substring(54,1);
					DateTime dryOffDate = getTDate(inputLine.Substring(56,8));
					DateTime pregnancyCheckDate = getTDate(inputLine.Substring(64,8));

					// always assuming services not heats here
					if(calvingDate != new DateTime(0) )
						row["CalvingDate"] = calvingDate;
					if(serviceDate != new DateTime(0))
					{
						row["SireName"] = sireName;
						row["InseminationDate"] = serviceDate;
					}
	
					if(dryOffDate != new DateTime(0))
						row["DryOffDate"] = dryOffDate;
					// A result of 1 or 0 with a check date stages a scan; any other character
					// leaves it out.
					if(pregnancyResult == "1")
					{
						if(pregnancyCheckDate != new DateTime(0))
						{
							row["PregnancyResult"] = 1;
							row["PregnancyCheckDate"] = pregnancyCheckDate;
						}
					}
					else if(pregnancyResult == "0")
					{
						if(pregnancyCheckDate != new DateTime(0))
						{
							row["PregnancyResult"] = 0;
							row["PregnancyCheckDate"] = pregnancyCheckDate;
						}
					}
					CowEvents.Rows.Add(row);
				}

				reader.Close();
				for(int i=0;i<CowEvents.Rows.Count;i++)
				{
					DataRow row = CowEvents.Rows[i];
					if(row["CalvingDate"] != DBNull.Value && pIncludeBirths)
						this.addEventRow(row, eBreedingEventType.Birth, cowEvents, (DateTime)row["CalvingDate"], pFromDate, pToDate);
					if(row["InseminationDate"] != DBNull.Value && pIncludeServices)
						this.addEventRow(row, eBreedingEventType.AIService, cowEvents, (DateTime)row["InseminationDate"], pFromDate, pToDate);
					if(row["PregnancyCheckDate"] != DBNull.Value && pIncludeScans)
						this.addEventRow(row, eBreedingEventType.Scan, cowEvents, (DateTime)row["PregnancyCheckDate"], pFromDate, pToDate);
					if(row["DryOffDate"] != DBNull.Value && pIncludeDryOffs)
						this.addEventRow(row, eBreedingEventType.DryOff, cowEvents, (DateTime)row["DryOffDate"], pFromDate, pToDate);
				}
			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.Westfalia)
			{
				// multiple cow line feed here
				// eg every data line starts with herdowner's id followed by comma delimited fields
				char[] delimiterLine = ",".ToCharArray();
				while((inputLine = reader.ReadLine()) != null)
				{
					// Last-event dates reset for each line; zero ticks means absent.
					DateTime lastCalvedDate = new DateTime(0);
					DateTime lastHeatDate  = new DateTime(0);
					DateTime lastServiceDate = new DateTime(0);
					DateTime lastDryDate = new DateTime(0);
					DateTime lastScanDate = new DateTime(0);
					int pregnantResult = 0;
					string[] strings = inputLine.Split(delimiterLine) ;
					if(strings.Length < 2)
					{
						continue;
					}
					int freezeBrand = 0;
					//first find the animal
					try
					{
						freezeBrand = int.Parse(strings[0].Trim());
					}
					catch(Exception ex)
					{
						// A brand that is not a number stops the whole import, with the raw field
						// as the message.
						throw new Exception(strings[0], ex);
					}

					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand.ToString(), this.internalHerdID, out nationalID);

					if(internalAnimalID == 0)
					{
						pWarning += "</br>Cant locate cow no" + freezeBrand;
						continue;
					}

					// there has been a mastitis event
					if(strings.Length == 2)
					{

						if(strings[1].Trim() == "")
							continue;

						// Two-field lines go straight into the grid as Note rows dated from column
						// 1, without the date-range or duplicate checks of addEventRow.
						DataRow mrow = cowEvents.NewRow();
						mrow["FreezeBrand"] = String.Format("{0}({1})", freezeBrand, nationalID);
						mrow["FreezeBrandNo"] = freezeBrand;
						mrow["InternalAnimalID"] = internalAnimalID;
						mrow["EventType"] = (int)eBreedingEventType.Note;
						mrow["DoneDateText"] = strings[1].Trim();
						mrow["DoneDate"] = DateTime.Parse(strings[1].Trim());
						
						cowEvents.Rows.Add(mrow);
						continue;
					}
					// Columns: 1 calved, 2 heat, 3 service, 4 dry-off, 5 semen, 6 calf tag, 7
					// pregnant when Y, 8 scan, 9 calf sire, 10 calf sex. Blank columns leave their
					// default.
					if(strings.Length > 1 && strings[1].Trim() != "")
						lastCalvedDate = DateTime.Parse(strings[1].Trim());
					if(strings.Length > 2 && strings[2].Trim() != "")
						lastHeatDate = DateTime.Parse(strings[2].Trim());
					if(strings.Length > 3 && strings[3].Trim() != "")
						lastServiceDate = DateTime.Parse(strings[3].Trim());
					if(strings.Length > 4 && strings[4].Trim() != "")
						lastDryDate = DateTime.Parse(strings[4].Trim());

					string semenDesc = "";
					string calfTag = "";
					string calfSex = "";
					string calfSire = "";
					if(strings.Length > 5 && strings[5].Trim() != "")											
						semenDesc = strings[5].Trim();
					if(strings.Length > 6 && strings[6].Trim() != "")
						calfTag = strings[6].Trim();
					if(strings.Length > 7 && strings[7].Trim() != "")
					{
						if(strings[7].Trim() == "Y")
							pregnantResult = 1;
					}
					if(strings.Length > 8 && strings[8].Trim() != "")
						lastScanDate = DateTime.Parse(strings[8].Trim());
					if(strings.Length > 9 && strings[9].Trim() != "")
						calfSire = strings[9].Trim();
					if(strings.Length > 10 && strings[10].Trim() != "")
						calfSex = strings[10].Trim();

					DataRow newRow = CowEvents.NewRow();

					newRow["InternalAnimalID"] = internalAnimalID;
					newRow["FreezeBrand"] = freezeBrand;
					newRow["NationalID"] = nationalID;
					if(lastCalvedDate != new DateTime(0))
					{
						newRow["CalvingDate"] = lastCalvedDate;
						newRow["CalfTag"] = calfTag;
						// Calf sex is Male unless column 10 is 2.
						newRow["CalfSex"] = "Male";
						if(calfSex == "2")
							newRow["CalfSex"] = "Female";
						newRow["CalfSire"] = calfSire; 
						// matchCreateSire may create sire stock at once, even though the calving
						// itself is only previewed.
						newRow["CalfSireStockID"] = matchCreateSire(calfSire);
					}
					if(lastDryDate != new DateTime(0))
						newRow["DryOffDate"] = lastDryDate;
					if(lastScanDate != new DateTime(0))
					{
						newRow["PregnancyCheckDate"] = lastScanDate;
						newRow["PregnancyResult"] = pregnantResult;
					}
					CowEvents.Rows.Add(newRow);
				
					// Heats and services are not previewed but queued for the transaction; heats
					// are queued whatever the Include flags say.
					if(lastHeatDate != new DateTime(0))
					{
						if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.Heat, lastHeatDate, 7))
						{
							BreedingEvent heatEvent = new BreedingEvent(eBreedingEventType.Heat);
							heatEvent.AddHeatEvent(
								internalAnimalID,
								manufacturer.ToString(),
								lastHeatDate.ToShortDateString(),
								false,
								"",
								"",
								false,
								manufacturer.ToString(),
								true);				
				
				
							newEvents.Add(heatEvent);
						}
					}

					if(lastServiceDate != new DateTime(0) && pIncludeServices)
					{
						if(!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.AIService, lastServiceDate, 7) &&
							!BreedingEvent.DoesSimiliarEventExist(internalAnimalID, eBreedingEventType.BullService, lastServiceDate, 7))
						{
							BreedingEvent be = matchCreateAIService(lastServiceDate.ToShortDateString(), semenDesc, internalAnimalID, "");
							newEvents.Add(be);
						}
					}
				}

				reader.Close();
				for(int i=0;i<CowEvents.Rows.Count;i++)
				{
					DataRow row = CowEvents.Rows[i];
					if(row["CalvingDate"] != DBNull.Value && pIncludeBirths)
						this.addEventRow(row, eBreedingEventType.Birth, cowEvents, (DateTime)row["CalvingDate"], pFromDate, pToDate);
					if(row["InseminationDate"] != DBNull.Value && pIncludeServices)
						this.addEventRow(row, eBreedingEventType.AIService, cowEvents, (DateTime)row["InseminationDate"], pFromDate, pToDate);
					if(row["DryOffDate"] != DBNull.Value && pIncludeDryOffs)
						this.addEventRow(row, eBreedingEventType.DryOff, cowEvents, (DateTime)row["DryOffDate"], pFromDate, pToDate);
					if(row["PregnancyCheckDate"] != DBNull.Value && pIncludeScans)
						this.addEventRow(row, eBreedingEventType.Scan, cowEvents, (DateTime)row["PregnancyCheckDate"], pFromDate, pToDate);
				}
			}
			else if(this.interfaceProtocol == eInterfaceProtocolType.DairyMaster)
			{
				// The header decides events or yields; anything else is logged and read as events.
				bool updateYields = false;
				if(inputLine.Trim().Substring(0, 27) == "CowID,RecDate,Event,Comment")
				{
				}
				else if(inputLine.Trim().Substring(0, 29) == "CowID,RecDate,YieldAM,YieldPM")
				{
					updateYields = true;
				}
				else
					new ErrorLog(new Exception(), error);
				while((inputLine = reader.ReadLine()) != null)
				{
					char[] commaDelim = ",".ToCharArray();
					string[] strings = inputLine.Split(commaDelim) ;
					string freezeBrand = strings[0].Trim();
					string dateStr = strings[1].Trim();
					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand, this.internalHerdID, out nationalID);

					if(internalAnimalID == 0)
					{
						continue;
					}
					if(updateYields)
 					{
						// update yields
						this.processDmYield(double.Parse(strings[2].Trim()),
											double.Parse(strings[3].Trim()),
											double.Parse(strings[4].Trim()),
											ref yieldsToUpdate,
											ref newYields,
											dateStr,
											internalAnimalID);
					}
					else
					{
						string evLabel = strings[2].Trim();
						string notes = "";						
						int foundPregnant = 0;

						if(strings.Length > 3)
							notes = strings[3].Trim();


						// Unlike SilentUpload, the comment is appended without turning Pregnant
						// into +.
						string evLabelAndComment = evLabel + ",";
						if(evLabel == DM_SCAN)
						{
							evLabelAndComment += notes;
						}
							
						string et = this.translateEvent(evLabelAndComment , 0 , false, out foundPregnant);

						if(et == "")
						{
							continue;
						}

						eBreedingEventType be = (eBreedingEventType) Enum.Parse(typeof(eBreedingEventType), et);

						// Disabled types, dates outside pFromDate..pToDate, and events similar to
						// one within 7 days are skipped before a grid row is made.
						if(!pIncludeBirths && be == eBreedingEventType.Birth)
						{
							continue;
						}
						if(!pIncludeServices && (be == eBreedingEventType.AIService || be == eBreedingEventType.BullService) )
						{
							continue;
						}
						if(!pIncludeDryOffs && be == eBreedingEventType.DryOff )
						{
							continue;
						}
						if(!pIncludeScans && be == eBreedingEventType.Scan)
						{
							continue;
						}

						DateTime evDate = DateTime.Parse(dateStr);
						if(evDate < pFromDate || evDate > pToDate)
							continue;

						// ok we now know this is in our export window and doesnt already exist
						if(BreedingEvent.DoesSimiliarEventExist(internalAnimalID, be, evDate, 7))
						{
							continue;
						}

						// we now know this should come into fw
						DataRow row = cowEvents.NewRow();
						row["FreezeBrand"] = String.Format("{0}({1})", freezeBrand, nationalID);
						try
						{
							row["FreezeBrandNo"] = int.Parse(freezeBrand);
						}
						catch
						{
							row["FreezeBrandNo"] = 9999;
						}
						row["InternalAnimalID"] = internalAnimalID;
						row["EventType"] = (int)be;
						row["Pregnant"] = foundPregnant;
						row["DoneDateText"] = dateStr;
						row["Notes"] = notes;
						row["DoneDate"] = evDate;

						cowEvents.Rows.Add(row);
					}
				}

				reader.Close();
			}

			else if(this.interfaceProtocol == eInterfaceProtocolType.Crystal ||
				this.interfaceProtocol == eInterfaceProtocolType.DataFlow)
			{
				// Columns are 1 brand, 2 date, 3 label and 4 sire. The date is parsed in the
				// current culture, after a.m./p.m. removal for DataFlow.
				while((inputLine = reader.ReadLine()) != null)
				{
					char[] commaDelim = ",".ToCharArray();
					string[] strings = inputLine.Split(commaDelim) ;
					string freezeBrand = strings[1].Trim();
					string dateStr = strings[2].Trim();
					string nationalID = "";
					long internalAnimalID = Animal.GetCheckInternalIDFromFb(freezeBrand, this.internalHerdID, out nationalID);

					if(internalAnimalID == 0)
					{
						continue;
					}

					string evLabel = strings[3].Trim();

					int foundPregnant = 0;

					string et = this.translateEvent(evLabel , 0 , false, out foundPregnant);

					if(et == "")
					{
						continue;
					}

					eBreedingEventType be = (eBreedingEventType) Enum.Parse(typeof(eBreedingEventType), et);

					if(!pIncludeBirths && be == eBreedingEventType.Birth)
					{
						continue;
					}
					if(!pIncludeServices && (be == eBreedingEventType.AIService || be == eBreedingEventType.BullService) )
					{
						continue;
					}
					if(!pIncludeDryOffs && be == eBreedingEventType.DryOff )
					{
						continue;
					}
					if(!pIncludeScans && be == eBreedingEventType.Scan)
					{
						continue;
					}

					if(this.interfaceProtocol == eInterfaceProtocolType.DataFlow)
					{
						dateStr = dateStr.Replace("a.m.", "");
						dateStr = dateStr.Replace("p.m.", "");
						dateStr = dateStr.Trim();
					}
					DateTime evDate = DateTime.Parse(dateStr);
					if(evDate < pFromDate || evDate > pToDate)
						continue;

					// ok we now know this is in our export window and doesnt already exist
					if(BreedingEvent.DoesSimiliarEventExist(internalAnimalID, be, evDate, 7))
					{
						continue;
					}

					// we now know this should come into fw
					DataRow row = cowEvents.NewRow();
					row["FreezeBrand"] = String.Format("{0}({1})", freezeBrand, nationalID);
					try
					{
						row["FreezeBrandNo"] = int.Parse(freezeBrand);
					}
					catch
					{
						row["FreezeBrandNo"] = 9999;
					}
					row["InternalAnimalID"] = internalAnimalID;
					row["EventType"] = (int)be;
					row["Pregnant"] = foundPregnant;
					row["DoneDateText"] = dateStr;
					row["SireName"] = strings[4].Trim();
					row["DoneDate"] = evDate;
					cowEvents.Rows.Add(row);
				}

				reader.Close();
			}

			// Saves electronic ids, yields and Westfalia heats and services in one transaction;
			// grid rows are left to the caller.
			DatabaseInteraction.DataAccess dataAccess = new DatabaseInteraction.DataAccess();
			dataAccess.StartTransaction();
			for(int i=0;i < animalsToUpdateEIDNat.Count; i++)
			{
				((Animal)animalsToUpdateEIDNat[i]).UpdateDatabaseTransaction(dataAccess);
			}
			
			for(int i=0; i < newYields.Count; i++)
			{
				((YieldEvent)newYields[i]).AddToDatabaseTransaction(dataAccess);
			}
			
			for(int i=0; i < yieldsToUpdate.Count; i++)
			{
				((YieldEvent)yieldsToUpdate[i]).UpdateDatabaseTransaction(dataAccess);
			}

			for(int i=0; i < newEvents.Count; i++)
			{
				((BreedingEvent)newEvents[i]).AddToDatabaseTransaction(dataAccess);
			}
			dataAccess.CommitTransaction();
			
			return cowEvents;
		}

		/// <summary>
		/// Turns a yyyyMMdd field into a date by rebuilding it as day/month/year text for
		/// DateTime.Parse under the current culture. Placeholders of question marks or bars, and
		/// parse failures after logging, give DateTime with zero ticks. Callers compare that with
		/// new DateTime(0) to mean no date. The field must be at least eight characters.
		/// </summary>
		private DateTime getTDate(string pDate)
		{

			DateTime date = new DateTime(0);
			if(pDate != "????????" && pDate != "||||||||" && pDate != "?|||||||")
			{
				try
				{
					date = DateTime.Parse(pDate.Substring(6,2) + "/" + pDate.Substring(4,2) + "/" + pDate.Substring(0,4));
				}
				catch(Exception ex)
				{ 
					ErrorLog erl = new ErrorLog(ex, pDate);
				}
			}
			return date;
		}

		/// <summary>
		/// Combines a yyyyMMdd date with an HHmm or HHmmss time: 1305 gives 13:05:00 and 130542
		/// gives 13:05:42. An all-question-mark date, or a parse failure after logging, gives zero
		/// ticks.
		/// </summary>
		private DateTime getTDateTime(string pDate, string pTime)
		{

			DateTime date = new DateTime(0);
			string seconds = "00";
			if(pTime.Length > 4)
				seconds = pTime.Substring(4,2);

			if(pDate != "????????")
			{
				string str = pDate.Substring(6,2) + "/" + 
					pDate.Substring(4,2) + "/" + 
					pDate.Substring(0,4) + " " +
					pTime.Substring(0,2) + ":" +
					pTime.Substring(2,2) + ":" +
					seconds;
				try
				{
					date = DateTime.Parse(str);
				}
				catch(Exception ex)
				{ 
					ErrorLog erl = new ErrorLog(ex, pDate + ":" + pTime + ":" + str);
				}
			}
			return date;
		}

		/// <summary>
		/// Reads a three- or six-character number. All question marks mean none and give 0; a parse
		/// failure is logged and gives 0. Callers divide by 10, so 123 becomes 12.3.
		/// </summary>
		private double getTDouble(string pDouble)
		{
			double dbl = 0;
			if(pDouble == "???" || pDouble == "??????")
				return dbl;
			try
			{			
				dbl = double.Parse(pDouble);
			}
			catch(Exception ex)
			{ 
				ErrorLog erl = new ErrorLog(ex, pDouble);
			}
			return dbl;
		}

		/// <summary>
		/// Adds one grid row of pType for a staged cow, unless a similar event exists within 7 days
		/// or pDate lies outside pFromDate..pToDate. Brand text becomes brand(nationalID), and
		/// FreezeBrandNo the number or 9999. Sire, calf and note fields are copied as staged,
		/// DBNull when never set, and Pregnant takes the staged PregnancyResult.
		/// </summary>
		private void addEventRow(DataRow pRow, eBreedingEventType pType, DataTable pGrid, DateTime pDate, DateTime pFromDate, DateTime pToDate)
		{
			if(BreedingEvent.DoesSimiliarEventExist((long)pRow["InternalAnimalID"], pType, pDate, 7))
				return;

			if(pDate < pFromDate || pDate > pToDate)
				return;

			DataRow row = pGrid.NewRow ();
			row["FreezeBrand"] = String.Format("{0}({1})", pRow["FreezeBrand"], pRow["NationalID"]);
			try
			{
				row["FreezeBrandNo"] = int.Parse(pRow["FreezeBrand"].ToString().Trim());
			}
			catch
			{
				row["FreezeBrandNo"] = 9999;
			}
			row["InternalAnimalID"] = pRow["InternalAnimalID"];
			row["EventType"] = (int)pType;
			row["DoneDateText"] = pDate.ToShortDateString();
			row["DoneDate"] = pDate;
			row["SireName"] = pRow["SireName"];
			row["CalfTag"] = pRow["CalfTag"];
			row["CalfSex"] = pRow["CalfSex"];
			row["CalfSire"] = pRow["CalfSire"];
			row["CalfSireStockID"] = pRow["CalfSireStockID"];
			row["Notes"] = pRow["Notes"];
			row["Pregnant"] = pRow["PregnancyResult"];
			pGrid.Rows.Add(row);
		}
	}
}
