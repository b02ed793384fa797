/*
 * Stores and lists pictures linked to one animal ID; each picture is identified by that ID plus
 * its upload time. A write inserts the metadata row first and then attaches the image bytes to
 * that row in a second call. The upload time, formatted with SystemConstants.CULTURE, is the
 * second key for writing the bytes, loading and deleting.
 */
using System;
using System.Data;
using Utilities;
using DatabaseInteraction;

namespace AnimalManager
{
	public class AnimalPicture
	{
		public Int64 InternalAnimalID {get;set;}
        public DateTime UploadDateTime { get; set; }
        public Byte[] Picture { get; set; }
        public int PictureSize {get;set;}
        public string PictureType { get; set; }
        public string Notes { get; set; }
       
		public AnimalPicture(Int64 pInternalAnimalID, DateTime pUploadDateTime ) 
		{
    		InternalAnimalID = pInternalAnimalID;
			UploadDateTime = pUploadDateTime;
		}

        public AnimalPicture(Int64 pInternalAnimalID)
        {
            InternalAnimalID = pInternalAnimalID;
        }

        

        /// <summary>
        /// Returns a two-column table, upload time and image URL, with one row per stored picture;
        /// it contains no image bytes.
        /// </summary>
        public DataTable BuildImagesList( )
        {
            if (InternalAnimalID == 0)
            {
                ErrorLog error = new ErrorLog(new Exception(), "AnimalID not set");
            }
            DataTable formTable = new DataTable();
            DataColumn column;

            column = new DataColumn("UploadDateTime");
            formTable.Columns.Add(column);

            column = new DataColumn("ImageURL");
            formTable.Columns.Add(column);
            

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalAnimalID", InternalAnimalID, "AnimalPicture");
            for (int i = 0; i < da.ds.Tables[0].Rows.Count; i++)
            {
                DataRow row = formTable.NewRow();
                row["UploadDateTime"] = ((DateTime)da.ds.Tables[0].Rows[i]["UploadDateTime"]).ToString();
                // The URL points at a reader page with Type=Animal, the animal ID and the upload
                // time as text. For example, ID 12 gives
                // "pictureRead.aspx?Type=Animal&ID=12&Date=" followed by the time string.
                row["ImageURL"] = "pictureRead.aspx?Type=Animal&ID=" + da.ds.Tables[0].Rows[i]["InternalAnimalID"].ToString().Trim() + "&Date=" + row["UploadDateTime"].ToString().Trim();
                
                formTable.Rows.Add(row);
                
            }

            return formTable;
        }

        

        public void AddToDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase( pDa, true);
		}

        public void AddToDatabase()
        {
            DataAccess da = new DataAccess();
            writeToDatabase(da, false);
        }

        /// <summary>
        /// Deletes only the row whose upload time matches this object's, within the caller's
        /// transaction.
        /// </summary>
        public void DeleteFromDatabaseTransaction(DataAccess pDa)
		{
			// delete specific picture
			string keyFilter = String.Format("UploadDateTime = '{0}'", UploadDateTime.ToString(SystemConstants.CULTURE));
			pDa.ClearDatabaseTableTransaction("InternalAnimalID", InternalAnimalID, "AnimalPicture", keyFilter);
		}

        /// <summary>
        /// UploadDateTime must be set, normally through the two-argument constructor, because it is
        /// the second key of the lookup.
        /// </summary>
        public void LoadFromDatabase()
		{
			string keyFilter = String.Format("UploadDateTime = '{0}'", UploadDateTime.ToString(SystemConstants.CULTURE) );
			
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalAnimalID", InternalAnimalID, keyFilter, "AnimalPicture");

			da.CheckSingleRow("Viewing Medical Stock with ID " + InternalAnimalID + " Date " + UploadDateTime.ToString());

			da.PopulateVariables(this);
		}


		/// <summary>
		/// The INSERT holds only metadata; the Picture bytes are not among its columns.
		/// </summary>
		private void writeToDatabase(DataAccess pDa, bool pTransaction)
		{              
			SqlStringBuilder ssb = new SqlStringBuilder(eSqlStringType.Insert);
            ssb.AddNameValue("InternalAnimalID", InternalAnimalID);
            ssb.AddNameValue("UploadDateTime", UploadDateTime);
            ssb.AddNameValue("PictureSize", PictureSize);
            ssb.AddNameValue("PictureType", PictureType);
            ssb.LastNameValue("Notes", Notes);
			
			
			string sql = string.Format(  "INSERT INTO [AnimalPicture] ({0}) VALUES ({1})", ssb.Columns, ssb.Values);
			pDa.InsertRow(sql, pTransaction);
            
            string extraFilter = string.Format(" AND UploadDateTime = '{0}'", UploadDateTime.ToString(SystemConstants.CULTURE));
            
            // The bytes are written only when PictureSize is positive, so a picture with
            // PictureSize 0 keeps just its metadata row. The extra filter finds the row just
            // inserted by its animal ID and upload time.
            if (PictureSize > 0)
            {
                pDa.AddBinary("AnimalPicture", "InternalAnimalID", InternalAnimalID, "Picture", Picture, pTransaction, extraFilter);
            }
			
		}

      }

 }
