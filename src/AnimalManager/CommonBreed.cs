/*
 * Manages a herd's short list of common breeds in the CommonBreed table, at most one of which can
 * be marked as the default. Each instance first reads the herd's type and picks a breed
 * ListManager, which turns breed codes into full names and APHIS-style short names. Adding is
 * capped by MAX_BREED and skips duplicates. SetToDefault moves the default flag inside one
 * transaction. LoadDefault and LoadFromDatabase set DoesExist, which callers check after loading.
 */
using System;
using System.Data;
using DatabaseInteraction;
using Utilities;
using IDManagement;

namespace AnimalManager
{
	public class CommonBreed
	{
        private long internalHerdID;
        private int breed;
        private int isDefault;
        private ListManager breedList;
        /// <summary>
        /// Set to true only by a successful LoadDefault or LoadFromDatabase; a fresh instance holds
        /// false.
        /// </summary>
        public bool DoesExist;


        public int Breed {get { return breed;} set { breed = value;}}
        public int IsDefault { get { return isDefault; } set { isDefault = value; } }

        /// <summary>
        /// Upper bound on breeds per herd, checked in AddToDatabase.
        /// </summary>
        private int MAX_BREED = 10;

        public CommonBreed( long pHerdID)
        {
            internalHerdID = pHerdID;
            setList();
        }

        public CommonBreed(long pHerdID, int pBreed)
        {
            internalHerdID = pHerdID;
            breed = pBreed;
            isDefault = 0; //0 by default    
            setList();
        }

        /// <summary>
        /// Both constructors call this, so building any instance loads the herd record. Sheep herds
        /// use "SheepBreeds", goat herds "GoatBreeds" and all other herd types "AnimalBreeds".
        /// </summary>
        private void setList()
        {
            Herd h = new Herd(internalHerdID);
            DataRow dr = h.ViewHerd();
            String id = "AnimalBreeds";
            if ((eAnimalType)dr["HerdType"] == eAnimalType.Sheep)
            {
                id = "SheepBreeds";
            }
            else if ((eAnimalType)dr["HerdType"] == eAnimalType.Goat)
            {
                id = "GoatBreeds";
            }
            breedList = new ListManager(id);
        }

        /// <summary>
        /// Makes this breed the single default. If the current default is a different breed, its
        /// flag is cleared, and both UPDATEs run in one transaction so the two flags change
        /// together.
        /// </summary>
        public void SetToDefault()
        {
            isDefault = 1;
            CommonBreed current = new CommonBreed(internalHerdID);
            current.LoadDefault();
            if (current.DoesExist)
            {
                // If this breed is already the default, nothing is written.
                if (breed == current.Breed)
                {
                    return; //already ok
                }
                
                else // set old def to 0
                {
                    current.IsDefault = 0;
                }
            }

            // The old default is updated before this row; when no default existed, only this row
            // is updated.
            DataAccess da = new DataAccess();
            da.StartTransaction();
            if (current.DoesExist)
            {
                current.UpdateDatabaseTransaction(da);
            }
            UpdateDatabaseTransaction(da);
            da.CommitTransaction();

        }

        /// <summary>
        /// Returns the short name of the default breed, or an empty string when there is no
        /// default.
        /// </summary>
        public string GetDefaultShort()
        {
            String ret = "";
            CommonBreed current = new CommonBreed(internalHerdID);
            current.LoadDefault();
            if (current.DoesExist)
            {
                ret = breedList.GetAphisName(current.Breed.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Returns the default breed's numeric code as a string, or an empty string when there is
        /// no default.
        /// </summary>
        public string GetDefault()
        {
            String ret = "";
            CommonBreed current = new CommonBreed(internalHerdID);
            current.LoadDefault();
            if (current.DoesExist)
            {
                ret = current.Breed.ToString();
            }
            return ret;
        }

        public void AddToDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(true, pDa, true);
		}
		
		public void UpdateDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(false, pDa, true);
		}

		public void DeleteFromDatabaseTransaction(DataAccess pDa)
		{
			if (internalHerdID == 0 || breed == 0)
			{
				Exception e = new Exception();
				string message = String.Format("internal herd ID/breed value not set");
				new ErrorLog(e, message);
			}

			// delete specific entry
			string keyFilter = String.Format("Breed = '{0}'", breed );
						
			pDa.ClearDatabaseTableTransaction("InternalHerdID", internalHerdID, "CommonBreed",keyFilter );
		}


		public void UpdateDatabase()
		{
			DataAccess da = new DataAccess();
			writeToDatabase(false, da, false);
		}

        /// <summary>
        /// Returns false only when the herd already holds MAX_BREED rows. A breed already on the
        /// list returns true without writing, so adding the same breed twice stores it once.
        /// </summary>
        public bool AddToDatabase()
        {
            if (internalHerdID == 0 || breed == 0)
            {
                Exception e = new Exception();
                String message = String.Format("internal herd ID/breed value not set");
                new ErrorLog(e, message);
            }

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, "CommonBreed");

            // Compares for exact equality with 10, so this check blocks an 11th row.
            if (da.ds.Tables[0].Rows.Count == MAX_BREED)
            {
                return false;
            }

            DataTable dt = da.ds.Tables[0];
            // Filters the rows already loaded in memory to look for this breed, with no second
            // query.
            DataView dv = new DataView(dt);
            dv.RowFilter = "Breed = " + breed;

            if (dv.Count==0)
            {
                DataAccess daTrans = new DataAccess();
                daTrans.StartTransaction();
                AddToDatabaseTransaction(daTrans);
                daTrans.CommitTransaction();
            }

            return true;
        }

