using DatabaseInteraction;
using System;
using Utilities;

namespace PrecisionManager
{
    //-----------------------------------------------------------------------------------------------
    // This class represents a single Precision Measurement Measurement with a single animal - may be Temp or Rumincation
    //-----------------------------------------------------------------------------------------------
    public class PrecisionMeasurement
    {
        // Variables for internal usage based on supplied variables
        private long internalAnimalID;
        private int type;

        // Data in the main payload
        private double measurementValue;
        private int supplierID;
        private DateTime timeStamp;
        private DateTime dateRecordCreated;

        const int TOLERANCE_MINS = 10;  // Mins either side of the timestamp that must hold any existing readings for them to be classed as a duplicate
        public double MeasurementValue
        {
            get { return measurementValue; }
            set { measurementValue = value; }
        }

        // Report whether the measurement already exists.
        public bool Exists;

        //-------------------------
        // overloaded constructor  
        //------------------------
        public PrecisionMeasurement(eMeasurementType pType, double pMeasurementValue, DateTime pTimeStamp, long pInternalAnimalID, int pSupplierID)
        {
            // Context data
            this.type = (int)pType;
            this.internalAnimalID = pInternalAnimalID;

            // Truncate the time stamp down to the second
            this.timeStamp = new DateTime(pTimeStamp.Year, pTimeStamp.Month, pTimeStamp.Day, pTimeStamp.Hour, pTimeStamp.Minute, pTimeStamp.Second);
            this.supplierID = pSupplierID;

            // Check for duplicate
            if (checkForDuplicate())
            {
                this.Exists = true;
            }
            else
            {
                // Payload data - only set when it is not a duplicate of something already there
                this.measurementValue = pMeasurementValue;
            }
        } // end overloaded constructor
        //-------------------
        // Method to check for duplicate: SupplierID,Type,TimeStamp,AnimalID; if has it over-writes object data
        //--------------------
        private bool checkForDuplicate()
        {
            String liner;
            // Are the key data null - if so log an error
            if ( type == 0 || internalAnimalID == 0)
            {
                Exception e = new Exception();
                liner = String.Format("No type or animal  ID set " + type + internalAnimalID);
                ErrorLog el = new ErrorLog(e, liner);
            }
            DataAccess da = new DataAccess();
            String whereclause = String.Format("Type = {0} and TimeStamp >= '{1}' and TimeStamp <= '{2}' and SupplierID = {3}", type, timeStamp.AddMinutes(-TOLERANCE_MINS).ToString(SystemConstants.CULTURE), timeStamp.AddMinutes(TOLERANCE_MINS).ToString(SystemConstants.CULTURE), supplierID);
            da.LoadWhereDatabaseTable("InternalAnimalID", internalAnimalID, whereclause, "PrecisionMeasurement");

            //Any duplicated rows will result in an error being logged
            if (da.ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            liner = String.Format("Problem with unique Precision measurement events with Type {0} TimeStamp {1} AnimalID {2} Supplier {3} Number of rows {4} {5}", type, timeStamp.ToString(), internalAnimalID, supplierID, da.ds.Tables[0].Rows.Count,whereclause);
            da.CheckSingleRow(liner);

            this.measurementValue = (double)da.ds.Tables[0].Rows[0]["MeasurementValue"];
            // use the time of the entry already there - milliseconds might be different
            this.timeStamp = (DateTime)da.ds.Tables[0].Rows[0]["TimeStamp"];
            
            return true;
        }
        //-------------------------------------------------
        // Adding/Updating Database Methods. If an error occurs we want to make sure the data roll back to the last transation checkpoint
        //-------------------------------------------------
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
           writeToDatabase(true, pDa, true);
        } // end AddToDatabase()
        //---------------------------------
        // Update Measurement Method
        //---------------------------------
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();

            UpdateDatabaseTransaction(da);

            da.CommitTransaction();
        } // end UpdateDatabase()
        //---------------------------------
        // Update Measurement Method intended for use by other Transactions
        //---------------------------------
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            writeToDatabase(false, pDa, true);
        }

        //---------------------------------
        // Method to Add data to database in its own transaction
        //---------------------------------
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            da.StartTransaction();

            AddToDatabaseTransaction(da);
           	da.CommitTransaction();
        } // end AddToDatabase()
        
        //------------------------------------------------
        // Shared method that performs the writes to the database
        //------------------------------------------------
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            dateRecordCreated = DateTime.Now;

            SqlStringBuilder setStr;

            if (pNewEntry)
            {
                setStr = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                setStr = new SqlStringBuilder(eSqlStringType.Update);
            }
              
            setStr.AddNameValue("InternalAnimalID", internalAnimalID);
            setStr.AddNameValue("Type", type);
            setStr.AddNameValue("MeasurementValue", measurementValue);
            setStr.AddNameValue("TimeStamp", timeStamp);
            setStr.AddNameValue("DateRecordCreated", dateRecordCreated);
            setStr.LastNameValue("SupplierID", supplierID);

            if (pNewEntry)
            {
                string sql = String.Format("INSERT INTO [PrecisionMeasurement] ({0}) VALUES ({1})", setStr.Columns, setStr.Values);
                // Store the results of the write
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                string sql = String.Format("UPDATE [PrecisionMeasurement] SET {0} WHERE InternalAnimalID = {1} and Type = {2} and SupplierID = {3} and TimeStamp = '{4}'", setStr.SetString, internalAnimalID, type, supplierID, timeStamp.ToString(SystemConstants.CULTURE));
                pDa.UpdateTable(sql, pTransaction, true);
            }
        } // end writeToDatabase()
    } // endPrecisionMeasurement class
} // end namespace
