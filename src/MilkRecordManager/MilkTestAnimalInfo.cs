/*
 * Four record classes each hold one row of a milk-recording table with the same name, and write
 * that row through DataAccess. To save a row, a class fills a SqlStringBuilder with column-name
 * and value pairs in a fixed order. It then formats the builder's Columns and Values into an
 * INSERT statement and passes it to DataAccess.InsertRow. The public add methods take a DataAccess
 * from the caller, so several writes can be grouped on one DataAccess. Removal methods clear rows
 * by an animal or herd key, sometimes narrowed by an extra selection string. Only
 * MilkTestAnimalInfo reads back, loading one row by its animal key into its own fields.
 */
using System;
using System.Data.SqlClient;
using Utilities;
using DatabaseInteraction;

namespace MilkRecordManager
{
    /// <summary>
    /// Holds one animal's entry in the MilkTestAnimalInfo table: identity, pedigree and
    /// herd-movement details, plus a set of Pta-prefixed evaluation figures. The animal key is
    /// fixed at construction and has no setter, so an instance always writes, loads and deletes
    /// under the same key.
    /// </summary>
    public class MilkTestAnimalInfo
    {
        //====================================================================================================// 
        private long internalAnimalID;
        private int liveFlag;
        private string lineNo;
        private string breedID;
        private string idNo;
        /// <summary>
        /// idType, sireIDType and damIDType are ints kept beside their ID strings. This class only
        /// stores and writes their codes and never interprets them.
        /// </summary>
        private int idType;
        private string pedStatus;
        private string authHBNInd;
        private string authEBNInd;
        private string otherBrd;
        private string otherID;
        private int calfCowInd;
        /// <summary>
        /// A DateTime field that is never assigned keeps its default, DateTime.MinValue, and
        /// writeToDatabase passes that value on unchanged.
        /// </summary>
        private DateTime dateEntHerd;
        private DateTime dateLeftHerd;
        private string reasonLeft;
        private string classChng;
        private string shortName;
        private string longName;
        private string sireBreed;
        private string sireID;
        private int sireIDType;
        private string damBreed;
        private string damID;
        private int damIDType;
        private string damPedStatus;
        private string damAuthInd;
        /// <summary>
        /// evalGroup and srcCode are plain ints passed straight through to their columns, with no
        /// range check.
        /// </summary>
        private int evalGroup;
        private int srcCode;
        private DateTime evaluationDate;
        /// <summary>
        /// PtaMilk is unsigned, so it cannot hold a negative figure, unlike the double Pta fields
        /// below it. Assigning a negative int value to it needs an explicit cast.
        /// </summary>
        private uint ptaMilk;
        /// <summary>
        /// The Pta figures are stored and written as given, with no rounding or range checks in
        /// this class.
        /// </summary>
        private double ptaFatKg;
        private double ptaProteinKg;
        private double ptaFatPercent;
        private double ptaProteinPercent;
        private int reliability;

