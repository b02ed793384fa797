/*
 * Represents one row of the NorthernIrelandAnimal table, keyed by an internal animal ID. It can
 * read a single stored column on demand, or write every field back as an INSERT or UPDATE. The
 * short constructor sets only the ID and leaves all other fields at their defaults. The long
 * constructor fills every field. All four public write methods funnel into one private builder;
 * they differ only in whether a new DataAccess is created and which transaction flag is passed.
 */
namespace AnimalManager
{
    using System;
    using DatabaseInteraction;
    using Utilities;

    public class NorthernIrelandAnimal
    {
        private long internalAnimalID;
        private string dbes;
        private string lno;
        private string nno;
        private string badMovementTrace;
        private string tseSample;
        private string tseCategory;
        private string deathType;
        private string callNo;
        private string nfssNo;
        private string contactNo;
        /// <summary>
        /// Remains the default DateTime value when the constructor receives an empty date string.
        /// </summary>
        private DateTime notificationDateTime;
        private string oTwentyFour;
        private string oThirty;
        private string oForty;
        private string oEight;

        public NorthernIrelandAnimal(long pInternalAnimalID)
        {
            internalAnimalID = pInternalAnimalID;
        }

        public NorthernIrelandAnimal(
            long pInternalAnimalID,
            string pDbes,
            string pLno,
            string pNno,
            string pBadMovementTrace,
            string pTseSample,
            string pTseCategory,
            string pDeathType,
            string pCallNo,
            string pNfssNo,
            string pContactNo,
            string pNotificationDateTime,
            string pOTwentyFour,
            string pOThirty,
            string pOForty,
            string pOEight)
        {
            internalAnimalID = pInternalAnimalID;
            dbes = pDbes;
            lno = pLno;
            nno = pNno;
            badMovementTrace = pBadMovementTrace;
            tseSample = pTseSample;
            tseCategory = pTseCategory;
            deathType = pDeathType;
            callNo = pCallNo;
            nfssNo = pNfssNo;
            contactNo = pContactNo;
            // An empty string skips parsing, so the field keeps its default value rather than
            // being converted.
            if (pNotificationDateTime != "")
            {
                notificationDateTime = Conversion.StringToDate2(pNotificationDateTime);
            }
            oTwentyFour = pOTwentyFour;
            oThirty = pOThirty;
            oForty = pOForty;
            oEight = pOEight;
        }

        /// <summary>
        /// Each call builds a new DataAccess and queries the table by this object's ID, so the
        /// result reflects what is stored, not the in-memory fields. The value is returned as
        /// trimmed text.
        /// </summary>
        public string GetValue(string pColName)
        {
            DataAccess d = new DataAccess();
            d.LoadDatabaseTable("InternalAnimalID", internalAnimalID, "NorthernIrelandAnimal");
            d.CheckSingleRow(string.Format("Viewing Animal with ID {0}", internalAnimalID));
            return d.ds.Tables[0].Rows[0][pColName].ToString().Trim();
        }

        public void AddToDatabase()
        {
            DataAccess d = new DataAccess();
            writeToDatabase(true, d, false);
        }

        /// <summary>
        /// The caller supplies the DataAccess, so several writes can share it, and the transaction
        /// flag is passed as true.
        /// </summary>
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(true, pDa, true);
        }

        public void UpdateDatabase()
        {
            DataAccess d = new DataAccess();
            writeToDatabase(false, d, false);
        }

        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }

        /// <summary>
        /// One list of name/value pairs feeds both statement forms: inserts use its Columns and
        /// Values, and updates use its SetString.
        /// </summary>
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder d;
            if (pNewEntry)
            {
                d = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                d = new SqlStringBuilder(eSqlStringType.Update);
            }

            // The ID is also included in the UPDATE's SET list, where it is assigned its own
            // existing value.
            d.AddNameValue("InternalAnimalID", internalAnimalID);

            d.AddNameValue("Dbes", dbes);
            d.AddNameValue("Lno", lno);
            d.AddNameValue("Nno", nno);
            d.AddNameValue("BadMovementTrace", badMovementTrace);

            d.AddNameValue("TseSample", tseSample);
            d.AddNameValue("TseCategory", tseCategory);
            d.AddNameValue("DeathType", deathType);
            d.AddNameValue("CallNo", callNo);
            d.AddNameValue("NfssNo", nfssNo);
            d.AddNameValue("ContactNo", contactNo);
            d.AddNameValue("NotificationDateTime", notificationDateTime);
            d.AddNameValue("OTwentyFour", oTwentyFour);
            d.AddNameValue("OThirty", oThirty);
            d.AddNameValue("OForty", oForty);
            // The final pair goes through LastNameValue rather than AddNameValue, so any new
            // column should be added before this line.
            d.LastNameValue("OEight", oEight);

            string q;
            if (pNewEntry)
            {
                q = string.Format("INSERT INTO [NorthernIrelandAnimal] ({0}) VALUES ({1})",
                    d.Columns, d.Values);
                pDa.InsertRow(q, pTransaction);
            }
            else
            {
                // The row is matched on the long ID, which is formatted straight into the
                // statement as digits.
                q = string.Format("UPDATE [NorthernIrelandAnimal] SET {0} WHERE InternalAnimalID = {1}",
                    d.SetString, internalAnimalID);
                pDa.UpdateTable(q, pTransaction, true);
            }
        }
    }
}
