/*
 * Records a movement of a nutrient into or out of an enterprise and lists movements with their
 * nitrogen totals. A new record takes its ID from IDManager in the two-argument constructor, gets
 * its figures through SetValues and is written by writeToDatabase as an insert or update. The
 * one-argument constructor reloads a stored record by ID. ListAll loads rows in a date range, lets
 * formatForDisplay add display text and a TotalN column, and then sums TotalN separately for
 * imports and exports.
 */
using System;
using System.Data;
using DatabaseInteraction;
using Utilities;

namespace FieldRecordManager {
    /// <summary>
    /// Summary description for NutrientMovement.
    /// </summary>
    public class NutrientMovement {
        #region NutrientMovement Constructor and Private Vars
        long nutrientMovementID;
        long enterpriseID;
        double quantity;
        /// <summary>
        /// Integer value of eApplicationStockUnitType, cast by SetValues.
        /// </summary>
        int units;
        /// <summary>
        /// Integer value of eNutrientMovementType, cast from the constructor argument and compared
        /// as that enum in the listing code.
        /// </summary>
        int moveType;
        int nutrientType;
        string transporter;
        string movedToFrom;
        DateTime doneDate;

        public long NutrientMovementID
        {
            get
            {
                return nutrientMovementID;
            }
            set { nutrientMovementID = value; }
        }
        public long EnterpriseID {
            get {
                return enterpriseID;
            }
            set { enterpriseID = value; }
        }
        public double Quantity {
            get {
                return quantity;
            }
            set { quantity = value; }
        }
        public int Units {
            get {
                return units;
            }
            set { units = value; }
        }
        public int MoveType {
            get {
                return moveType;
            }
            set { moveType = value; }
        }
        public int NutrientType {
            get {
                return nutrientType;
            }
            set { nutrientType = value; }
        }
        public string Transporter {
            get {
                return transporter;
            }
            set { transporter = value; }
        }
        public string MovedToFrom {
            get {
                return movedToFrom;
            }
            set { movedToFrom = value; }
        }
        public DateTime DoneDate {
            get {
                return doneDate;
            }
            set { doneDate = value; }
        }

        /// <summary>
        /// Leaves every field at its default, so the ID and enterprise must be set through the
        /// properties before writing.
        /// </summary>
        public NutrientMovement() {
        }

        public NutrientMovement(long pEnterpriseID, eNutrientMovementType pMoveType) {
            enterpriseID = pEnterpriseID;
            moveType = (int) pMoveType;
            // The ID is read from IDManager's CurrentID for the "NutrientMovementID" sequence.
            IDManagement.IDManager idm = new IDManagement.IDManager("NutrientMovementID");
            nutrientMovementID = idm.CurrentID;
        }

        /// <summary>
        /// Loads the stored row during construction through loadFromDatabase.
        /// </summary>
        public NutrientMovement(long pNutrientMovementID) {
            nutrientMovementID = pNutrientMovementID;
            loadFromDatabase();
        }

        public void SetValues(double pQuantity, eApplicationStockUnitType pUnits, int pNutrientType, string pTransporter,
            string pMovedToFrom, DateTime pDoneDate) {
            quantity = pQuantity;
            units = (int) pUnits;
            nutrientType = pNutrientType;
            transporter = pTransporter;
            movedToFrom = pMovedToFrom;
            doneDate = pDoneDate;
        }

        #endregion

        #region Viewing

        public DataSet ListAll(long pEnterpriseID, DateTime pFromDate, DateTime pToDate, out double pTotalImport,
            out double pTotalExport) {
            // Same as the overload below with an empty extra filter.
            return ListAll(pEnterpriseID, pFromDate, pToDate, "", out pTotalImport, out pTotalExport);
        }

