/*
 * Stores one sheep movement record of any type (in, out, presented, abattoir and others) and
 * writes it to the SheepMovement table; it also runs queries, display formatting and PDF printing
 * over many such records. Callers fill an instance through a constructor and the Set...Values
 * methods, then call AddToDatabase or UpdateDatabase. Both of those route through writeToDatabase.
 * The listing methods load rows through DataAccess and pass them to formatForDisplay, which adds
 * computed text and count columns and formats linked movements by calling the listing methods
 * again. Several queries store the enterprise ID they receive in the instance, and later lookups
 * read it from there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Utilities;
using DatabaseInteraction;
using IDManagement;
using AdminManager;
using iTextSharp.text.pdf;
using iTextSharp.text;
using System.Text.RegularExpressions;

namespace AnimalManager
{
    /// <summary>
    /// Most fields map one-to-one onto SheepMovement columns of the same name. writeToDatabase
    /// writes those columns and loadFromDatabase fills them. The instance query methods also reuse
    /// enterpriseID as their scope, so one object can serve both as a record and as a query helper.
    /// </summary>
    public class SheepMovement
    {
        /// <summary>
        /// This is the row key. writeToDatabase inserts it and uses it in the WHERE clause of
        /// updates, and loadFromDatabase and the delete methods look the row up by it.
        /// </summary>
        private long movementID;

        public long MovementID
        {
            get { return movementID; }
            set { movementID = value; }
        }

        /// <summary>
        /// Scopes the CheckIfExists lookups, getPresentedID and getInternalHerdID, and is passed
        /// into the nested lookups that formatForDisplay makes. ListMoveIns, ListAbbMoveIns,
        /// ListAllMoves and the ShowSingle and ShowAssociated methods overwrite it with their
        /// argument.
        /// </summary>
        private long enterpriseID;

        public long EnterpriseID
        {
            get { return enterpriseID; }
            set { enterpriseID = value; }
        }

        private long internalHerdID;

        public long InternalHerdID
        {
            get { return internalHerdID; }
            set { internalHerdID = value; }
        }

        private string moveDocumentNumber;

        public string MoveDocumentNumber
        {
            get { return moveDocumentNumber; }
            set { moveDocumentNumber = value; }
        }

        /// <summary>
        /// When non-empty it takes the place of lotNo (see SetInValues). Display code joins LotNo
        /// and SplitLotNo, and GetFreeLotNos ignores rows that carry a split lot.
        /// </summary>
        private string splitLotNo;

        public string SplitLotNo
        {
            get { return splitLotNo; }
            set { splitLotNo = value; }
        }

        private string nationalIDStart;

        public string NationalIDStart
        {
            get { return nationalIDStart; }
            set { nationalIDStart = value; }
        }

        private string nationalIDEnd;

        public string NationalIDEnd
        {
            get { return nationalIDEnd; }
            set { nationalIDEnd = value; }
        }

        private string eac;

        public string Eac
        {
            get { return eac; }
            set { eac = value; }
        }

        private string vehicleReg;

        public string VehicleReg
        {
            get { return vehicleReg; }
            set { vehicleReg = value; }
        }

        private string comment;

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        private string gDocument;

        public string GDocument
        {
            get { return gDocument; }
            set { gDocument = value; }
        }

        private string nameOfTransporter;

        public string NameOfTransporter
        {
            get { return nameOfTransporter; }
            set { nameOfTransporter = value; }
        }

        private string lotNo;

        public string LotNo
        {
            get { return lotNo; }
            set { lotNo = value; }
        }

        private string healthCertNum;

        public string HealthCertNum
        {
            get { return healthCertNum; }
            set { healthCertNum = value; }
        }

        private string invoiceNumber;

        public string InvoiceNumber
        {
            get { return invoiceNumber; }
            set { invoiceNumber = value; }
        }

        private string viaHerd;

        public string ViaHerd
        {
            get { return viaHerd; }
            set { viaHerd = value; }
        }

        private string destinationSource;

        public string DestinationSource
        {
            get { return destinationSource; }
            set { destinationSource = value; }
        }

        private int breed;

        public int Breed
        {
            get { return breed; }
            set { breed = value; }
        }
        private int batchAssigned;

        public int BatchAssigned
        {
            get { return batchAssigned; }
            set { batchAssigned = value; }
        }

        private DateTime viaDate;

        public DateTime ViaDate
        {
            get { return viaDate; }
            set { viaDate = value; }
        }

        private DateTime moveDate;

        public DateTime MoveDate
        {
            get { return moveDate; }
            set { moveDate = value; }
        }

        private int moveType;

        public int MoveType
        {
            get { return moveType; }
            set { moveType = value; }
        }

        private int colour;

        public int Colour
        {
            get { return colour; }
            set { colour = value; }
        }

        private int lambs;

        public int Lambs
        {
            get { return lambs; }
            set { lambs = value; }
        }

        private int goats;

        public int Goats
        {
            get { return goats; }
            set { goats = value; }
        }

        private int ewes;

        public int Ewes
        {
            get { return ewes; }
            set { ewes = value; }
        }

        private int rams;

        public int Rams
        {
            get { return rams; }
            set { rams = value; }
        }

        /// <summary>
        /// SetInValuesFromEID and the short SetAbattoirValues overload set this to 1. No other
        /// setter here changes it.
        /// </summary>
        private int isEid;

        public int IsEid
        {
            get { return isEid; }
            set { isEid = value; }
        }

        /// <summary>
        /// Holds the MovementID of the out movement this row has been allocated to, or 0 when the
        /// row is free. ListMoveIns with pFreeOnly and DeleteFromDatabase both rely on 0 meaning
        /// unallocated.
        /// </summary>
        private long associatedMoveOutID;

        public long AssociatedMoveOutID
        {
            get { return associatedMoveOutID; }
            set { associatedMoveOutID = value; }
        }

        /// <summary>
        /// Holds the MovementID of the presented movement whose animals this row accounts for.
        /// ListPresented and formatForDisplay total the rows that point at a presented movement
        /// through this column.
        /// </summary>
        private long associatedPresMoveID = 0;

        public long AssociatedPresMoveID
        {
            get { return associatedPresMoveID; }
            set { associatedPresMoveID = value; }
        }

        private int typeOfTrade;

        public int TypeOfTrade
        {
            get { return typeOfTrade; }
            set { typeOfTrade = value; }
        }

        private string country;

        public string Country
        {
            get { return country; }
            set { country = value; }
        }

        private int numTags;

        public int NumTags
        {
            get { return numTags; }
            set { numTags = value; }
        }

        private int classification;

        public int Classification
        {
            get { return classification; }
            set { classification = value; }
        }

        private int numInBatch;

        public int NumInBatch
        {
            get { return numInBatch; }
            set { numInBatch = value; }
        }

        private double price;

        public double Price
        {
            get { return price; }
            set { price = value; }
        }

        private double weight;

        public double Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        private double levy;

        public double Levy
        {
            get { return levy; }
            set { levy = value; }
        }

        private string ministryHerdNumber;

        public string MinistryHerdNumber
        {
            get { return ministryHerdNumber; }
            set { ministryHerdNumber = value; }
        }

        private string meansOfTransport;

        public string MeansOfTransport
        {
            get { return meansOfTransport; }
            set { meansOfTransport = value; }
        }

        private string transPermitNumber;

        public string TransPermitNumber
        {
            get { return transPermitNumber; }
            set { transPermitNumber = value; }
        }

        /// <summary>
        /// Has no property. writeToDatabase stamps it with the current time on every insert or
        /// update.
        /// </summary>
        private DateTime dateOfLastUpdate;

        private DateTime dateLastUploaded;

        public DateTime DateLastUploaded
        {
            get { return dateLastUploaded; }
            set { dateLastUploaded = value; }
        }

        /// <summary>
        /// Upload result flag set by SetUploadValues. formatForDisplay treats 1 as uploaded for
        /// abattoir rows not yet moved to the abattoir. ListAbbMoveIns with pFreeOnly keeps only
        /// rows where it is 0.
        /// </summary>
        private int written;

        public int Written
        {
            get { return written; }
            set { written = value; }
        }

        private string uploadMessage;

        public string UploadMessage
        {
            get { return uploadMessage; }
            set { uploadMessage = value; }
        }

        private string flockIdentifier;

        public string FlockIdentifier
        {
            get { return flockIdentifier; }
            set { flockIdentifier = value; }
        }

        private int movedToAbattoir;

        public int MovedToAbattoir
        {
            get { return movedToAbattoir; }
            set { movedToAbattoir = value; }
        }

        /// <summary>
        /// Upload flag for the moved-to-abattoir step. formatForDisplay consults it only when
        /// MovedToAbattoir is 1.
        /// </summary>
        private int movedToAbattoirWritten;

        public int MovedToAbattoirWritten
        {
            get { return movedToAbattoirWritten; }
            set { movedToAbattoirWritten = value; }
        }

        private int reprintBarcode;

        public int ReprintBarcode
        {
            get { return reprintBarcode; }
            set { reprintBarcode = value; }
        }

        private DateTime dateAbattoirLastUploaded;

        public DateTime DateAbattoirLastUploaded
        {
            get { return dateAbattoirLastUploaded; }
            set { dateAbattoirLastUploaded = value; }
        }

        private DateTime dateMovedToAbattoir;

        public DateTime DateMovedToAbattoir
        {
            get { return dateMovedToAbattoir; }
            set { dateMovedToAbattoir = value; }
        }

        /// <summary>
        /// Highest lot number that GetFreeLotNos offers; lots run from 1 to this value inclusive.
        /// </summary>
        private int MAX_LOT_NO = 500;

        #region Constructors
        /// <summary>
        /// This is the default constructor for a SheepMovement object
        /// </summary>
        public SheepMovement()
        {

        }

        /// <summary>
        /// Loads an existing movement. The ID must be assigned before loadFromDatabase runs,
        /// because the load is keyed on it.
        /// </summary>
        public SheepMovement(long pSheepMovementID)
        {
            movementID = pSheepMovementID;
            loadFromDatabase();
        }

        /// <summary>
        /// Starts a new movement for an enterprise, taking MovementID from the CurrentID of an
        /// IDManager for "SheepMovementID". Nothing is written until AddToDatabase is called.
        /// </summary>
        public SheepMovement(long pEnterpriseID, eSheepMovementType pMoveType)
        {
            enterpriseID = pEnterpriseID;
            moveType = (int)pMoveType;
            IDManager idm = new IDManager("SheepMovementID");
            movementID = idm.CurrentID;
        }

        /// <summary>
        /// Builds a new movement from document values but does not set enterpriseID. The caller
        /// must assign EnterpriseID before calling the CheckIfExists overloads or saving. pSheepNo
        /// becomes NumInBatch, and pClassification is a category name, not an ID.
        /// </summary>
        public SheepMovement(eSheepMovementType pMoveType,
                          string pMoveDocumentNo,
                          DateTime pDate,
                          string pClassification,
                          string pHealthCertNum,
                          string pNameOfTransporter,
                          string pMeansOfTransport,
                          string pVehicleReg,
                          int pSheepNo,
                          string pDestinationSource)
        {
            moveType = (int)pMoveType;
            // Get an ID for this
            IDManager idm = new IDManager("SheepMovementID");
            movementID = idm.CurrentID;
            // Now all the info
            moveDocumentNumber = pMoveDocumentNo;
            moveDate = pDate;
            ListManager lm = new ListManager("SheepCategories");
            // An empty category name leaves classification at 0. A non-empty name is mapped to its
            // item ID in the SheepCategories list.
            if (pClassification != "")
            {
                classification = lm.GetItemID(pClassification);
            }
            nameOfTransporter = pNameOfTransporter;
            MeansOfTransport = pMeansOfTransport;
            VehicleReg = pVehicleReg;
            healthCertNum = pHealthCertNum;
            numInBatch = pSheepNo;
            destinationSource = pDestinationSource;
        }

        #endregion

        #region Statics

        /// <summary>
        /// Derives the current head count of one category in a herd by replaying its whole movement
        /// history. In and Birth rows add their NumInBatch, Out and Death rows subtract it, and
        /// every other move type is ignored. For example, In 20, Out 5 and Death 1 give 14. If the
        /// recorded outs exceed the ins, the result is negative.
        /// </summary>
        public static int CountCurrentlyInFlock(long pInternalHerdID, string pClassification)
        {
            int retVal = 0;
            ListManager lm = new ListManager("SheepCategories");
            int classId = lm.GetItemID(pClassification);
            // The filter has no leading AND. Filters given to the join loaders in this class all
            // start with AND, but those for LoadDatabaseTable do not.
            string filterStr = string.Format(" Classification = {0}", classId);

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, filterStr, "SheepMovement");
            DataTable dt = da.ds.Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                eSheepMovementType moveType = (eSheepMovementType)dt.Rows[i]["MoveType"];
                if (moveType == eSheepMovementType.In || moveType == eSheepMovementType.Birth)
                {
                    // NumInBatch is parsed from its text form, so a null or non-numeric value
                    // throws FormatException instead of counting as zero.
                    retVal = retVal + int.Parse(dt.Rows[i]["NumInBatch"].ToString().Trim());
                }
                else if (moveType == eSheepMovementType.Out || moveType == eSheepMovementType.Death)
                {
                    retVal = retVal - int.Parse(dt.Rows[i]["NumInBatch"].ToString().Trim());
                }
            }
            return retVal;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted literal in the SQL filters
        /// and DataView RowFilter expressions built here; for example, A'B becomes A''B. Null
        /// becomes an empty string, so a null flock number matches only empty values.
        /// </summary>
        private static string escapeSql(string pValue)
        {
            return (pValue ?? "").Replace("'", "''");
        }

        #endregion

        /// <summary>
        /// Joins Animal to SheepMovement on MovementID for one herd and keeps rows whose B.MoveDate
        /// lies between the two dates, both bounds inclusive. Both dates are formatted with
        /// SystemConstants.CULTURE, like every date filter in this class.
        /// </summary>
        public DataTable ListHerdSheepMovements(long pInternalHerdID, DateTime pStartDate, DateTime pEndDate)
        {
            DataAccess da = new DataAccess();
            string filterString = string.Format("AND B.MoveDate >= '{0}' AND B.MoveDate <= '{1}'", pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));
            da.LoadJoinDatabaseTable("MovementID", "InternalHerdID", pInternalHerdID, "Animal", "SheepMovement", filterString);
            return da.ds.Tables[0];
        }

        /// <summary>
        /// Totals the Price of In movements as purchases and of Out movements as sales for one herd
        /// between two inclusive dates; other move types add nothing. Both outputs are zeroed
        /// first, so an empty range returns 0 and 0. Price is parsed from text, so a null Price
        /// throws FormatException.
        /// </summary>
        public void BuildCosts(long pInternalHerdID, DateTime pStartDate, DateTime pEndDate, out double pTotalPurchase, out double pTotalSold)
        {
            pTotalPurchase = 0;
            pTotalSold = 0;
            DataAccess da2 = new DataAccess();
            string filterStr = string.Format(" MoveDate >= '{0}' AND MoveDate <= '{1}'", pStartDate.ToString(SystemConstants.CULTURE), pEndDate.ToString(SystemConstants.CULTURE));
            da2.LoadDatabaseTable("InternalHerdID", pInternalHerdID, filterStr, "SheepMovement");
            DataTable dt = da2.ds.Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                eSheepMovementType moveType = (eSheepMovementType)dt.Rows[i]["MoveType"];
                if (moveType == eSheepMovementType.In)
                {
                    pTotalPurchase = pTotalPurchase + Double.Parse(dt.Rows[i]["Price"].ToString().Trim());
                }
                else if (moveType == eSheepMovementType.Out)
                {
                    pTotalSold = pTotalSold + Double.Parse(dt.Rows[i]["Price"].ToString().Trim());
                }
            }
        }

        /// <summary>
        /// Offers the lot numbers still unused on a given day. It starts from the list 1 to
        /// MAX_LOT_NO and removes each LotNo held by a move-in on that date with no SplitLotNo. For
        /// example, move-ins on lots 3 and 7 leave 1, 2, 4 to 6 and 8 to 500. A split row has an
        /// empty LotNo, so it never blocks a number.
        /// </summary>
        public System.Collections.ArrayList GetFreeLotNos(DateTime pMoveDate, long pEnterpriseID)
        {
            System.Collections.ArrayList retVal = new System.Collections.ArrayList();

            for (int i = 1; i < MAX_LOT_NO + 1; i++)
            {
                retVal.Add(i);
            }

            // pFreeOnly is false, so lots already allocated to out movements still count as taken.
            // The call also overwrites this instance's enterpriseID.
            DataTable dt = ListMoveIns(pMoveDate.Date, pMoveDate.Date, pEnterpriseID,false,0);
            DataAccess da = new DataAccess();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["SplitLotNo"].ToString().Trim() == "")
                {
                    // ArrayList.Remove compares the boxed int by value, so only the matching
                    // number is dropped. A number already removed or above MAX_LOT_NO is ignored,
                    // and a non-numeric LotNo throws FormatException.
                    retVal.Remove(int.Parse(dt.Rows[i]["LotNo"].ToString().Trim()));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Sets the date, permit and transport fields shared by movements recorded together.
        /// MeansOfTransport and VehicleReg go through their properties, which store straight into
        /// the fields.
        /// </summary>
        public void SetCommonValues(DateTime pMoveDate, string pTransPermitNumber, string pNameOfTransporter, string pMeansOfTransport, string pVehicleReg, string pComment)
        {
            moveDate = pMoveDate;
            transPermitNumber = pTransPermitNumber;
            nameOfTransporter = pNameOfTransporter;
            MeansOfTransport = pMeansOfTransport;
            VehicleReg = pVehicleReg;
            comment = pComment;
        }

        /// <summary>
        /// Looks for an existing row with this instance's moveType for the same flock and date
        /// within enterpriseID. It returns the first MovementID found, or 0 if there is none. Both
        /// fields must be set before the call, and moveType is compared as a quoted literal.
        /// </summary>
        public long CheckIfExists(string pFlockNo, DateTime pMoveDate)
        {
            long retVal = 0;
            string filterString = string.Format("MinistryHerdNumber = '{0}' AND MoveDate = '{1}' AND MoveType = '{2}'",
                                                    escapeSql(pFlockNo),
                                                    pMoveDate.ToString(SystemConstants.CULTURE),
                                                    moveType);

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("EnterpriseID", enterpriseID, filterString, "SheepMovement");
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                retVal = (long)dt.Rows[0]["MovementID"];
            }
            return retVal;
        }
        /// <summary>
        /// Same lookup, narrowed to one LotNo. The lot is matched as text, so "7" and "07" are
        /// different lots.
        /// </summary>
        public long CheckIfExists(string pFlockNo, DateTime pMoveDate, string batchNo)
        {
            long retVal = 0;
            string filterString = string.Format("MinistryHerdNumber = '{0}' AND MoveDate = '{1}' AND MoveType = '{2}' and LotNo = '{3}'",
                                                    escapeSql(pFlockNo),
                                                    pMoveDate.ToString(SystemConstants.CULTURE),
                                                    moveType, escapeSql(batchNo));

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("EnterpriseID", enterpriseID, filterString, "SheepMovement");
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                retVal = (long)dt.Rows[0]["MovementID"];
            }
            return retVal;
        }
        /// <summary>
        /// Matches only date, move type and lot, so a row from any flock on that lot counts.
        /// Returns 0 when none exists.
        /// </summary>
        public long CheckIfExists(DateTime pMoveDate, string batchNo)
        {
            long retVal = 0;
            string filterString = string.Format("MoveDate = '{0}' AND MoveType = '{1}' and LotNo = '{2}'",
                                                    pMoveDate.ToString(SystemConstants.CULTURE),
                                                    moveType, escapeSql(batchNo));

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("EnterpriseID", enterpriseID, filterString, "SheepMovement");
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count > 0)
            {
                retVal = (long)dt.Rows[0]["MovementID"];
            }
            return retVal;
        }

        /// <summary>
        /// Fills a move-in from an electronic ID scan, then tries to take document and transport
        /// details from a presented movement for the same flock. pClassification must be numeric
        /// text because it is parsed directly; the long constructor instead looks up a name.
        /// </summary>
        public void SetInValuesFromEID(DateTime pMoveDate, string pBatchNo, string pCertNo, string pFlockIdentifier, string pFromFlockNumber, string pMoveDocumentNo, int pNumTags, string pClassification)
        {
            ListManager lm = new ListManager("SheepCategories");
            moveDate = pMoveDate;
            lotNo = pBatchNo;
            healthCertNum = pCertNo;
            ministryHerdNumber = pFromFlockNumber;
            flockIdentifier = pFlockIdentifier;
            moveDocumentNumber = pMoveDocumentNo;
            numInBatch = pNumTags;
            classification = int.Parse(pClassification);
            isEid = 1;
            try
            {
                // Try and find a previous presented
                associatedPresMoveID = getPresentedID(MinistryHerdNumber, MoveDocumentNumber);
                // getPresentedID reads the MinistryHerdNumber and MoveDocumentNumber properties,
                // so the assignments above must come first. Loading the presented movement then
                // replaces this row's document number and flock with that movement's values.
                SheepMovement pres = new SheepMovement(associatedPresMoveID);
                // If the lookup or the load throws, the empty catch keeps the scan values assigned
                // earlier. Fields copied before the failure stay overwritten.
                moveDocumentNumber = pres.MoveDocumentNumber;
                ministryHerdNumber = pres.MinistryHerdNumber;
                transPermitNumber = pres.TransPermitNumber;
                nameOfTransporter = pres.NameOfTransporter;
                MeansOfTransport = pres.MeansOfTransport;
                VehicleReg = pres.VehicleReg;
            }
            catch { }
        }

        /// <summary>
        /// Picks the presented movement a scan belongs to from presentations in a short recent
        /// window. A single flock match wins. When several rows match the flock, the whole list is
        /// filtered again by document number alone, and the result is used only if exactly one row
        /// matches. No match, or a match that stays ambiguous, returns 0.
        /// </summary>
        private long getPresentedID(string pFromFlockNumber, string pMoveDocumentNo)
        {
            long retVal = 0;
            SheepMovement sm = new SheepMovement();
            // The window starts on the date of the time twelve hours ago and ends today. At 09:00
            // it covers yesterday and today; at 15:00 it covers only today.
            DateTime from = DateTime.Now;
            from = from.AddHours(-12);
            DateTime fromDate = from.Date;
            from = DateTime.Now;

            DataTable dt = sm.ListPresented(fromDate, from.Date, enterpriseID);

            System.Data.DataView dv = new DataView(dt);
            dv.RowFilter = string.Format("MinistryHerdNumber = '{0}'", escapeSql(pFromFlockNumber));
            if (dv.Count == 1)
            {
                retVal = (long)dv[0]["MovementID"];
            }
            else if (dv.Count > 1)
            {
                dv = new DataView(dt);
                dv.RowFilter = string.Format("MoveDocumentNumber = '{0}'", escapeSql(pMoveDocumentNo));
                if (dv.Count == 1)
                {
                    retVal = (long)dv[0]["MovementID"];
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds one four-column table for a central control point document. It holds a grey title
        /// row, seller and CCPR address cells two columns wide each, a message row spanning all
        /// four columns, then one single-column cell per tag segment, so tags fill four per row.
        /// </summary>
        private iTextSharp.text.Table addCPRMove(long pMovementID, long pEnterpriseID, long pHerdID)
        {
            Herd Parent = new Herd(pHerdID);
            iTextSharp.text.Table dataTable = new iTextSharp.text.Table(4);

            dataTable.Padding = 4;
            dataTable.Spacing = 1;
            SheepMovement mov = new SheepMovement();
            DataRow dr = mov.ShowSingleMoveDetails(pMovementID, pEnterpriseID);
            string moveDate = ((DateTime)dr["MoveDate"]).ToShortDateString().Trim();
            string cName = "";
            string cAddr = "";
            string sellBy = "";
            string animalList;
            // These reads are guarded because the fallback row from ShowSingleMoveDetails comes
            // from SheepMovement alone and may lack ContactName. On failure sellBy stays empty.
            try
            {
                cName = dr["ContactName"].ToString().Trim();
                cAddr = dr["AddressText"].ToString().Trim();
                sellBy = ("Seller Address:\n" + cName + "\n" + cAddr + "\nDoc No:" + dr["MoveDocumentNumber"].ToString().Trim() + " Flock:" + dr["MinistryHerdNumber"].ToString().Trim());
                // formatForDisplay builds AddressText with both <br> and </br> separators. Both
                // are turned into line breaks for the PDF.
                sellBy = sellBy.Replace("</br>", "\n");
                sellBy = sellBy.Replace("<br>", "\n");
            }
            catch { }
            animalList = dr["AnimalTags"].ToString().Trim();

            // AnimalTags starts with the count text, such as "3 tags.", followed by each tag and
            // its age. Putting a comma before every "UK" lets the split below yield one segment
            // per tag starting at "UK", while the count prefix becomes a segment of its own.
            animalList = animalList.Replace("UK", ",UK");
            string moveMsg = string.Format("The following animals were moved on {0}:", moveDate);
            DataRow herdDr = Parent.ViewHerd();
            DataRow entDr = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(pEnterpriseID);
            string corpName = entDr["CompanyName"].ToString().Trim();
            string flocNo = herdDr["MinistryHerdNumber"].ToString();
            string entAddr = entDr["AddressLine1"].ToString().Trim()
                                + "\n" + entDr["AddressLine2"].ToString().Trim()
                                + "\n" + entDr["Town"].ToString().Trim()
                                + "\n" + entDr["PostCode"].ToString().Trim();
            // The right-hand cell shows the enterprise company name, the herd's ministry flock
            // number and the enterprise address, one item per line.
            string docAddr = "CCPR Details:\n" + corpName + "\n" + flocNo + "\n" + entAddr;
            iTextSharp.text.Cell cel = new iTextSharp.text.Cell(
                                                    new Phrase(
                                                                "Central Control Point Movement Document\n\n",
                                                                FontFactory.GetFont("Helvetica", 18, iTextSharp.text.Font.BOLD)
                                                              )
                                                     );
            // HorizontalAlignment 1 centres the title. The title spans all four columns, has no
            // border and sits on a grey background.
            cel.HorizontalAlignment = 1;
            cel.Colspan = 4;
            cel.Border = 0;
            cel.BackgroundColor = new iTextSharp.text.BaseColor(192, 192, 192);

            dataTable.AddCell(cel);

            cel = new iTextSharp.text.Cell(
                                            new Phrase(sellBy,
                                            FontFactory.GetFont("Helvetica", 12, iTextSharp.text.Font.BOLD))
                                           );
            cel.Colspan = 2;
            dataTable.AddCell(cel);

            cel = new iTextSharp.text.Cell(
                                            new Phrase(docAddr,
                                            FontFactory.GetFont("Helvetica", 12, iTextSharp.text.Font.BOLD))
                                           );

            cel.Colspan = 2;

            dataTable.AddCell(cel);

            cel = new iTextSharp.text.Cell(
                                            new Phrase(moveMsg,
                                            FontFactory.GetFont("Helvetica", 12, iTextSharp.text.Font.BOLD))
                                           );

            cel.Colspan = 4;

            dataTable.AddCell(cel);

            char[] delim = { ',' };
            string[] moveTags = animalList.Split(delim);

            for (int i = 0; i < (moveTags.Length); i++)
            {
                // Blank segments are skipped, such as the leading one produced when the string
                // starts with UK.
                if (moveTags[i].Trim() != "")
                {
                    cel = new iTextSharp.text.Cell(
                                            new Phrase(moveTags[i],
                                            FontFactory.GetFont("Helvetica", 12, iTextSharp.text.Font.BOLD))
                                           );
                    dataTable.AddCell(cel);
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Writes one movement's document to C:\Pdf\&lt;enterpriseID&gt;\cprdoc.pdf and returns
        /// that path. FileMode.Create replaces any earlier file, and the other print methods use
        /// the same name, so each call overwrites the previous output for that enterprise.
        /// CreateSubdirectory leaves an existing folder in place.
        /// </summary>
        public string PrintCPRDocument(long pEnterpriseID, long pMovementID, long pHerdID)
        {
            DirectoryInfo di = new DirectoryInfo(@"C:\Pdf");
            di.CreateSubdirectory(pEnterpriseID.ToString());
            string fileName = @"C:\Pdf/" + pEnterpriseID + @"/cprdoc.pdf";

            // Step 1: Create a Document-object
            Document document = new Document(PageSize.A4, 5, 5, 50, 5);
            // Step 2: we create a writer that listens to the document
            //      and directs a written stream to a file
            FileStream stream = new FileStream(fileName, FileMode.Create);
            // The writer is attached before Open so the content streams into the file. The stream
            // is closed after the document.
            PdfWriter.GetInstance(document, stream);

            // Step 3: Open the document
            document.Open();
            Table tab = addCPRMove(pMovementID, pEnterpriseID, pHerdID);
            document.Add(tab);
            // Step 5: Close the document
            document.Close();
            stream.Close();
            return fileName;

        }
        /// <summary>
        /// Prints one page per movement for a date range. Presented movements are used when any
        /// exist; otherwise it uses move-ins, including the farm and market abattoir types. Rows
        /// are ordered by MovementID, and each table is followed by a page break. An empty range
        /// yields a page with a notice instead.
        /// </summary>
        public string PrintAllCPRDocuments(long pHerdID, long pEnterpriseID, DateTime pFromDate, DateTime pToDate)
        {
            SheepMovement sm = new SheepMovement();
            // hmm, first check for presented
            DataTable moves = sm.ListPresented(pFromDate, pToDate, pEnterpriseID);
            Herd parent = new Herd(pHerdID);
            if (moves.Rows.Count == 0)
            {
                moves = sm.ListMoveIns(pFromDate, pToDate, pEnterpriseID, false, 0);
            }
            DataView dv = new DataView(moves);
            dv.Sort = "MovementID";

            DirectoryInfo di = new DirectoryInfo(@"C:\Pdf");
            di.CreateSubdirectory(pEnterpriseID.ToString());
            string fileName = @"C:\Pdf/" + pEnterpriseID + @"/cprdoc.pdf";

            // Step 1: Create a Document-object
            Document document = new Document(PageSize.A4, 5, 5, 50, 5);
            // Step 2: we create a writer that listens to the document
            //      and directs a written stream to a file
            FileStream stream = new FileStream(fileName, FileMode.Create);
            PdfWriter.GetInstance(document, stream);

            // Step 3: Open the document
            document.Open();

            for (int i = 0; i < dv.Count; i++)
            {
                Table tab = addCPRMove((long)dv[i]["MovementID"], pEnterpriseID, pHerdID);
                document.Add(tab);
                document.Add(Chunk.Nextpage);
            }
            if (dv.Count == 0)
            {
                document.Add(new Paragraph("No movements found for the selected dates."));
            }
            // Step 5: Close the document
            document.Close();
            stream.Close();
            return fileName;
        }
        /// <summary>
        /// Prints an assembly summary: a header table with the date range and enterprise details,
        /// then one table per presented movement on its own page, listing its tags two per row.
        /// There is no fallback to move-ins, so a range without presented movements produces only
        /// the header.
        /// </summary>
        public string PrintAllAssembly(long pHerdID, long pEnterpriseID, DateTime pFromDate, DateTime pToDate)
        {
            SheepMovement sm = new SheepMovement();
            // hmm, first check for presented
            DataTable moves = sm.ListPresented(pFromDate, pToDate, pEnterpriseID);
            Herd parent = new Herd(pHerdID);

            DataView dv = new DataView(moves);

            DirectoryInfo di = new DirectoryInfo(@"C:\Pdf");
            di.CreateSubdirectory(pEnterpriseID.ToString());
            string fileName = @"C:\Pdf/" + pEnterpriseID + @"/cprdoc.pdf";

            // Step 1: Create a Document-object
            Document document = new Document(PageSize.A4, 5, 5, 50, 5);
            // Step 2: we create a writer that listens to the document
            //      and directs a written stream to a file
            FileStream stream = new FileStream(fileName, FileMode.Create);
            PdfWriter.GetInstance(document, stream);

            // Step 3: Open the document
            document.Open();
            iTextSharp.text.Table dataTable = new iTextSharp.text.Table(4);


            DataRow herdDr = parent.ViewHerd();
            DataRow entDr = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(pEnterpriseID);
            string corpName = entDr["CompanyName"].ToString().Trim();
            string flocNo = herdDr["MinistryHerdNumber"].ToString();
            string entAddr = entDr["AddressLine1"].ToString().Trim()
                                + "\n" + entDr["AddressLine2"].ToString().Trim()
                                + "\n" + entDr["Town"].ToString().Trim()
                                + "\n" + entDr["PostCode"].ToString().Trim();
            string docAddr = "Assembly Details:\n" + corpName + "\n" + flocNo + "\n" + entAddr + "\n";
            iTextSharp.text.Cell cel = new iTextSharp.text.Cell(
                                                    new Phrase(
                                                                "Assembly Contents assembled between " + pFromDate.ToShortDateString() + " and " + pToDate.ToShortDateString(),
                                                                FontFactory.GetFont("Helvetica", 18, iTextSharp.text.Font.BOLD)
                                                              )
                                                     );
            cel.HorizontalAlignment = 1;
            cel.Colspan = 4;
            cel.Border = 0;
            cel.BackgroundColor = new iTextSharp.text.BaseColor(192, 192, 192);

            dataTable.AddCell(cel);


            cel = new iTextSharp.text.Cell(
                                            new Phrase(docAddr,
                                            FontFactory.GetFont("Helvetica", 12, iTextSharp.text.Font.BOLD))
                                           );

            cel.Colspan = 4;

            dataTable.AddCell(cel);
            document.Add(dataTable);

            for (int i = 0; i < dv.Count; i++)
            {
                dataTable = new iTextSharp.text.Table(4);

                dataTable.Padding = 4;
                dataTable.Spacing = 1;
                SheepMovement mov = new SheepMovement();
                DataRow dr = mov.ShowSingleMoveDetails((long)dv[i]["MovementID"], pEnterpriseID);
                string moveDate = ((DateTime)dr["MoveDate"]).ToShortDateString().Trim();
                string cName = "";
                string cAddr = "";
                string sellBy = "";
                string animalList;
                // Unlike in addCPRMove, these reads are not guarded, so a row without ContactName
                // or AddressText throws and stops the print partway.
                cName = dr["ContactName"].ToString().Trim();
                cAddr = dr["AddressText"].ToString().Trim();
                sellBy = ("Seller Address:\n" + cName + "\n" + cAddr);
                sellBy = sellBy.Replace("</br>", "\n");
                sellBy = sellBy.Replace("<br>", "\n");
                animalList = dr["AnimalTags"].ToString().Trim();

                // Uses the same comma insertion as addCPRMove, so each tag segment becomes its own
                // two-column cell.
                animalList = animalList.Replace("UK", ",UK");
                string moveMsg = string.Format("The following sheep arrived on {0}:", moveDate);

                cel = new iTextSharp.text.Cell(
                                                new Phrase(moveMsg,
                                                FontFactory.GetFont("Helvetica", 12, iTextSharp.text.Font.BOLD))
                                               );

                cel.Colspan = 4;

                dataTable.AddCell(cel);

                char[] delim = { ',' };
                string[] moveTags = animalList.Split(delim);

                for (int j = 0; j < (moveTags.Length); j++)
                {
                    if (moveTags[j].Trim() != "")
                    {

                        cel = new iTextSharp.text.Cell(
                                                new Phrase(moveTags[j],
                                                FontFactory.GetFont("Helvetica", 12, iTextSharp.text.Font.BOLD))
                                               );
                        cel.Colspan = 2;
                        dataTable.AddCell(cel);
                    }
                }
                document.Add(dataTable);
                document.Add(Chunk.Nextpage);
            }
            // Step 5: Close the document
            document.Close();
            stream.Close();
            return fileName;
        }

        /// <summary>
        /// Maps a ministry flock number to an internal herd ID. It searches the herds that a
        /// Consultant for enterpriseID lists as in use and takes the first match. It returns 0 when
        /// nothing matches, so enterpriseID must be set first.
        /// </summary>
        private long getInternalHerdID(string pMinistryHerdNumber)
        {
            // Get ID from mflock no (lookup)
            long retVal = 0;
            Consultant cons = new Consultant(enterpriseID);
            DataView dv = new DataView(cons.ListInUseHerds());
            dv.RowFilter = string.Format("MinistryHerdNumber = '{0}'", escapeSql(pMinistryHerdNumber));
            if (dv.Count > 0)
            {
                retVal = (long)dv[0]["InternalHerdID"];
            }
            return retVal;
        }

        /// <summary>
        /// Fills an abattoir arrival from a full batch record, including tag range, colour and
        /// category. The batch number is stored as text, and movedToAbattoir is reset to 0 so the
        /// row counts as not yet moved. The herd ID is resolved last, through getInternalHerdID.
        /// </summary>
        public void SetAbattoirValues(DateTime pMoveDate, int pBatchNo, string pCertNo,
                                        string pFlockIdentifier, string pFromFlockNumber, string pMoveDocumentNo,
                                        string pNationalIDStart, string pNationalIDEnd, int pColour,
                                        int pNumberInBatch, int pClassification)
        {
            moveDate = pMoveDate;
            lotNo = pBatchNo.ToString();
            healthCertNum = pCertNo;
            ministryHerdNumber = pFromFlockNumber;
            numInBatch = pNumberInBatch;
            flockIdentifier = pFlockIdentifier;
            movedToAbattoir = 0;
            moveDocumentNumber = pMoveDocumentNo;
            nationalIDStart = pNationalIDStart;
            nationalIDEnd = pNationalIDEnd;
            colour = pColour;
            classification = pClassification;
            internalHerdID = getInternalHerdID(pFromFlockNumber);
        }
        /// <summary>
        /// Shorter abattoir setter that marks isEid. It leaves tag range, colour, category and
        /// NumInBatch as they were, but still resets movedToAbattoir and resolves the herd.
        /// </summary>
        public void SetAbattoirValues(DateTime pMoveDate, int pBatchNo, string pCertNo,
                                        string pFlockIdentifier, string pFromFlockNumber, string pMoveDocumentNo)
        {
            moveDate = pMoveDate;
            lotNo = pBatchNo.ToString();
            healthCertNum = pCertNo;
            ministryHerdNumber = pFromFlockNumber;
            flockIdentifier = pFlockIdentifier;
            movedToAbattoir = 0;
            moveDocumentNumber = pMoveDocumentNo;
            isEid = 1;
            internalHerdID = getInternalHerdID(pFromFlockNumber);
        }

        /// <summary>
        /// Fills a manual move-in allocated to a presented movement. A non-empty split lot replaces
        /// the lot number, which is cleared. For example, pLotNo "7" with pSplitLotNo "7A" stores
        /// LotNo "" and SplitLotNo "7A". Document and transport details are then copied from the
        /// presented movement without a catch, so any exception from that load reaches the caller
        /// after the earlier fields are already set.
        /// </summary>
        public void SetInValues(string pLotNo, string pSplitLotNo, string pNationalIDStart, string pNationalIDEnd, int pNumInBatch, int pColour, int pNumTags, int pClassification, long pAssociatedPresMoveID)
        {
            classification = pClassification;
            splitLotNo = pSplitLotNo;
            if (pSplitLotNo != "")
            {
                lotNo = "";
            }
            else
            {
                lotNo = pLotNo;
            }
            nationalIDStart = pNationalIDStart;
            nationalIDEnd = pNationalIDEnd;
            numInBatch = pNumInBatch;
            colour = pColour;
            numTags = pNumTags;
            associatedPresMoveID = pAssociatedPresMoveID;
            SheepMovement pres = new SheepMovement(associatedPresMoveID);
            moveDocumentNumber = pres.MoveDocumentNumber;
            ministryHerdNumber = pres.MinistryHerdNumber;
            transPermitNumber = pres.TransPermitNumber;
            nameOfTransporter = pres.NameOfTransporter;
            MeansOfTransport = pres.MeansOfTransport;
            VehicleReg = pres.VehicleReg;
        }

        /// <summary>
        /// Sets only the tag range, counts, colour and category. Lot, flock and transport fields
        /// keep their current values.
        /// </summary>
        public void SetSccValues(string pNationalIDStart, string pNationalIDEnd, int pNumInBatch, int pColour, int pNumTags, int pClassification)
        {
            classification = pClassification;
            nationalIDStart = pNationalIDStart;
            nationalIDEnd = pNationalIDEnd;
            numInBatch = pNumInBatch;
            colour = pColour;
            numTags = pNumTags;
        }

        /// <summary>
        /// Records the head counts declared on a presented document. ListPresented and
        /// formatForDisplay later compare these counts against the In rows allocated to it.
        /// </summary>
        public void SetPresentedValues(int pGoats, int pRams, int pEwes, int pLambs, string pMinistryHerdNumber, string pDocumentNo)
        {
            moveDocumentNumber = pDocumentNo;
            ministryHerdNumber = pMinistryHerdNumber;
            ewes = pEwes;
            goats = pGoats;
            lambs = pLambs;
            rams = pRams;
        }

        /// <summary>
        /// Sets the sale fields of an out movement. BuildCosts and formatForDisplay later total the
        /// Price set here.
        /// </summary>
        public void SetOutValues(string pInvoiceNumber, string pGDocument, double pPrice, double pLevy, string pCountry, string pMinistryHerdNumber)
        {
            invoiceNumber = pInvoiceNumber;
            gDocument = pGDocument;
            price = pPrice;
            levy = pLevy;
            country = pCountry;
            ministryHerdNumber = pMinistryHerdNumber;
        }

        /// <summary>
        /// Records the time and result of the last upload attempt. uploadMessage is shared with
        /// SetAbattoirUploadValues, so whichever runs last decides its value, and writeToDatabase
        /// shortens it if it is long.
        /// </summary>
        public void SetUploadValues(int pSuccess, string pMessage)
        {
            dateLastUploaded = DateTime.Now;
            written = pSuccess;
            uploadMessage = pMessage;
        }

        /// <summary>
        /// Same as SetUploadValues but for the abattoir step; it sets the flag that
        /// formatForDisplay reads once MovedToAbattoir is 1.
        /// </summary>
        public void SetAbattoirUploadValues(int pSuccess, string pMessage)
        {
            dateAbattoirLastUploaded = DateTime.Now;
            movedToAbattoirWritten = pSuccess;
            uploadMessage = pMessage;
        }

        /// <summary>
        /// Records when and whether the batch was moved to the abattoir. When MovedToAbattoir is 1,
        /// formatForDisplay takes UploadedText from MovedToAbattoirWritten instead of Written.
        /// </summary>
        public void SetMoveToAbattoirValues(int pSuccess)
        {
            dateMovedToAbattoir = DateTime.Now;
            movedToAbattoir = pSuccess;
        }

        /// <summary>
        /// Links this row to an out movement; DeleteFromDatabase on that out movement sets the link
        /// back to 0.
        /// </summary>
        public void SetAssociatedMovementID(long pMovementOutID)
        {
            associatedMoveOutID = pMovementOutID;
        }

        /// <summary>
        /// Lists In, FarmAbattoir and MarketAbattoir movements with their contact details for an
        /// inclusive date range. With pFreeOnly it keeps only rows that are unallocated or
        /// allocated to pAssociatedMoveOut, so an out movement being edited still sees its own
        /// lots. The enterprise ID is stored before formatForDisplay runs, because that method
        /// passes it to its nested lookups.
        /// </summary>
        public DataTable ListMoveIns(DateTime pFromDate, DateTime pToDate, long pEnterpriseID, bool pFreeOnly, long pAssociatedMoveOut)
        {
            enterpriseID = pEnterpriseID;
            DataAccess da = new DataAccess();
            string filterString = string.Format("AND MoveDate >= '{0}' AND MoveDate <= '{1}' and (MoveType = '{2}' OR MoveType = '{3}' OR MoveType = '{4}')",
                                                    pFromDate.ToString(SystemConstants.CULTURE),
                                                    pToDate.ToString(SystemConstants.CULTURE),
                                                    (int)eSheepMovementType.In, (int)eSheepMovementType.FarmAbattoir, (int)eSheepMovementType.MarketAbattoir);
            if (pFreeOnly)
            {
                // Passing 0 for pAssociatedMoveOut leaves only the unallocated rows.
                filterString = filterString + string.Format(" AND (AssociatedMoveOutID = 0 OR AssociatedMoveOutID = {0})", pAssociatedMoveOut);

            }
            da.LoadJoinDatabaseTable("EnterpriseID", "A.EnterpriseID", pEnterpriseID, "SheepMovement", "ContactDetails", filterString);
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return dt;
        }

        /// <summary>
        /// Lists the four abattoir move types for an inclusive date range. With pFreeOnly it keeps
        /// only rows whose Written flag is still 0.
        /// </summary>
        public DataTable ListAbbMoveIns(DateTime pFromDate, DateTime pToDate, long pEnterpriseID, bool pFreeOnly)
        {
            enterpriseID = pEnterpriseID;
            DataAccess da = new DataAccess();
            string filterString = string.Format("AND MoveDate >= '{0}' AND MoveDate <= '{1}' and ", pFromDate.ToString(SystemConstants.CULTURE), pToDate.ToString(SystemConstants.CULTURE));
            filterString = filterString + string.Format("((MoveType = '{0}') OR (MoveType = '{1}') OR (MoveType = '{2}') OR (MoveType = '{3}'))",
                (int)eSheepMovementType.FarmAbattoir, (int)eSheepMovementType.MarketAbattoir,
                (int)eSheepMovementType.ImportAbattoir, (int)eSheepMovementType.PortAbattoir);
            if (pFreeOnly)
            {
                filterString = filterString + " AND (Written = 0)";
            }
            da.LoadJoinDatabaseTable("EnterpriseID", "A.EnterpriseID", pEnterpriseID, "SheepMovement", "ContactDetails", filterString);
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return dt;
        }
        /// <summary>
        /// Lists presented movements for the consultant enterprise in a date range and builds a
        /// DisplayText per row that compares declared counts with allocated ones. Allocated counts
        /// come from rows whose AssociatedPresMoveID points at each presented movement. Those rows
        /// are grouped by the name of their category in NIMartSheepCategories. This method adds
        /// DisplayText and LotNoText itself and does not call formatForDisplay.
        /// </summary>
        public DataTable ListPresented(DateTime pFromDate, DateTime pToDate, long pEnterpriseID)
        {

            ListManager lm = new ListManager("NIMartSheepCategories");
            DataAccess da = new DataAccess();
            string filterString = string.Format("AND MoveDate >= '{0}' AND MoveDate <= '{1}' and InUse = 1 AND ConsultantEnterpriseID = {2} and MoveType = '{3}'",
                                                   pFromDate.ToString(SystemConstants.CULTURE),
                                                   pToDate.ToString(SystemConstants.CULTURE), pEnterpriseID, (int)eSheepMovementType.Presented);
            da.LoadTripleJoinDatabaseTable("MinistryHerdNumber COLLATE Latin1_General_CI_AS", "EnterpriseID", "EnterpriseID", "SheepMovement.EnterpriseID", pEnterpriseID, "SheepMovement", "Herd", "ContactDetails", "ConsultantMapper", filterString);
            DataTable dt = da.ds.Tables[0];
            dt.Columns.Add("DisplayText", typeof(System.String));
            dt.Columns.Add("LotNoText", typeof(System.String));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The lower-case locals hold the allocated totals, and the capitalised ones hold
                // the counts declared on the presented row.
                int lambs = 0;
                int goats = 0;
                int ewes = 0;
                int rams = 0;
                int Goats = int.Parse(dt.Rows[i]["Goats"].ToString().Trim());
                int Lambs = int.Parse(dt.Rows[i]["Lambs"].ToString().Trim());
                int Ewes = int.Parse(dt.Rows[i]["Ewes"].ToString().Trim());
                int Rams = int.Parse(dt.Rows[i]["Rams"].ToString().Trim());
                SheepMovement sm = new SheepMovement();
                DataTable linkedMoves = sm.ShowAllocatedPresented(long.Parse(dt.Rows[i]["MovementID"].ToString().Trim()));
                for (int j = 0; j < linkedMoves.Rows.Count; j++)
                {
                    int classification = int.Parse(linkedMoves.Rows[j]["Classification"].ToString().Trim()); // Type
                    eSheepMovementType moveType = (eSheepMovementType)linkedMoves.Rows[j]["MoveType"];
                    // A linked row that is not a move-in is logged through ErrorLog but still
                    // counted.
                    if (moveType != eSheepMovementType.In)
                    {
                        new ErrorLog(new Exception(), "Bad data should be move in");
                    }
                    int cnt = int.Parse(linkedMoves.Rows[j]["NumInBatch"].ToString().Trim());
                    string cat = lm.GetName(classification.ToString()).ToString();
                    int Idx = 0;
                    // The category name is cut at its first hyphen, so "Ewes-Cull" becomes "Ewes".
                    // A name with no hyphen, or with one at position 0, stays whole. Names outside
                    // the four groups are not counted.
                    if ((Idx = cat.IndexOf("-")) > 0)
                    {       // Substring from this position
                        cat = cat.Substring(0, Idx);  // Where Idx = start index
                    }
                    if (cat == "Ewes")
                    {
                        ewes = ewes + cnt;
                    }
                    else if (cat == "Lambs")
                    {
                        lambs = lambs + cnt;
                    }
                    else if (cat == "Rams")
                    {
                        rams = rams + cnt;
                    }
                    else if (cat == "Goats")
                    {
                        goats = goats + cnt;
                    }
                }
                // DisplayText is flock, contact and document joined by hyphens, followed by one
                // part per declared category in the order goats, lambs, rams, ewes. For example,
                // 30 declared ewes with 12 allocated adds "-E30(12)". A category declared as 0 is
                // left out even if animals were allocated to it.
                string linkText = string.Format("{0}-{1}-{2}", dt.Rows[i]["MinistryHerdNumber"].ToString().Trim(), dt.Rows[i]["ContactName"].ToString().Trim(), dt.Rows[i]["MoveDocumentNumber"].ToString().Trim());
                if (Goats > 0)
                {
                    linkText = linkText + string.Format("-G{0}({1})", Goats, goats);

                }
                if (Lambs > 0)
                {
                    linkText = linkText + string.Format("-L{0}({1})", Lambs, lambs);

                }
                if (Rams > 0)
                {
                    linkText = linkText + string.Format("-R{0}({1})", Rams, rams);

                }
                if (Ewes > 0)
                {
                    linkText = linkText + string.Format("-E{0}({1})", Ewes, ewes);

                }
                dt.Rows[i]["DisplayText"] = linkText;
                // For presented rows LotNoText holds the document number, the column in which
                // move-ins show their lot.
                dt.Rows[i]["LotNoText"] = dt.Rows[i]["MoveDocumentNumber"].ToString().Trim();
            }
            return dt;
        }

        /// <summary>
        /// Combines two loads for an inclusive date range. The first holds the rows that join to
        /// herd, contact and consultant data. The second adds any plain SheepMovement rows of the
        /// enterprise whose MovementID is not in the first set. The combined table is formatted
        /// once at the end.
        /// </summary>
        public DataTable ListAllMoves(DateTime pFromDate, DateTime pToDate, long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;

            DataAccess da1 = new DataAccess();
            ArrayList tmpMoveIds = new ArrayList();
            string filterString = string.Format("AND MoveDate >= '{0}' AND MoveDate <= '{1}' and InUse = 1 AND ConsultantEnterpriseID = {2}",
                                                  pFromDate.ToString(SystemConstants.CULTURE),
                                                  pToDate.ToString(SystemConstants.CULTURE),
                                                  pEnterpriseID);
            da1.LoadTripleJoinDatabaseTable("MinistryHerdNumber COLLATE Latin1_General_CI_AS", "EnterpriseID", "EnterpriseID", "SheepMovement.EnterpriseID", pEnterpriseID, "SheepMovement", "Herd", "ContactDetails", "ConsultantMapper", filterString);
            DataTable moveIns = da1.ds.Tables[0];
            for (int i = 0; i < moveIns.Rows.Count; i++)
            {
                // IDs are compared as trimmed strings, so both sides must be converted to text the
                // same way.
                tmpMoveIds.Add(moveIns.Rows[i]["MovementID"].ToString().Trim());
            }

            DataAccess da = new DataAccess();
            filterString = string.Format("MoveDate >= '{0}' AND MoveDate <= '{1}'",
                                                  pFromDate.ToString(SystemConstants.CULTURE),
                                                  pToDate.ToString(SystemConstants.CULTURE));
            da.LoadDatabaseTable("EnterpriseID", pEnterpriseID, filterString, "SheepMovement");

            for (int i = 0; i < da.ds.Tables[0].Rows.Count; i++)
            {
                string mID = da.ds.Tables[0].Rows[i]["MovementID"].ToString().Trim();
                if (!tmpMoveIds.Contains(mID))
                {
                    // add to moveIns
                    DataRow dr = da.ds.Tables[0].Rows[i];
                    DataRow dr1;
                    dr1 = moveIns.NewRow();
                    // Values are copied by position, which assumes the joined table starts with
                    // the SheepMovement columns in the same order. Joined columns from the other
                    // tables stay empty on appended rows.
                    for (int n = 0; n < dr.ItemArray.Length; n++)
                    {
                        dr1[n] = dr[n];
                    }
                    moveIns.Rows.Add(dr1);
                }
            }
            formatForDisplay(ref moveIns);
            return moveIns;
        }

        /// <summary>
        /// Finds the first movement on a lot for the consultant enterprise. Both date bounds are
        /// the same value, so MoveDate must equal pKillDate including its time part. Returns false
        /// and leaves pRow null when nothing matches.
        /// </summary>
        public bool ShowSingleMoveDetailsByLot(string pLotNo, long pEnterpriseID, ref DataRow pRow, DateTime pKillDate)
        {
            enterpriseID = pEnterpriseID;
            pRow = null;

            string filterString = string.Format("AND InUse = 1 AND ConsultantEnterpriseID = {0} and MoveDate >= '{1}' and MoveDate <= '{2}'", pEnterpriseID, pKillDate.ToString(SystemConstants.CULTURE), pKillDate.ToString(SystemConstants.CULTURE));
            DataAccess da = new DataAccess();
            da.LoadTripleJoinDatabaseTable("MinistryHerdNumber COLLATE Latin1_General_CI_AS", "EnterpriseID", "EnterpriseID",
                  "LotNo", pLotNo, "SheepMovement", "Herd", "ContactDetails", "ConsultantMapper", filterString);
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count == 0)
            {
                return false;
            }

            formatForDisplay(ref dt);
            pRow = dt.Rows[0];
            return true;
        }
        /// <summary>
        /// Exact variant. It uses only the date part of pKillDate and also requires the movement
        /// itself to belong to pEnterpriseID, not just the consultant mapping.
        /// </summary>
        public bool ShowSingleMoveDetailsByLotExact(string pLotNo, long pEnterpriseID, ref DataRow pRow, DateTime pKillDate)
        {
            enterpriseID = pEnterpriseID;
            pRow = null;

            string filterString = string.Format("AND InUse = 1 AND ConsultantEnterpriseID = {0} and MoveDate = '{1}' and SheepMovement.EnterpriseID = {0}", pEnterpriseID, pKillDate.Date.ToString(SystemConstants.CULTURE));
            DataAccess da = new DataAccess();
            da.LoadTripleJoinDatabaseTable("MinistryHerdNumber COLLATE Latin1_General_CI_AS", "EnterpriseID", "EnterpriseID",
                  "LotNo", pLotNo, "SheepMovement", "Herd", "ContactDetails", "ConsultantMapper", filterString);
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count == 0)
            {
                return false;
            }

            formatForDisplay(ref dt);
            pRow = dt.Rows[0];
            return true;
        }

        /// <summary>
        /// Loads one movement with its herd and contact details. When the join returns nothing, for
        /// example when no in-use herd mapping matches, it reloads the bare SheepMovement row
        /// instead. If that is also empty, Rows[0] throws IndexOutOfRangeException.
        /// </summary>
        public DataRow ShowSingleMoveDetails(long pMovementID, long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
            string filterString = string.Format("AND InUse = 1 AND ConsultantEnterpriseID = {0}", pEnterpriseID);
            DataAccess da = new DataAccess();
            da.LoadTripleJoinDatabaseTable("MinistryHerdNumber COLLATE Latin1_General_CI_AS", "EnterpriseID", "EnterpriseID",
                  "MovementID", pMovementID, "SheepMovement", "Herd", "ContactDetails", "ConsultantMapper", filterString);
            DataTable dt = da.ds.Tables[0];
            if (dt.Rows.Count == 0)
            {
                DataAccess da1 = new DataAccess();
                filterString = string.Format("MovementID = {0}", pMovementID);
                da1.LoadDatabaseTable("EnterpriseID", pEnterpriseID, filterString, "SheepMovement");
                dt = da1.ds.Tables[0];
            }
            formatForDisplay(ref dt);
            return dt.Rows[0];
        }

        /// <summary>
        /// Returns the rows allocated to an out movement through AssociatedMoveOutID. They are
        /// formatted so the caller can read per-category counts and TitleText from them.
        /// </summary>
        public DataTable ShowAssociatedMoveDetails(long pMovementID, long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
            string filterString = string.Format("AND InUse = 1 AND ConsultantEnterpriseID = {0}", pEnterpriseID);
            DataAccess da = new DataAccess();
            da.LoadTripleJoinDatabaseTable("MinistryHerdNumber COLLATE Latin1_General_CI_AS", "EnterpriseID", "EnterpriseID",
                  "AssociatedMoveOutID", pMovementID, "SheepMovement", "Herd", "ContactDetails", "ConsultantMapper", filterString);
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return dt;
        }

        /// <summary>
        /// Returns the rows allocated to a presented movement through AssociatedPresMoveID,
        /// formatted the same way so their EwesCount-style columns can be summed.
        /// </summary>
        public DataTable ShowAssociatedPresMoveDetails(long pMovementID, long pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
            string filterString = string.Format("AND InUse = 1 AND ConsultantEnterpriseID = {0}", pEnterpriseID);
            DataAccess da = new DataAccess();
            da.LoadTripleJoinDatabaseTable("MinistryHerdNumber COLLATE Latin1_General_CI_AS", "EnterpriseID", "EnterpriseID",
                  "AssociatedPresMoveID", pMovementID, "SheepMovement", "Herd", "ContactDetails", "ConsultantMapper", filterString);
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            return dt;
        }

        /// <summary>
        /// Returns the raw rows that point at a presented movement, without joins or formatting.
        /// ListPresented reads Classification, MoveType and NumInBatch from them.
        /// </summary>
        public DataTable ShowAllocatedPresented(long pMovementID)
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("AssociatedPresMoveID", pMovementID, "SheepMovement");
            return da.ds.Tables[0];
        }

        /// <summary>
        /// Adds display and tally columns to a loaded table and fills them row by row according to
        /// move type. Totals across the whole table are kept on the first row: presented, allocated
        /// and sold counts and the sold price total. Per-row counts sit on each row. Presented and
        /// out rows load and format their linked rows to read those counts, which makes further
        /// queries. The columns are added unconditionally, so a table must pass through here only
        /// once.
        /// </summary>
        private void formatForDisplay(ref DataTable dt)
        {
            ListManager lm = new ListManager("NIMartSheepCategories");
            ListManager lm2 = new ListManager("SheepCategories");
            dt.Columns.Add("TitleText", typeof(System.String));
            dt.Columns.Add("LotNoText", typeof(System.String));
            dt.Columns.Add("TypeText", typeof(System.String));
            dt.Columns.Add("MoveDateText", typeof(System.String));
            dt.Columns.Add("UploadedText", typeof(System.String));
            dt.Columns.Add("SummaryText", typeof(System.String));
            dt.Columns.Add("AddressText", typeof(System.String));
            dt.Columns.Add("AnimalTags", typeof(System.String));
            dt.Columns.Add("AnimalTagsFormatted", typeof(System.String));
            dt.Columns.Add("AnimalTypeTags", typeof(System.String));
            dt.Columns.Add("AnimalTagsSummary", typeof(System.String));
            dt.Columns.Add("KillNosTags", typeof(System.String));
            dt.Columns.Add("LotNoNo", typeof(System.Int32));
            // Count columns default to 0 so the additions below can cast them to int before any
            // value has been assigned.
            DataColumn dc = new DataColumn("EwesCount", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("LambsCount", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("ScannedTagCount", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("GoatsCount", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("RamsCount", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("EwesCountPresented", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("LambsCountPresented", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("GoatsCountPresented", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("RamsCountPresented", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);

            dc = new DataColumn("EwesCountAllocated", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("LambsCountAllocated", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("GoatsCountAllocated", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("RamsCountAllocated", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);

            dc = new DataColumn("EwesRemaining", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("LambsRemaining", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("GoatsRemaining", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("RamsRemaining", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);

            dc = new DataColumn("EwesCountSold", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("LambsCountSold", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("GoatsCountSold", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);
            dc = new DataColumn("RamsCountSold", typeof(System.Int32));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);

            dc = new DataColumn("SoldPriceTotal", typeof(System.Double));
            dc.DefaultValue = 0;
            dt.Columns.Add(dc);


            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int classification = int.Parse(dt.Rows[i]["Classification"].ToString().Trim());
                eSheepMovementType moveType = (eSheepMovementType)dt.Rows[i]["MoveType"];
                // Presented rows add their declared counts to the first row's totals, then
                // subtract the per-category counts of their allocated move-ins. For example, 30
                // declared ewes with linked ewe counts of 10 and 8 leave EwesRemaining at 12.
                if (moveType == eSheepMovementType.Presented)
                {
                    dt.Rows[0]["EwesCountPresented"] = (int)dt.Rows[0]["EwesCountPresented"] + (int)dt.Rows[i]["Ewes"];
                    dt.Rows[0]["LambsCountPresented"] = (int)dt.Rows[0]["LambsCountPresented"] + (int)dt.Rows[i]["Lambs"];
                    dt.Rows[0]["RamsCountPresented"] = (int)dt.Rows[0]["RamsCountPresented"] + (int)dt.Rows[i]["Rams"];
                    dt.Rows[0]["GoatsCountPresented"] = (int)dt.Rows[0]["GoatsCountPresented"] + (int)dt.Rows[i]["Goats"];
                    SheepMovement sm = new SheepMovement();
                    // The linked rows also go through formatForDisplay, which gives them the
                    // EwesCount-style columns read here.
                    DataTable linkedMoves = sm.ShowAssociatedPresMoveDetails((long)dt.Rows[i]["MovementID"], enterpriseID);
                    for (int j = 0; j < linkedMoves.Rows.Count; j++)
                    {
                        dt.Rows[i]["AnimalTypeTags"] = dt.Rows[i]["AnimalTypeTags"] + " " + linkedMoves.Rows[j]["AnimalTypeTags"];
                        dt.Rows[i]["EwesCount"] = (int)dt.Rows[i]["EwesCount"] + (int)linkedMoves.Rows[j]["EwesCount"];
                        dt.Rows[i]["LambsCount"] = (int)dt.Rows[i]["LambsCount"] + (int)linkedMoves.Rows[j]["LambsCount"];
                        dt.Rows[i]["RamsCount"] = (int)dt.Rows[i]["RamsCount"] + (int)linkedMoves.Rows[j]["RamsCount"];
                        dt.Rows[i]["GoatsCount"] = (int)dt.Rows[i]["GoatsCount"] + (int)linkedMoves.Rows[j]["GoatsCount"];

                    }
                    dt.Rows[i]["EwesRemaining"] = (int)dt.Rows[i]["Ewes"] - (int)dt.Rows[i]["EwesCount"];
                    dt.Rows[i]["LambsRemaining"] = (int)dt.Rows[i]["Lambs"] - (int)dt.Rows[i]["LambsCount"];
                    dt.Rows[i]["RamsRemaining"] = (int)dt.Rows[i]["Rams"] - (int)dt.Rows[i]["RamsCount"];
                    dt.Rows[i]["GoatsRemaining"] = (int)dt.Rows[i]["Goats"] - (int)dt.Rows[i]["GoatsCount"];
                }
                else if (moveType == eSheepMovementType.In)
                {
                    string cat = "";
                    // Classification 0 means no category, so cat stays empty and no count column
                    // is touched.
                    if (classification > 0)
                    {
                        cat = lm.GetName(classification.ToString()).ToString();
                    }
                    int Idx = 0;
                    if ((Idx = cat.IndexOf("-")) > 0)
                    {       // Substring from this position
                        cat = cat.Substring(0, Idx);  // Where Idx = start index
                    }

                    dt.Rows[i]["LotNoText"] = dt.Rows[i]["LotNo"].ToString().Trim() + dt.Rows[i]["SplitLotNo"].ToString().Trim();
                    dt.Rows[i]["TitleText"] = string.Format("Lot: {0}-{1}, {2} {3} {4} {5} {6}",
                         dt.Rows[i]["LotNo"].ToString().Trim() + dt.Rows[i]["SplitLotNo"].ToString().Trim(), dt.Rows[i]["MinistryHerdNumber"].ToString().Trim(), dt.Rows[i]["NumInBatch"].ToString().Trim(), cat,
                          dt.Rows[i]["NationalIDStart"].ToString().Trim(), dt.Rows[i]["NationalIDEnd"].ToString().Trim(), dt.Rows[i]["MoveDocumentNumber"].ToString().Trim());
                    if (cat != "")
                    {
                        // cat + "CountAllocated" and cat + "Count" name existing columns only for
                        // Ewes, Lambs, Goats and Rams. The category must reduce to one of those
                        // names, or the DataRow indexer throws.
                        dt.Rows[0][cat + "CountAllocated"] = (int)dt.Rows[0][cat + "CountAllocated"] + int.Parse(dt.Rows[i]["NumInBatch"].ToString().Trim());
                        dt.Rows[i][cat + "Count"] = int.Parse(dt.Rows[i]["NumInBatch"].ToString().Trim());
                    }
                    try
                    {
                        // LotNoNo gives a numeric sort key. Digits are extracted from a split lot,
                        // so "7A" gives 7; otherwise LotNo is parsed. Anything that cannot be
                        // parsed, such as a split lot with no digits, becomes 0.
                        string tmpStr = dt.Rows[i]["SplitLotNo"].ToString().Trim();
                        if (tmpStr != "")
                        {
                            dt.Rows[i]["LotNoNo"] = int.Parse(Regex.Replace(tmpStr, "[^0-9]", ""));
                        }
                        else
                        {
                            dt.Rows[i]["LotNoNo"] = int.Parse(dt.Rows[i]["LotNo"].ToString().Trim());
                        }
                    }
                    catch
                    {
                        dt.Rows[i]["LotNoNo"] = 0;
                    }

                }
                else if (moveType == eSheepMovementType.FarmAbattoir || moveType == eSheepMovementType.MarketAbattoir || moveType == eSheepMovementType.ImportAbattoir || moveType == eSheepMovementType.PortAbattoir)
                {
                    // UploadedText depends on the stage. After the move to the abattoir
                    // (MovedToAbattoir is 1) it follows MovedToAbattoirWritten; before that it
                    // follows Written. Every other combination stays "No".
                    dt.Rows[i]["UploadedText"] = "No";
                    if ((int)dt.Rows[i]["MovedToAbattoir"] == 1)
                    {
                        if ((int)dt.Rows[i]["MovedToAbattoirWritten"] == 1)
                        {
                            dt.Rows[i]["UploadedText"] = "Yes";
                        }
                    }
                    else if ((int)dt.Rows[i]["Written"] == 1)
                    {
                        dt.Rows[i]["UploadedText"] = "Yes";
                    }
                }
                else
                {
                    // Any other type, such as Out, totals the rows allocated to it through
                    // AssociatedMoveOutID. Each lot (LotNo plus SplitLotNo) is counted once even
                    // if several rows share it, and each lot's title is appended with a </br>
                    // separator.
                    SheepMovement sm = new SheepMovement();
                    DataTable linkedMoves = sm.ShowAssociatedMoveDetails((long)dt.Rows[i]["MovementID"], enterpriseID);
                    System.Collections.ArrayList lotNos = new ArrayList();
                    for (int j = 0; j < linkedMoves.Rows.Count; j++)
                    {
                        string lotNoTmp = linkedMoves.Rows[j]["LotNo"].ToString().Trim() + linkedMoves.Rows[j]["SplitLotNo"].ToString().Trim();
                        if (!lotNos.Contains(lotNoTmp))
                        {
                            lotNos.Add(lotNoTmp);
                            DataRow dr = dt.Rows[i];
                            dr["TitleText"] = dr["TitleText"].ToString() + linkedMoves.Rows[j]["TitleText"] + "</br>";
                            dt.Rows[i]["EwesCount"] = (int)dt.Rows[i]["EwesCount"] + (int)linkedMoves.Rows[j]["EwesCount"];
                            dt.Rows[i]["LambsCount"] = (int)dt.Rows[i]["LambsCount"] + (int)linkedMoves.Rows[j]["LambsCount"];
                            dt.Rows[i]["RamsCount"] = (int)dt.Rows[i]["RamsCount"] + (int)linkedMoves.Rows[j]["RamsCount"];
                            dt.Rows[i]["GoatsCount"] = (int)dt.Rows[i]["GoatsCount"] + (int)linkedMoves.Rows[j]["GoatsCount"];
                        }
                    }
                    // Sold totals go onto the first row. Price is cast directly to double, so the
                    // column must hold a non-null double on these rows.
                    dt.Rows[0]["EwesCountSold"] = (int)dt.Rows[0]["EwesCountSold"] + (int)dt.Rows[i]["EwesCount"];
                    dt.Rows[0]["LambsCountSold"] = (int)dt.Rows[0]["LambsCountSold"] + (int)dt.Rows[i]["LambsCount"];
                    dt.Rows[0]["RamsCountSold"] = (int)dt.Rows[0]["RamsCountSold"] + (int)dt.Rows[i]["RamsCount"];
                    dt.Rows[0]["GoatsCountSold"] = (int)dt.Rows[0]["GoatsCountSold"] + (int)dt.Rows[i]["GoatsCount"];
                    dt.Rows[0]["SoldPriceTotal"] = (double)dt.Rows[0]["SoldPriceTotal"] + (double)dt.Rows[i]["Price"];
                }
                try
                {
                    // The address columns exist only on joined rows. For other rows the exception
                    // is swallowed and AddressText stays null.
                    dt.Rows[i]["AddressText"] = string.Format("{0}<br>{1}</br>{2}</br>{3}",
                        dt.Rows[i]["AddressLine1"].ToString().Trim(),
                        dt.Rows[i]["AddressLine2"].ToString().Trim(),
                        dt.Rows[i]["Town"].ToString().Trim(),
                        dt.Rows[i]["PostCode"].ToString().Trim());
                }
                catch { }
                dt.Rows[i]["TypeText"] = moveType.ToString();
                dt.Rows[i]["MoveDateText"] = ((DateTime)dt.Rows[i]["MoveDate"]).ToShortDateString();

                // Tags come from AnimalMovementNumber for this movement. Presented and out
                // movements replace ListAll with enterprise-specific lists.
                AnimalMovementNumber amn = new AnimalMovementNumber((long)dt.Rows[i]["MovementID"]);
                DataTable animals = amn.ListAll();
                if (moveType == eSheepMovementType.Presented)
                {
                    animals = amn.ListAllForPres(enterpriseID);
                }
                else if (moveType == eSheepMovementType.Out)
                {
                    animals = amn.ListAllForOut(enterpriseID);
                    DataView dv = new DataView(animals);
                    dv.Sort = "LotNo,ElectronicID";
                    string animalTags = "";
                    string LotNo = "";
                    int cnt = 0;
                    // Tags are grouped under a "Lot n:" heading whenever the lot changes. A </br>
                    // goes before every fifth tag, counted across the whole list rather than per
                    // lot.
                    for (int j = 0; j < dv.Count; j++)
                    {
                        cnt++;
                        if (cnt == 5)
                        {
                            animalTags = animalTags + "</br>";
                            cnt = 0;
                        }

                        if (LotNo != dv[j]["LotNo"].ToString().Trim())
                        {
                            LotNo = dv[j]["LotNo"].ToString().Trim();
                            animalTags = animalTags + "</br>" + "Lot " + LotNo + ":</br>";
                        }
                        animalTags = animalTags + " " + Animal.ConvertEidNoVis((long)dv[j]["ElectronicID"]);
                    }
                    dt.Rows[i]["AnimalTagsFormatted"] = animalTags;
                }
                // AnimalTags, AnimalTypeTags and KillNosTags list every tag sorted by
                // ElectronicID. The first two begin with the count text, such as "3 tags.".
                // Setting AnimalTypeTags here replaces anything gathered from linked rows earlier
                // in the loop.
                dt.Rows[i]["AnimalTagsSummary"] = animals.Rows.Count + " scanned.";
                dt.Rows[i]["ScannedTagCount"] = (int)animals.Rows.Count;
                dt.Rows[i]["AnimalTags"] = animals.Rows.Count + " tags.";
                dt.Rows[i]["AnimalTypeTags"] = animals.Rows.Count + " tags.";
                System.Data.DataView dv1 = new DataView(animals);
                dv1.Sort = "ElectronicID";

                for (int j = 0; j < animals.Rows.Count; j++)
                {
                    dt.Rows[i]["AnimalTypeTags"] = dt.Rows[i]["AnimalTypeTags"] + " " + Animal.ConvertEidNoVis((long)dv1[j]["ElectronicID"]) + "-" + lm2.GetName(dv1[j]["Type"].ToString().Trim()) + dv1[j]["AgeStr"].ToString() + " ";
                    dt.Rows[i]["AnimalTags"] = dt.Rows[i]["AnimalTags"] + " " + Animal.ConvertEidNoVis((long)dv1[j]["ElectronicID"]) + " " + dv1[j]["AgeStr"].ToString() + " ";
                    dt.Rows[i]["KillNosTags"] = dt.Rows[i]["KillNosTags"] + " " + Animal.ConvertEidNoVis((long)dv1[j]["ElectronicID"]) + "-" + dv1[j]["KillNo"].ToString() + " " + dv1[j]["AgeStr"].ToString() + " ";
                }
            }

        }

        #region Database_Methods

        #region Transaction Methods

        /// <summary>
        /// The transactional variants write through the caller's DataAccess, so the caller decides
        /// when to commit. DeleteFromDatabase uses UpdateDatabaseTransaction this way to group
        /// several writes.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }

        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }

        #endregion

        #region Non-transactional methods

        /// <summary>
        /// The non-transactional variants create their own DataAccess and pass false as the
        /// transaction flag.
        /// </summary>
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }

        #endregion

        #region database helpers

        /// <summary>
        /// Builds one INSERT or UPDATE covering every persisted field, so a new field has to be
        /// added to this list as well as to the table. The final column goes through LastNameValue
        /// rather than AddNameValue.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            // trim strings here if needed
            int max = 2499;
            // A message longer than 2499 characters is cut to its first 2494 and given "...". For
            // example, a 3000-character message is stored as 2497 characters.
            if (uploadMessage != null && uploadMessage.Length > max)
            {
                uploadMessage = uploadMessage.Substring(0, max - 5) + "...";
            }

            SqlStringBuilder sqlString;
            if (pNewEntry)
            {
                sqlString = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                sqlString = new SqlStringBuilder(eSqlStringType.Update);
            }
            dateOfLastUpdate = System.DateTime.Now;

            sqlString.AddNameValue("MovementID", movementID);
            sqlString.AddNameValue("EnterpriseID", enterpriseID);
            sqlString.AddNameValue("InternalHerdID", internalHerdID);
            sqlString.AddNameValue("NationalIDStart", nationalIDStart);
            sqlString.AddNameValue("NationalIDEnd", nationalIDEnd);
            sqlString.AddNameValue("Breed", breed);
            sqlString.AddNameValue("DestinationSource", destinationSource);
            sqlString.AddNameValue("MoveType", moveType);
            sqlString.AddNameValue("NumTags", numTags);
            sqlString.AddNameValue("IsEid", isEid);
            sqlString.AddNameValue("MinistryHerdNumber", ministryHerdNumber);
            sqlString.AddNameValue("Country", country);
            sqlString.AddNameValue("TypeOfTrade", typeOfTrade);
            sqlString.AddNameValue("Eac", eac);
            sqlString.AddNameValue("HealthCertNum", healthCertNum);
            sqlString.AddNameValue("ViaHerd", viaHerd);
            sqlString.AddNameValue("Weight", weight);
            sqlString.AddNameValue("InvoiceNumber", invoiceNumber);
            sqlString.AddNameValue("VehicleReg", vehicleReg);
            sqlString.AddNameValue("MeansOfTransport", meansOfTransport);
            sqlString.AddNameValue("NameOfTransporter", nameOfTransporter);
            sqlString.AddNameValue("LotNo", lotNo);
            sqlString.AddNameValue("BatchAssigned", batchAssigned);
            sqlString.AddNameValue("SplitLotNo", splitLotNo);
            sqlString.AddNameValue("NumInBatch", numInBatch);
            sqlString.AddNameValue("Classification", classification);
            sqlString.AddNameValue("Colour", colour);
            sqlString.AddNameValue("Comment", comment);
            sqlString.AddNameValue("GDocument", gDocument);
            sqlString.AddNameValue("Price", price);
            sqlString.AddNameValue("Levy", levy);
            sqlString.AddNameValue("MoveDocumentNumber", moveDocumentNumber);
            sqlString.AddNameValue("TransPermitNumber", transPermitNumber);
            sqlString.AddNameValue("AssociatedMoveOutID", associatedMoveOutID);
            sqlString.AddNameValue("DateOfLastUpdate", dateOfLastUpdate);
            sqlString.AddNameValue("DateMovedToAbattoir", dateMovedToAbattoir);
            sqlString.AddNameValue("DateAbattoirLastUploaded", dateAbattoirLastUploaded);
            sqlString.AddNameValue("Written", written);
            sqlString.AddNameValue("UploadMessage", uploadMessage);
            sqlString.AddNameValue("Ewes", ewes);
            sqlString.AddNameValue("Lambs", lambs);
            sqlString.AddNameValue("Goats", goats);
            sqlString.AddNameValue("Rams", rams);
            sqlString.AddNameValue("AssociatedPresMoveID", associatedPresMoveID);
            sqlString.AddNameValue("DateLastUploaded", dateLastUploaded);
            sqlString.AddNameValue("FlockIdentifier", flockIdentifier);
            sqlString.AddNameValue("MovedToAbattoir", movedToAbattoir);
            sqlString.AddNameValue("ReprintBarcode", reprintBarcode);
            sqlString.AddNameValue("MovedToAbattoirWritten", movedToAbattoirWritten);
            sqlString.LastNameValue("MoveDate", moveDate);


            string sqlCmd;
            if (pNewEntry)
            {
                sqlCmd = string.Format("INSERT INTO [SheepMovement] ({0}) VALUES ({1})", sqlString.Columns, sqlString.Values);
                pDa.InsertRow(sqlCmd, pTransaction);
            }
            else
            {
                // Updates match on MovementID only, so every column listed above is overwritten
                // with the instance's current values, including fields still at their defaults.
                sqlCmd = string.Format("UPDATE [SheepMovement] SET {0} WHERE MovementID = '{1}'",
                                        sqlString.SetString, movementID);
                pDa.UpdateTable(sqlCmd, pTransaction, true);
            }
            return;
        }

        /// <summary>
        /// Loads the row for movementID and calls CheckSingleRow with a message naming the ID. It
        /// then hands this instance to PopulateVariables to receive the values.
        /// </summary>
        private void loadFromDatabase()
        {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("MovementID", movementID, "SheepMovement");
            da.CheckSingleRow(string.Format("Viewing Sheep movement info for {0}", movementID));
            da.PopulateVariables(this);
        }

        /// <summary>
        /// Deletes only this row. Rows pointing at it keep their association unless the caller
        /// clears them, as DeleteFromDatabase does for out movements.
        /// </summary>
        public void DeleteFromDatabaseTransaction(DataAccess pDa)
        {
            pDa.ClearDatabaseTableTransaction("MovementID", movementID, "SheepMovement");
        }

        /// <summary>
        /// For an out movement, the allocated rows are read before the transaction starts. The row
        /// is then deleted, each allocated row has AssociatedMoveOutID reset to 0, and everything
        /// is committed together so those move-ins become free again for ListMoveIns. Other types
        /// delete only their own row. Each allocated row is fully loaded before its update, so its
        /// other values are written back unchanged.
        /// </summary>
        public void DeleteFromDatabase()
        {
            // check for associated moves
            DataTable dt = new DataTable();
            if (moveType == (int)eSheepMovementType.Out)
            {       // Check for assocation
                dt = this.ShowAssociatedMoveDetails(movementID, enterpriseID);
            }
            DataAccess da = new DataAccess();
            da.StartTransaction();
            DeleteFromDatabaseTransaction(da);
            for (int i = 0; i < dt.Rows.Count; i++)
            {       // Remove assocations
                SheepMovement sm = new SheepMovement((long)dt.Rows[i]["MovementID"]);
                sm.AssociatedMoveOutID = 0;
                sm.UpdateDatabaseTransaction(da);
            }
            da.CommitTransaction();
        }
        #endregion
        #endregion
    }
}
