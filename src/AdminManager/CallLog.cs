/*
 * Keeps a record of a call that an enterprise logs about animals, linking a supplier and a buyer,
 * with a status, a count and notes. A new call takes its ID from the "CallLogID" counter and
 * starts as OPEN. AddToDatabase and UpdateDatabase each write through writeToDatabase inside their
 * own transaction. The list methods query the CallLog table and pass the result through
 * FormatForDisplay, which turns the codes and enterprise IDs into readable text.
 */
using System;
using System.Data;
using IDManagement;
using DatabaseInteraction;
using EnterpriseManager;
using Utilities;

namespace AdminManager
{
	/// <summary>
	/// Summary description for CallLog.
	/// </summary>
	public class CallLog
	{
		private long callLogID;
		private DateTime creationDate;
		private DateTime dateOfLastUpdate;
		private int status;
		private long enterpriseID;
        private long supplierEnterpriseID;
        private long buyerEnterpriseID;
		private int supplyChainScheme;
		private int noAvailable;
		private string notes;

		// Construtors

		public CallLog()
		{
		}

		public CallLog( long pCallLogID )
		{
			callLogID = pCallLogID;
		}
        /// <summary>
        /// The scheme name is parsed into the enum by name. If parsing fails, the error is logged
        /// and supplyChainScheme stays at 0.
        /// </summary>
        public CallLog(long pEnterpriseID, long pSupplierEnterpriseID, long pBuyerEnterpriseID, string pSupplyChainScheme, int pNoAvailable, string pNotes)
		{
			IDManager idManager = new IDManager( "CallLogID" );
			callLogID = idManager.CurrentID;
			creationDate = DateTime.Now;
			enterpriseID = pEnterpriseID;
            supplierEnterpriseID = pSupplierEnterpriseID;
            buyerEnterpriseID = pBuyerEnterpriseID;
			noAvailable = pNoAvailable;
			notes = pNotes;

			status = (int)eCallStatus.OPEN;

            try
            {
                supplyChainScheme = (int)Enum.Parse(typeof(AnimalManager.eMirotiaCalfScheme), pSupplyChainScheme);
            }
            catch (System.Exception ex)
            {
                string errMsg = String.Format("Error when supply chain enum from received string {0} ", pSupplyChainScheme);
                ErrorLog eLog = new ErrorLog(ex, errMsg);
            }
		}

        public int Status
        {
            set { status = value; }
            get { return status; }
        }
        public int SupplyChainScheme
        {
            set { supplyChainScheme = value; }
            get { return supplyChainScheme; }
        }
		public int NoAvailable
		{
			set{ noAvailable = value; }
			get{ return noAvailable; }
		}
		public string Notes
		{
			set{ notes = value; }
			get{ return notes; }
		}
		public DateTime CreationDate
		{
			set{ creationDate = value; }
			get{ return creationDate; }
		}
        public long EnterpriseID
        {
            set{ enterpriseID = value; }
            get{ return enterpriseID; }
        }
		public long SupplierEnterpriseID 
		{
			set{ supplierEnterpriseID = value; }
			get{ return supplierEnterpriseID; }
		}

		public long BuyerEnterpriseID 
		{
			set{ buyerEnterpriseID = value; }
			get{ return buyerEnterpriseID; }
		}

        /// <summary>
        /// Appends the note to the existing notes with a timestamp in brackets; notes that are
        /// still null add nothing in front of it.
        /// </summary>
        public void SetStatus(eCallStatus pStatus, string pAddNote)
        {
            status = (int)pStatus;
            notes = notes + " " + pAddNote + " [" + DateTime.Now.ToString() + "]";
        }

		/// <summary>
		/// Makes three contact-detail lookups per row, for the logging enterprise, the supplier and
		/// the buyer.
		/// </summary>
		public void FormatForDisplay( ref DataTable dt )
		{
			dt.Columns.Add("LoggedByText", typeof(string));
			dt.Columns.Add("SupplierText", typeof(string));
			dt.Columns.Add("SchemeText", typeof(string));
			dt.Columns.Add("StatusText", typeof(string));
			dt.Columns.Add("BuyerText", typeof(string));


			for( int i = 0 ; i < dt.Rows.Count ; i ++ )
			{
				dt.Rows[i]["StatusText"] = ((eCallStatus)dt.Rows[i]["Status"]).ToString();
                dt.Rows[i]["SchemeText"] = ((AnimalManager.eMirotiaCalfScheme)dt.Rows[i]["SupplyChainScheme"]).ToString();
				
				DataRow dr = global::EnterpriseManager.Enterprise.ViewEnterpriseContactDetails( (long)(dt.Rows[i]["EnterpriseID"]) );
				dt.Rows[i]["LoggedByText"] = dr["ContactName"].ToString().Trim();
				
				dr = global::EnterpriseManager.Enterprise.ViewEnterpriseContactDetails( (long)(dt.Rows[i]["SupplierEnterpriseID"]) );
				dt.Rows[i]["SupplierText"] = dr["ContactName"].ToString().Trim() + " " + dr["AddressLine1"].ToString().Trim() + " "
									+ dr["AddressLine2"].ToString().Trim() + " " + dr["TelephoneNo"].ToString().Trim();

				dr = global::EnterpriseManager.Enterprise.ViewEnterpriseContactDetails( (long)(dt.Rows[i]["BuyerEnterpriseID"]) );
				dt.Rows[i]["BuyerText"] = dr["ContactName"].ToString().Trim();
			}
		}