        public DataSet ListAll(long pEnterpriseID, DateTime pFromDate, DateTime pToDate, string pFilter,
            out double pTotalImport, out double pTotalExport) {
            pTotalImport = 0.0;
            pTotalExport = 0.0;
            // enterpriseID must be set before formatForDisplay runs, because it reads the field to
            // fetch the farm's contact details.
            enterpriseID = pEnterpriseID;
            DataAccess da = new DataAccess();
            // Both date bounds are inclusive, and the dates are written with
            // SystemConstants.CULTURE rather than the thread's culture.
            string filter =
                string.Format(
                    "DoneDate >= '{0}' AND DoneDate <= '{1}'",
                            pFromDate.ToString(SystemConstants.CULTURE), pToDate.ToString(SystemConstants.CULTURE));
            // pFilter is appended as raw condition text after "AND ", so it must be a complete SQL
            // condition.
            if (pFilter != "") {
                filter += "AND " + pFilter;
            }
            da.LoadDatabaseTable("EnterpriseID", pEnterpriseID, filter, "NutrientMovement");
            DataTable dt = da.ds.Tables[0];
            formatForDisplay(ref dt);
            // TotalN exists only after formatForDisplay. Movements that are neither Import nor
            // Export add to neither total, so imports of 20 and 30 and one export of 5 give
            // pTotalImport 50 and pTotalExport 5.
            for (int i = 0; i < dt.Rows.Count; i++) {
                eNutrientMovementType moveType = (eNutrientMovementType) dt.Rows[i]["MoveType"];
                if (moveType == eNutrientMovementType.Import) {
                    pTotalImport += (double) dt.Rows[i]["TotalN"];
                }
                else if (moveType == eNutrientMovementType.Export) {
                    pTotalExport += (double) dt.Rows[i]["TotalN"];
                }
            }
            // Returns the whole DataSet, whose first table now carries the added display columns.
            return da.ds;
        }

        /// <summary>
        /// Adds display columns and a TotalN column to each row, taking nitrogen content and
        /// nutrient names from the "FarmManures" list.
        /// </summary>
        private void formatForDisplay(ref DataTable dt) {

            IDManagement.ListManager lm = new IDManagement.ListManager("FarmManures");
            dt.Columns.Add("DoneDateText", typeof (string));
            dt.Columns.Add("MoveTypeText", typeof (string));
            dt.Columns.Add("QuantityText", typeof (string));
            dt.Columns.Add("NutrientTypeText", typeof (string));
            dt.Columns.Add("TotalN", typeof (double));
            dt.Columns.Add("From", typeof (string));
            dt.Columns.Add("To", typeof (string));
            DataRow contactDetails = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(enterpriseID);
            // The farm address joins contact name, both address lines and postcode with commas; it
            // fills From for exports and To otherwise.
            string farmAddress = contactDetails["ContactName"].ToString().Trim() + "," +
                                 contactDetails["AddressLine1"].ToString().Trim() + "," +
                                 contactDetails["AddressLine2"].ToString().Trim() + "," +
                                 contactDetails["PostCode"].ToString().Trim();
            for (int i = 0; i < dt.Rows.Count; i++) {
                // The stored value is parsed through its text form, so a non-numeric value makes
                // int.Parse throw FormatException.
                int nutrientType = int.Parse(dt.Rows[i]["NutrientType"].ToString().Trim());
                eApplicationStockUnitType units = (eApplicationStockUnitType) dt.Rows[i]["Units"];
                double nitrogenContent = lm.GetExtendableColumnValue(nutrientType, "NitrogenContent");
                // Quantities in units other than gallons or litres use a factor of 1.0, so they
                // are taken as given.
                double convertionFactorToM3 = 1.0;
                if (units == eApplicationStockUnitType.Gallons) {
                    convertionFactorToM3 = FieldRecordingConstants.GallonsToM3Conversion;
                }
                if (units == eApplicationStockUnitType.Litres) {
                    convertionFactorToM3 = FieldRecordingConstants.LitresToM3Conversion;
                }
                double quantity = (double) dt.Rows[i]["Quantity"];
                eNutrientMovementType moveType = (eNutrientMovementType) dt.Rows[i]["MoveType"];
                // Shows the number followed by the enum name, so 10 in Litres gives "10 Litres".
                dt.Rows[i]["QuantityText"] = quantity + " " + units;
                dt.Rows[i]["DoneDateText"] = ((DateTime) dt.Rows[i]["DoneDate"]).ToShortDateString();
                dt.Rows[i]["MoveTypeText"] = moveType.ToString();
                dt.Rows[i]["NutrientTypeText"] = lm.GetName(nutrientType.ToString());
                // Nitrogen content 2 and quantity 10 in units other than gallons or litres give
                // TotalN = 2 × 10 × 1.0 = 20.
                dt.Rows[i]["TotalN"] = nitrogenContent*quantity*convertionFactorToM3;
                // Exports go from the farm to MovedToFrom; imports and any other type go from
                // MovedToFrom to the farm.
                if (moveType == eNutrientMovementType.Export) {
                    dt.Rows[i]["From"] = farmAddress;
                    dt.Rows[i]["To"] = dt.Rows[i]["MovedToFrom"];
                }
                else {
                    dt.Rows[i]["To"] = farmAddress;
                    dt.Rows[i]["From"] = dt.Rows[i]["MovedToFrom"];
                }

            }
        }