        /// <summary>
        /// Read-only: the only assignment is in the constructor, so the key cannot change once the
        /// object exists. The other three classes give their key properties setters.
        /// </summary>
        public long InternalAnimalID { get { return internalAnimalID; } }
        /// <summary>
        /// Every other property is a plain get/set over its field with no validation, so any value
        /// set here reaches the INSERT unchanged.
        /// </summary>
        public int LiveFlag { get { return liveFlag; } set { liveFlag = value; } }
        public string LineNo { get { return lineNo; } set { lineNo = value; } }
        public string BreedID { get { return breedID; } set { breedID = value; } }
        public string IdNo { get { return idNo; } set { idNo = value; } }
        public int IdType { get { return idType; } set { idType = value; } }
        public string PedStatus { get { return pedStatus; } set { pedStatus = value; } }
        public string AuthHBNInd { get { return authHBNInd; } set { authHBNInd = value; } }
        public string AuthEBNInd { get { return authEBNInd; } set { authEBNInd = value; } }
        public string OtherBrd { get { return otherBrd; } set { otherBrd = value; } }
        public string OtherID { get { return otherID; } set { otherID = value; } }
        public int CalfCowInd { get { return calfCowInd; } set { calfCowInd = value; } }
        public DateTime DateEntHerd { get { return dateEntHerd; } set { dateEntHerd = value; } }
        public DateTime DateLeftHerd { get { return dateLeftHerd; } set { dateLeftHerd = value; } }
        public string ReasonLeft { get { return reasonLeft; } set { reasonLeft = value; } }
        public string ClassChng { get { return classChng; } set { classChng = value; } }
        public string ShortName { get { return shortName; } set { shortName = value; } }
        public string LongName { get { return longName; } set { longName = value; } }
        public string SireBreed { get { return sireBreed; } set { sireBreed = value; } }
        public string SireID { get { return sireID; } set { sireID = value; } }
        public int SireIDType { get { return sireIDType; } set { sireIDType = value; } }
        public string DamBreed { get { return damBreed; } set { damBreed = value; } }
        public string DamID { get { return damID; } set { damID = value; } }
        public int DamIDType { get { return damIDType; } set { damIDType = value; } }
        public string DamPedStatus { get { return damPedStatus; } set { damPedStatus = value; } }
        public string DamAuthInd { get { return damAuthInd; } set { damAuthInd = value; } }
        public int EvalGroup { get { return evalGroup; } set { evalGroup = value; } }
        public int SrcCode { get { return srcCode; } set { srcCode = value; } }
        public DateTime EvaluationDate { get { return evaluationDate; } set { evaluationDate = value; } }
        public uint PtaMilk { get { return ptaMilk; } set { ptaMilk = value; } }
        public double PtaFatKg { get { return ptaFatKg; } set { ptaFatKg = value; } }
        public double PtaProteinKg { get { return ptaProteinKg; } set { ptaProteinKg = value; } }
        public double PtaFatPercent { get { return ptaFatPercent; } set { ptaFatPercent = value; } }
        public double PtaProteinPercent { get { return ptaProteinPercent; } set { ptaProteinPercent = value; } }
        public int Reliability { get { return reliability; } set { reliability = value; } }