		/// <summary>
		/// Returns the buyer's calls whose status is ACTIVE or OPEN.
		/// </summary>
		public DataTable ListOpenCalls( long pBuyerEnterpriseID )
		{
			string trStr;
			trStr = string.Format("(Status = {0} or Status = {1}) ", 
				(int)eCallStatus.ACTIVE, (int)eCallStatus.OPEN );

            DataAccess da = new DataAccess();
            da.LoadWhereDatabaseTable("BuyerEnterpriseID", pBuyerEnterpriseID , trStr, "CallLog");
            DataTable dt = da.ds.Tables[0];
			FormatForDisplay( ref dt );
			return dt;
		}

		/// <summary>
		/// Returns every call logged by the given enterprise, whatever its status.
		/// </summary>
		public DataTable ListAllCalls( long pEnterpriseID )
		{
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "CallLog");
            DataTable dt = da.ds.Tables[0];
			FormatForDisplay( ref dt );
			return dt;
		}



		// Standard Data Access methods

		public void AddToDatabase()
		{
			DataAccess da = new DataAccess();

			da.StartTransaction();
			writeToDatabase( true , da, true );
			da.CommitTransaction();
		}


		public void UpdateDatabase( )
		{
			DataAccess da = new DataAccess();

			da.StartTransaction();
			writeToDatabase( false, da, true );
			da.CommitTransaction();
		}


		public void LoadFromDatabase()
		{

			// An unset ID is logged as an error, but loading still goes ahead.
			if( callLogID == 0 )
			{
				Exception ex = new Exception();
				string errorLog = string.Format( "No logID set for loadFromDatabase" );
				ErrorLog eLog = new ErrorLog( ex, errorLog );
			}


			DataAccess da = new DataAccess();
			da.LoadDatabaseTable( "CallLogID", callLogID, "CallLog" );

			string errorString = string.Format( "Problem with unique log entries with single ID {0} Number of rows {1}",
				callLogID, da.ds.Tables[0].Rows.Count );
			// Requires exactly one row for this ID before PopulateVariables copies it into the
			// object.
			da.CheckSingleRow( errorString );

			da.PopulateVariables( this );
		}


		private void writeToDatabase( bool pNewEntry, DataAccess pDa , bool pTransaction )
		{
			// The last-update time is refreshed on every write, while creationDate keeps its
			// original value.
			dateOfLastUpdate = DateTime.Now;

			SqlStringBuilder builder;
			if( pNewEntry == true )
			{
				builder = new SqlStringBuilder( eSqlStringType.Insert );
			}
			else
			{
				builder = new SqlStringBuilder( eSqlStringType.Update );
			}
			builder.AddNameValue("CallLogID", callLogID );
			builder.AddNameValue("CreationDate", creationDate );
			builder.AddNameValue("DateOfLastUpdate", dateOfLastUpdate );
			builder.AddNameValue("EnterpriseID", enterpriseID);
			builder.AddNameValue("SupplierEnterpriseID", supplierEnterpriseID );
			builder.AddNameValue("BuyerEnterpriseID", buyerEnterpriseID );
			
			builder.AddNameValue("SupplyChainScheme", supplyChainScheme );
			builder.AddNameValue("Status", status );
			builder.AddNameValue("NoAvailable", noAvailable );
			builder.LastNameValue("Notes", notes );



			string sql;

			if( pNewEntry == true )
			{
				sql = string.Format( 
					"INSERT INTO [CallLog] ({0}) VALUES ({1})",
					builder.Columns, builder.Values );

				pDa.InsertRow( sql, pTransaction );
			}
			else
			{
				// The update is keyed on callLogID, so that field must already match an existing
				// row.
				sql = string.Format( 
					"UPDATE [CallLog] SET {0} WHERE CallLogID = '{1}'",
					builder.SetString, callLogID );

				pDa.UpdateTable( sql , pTransaction , true );
			}
		}

	}
}