        public void DeleteFromDatabase()
		{
            if (internalHerdID == 0 || breed == 0)
            {
                Exception e = new Exception();
                String message = String.Format("internal herd ID/breed value not set");
                new ErrorLog(e, message);
            }
						
			DataAccess daTrans = new DataAccess();
			daTrans.StartTransaction();
			DeleteFromDatabaseTransaction(daTrans);
			daTrans.CommitTransaction();
		}


		/// <summary>
		/// Adds three text columns to the herd's CommonBreed rows; all three are taken from the
		/// breed list chosen in setList.
		/// </summary>
		public DataTable ListBreeds()
		{
		
			DataAccess da = new DataAccess( );
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, "CommonBreed");
			DataTable dt = da.ds.Tables[0];

            dt.Columns.Add("DisplayText", typeof(string));
            dt.Columns.Add("ShortBreed", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            for(int i=0; i<dt.Rows.Count; i++)
            {
                dt.Rows[i]["Name"] = breedList.GetName(dt.Rows[i]["Breed"].ToString().Trim());
                dt.Rows[i]["DisplayText"] = breedList.GetName(dt.Rows[i]["Breed"].ToString().Trim());
                dt.Rows[i]["ShortBreed"] = breedList.GetAphisName(dt.Rows[i]["Breed"].ToString().Trim());
                // The default row's display text gets a suffix, so a breed named "Texel" shows as
                // "Texel(Default)".
                if (dt.Rows[i]["IsDefault"].ToString().Trim() == "1")
                {
                    dt.Rows[i]["DisplayText"] = dt.Rows[i]["DisplayText"]  + "(Default)";
                }
            }
            
            return da.ds.Tables[0];
		}

        private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
        {
            SqlStringBuilder ssb;
            if (pNewEntry)
            {
                ssb = new SqlStringBuilder(eSqlStringType.Insert);
            }
            else
            {
                ssb = new SqlStringBuilder(eSqlStringType.Update);
            }

            ssb.AddNameValue("InternalHerdID", internalHerdID);
            ssb.AddNameValue("Breed", breed);
            ssb.LastNameValue("IsDefault", isDefault);

            string sql;

            if (pNewEntry)
            {
                sql = string.Format("INSERT INTO [CommonBreed] ({0}) VALUES ({1})",
                           ssb.Columns, ssb.Values);
                pDa.InsertRow(sql, pTransaction);
            }
            else
            {
                // The SET clause rewrites IsDefault; herd and breed together pick the row.
                sql = String.Format("UPDATE [CommonBreed] SET {0} WHERE InternalHerdID = '{1}' and Breed = '{2}'", ssb.SetString, internalHerdID, breed);
                pDa.UpdateTable(sql, pTransaction, true);
            }
        }

        /// <summary>
        /// Looks for the herd's row with IsDefault = 1. When one exists it sets DoesExist and loads
        /// the row, including its Breed, into this instance.
        /// </summary>
        public void LoadDefault()
        {
            if (internalHerdID == 0)
            {
                Exception e = new Exception();
                String message = String.Format("internal herd ID value not set");
                new ErrorLog(e, message);
            }

            string keyFilter = "IsDefault = 1";

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, keyFilter, "CommonBreed");

            if (da.ds.Tables[0].Rows.Count == 0)
            {
                return; //No result - client catches this.
            }
           
            // DoesExist becomes true before CheckSingleRow runs, so it is already set whatever
            // that call does with several default rows.
            this.DoesExist = true;
            da.CheckSingleRow("Viewing Common Breeding info with ID " + internalHerdID);
            da.PopulateVariables(this);

		}


		public void LoadFromDatabase()
		{
			if (internalHerdID == 0 || breed == 0)
			{
                Exception e = new Exception();
                String message = String.Format("internal herd ID/breed value not set");
                new ErrorLog(e, message);
            }

			string keyFilter =  "Breed = "  + breed;

			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, keyFilter, "CommonBreed");

			if (da.ds.Tables[0].Rows.Count == 0)
			{
                return; //No result - client catches this.
            }

            this.DoesExist = true;
            da.CheckSingleRow("Viewing Common Breeding info with ID " + internalHerdID);
            da.PopulateVariables(this);
        }

        
    }
    
}
