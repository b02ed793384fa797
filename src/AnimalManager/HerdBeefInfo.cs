/*
 * Holds one herd's beef enterprise type, keyed by the internal herd ID, and moves it to and from
 * the HerdBeefInfo table. SetValues turns an enum name into the stored int. The three public
 * writers all pass into writeToDatabase, which builds either an INSERT or an UPDATE from the same
 * two columns. LoadFromDatabase reads the row for the ID back into the object. The ID can only be
 * given through the constructor, so it has to be right before any load or update.
 */
using System;
using DatabaseInteraction;
using Utilities;

namespace AnimalManager
{
    public class HerdBeefInfo
    {
        private Int64 internalHerdID;

        public Int64 InternalHerdID
        {
            get { return internalHerdID; }
        }
        private int beefEnterpriseType;

        public int BeefEnterpriseType
        {
            get { return beefEnterpriseType; }
            set { beefEnterpriseType = value; }
        }
        public HerdBeefInfo(Int64 pInternalHerdID)
        {
            internalHerdID = pInternalHerdID;
        }
        public void SetValues(string pBeefEnterpriseType)
        {
            string error;
            try
            {
                // Enum.Parse takes a case-sensitive member name of eBeefEnterpriseType or a
                // numeric string. If it throws, the error goes to ErrorLog and beefEnterpriseType
                // keeps its earlier value, which is 0 on a new object.
                beefEnterpriseType = (int)Enum.Parse(typeof(eBeefEnterpriseType), pBeefEnterpriseType);
            }
            catch (Exception err)
            {
                error = String.Format("Error when converting Beef Enterprise Type {0} to enum  ", pBeefEnterpriseType);
                new ErrorLog(err, error);
            }
        }
        public void AddToDatabaseTransaction(DataAccess pDa)
        {
            // Uses the caller's DataAccess with the transaction flag set, so the insert joins work
            // the caller already has on that object. The other two writers each open their own
            // DataAccess and pass false.
            writeToDatabase(true, pDa, true);
        }
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(false, da, false);
        }
        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(true, da, false);
        }
        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder sqlString;
            if (pNewEntry)
            {
                sqlString = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                sqlString = new SqlStringBuilder(eSqlStringType.Update);
            }
            sqlString.AddNameValue("InternalHerdID", internalHerdID);
            sqlString.LastNameValue("BeefEnterpriseType", beefEnterpriseType);
            string SQL;
            if (pNewEntry)
            {

                SQL = String.Format("INSERT INTO [HerdBeefInfo] ({0}) VALUES ({1})", sqlString.Columns, sqlString.Values);
                pDa.InsertRow(SQL, pTransaction);
            }

            else
            {
                SQL = string.Format("UPDATE [HerdBeefInfo] SET {0} WHERE InternalHerdID = '{1}'", sqlString.SetString, internalHerdID);
                pDa.UpdateTable(SQL, pTransaction, true);
            }
        }
        public void LoadFromDatabase()
        {
            string error;
            // An unset ID of 0 is only logged; the method then still runs the load with that ID.
            if (internalHerdID == 0)
            {
                Exception err = new Exception();
                error = String.Format("internal herd ID value not set");
                new ErrorLog(err, error);
            }
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, "HerdBeefInfo");

            da.CheckSingleRow("Viewing Herd Beef info with ID " + internalHerdID);
            da.PopulateVariables(this);
        }
    }
}