        #endregion
        #region Database

        /// <summary>
        /// Inserts on the caller's DataAccess with the transaction flag set, so the insert joins
        /// the caller's transaction.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa) {
            writeToDatabase(true, pDa, true);
        }

        public void AddToDatabase() {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }

        public void UpdateDatabase() {
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }

        /// <summary>
        /// pNewEntry picks INSERT or UPDATE; pTransaction is passed to DataAccess. Both statements
        /// use the same column list, including the ID.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction) {
            SqlStringBuilder sb;
            if (pNewEntry) {
                sb = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else {
                sb = new SqlStringBuilder(eSqlStringType.Update);
            }
            sb.AddNameValue("NutrientMovementID", nutrientMovementID);
            sb.AddNameValue("EnterpriseID", enterpriseID);
            sb.AddNameValue("MoveType", moveType);
            sb.AddNameValue("Quantity", quantity);
            sb.AddNameValue("Units", units);
            sb.AddNameValue("NutrientType", nutrientType);
            sb.AddNameValue("Transporter", transporter);
            sb.AddNameValue("MovedToFrom", movedToFrom);
            sb.LastNameValue("DoneDate", doneDate);

            if (pNewEntry) {
                string sql = String.Format("INSERT INTO [NutrientMovement] ({0}) VALUES ({1})",
                    sb.Columns, sb.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else {
                // The update is keyed only on NutrientMovementID, so the object's ID must match
                // the stored row.
                string sql = string.Format("UPDATE [NutrientMovement] SET {0} WHERE NutrientMovementID = '{1}'", sb.SetString,
                    nutrientMovementID);
                pDa.UpdateTable(sql, pTransaction, true);
            }
        }


        private void loadFromDatabase() {
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("NutrientMovementID", nutrientMovementID, "NutrientMovement");
            // The loaded rows go to CheckSingleRow with a message naming the ID before the fields
            // are filled.
            da.CheckSingleRow(string.Format("Viewing Nutrient movement info for {0}", nutrientMovementID));
            // PopulateVariables fills this object's state from the loaded row.
            da.PopulateVariables(this);
        }


        public void DeleteFromDatabaseTransaction(DataAccess pDa) {
            // Deletes by ID on the caller's DataAccess within its transaction; DeleteFromDatabase
            // does the same on its own DataAccess.
            pDa.ClearDatabaseTableTransaction("NutrientMovementID", nutrientMovementID, "NutrientMovement");
        }

        public void DeleteFromDatabase() {
            DataAccess da = new DataAccess();
            da.ClearDatabaseTable("NutrientMovementID", nutrientMovementID, "NutrientMovement");
        }


        #endregion
    }
}