        //====================================================================================================// 
        public MilkTestAnimalInfo(long pInternalAnimalID)
        {
            // Stores the key that LoadFromDatabase and RemoveFromDatabaseTransaction use. Every
            // other field stays at its default (0, null or DateTime.MinValue) until it is set
            // through a property or filled by LoadFromDatabase.
            internalAnimalID = pInternalAnimalID;
        }
        //====================================================================================================// 
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Uses the caller's DataAccess, so this insert can be grouped with the caller's other
            // writes on that same DataAccess.
            writeToDatabase(pDa, true);
        }
        //====================================================================================================// 
        public void AddToDatabase()
        {
            // Creates a fresh DataAccess for this one insert, so the insert is not grouped with
            // writes the caller holds on any other DataAccess.
            DataAccess da = new DataAccess();
            writeToDatabase(da, true);
        }
        //====================================================================================================// 
        private void writeToDatabase(DataAccess pDa, bool pTransaction)
        {
            // In Insert mode the builder collects a column list and a matching value list, which
            // are read back below through Columns and Values.
            SqlStringBuilder ssb = new SqlStringBuilder(eSqlStringType.Insert);

            // Each call adds one column and its value at the same position in both lists. The
            // order of these calls therefore sets the order of both lists, and the names must
            // match the columns of the MilkTestAnimalInfo table.
            ssb.AddNameValue("InternalAnimalID", internalAnimalID);
            ssb.AddNameValue("LiveFlag", liveFlag);
            ssb.AddNameValue("LineNo", lineNo);
            ssb.AddNameValue("BreedID", breedID);
            ssb.AddNameValue("IdNo", idNo);
            ssb.AddNameValue("IdType", idType);
            ssb.AddNameValue("PedStatus", pedStatus);
            ssb.AddNameValue("AuthHBNInd", authHBNInd);
            ssb.AddNameValue("AuthEBNInd", authEBNInd);
            ssb.AddNameValue("OtherBrd", otherBrd);
            ssb.AddNameValue("OtherID", otherID);
            ssb.AddNameValue("CalfCowInd", calfCowInd);
            // Dates are passed as DateTime values; a date that was never assigned goes in as
            // DateTime.MinValue.
            ssb.AddNameValue("DateEntHerd", dateEntHerd);
            ssb.AddNameValue("DateLeftHerd", dateLeftHerd);
            ssb.AddNameValue("ReasonLeft", reasonLeft);
            ssb.AddNameValue("ClassChng", classChng);
            ssb.AddNameValue("ShortName", shortName);
            ssb.AddNameValue("LongName", longName);
            ssb.AddNameValue("SireBreed", sireBreed);
            ssb.AddNameValue("SireID", sireID);
            ssb.AddNameValue("SireIDType", sireIDType);
            ssb.AddNameValue("DamBreed", damBreed);
            ssb.AddNameValue("DamID", damID);
            ssb.AddNameValue("DamIDType", damIDType);
            ssb.AddNameValue("DamPedStatus", damPedStatus);
            ssb.AddNameValue("DamAuthInd", damAuthInd);
            ssb.AddNameValue("EvalGroup", evalGroup);
            ssb.AddNameValue("SrcCode", srcCode);
            ssb.AddNameValue("EvaluationDate", evaluationDate);
            ssb.AddNameValue("PtaMilk", ptaMilk);
            ssb.AddNameValue("PtaFatKg", ptaFatKg);
            ssb.AddNameValue("PtaProteinKg", ptaProteinKg);
            ssb.AddNameValue("PtaFatPercent", ptaFatPercent);
            ssb.AddNameValue("PtaProteinPercent", ptaProteinPercent);
            // Every pair before this one uses AddNameValue, and only the final column uses
            // LastNameValue, as in each class here. A new column should be added with AddNameValue
            // before this call.
            ssb.LastNameValue("Reliability", reliability);

            // Columns and Values are placed inside the two parenthesised groups exactly as built,
            // so the statement holds one value for each column it names.
            string query = String.Format("INSERT INTO [MilkTestAnimalInfo] ({0}) VALUES ({1})",
                                                                    ssb.Columns, ssb.Values);
            // The boolean goes to InsertRow along with the statement; both public add methods in
            // this class pass true.
            pDa.InsertRow(query, pTransaction);
        }
        //====================================================================================================// 
        public void LoadFromDatabase()
        {
            // A long defaults to 0, so a zero key means the constructor was given 0. This case is
            // reported by constructing an ErrorLog with a fresh Exception and a fixed message.
            if (internalAnimalID == 0)
            {
                Exception exp = new Exception();
                string msg = String.Format("internalAnimalID value not set");
                new ErrorLog(exp, msg);
            }
            // Order matters here: the table is loaded by key first, CheckSingleRow then checks
            // what was loaded, and only after that does PopulateVariables copy the data into this
            // object.
            DataAccess da = new DataAccess();
            // Arguments are the key column name, the key value and the table name, in the same
            // order that ClearDatabaseTableTransaction takes.
            da.LoadDatabaseTable("InternalAnimalID", internalAnimalID, "MilkTestAnimalInfo");
            // The message carries the key, so a failed check can be traced to the animal; for key
            // 42 it reads "Viewing Milk Test Animal info with ID 42".
            da.CheckSingleRow(String.Format("Viewing Milk Test Animal info with ID {0}", internalAnimalID));
            // Passes this instance so PopulateVariables can fill its fields from the row that was
            // loaded and checked.
            da.PopulateVariables(this);
        }
        //====================================================================================================// 
        public void RemoveFromDatabaseTransaction(DataAccess pDa)
        {
            // Same zero-key report as in LoadFromDatabase, done before the clear is requested.
            if (internalAnimalID == 0)
            {
                Exception exp = new Exception();
                string msg =
                   String.Format("internalAnimalID value not set");
                new ErrorLog(exp, msg);
            }
            // Asks the caller's DataAccess to clear the MilkTestAnimalInfo rows whose
            // InternalAnimalID equals this object's key, as part of that DataAccess's transaction
            // work.
            pDa.ClearDatabaseTableTransaction("InternalAnimalID", internalAnimalID, "MilkTestAnimalInfo");
        }
    }
    //====================================================================================================//
    //====================================================================================================//
    //====================================================================================================//
    //====================================================================================================//

    public class CurrentLactationAnimalInfo
    {
        //===========================================// 
        private long internalAnimalID;
        /// <summary>
        /// Holds one animal's running figures for its current lactation in the
        /// CurrentLactationAnimalInfo table. Neither constructor nor SetValues sets internalHerdID.
        /// A caller must assign it through InternalHerdID before adding a row, or the default 0 is
        /// written.
        /// </summary>
        private long internalHerdID;
        private int lactationNumber;
        /// <summary>
        /// complete305 is an int stored and written as given; this class does not check its value.
        /// </summary>
        private int complete305;
        private DateTime prevCalfDate;
        private DateTime thisCalfDate;
        private int dryDays;
        private double totalDays;
        /// <summary>
        /// The totals and percentages are independent fields. Nothing here derives FatPercent from
        /// TotalFat and TotalMilk, or checks any of these figures against the others.
        /// </summary>
        private double totalMilk;
        private double totalFat;
        private double totalProtein;
        private double totalLactose;
        private double fatPercent;
        private double proteinPercent;
        private double lactosePercent;
        private double totalValue;
        private double avePPL;
        /// <summary>
        /// fvrInd is the only string measure; a null value is passed to AddNameValue as it stands.
        /// </summary>
        private string fvrInd;
        private int aveCellCount;

        /// <summary>
        /// Unlike MilkTestAnimalInfo, the key has a setter, so an instance built with the
        /// parameterless constructor can be given its key afterwards.
        /// </summary>
        public long InternalAnimalID { get { return internalAnimalID; } set { internalAnimalID = value; } }
        public long InternalHerdID { get { return internalHerdID; } set { internalHerdID = value; } }
        public int LactationNumber { get { return lactationNumber; } set { lactationNumber = value; } }
        public int Complete305 { get { return complete305; } set { complete305 = value; } }
        public DateTime PrevCalfDate { get { return prevCalfDate; } set { prevCalfDate = value; } }
        public DateTime ThisCalfDate { get { return thisCalfDate; } set { thisCalfDate = value; } }
        public int DryDays { get { return dryDays; } set { dryDays = value; } }
        public double TotalDays { get { return totalDays; } set { totalDays = value; } }
        public double TotalMilk { get { return totalMilk; } set { totalMilk = value; } }
        public double TotalFat { get { return totalFat; } set { totalFat = value; } }
        public double TotalProtein { get { return totalProtein; } set { totalProtein = value; } }
        public double TotalLactose { get { return totalLactose; } set { totalLactose = value; } }
        public double FatPercent { get { return fatPercent; } set { fatPercent = value; } }
        public double ProteinPercent { get { return proteinPercent; } set { proteinPercent = value; } }
        public double LactosePercent { get { return lactosePercent; } set { lactosePercent = value; } }
        public double TotalValue { get { return totalValue; } set { totalValue = value; } }
        public double AvePPL { get { return avePPL; } set { avePPL = value; } }
        public string FvrInd { get { return fvrInd; } set { fvrInd = value; } }
        public int AveCellCount { get { return aveCellCount; } set { aveCellCount = value; } }
        //====================================================================================================// 
        public CurrentLactationAnimalInfo()
        {
           // NOTHING IN HERE.
        }
        //====================================================================================================// 
        public CurrentLactationAnimalInfo(long pInternalAnimalID)
        {
            // Sets only the animal key. The herd key and every measure still need the property
            // setters or SetValues.
            internalAnimalID = pInternalAnimalID;
        }
        //===========================================// 
        public void SetValues(int pLactationNumber, int pComplete305, DateTime pPrevCalfDate,
                                DateTime pThisCalfDate, int pDryDays, double pTotalDays,
                                double pTotalMilk, double pTotalFat, double pTotalProtein,
                                double pTotalLactose, double pFatPercent, double pProteinPercent,
                                 double pLactosePercent, double pTotalValue, double pAvePPL,
                                 string pFvrInd, int pAveCellCount)
        {
            // SetValues assigns every measure in one call but leaves both keys untouched. Its
            // arguments follow the signature order, not the column order of writeToDatabase. Many
            // neighbouring parameters share a type, so swapped arguments are not caught by the
            // compiler.
            lactationNumber = pLactationNumber;
            complete305 = pComplete305;
            prevCalfDate = pPrevCalfDate;
            thisCalfDate = pThisCalfDate;
            dryDays = pDryDays;
            totalDays = pTotalDays;
            totalMilk = pTotalMilk;
            totalFat = pTotalFat;
            totalProtein = pTotalProtein;
            totalLactose = pTotalLactose;
            fatPercent = pFatPercent;
            proteinPercent = pProteinPercent;
            lactosePercent = pLactosePercent;
            totalValue = pTotalValue;
            avePPL = pAvePPL;
            fvrInd = pFvrInd;
            aveCellCount = pAveCellCount;
        }
        //====================================================================================================// 
       
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Inserts through the caller's DataAccess; this class has no add method that creates
            // its own.
            writeToDatabase(pDa, true);            
        }
        //====================================================================================================// 
        private void writeToDatabase(DataAccess pDa, bool pTransaction)
        {
            // Same Insert-mode builder as MilkTestAnimalInfo: the pairs added below become the
            // column and value lists of one INSERT.
            SqlStringBuilder ssb = new SqlStringBuilder(eSqlStringType.Insert);

            // Both keys are written first. The measures follow in an order that differs from the
            // field order, with DryDays moved to the end. This is harmless because each column is
            // paired with its own value.
            ssb.AddNameValue("InternalAnimalID", internalAnimalID);
            ssb.AddNameValue("InternalHerdID", internalHerdID);

            ssb.AddNameValue("PrevCalfDate", prevCalfDate);
            ssb.AddNameValue("ThisCalfDate", thisCalfDate);
            ssb.AddNameValue("LactationNumber", lactationNumber);
            ssb.AddNameValue("Complete305", complete305);
            ssb.AddNameValue("TotalDays", totalDays);
            ssb.AddNameValue("TotalFat", totalFat);
            ssb.AddNameValue("TotalMilk", totalMilk);
            ssb.AddNameValue("TotalProtein", totalProtein);
            ssb.AddNameValue("TotalLactose", totalLactose);
            ssb.AddNameValue("FatPercent", fatPercent);
            ssb.AddNameValue("ProteinPercent", proteinPercent);
            ssb.AddNameValue("LactosePercent", lactosePercent);
            ssb.AddNameValue("TotalValue", totalValue);
            ssb.AddNameValue("AvePPL", avePPL);
            ssb.AddNameValue("FvrInd", fvrInd);
            ssb.AddNameValue("AveCellCount", aveCellCount);
            // DryDays is the final column, so it uses LastNameValue; new columns belong before
            // this call.
            ssb.LastNameValue("DryDays", dryDays);
           
            // Targets the CurrentLactationAnimalInfo table, with the built lists in matching
            // order.
            string query = String.Format("INSERT INTO [CurrentLactationAnimalInfo] ({0}) VALUES ({1})", 
                                                                        ssb.Columns, ssb.Values);
            pDa.InsertRow(query, pTransaction);
        }
        //====================================================================================================// 
        public void RemoveAllHerdFromDatabaseTransaction(DataAccess pDa, long pInternalHerdID)
        {
            // Uses only the herd key passed in and none of this object's fields, so any instance
            // can ask to clear every CurrentLactationAnimalInfo row for that herd.
            pDa.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID,
                                                        "CurrentLactationAnimalInfo");
        }
        //====================================================================================================// 
        public void RemoveAllAnimalFromDatabaseTransaction(DataAccess pDa)
        {
            // The zero-key report guards the clear below, which is keyed on this object's
            // internalAnimalID.
            if (internalAnimalID == 0)
            {
                Exception exp = new Exception();
                string msg =
                   String.Format("internalAnimalID value not set");
                new ErrorLog(exp, msg);
            }

            // Clears this animal's rows for every lactation number; the variant below narrows the
            // clear to one lactation.
            pDa.ClearDatabaseTableTransaction("InternalAnimalID", internalAnimalID,
                                                        "CurrentLactationAnimalInfo");
        }
        //====================================================================================================// 
        public void RemoveAllAnimalFromDatabaseTransactionByLactation(DataAccess pDa, int pLactationNumber)
        {
            if (internalAnimalID == 0)
            {
                Exception exp = new Exception();
                string msg =
                   String.Format("internalAnimalID value not set");
                new ErrorLog(exp, msg);
            }
            // Builds an extra selection beside the animal key. For pLactationNumber 3 the
            // selection is "LactationNumber = 3", so only that lactation's rows for this animal
            // are targeted.
            string selection =  String.Format("LactationNumber = {0}", pLactationNumber);
            pDa.ClearDatabaseTableTransaction("InternalAnimalID", internalAnimalID,
                                                        "CurrentLactationAnimalInfo", selection);
        }
    }
    //====================================================================================================//
    //====================================================================================================//
    //====================================================================================================//
    //====================================================================================================//

    public class CompletedLactationInfo
    {
        //===========================================// 
        private long internalAnimalID;
        /// <summary>
        /// Holds one finished lactation in the CompletedLactationInfo table, identified by animal,
        /// herd and lactation number. The Nat-prefixed fields are a second set of the same kinds of
        /// measure (days, yield, fat, protein, lactose, end date and reason, test count, cell
        /// figures), each in its own column.
        /// </summary>
        private long internalHerdID;
        private int lactationNumber;
        private int calfInterval;
        private DateTime calfDate;
        private int dryDays;
        /// <summary>
        /// days is a double while dryDays and calfInterval are ints; each is written with its own
        /// type.
        /// </summary>
        private double days;
        private double yield;
        private double fat;
        private double protein;
        private double lactose;
        private DateTime endDate;
        /// <summary>
        /// endReason and natEndReason are int codes that this class only stores and writes.
        /// </summary>
        private int endReason;
        private int noTests;
        private int aveCellCount;
        private int cellsOverLimit;
        private double natDays;
        private double natYield;
        private double natFat;
        private double natProtein;
        private double natLactose;
        private DateTime natEndDate;
        private int natEndReason;
        private int natNoTests;
        private int natAveCellCount;
        private int natCellsOverLimit;

        public long InternalAnimalID { get { return internalAnimalID; } set { internalAnimalID = value; } }
        public long InternalHerdID { get { return internalHerdID; } set { internalHerdID = value; } }
        public int LactationNumber { get { return lactationNumber; } set { lactationNumber = value; } }
        public int CalfInterval { get { return calfInterval; } set { calfInterval = value; } }
        public DateTime CalfDate { get { return calfDate; } set { calfDate = value; } }
        public int DryDays { get { return dryDays; } set { dryDays = value; } }
        public double Days { get { return days; } set { days = value; } }
        public double Yield { get { return yield; } set { yield = value; } }
        public double Fat { get { return fat; } set { fat = value; } }
        public double Protein { get { return protein; } set { protein = value; } }
        public double Lactose { get { return lactose; } set { lactose = value; } }
        public DateTime EndDate { get { return endDate; } set { endDate = value; } }
        public int EndReason { get { return endReason; } set { endReason = value; } }
        public int NoTests { get { return noTests; } set { noTests = value; } }
        public int AveCellCount { get { return aveCellCount; } set { aveCellCount = value; } }
        public int CellsOverLimit { get { return cellsOverLimit; } set { cellsOverLimit = value; } }
        public double NatDays { get { return natDays; } set { natDays = value; } }
        public double NatYield { get { return natYield; } set { natYield = value; } }
        public double NatFat { get { return natFat; } set { natFat = value; } }
        public double NatProtein { get { return natProtein; } set { natProtein = value; } }
        public double NatLactose { get { return natLactose; } set { natLactose = value; } }
        public DateTime NatEndDate { get { return natEndDate; } set { natEndDate = value; } }
        public int NatEndReason { get { return natEndReason; } set { natEndReason = value; } }
        public int NatNoTests { get { return natNoTests; } set { natNoTests = value; } }
        public int NatAveCellCount { get { return natAveCellCount; } set { natAveCellCount = value; } }
        public int NatCellsOverLimit { get { return natCellsOverLimit; } set { natCellsOverLimit = value; } }
        //====================================================================================================// 
        public CompletedLactationInfo()
        {
            // NOTHING HERE.
        }
        //====================================================================================================// 
        public CompletedLactationInfo(long pInternalAnimalID, long pInternalHerdID, int pLactNo)
        {
            // Sets the three identifying values. This class has no SetValues, so the measures are
            // assigned through the properties.
            internalAnimalID = pInternalAnimalID;
            internalHerdID = pInternalHerdID;
            lactationNumber = pLactNo;
        }
        //====================================================================================================// 
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Inserts through the caller's DataAccess, as with the other record classes.
            writeToDatabase(pDa, true);            
        }
        //====================================================================================================// 
        private void writeToDatabase(DataAccess pDa, bool pTransaction)
        {
            // Collects the column and value lists for one INSERT into CompletedLactationInfo.
            SqlStringBuilder ssb = new SqlStringBuilder(eSqlStringType.Insert);
            ssb.AddNameValue("InternalAnimalID", internalAnimalID);
            ssb.AddNameValue("InternalHerdID", internalHerdID);
            // The three identifying columns come first. CalfInterval is written after Lactose
            // rather than in field order, which is harmless because each column is paired with its
            // own value.
            ssb.AddNameValue("LactationNumber", lactationNumber);
            ssb.AddNameValue("CalfDate", calfDate);
            ssb.AddNameValue("DryDays", dryDays);
            ssb.AddNameValue("Days", days);
            ssb.AddNameValue("Yield", yield);
            ssb.AddNameValue("Fat", fat);
            ssb.AddNameValue("Protein", protein);
            ssb.AddNameValue("Lactose", lactose);
            ssb.AddNameValue("CalfInterval", calfInterval);
            ssb.AddNameValue("EndDate", endDate);
            ssb.AddNameValue("EndReason", endReason);
            ssb.AddNameValue("NoTests", noTests);
            ssb.AddNameValue("AveCellCount", aveCellCount);
            ssb.AddNameValue("CellsOverLimit", cellsOverLimit);
            ssb.AddNameValue("NatDays", natDays);
            ssb.AddNameValue("NatYield", natYield);
            ssb.AddNameValue("NatFat", natFat);
            ssb.AddNameValue("NatProtein", natProtein);
            ssb.AddNameValue("NatLactose", natLactose);
            ssb.AddNameValue("NatEndDate", natEndDate);
            ssb.AddNameValue("NatEndReason", natEndReason);
            ssb.AddNameValue("NatNoTests", natNoTests);
            ssb.AddNameValue("NatAveCellCount", natAveCellCount);
            // The last Nat column closes the list through LastNameValue.
            ssb.LastNameValue("NatCellsOverLimit", natCellsOverLimit);
            
            // Targets CompletedLactationInfo, with columns and values in matching order.
            string query = String.Format("INSERT INTO [CompletedLactationInfo] ({0}) VALUES ({1})",
                                                                        ssb.Columns, ssb.Values);
            pDa.InsertRow(query, pTransaction);
        }
        //====================================================================================================// 
        public void RemoveAllHerdFromDatabaseTransaction(DataAccess pDa, long pInternalHerdID)
        {
            // Uses only the herd key passed in, so any instance can request clearing every
            // completed lactation for that herd.
            pDa.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID,
                                                    "CompletedLactationInfo");
        }
        //====================================================================================================// 
        public void RemoveAllAnimalFromDatabaseTransaction(DataAccess pDa)
        {
            // Same zero-key report used before the animal-keyed clear below.
            if (internalAnimalID == 0)
            {
                Exception exp = new Exception();
                string msg =
                   String.Format("internalAnimalID value not set");
                new ErrorLog(exp, msg);
            }
            // Clears every completed lactation for this animal. Unlike CurrentLactationAnimalInfo,
            // there is no variant here narrowed by lactation number.
            pDa.ClearDatabaseTableTransaction("InternalAnimalID", internalAnimalID,
                                                        "CompletedLactationInfo");
        }
    }
    //====================================================================================================//
    //====================================================================================================//
    //====================================================================================================//
    //====================================================================================================//


    public class CurrentLactationMilkTest
    {
        //===========================================// 
        private long internalAnimalID;
        /// <summary>
        /// Holds one recording-day result for an animal in the CurrentLactationMilkTest table: milk
        /// yield, butterfat, protein, lactose and cell count, plus several int indicators.
        /// RecordingDate is what the date-based removals below select on.
        /// </summary>
        private long internalHerdID;
        private DateTime recordingDate;
        private int estResInd;
        /// <summary>
        /// timesMilked, estResInd and aBSampInd are ints stored as given; this class applies no
        /// range check to them.
        /// </summary>
        private int timesMilked;
        private int aBSampInd;
        private double milkYield;
        private double butterFat;
        private double protein;
        private double lactose;
        private int cellCount;

        public long InternalAnimalID { get { return internalAnimalID; } set { internalAnimalID = value; } }
        public long InternalHerdID { get { return internalHerdID; } set { internalHerdID = value; } }
        public DateTime RecordingDate { get { return recordingDate; } set { recordingDate = value; } }
        public int EstResInd { get { return estResInd; } set { estResInd = value; } }
        public int TimesMilked { get { return timesMilked; } set { timesMilked = value; } }
        public int ABSampInd { get { return aBSampInd; } set { aBSampInd = value; } }
        public double MilkYield { get { return milkYield; } set { milkYield = value; } }
        public double ButterFat { get { return butterFat; } set { butterFat = value; } }
        public double Protein { get { return protein; } set { protein = value; } }
        public double Lactose { get { return lactose; } set { lactose = value; } }
        public int CellCount { get { return cellCount; } set { cellCount = value; } }
        //====================================================================================================// 
        public CurrentLactationMilkTest(long pInternalAnimalID)
        {
            // Sets only the animal key. The herd key must be set through InternalHerdID, because
            // SetValues does not touch either key.
            internalAnimalID = pInternalAnimalID;
        }
        //===========================================// 
        public CurrentLactationMilkTest()
        {
            // nothing here
        }
        //===========================================// 
        public void SetValues(DateTime pRecordingDate, int pEstResInd, int pTimesMilked, int pABSampInd,
                                double pMilkYield, double pButterFat, double pProtein,
                                 double pLactose, int pCellCount)
        {
            // Assigns the recording date and every measure in one call, in signature order; both
            // keys stay as they were.
            recordingDate = pRecordingDate;
            estResInd = pEstResInd;
            timesMilked = pTimesMilked;
            aBSampInd = pABSampInd;
            milkYield = pMilkYield;
            butterFat = pButterFat;
            protein = pProtein;
            lactose = pLactose;
            cellCount = pCellCount;

        }
        //====================================================================================================// 
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Inserts through the caller's DataAccess, so the row is grouped with the caller's
            // other writes on it.
            writeToDatabase(pDa, true);            
        }
        //====================================================================================================// 
        private void writeToDatabase(DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder ssb = new SqlStringBuilder(eSqlStringType.Insert);

            // Column order here follows field order, with CellCount closing the list through
            // LastNameValue.
            ssb.AddNameValue("InternalAnimalID", internalAnimalID);
            ssb.AddNameValue("InternalHerdID", internalHerdID);
            ssb.AddNameValue("RecordingDate", recordingDate);
            ssb.AddNameValue("EstResInd", estResInd);
            ssb.AddNameValue("TimesMilked", timesMilked);
            ssb.AddNameValue("ABSampInd", aBSampInd);
            ssb.AddNameValue("MilkYield", milkYield);
            ssb.AddNameValue("ButterFat", butterFat);
            ssb.AddNameValue("Protein", protein);
            ssb.AddNameValue("Lactose", lactose);
            ssb.LastNameValue("CellCount", cellCount);

            // Targets CurrentLactationMilkTest, with the built lists in matching order.
            string query = String.Format("INSERT INTO [CurrentLactationMilkTest] ({0}) VALUES ({1})",
                                                                        ssb.Columns, ssb.Values);
            pDa.InsertRow(query, pTransaction);
        }
        //====================================================================================================// 
        public void RemoveAllHerdFromDatabaseTransaction(DataAccess pDa, long pInternalHerdID)
        {
            // Uses only the herd key passed in and requests clearing every milk-test row for that
            // herd, whatever the date.
            pDa.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID,
                                                            "CurrentLactationMilkTest");
        }
        //====================================================================================================// 
        public void RemoveAllHerdFromDatabaseTransactionByDate(DataAccess pDa, long pInternalHerdID, DateTime pDate)
        {
            // Narrows the herd clear to one recording date. The column is qualified with the table
            // name, and the date is formatted with SystemConstants.CULTURE and wrapped in single
            // quotes inside the selection.
            string selection = String.Format("CurrentLactationMilkTest.RecordingDate = '{0}'", pDate.ToString(SystemConstants.CULTURE));
            pDa.ClearDatabaseTableTransaction("InternalHerdID", pInternalHerdID,
                                                            "CurrentLactationMilkTest", selection);
        }
        //====================================================================================================// 
        public void RemoveAnimalFromDatabaseTransactionByDate(DataAccess pDa, long pInternalAnimalID, DateTime pDate)
        {
            // Same date selection as the herd variant, but keyed on the animal ID passed in rather
            // than this object's internalAnimalID field, so any instance can be used.
            string selection = String.Format("CurrentLactationMilkTest.RecordingDate = '{0}'", pDate.ToString(SystemConstants.CULTURE));
            pDa.ClearDatabaseTableTransaction("InternalAnimalID", pInternalAnimalID,
                                                            "CurrentLactationMilkTest", selection);
        }
    }
}
