#pragma warning disable

using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Utilities;

namespace DatabaseInteraction
{
	/// <summary>
	/// Used for accessing the database, essentially straight database access, with no class or business rules used here
	/// </summary>
	public class DataAccess
	{
		/// <summary>
		/// Dataset used in querying the database and storing the results
		/// </summary>
		public DataSet ds;

		/// <summary>
		/// The connection string defined to connect to the database
		/// </summary>
		private string connectionString;
		/// <summary>
		/// A connection to a SQLServer database
		/// </summary>
		private SqlConnection sqlConnect;
		/// <summary>
		/// To allow access to the SqlServer Database
		/// </summary>
		private SqlDataAdapter sqlAdapt;
		/// <summary>
		/// Used in conjunction with adding and updating a binary item to the database
		/// In order to open a separate connection to the database
		/// Used only when not in a transaction
		/// </summary>
		private IDbConnection dbConnection;
		/// <summary>
		/// Flag specific to the database access class, in order to determine whether in a database
		/// transaction or not when carrying out a database query
		/// </summary>
		private bool transactionStarted;
		/// <summary>
		/// Used as the IDbTransaction for the Database connection
		/// </summary>
		private IDbTransaction daTransaction;

		/// <summary>
		/// Default Contructor
		/// Connection String and open connection
		/// </summary>
		public DataAccess()
		{
			// The literal is used only when the configuration has no "JaldeZo" connection string.
			// Otherwise the configured string replaces it whole.
			connectionString = setting("server='db.example'; database='ExampleDatabase';uid='sa';pwd='<password>'");
			// sqlConnect is created once and reused by every runQuery on this instance. Together
			// with ds and sqlAdapt it is per-instance state, so one instance must not serve two
			// threads at once.
			sqlConnect = new SqlConnection(connectionString);
			ds = new DataSet();
		}

		public DataAccess(string pTimeout)
		{
			// pTimeout is appended as the Connect Timeout in seconds, e.g. "30" gives "...;Connect
			// Timeout=30". A non-numeric value makes the SqlConnection constructor throw. If the
			// configured string already sets Connect Timeout, the appended value wins, because the
			// last occurrence of a keyword is the one used.
			connectionString = setting("server='db.example'; database='ExampleDatabase';uid='sa';pwd='<password>'") + ";Connect Timeout=" + pTimeout;
			sqlConnect = new SqlConnection(connectionString);
			ds = new DataSet();
		}

		/// <summary>
		/// The connection string "JaldeZo" of the host program's configuration file, read once: under Mono the first use of
		/// System.Web (HttpUtility) swaps the program's configuration for the web one
		/// </summary>
		private static readonly System.Configuration.ConnectionStringSettings configured = System.Configuration.ConfigurationManager.ConnectionStrings["JaldeZo"];

		/// <summary>
		/// The host program's appSettings (the outside services' URLs), read with the connection string for the same reason
		/// </summary>
		private static readonly System.Collections.Specialized.NameValueCollection appSettings = System.Configuration.ConfigurationManager.AppSettings;

		/// <summary>
		/// The setting pName of the host program's appSettings, else the one given
		/// </summary>
		public static string Setting(string pName, string pDefault)
		{
			// AppSettings returns null for a missing key, so a missing entry yields pDefault. An
			// entry that is present with an empty value yields that empty value, not the default.
			return appSettings[pName] ?? pDefault;
		}

		/// <summary>
		/// The configured connection string, else the one given
		/// </summary>
		private static string setting(string pDefault)
		{
			return configured == null ? pDefault : configured.ConnectionString;
		}

		/// <summary>
		/// Double the single quotes of a text value placed inside a quoted SQL literal
		/// </summary>
		private static string escape(string pValue)
		{
			// Only single quotes are doubled: O'Neil becomes O''Neil, which reads back as O'Neil
			// inside '...'. A null stays null, and string.Format writes it as nothing, giving ''.
			return pValue == null ? null : pValue.Replace("'", "''");
		}

		/// <summary>
		/// A method to populate an object with the table rows
		/// For a standard query retrieving one row, populate an object with the index variables
		/// </summary>
		/// <param name="classToPopulate">
		/// The class object to have populated with data, variable name must equal database field name
		/// </param>
		public void PopulateVariables(object classToPopulate)
		{
            string dummyString = "";
			object rowData = null;
			DateTime anEmptyDate = new DateTime();

			// Every public property with a setter is matched against the column of the same name
			// in the first row of ds.Tables[0]. DataRow looks names up without regard to case.
			foreach (PropertyInfo itemPropInfo in classToPopulate.GetType().GetProperties())
			{
				// Only set properties with public setters
				if (itemPropInfo.CanWrite)
				{
					try
					{
						rowData = ds.Tables[0].Rows[0][itemPropInfo.Name];
						// DBNull.Value.ToString() is empty, so NULL columns and empty strings
						// leave the property at its current value rather than clearing it.
						if (rowData.ToString() != "")
						{
							//Trim strings coming back from the database
							if (itemPropInfo.PropertyType == dummyString.GetType())
							{
								// Char(n) columns come back padded with spaces, so "AB  " becomes
								// "AB".
								dummyString = rowData.ToString().Trim();
								rowData = dummyString;
							}
							//Trigger 61 returns 1899-30-12 00:00:00, Return an empty date rather
							if ((itemPropInfo.PropertyType == anEmptyDate.GetType()) && (rowData.ToString() == "")) continue;
                            
							// SetValue does not convert. The column's CLR type must match the
							// property: an int column into a long property throws
							// ArgumentException and the property keeps its value.
							itemPropInfo.SetValue(classToPopulate, rowData, null);
						}
					}
					catch (Exception ee)
					{
						string debug = string.Format("Problem setting property {0} to value {1}, db value is {2}",itemPropInfo.Name, rowData, ds.Tables[0].Rows[0][itemPropInfo.Name]);

						new Utilities.ErrorLog(ee, debug);
					}
				}
			}
		}

		///<summary>
		/// Add a new batch lameness treatment for a herd
		///</summary>
		public void SetBatchLameness(int noOfAnimals, int noOfEwes, int noOfLambs, int sheepCategory, long herdID, long userID, DateTime doneDate, string notes,int lamenessCause, int treatmentType,bool newPasture)
		{
			// Each stored-procedure method opens its own connection from connectionString, outside
			// sqlConnect and any transaction. Exceptions reach the caller instead of being logged.
			SqlConnection conn = new SqlConnection(this.connectionString);
			SqlCommand myCommand = new SqlCommand("AddHerdTreatment", conn);

			// Mark the Command as a SPROC
			myCommand.CommandType = CommandType.StoredProcedure;
			
			// Add Parameters to SPROC
			myCommand.Parameters.AddWithValue("@noOfAnimals ", noOfAnimals);
            myCommand.Parameters.AddWithValue("@noOfEwes", noOfEwes);
            myCommand.Parameters.AddWithValue("@noOfLambs", noOfLambs);
			myCommand.Parameters.AddWithValue("@sheepCategoryID", sheepCategory);
			myCommand.Parameters.AddWithValue("@internalUserID", userID);
			myCommand.Parameters.AddWithValue("@internalHerdID ", herdID);
			myCommand.Parameters.AddWithValue("@doneDate ", doneDate);
			// A null notes gives the parameter a null Value, which SqlClient treats as not
			// supplied rather than as SQL NULL.
			myCommand.Parameters.AddWithValue("@notes ", notes);
			myCommand.Parameters.AddWithValue("@lamenessCauseID ", lamenessCause);
			myCommand.Parameters.AddWithValue("@treatmentTypeID ", treatmentType);
       myCommand.Parameters.AddWithValue("@newPasture ", newPasture);
			
			conn.Open();
			myCommand.ExecuteNonQuery();
			conn.Close();
		}

		/// <summary>
		/// Gets a trigger number from DB based on the herd id
		/// </summary>
		/// <param name="pherdId"></param>
		/// <returns>Integer trigger number</returns>
		public int? IndividualAlerts(long pherdId)
		{
			SqlConnection conn = new SqlConnection(this.connectionString);
			SqlCommand myCommand = new SqlCommand("IndividualTreatmentAlerts", conn);

			// Mark the Command as a SPROC
			myCommand.CommandType = CommandType.StoredProcedure;

			// Add Parameters to SPROC
			myCommand.Parameters.AddWithValue("@herdId ", pherdId);
	
			conn.Open();
			// ExecuteScalar returns the first column of the first row. It returns null when there
			// are no rows and DBNull when that column is NULL.
			object controlScore = myCommand.ExecuteScalar();
			int? trigger = null;

			if (controlScore != null)
			{
                int n;
                // DBNull and non-integer text both fail TryParse and give null: "7" gives 7, while
                // "7.5" gives null.
                trigger = !int.TryParse(controlScore.ToString(), out n) ? (int?)null : n;
			}
			conn.Close();

			return trigger;
		}


		/// <summary>
		/// Gets a latest lameness score and date.
		/// </summary>
		/// <param name="pherdId"></param>
		/// <returns>DataTable latest date and score</returns>
		public DataTable LamenessLastAlerts(long pherdId)
		{
			DataTable dataTable = new DataTable();
			SqlConnection sqlConnection = new SqlConnection(this.connectionString);
			SqlCommand sqlCommand = new SqlCommand("LamenessRecordingAlerts", sqlConnection);
			sqlCommand.CommandType = CommandType.StoredProcedure;
			sqlCommand.Parameters.AddWithValue("@herdID ", pherdId);
			sqlConnection.Open();
			// Load reads the whole result set into the table before the connection is closed
			// below.
			dataTable.Load(sqlCommand.ExecuteReader());
			sqlConnection.Close();
			return dataTable;
		}

        

		/// <summary>
		/// Gets a pasture  batch of lameness in specified time range.
		/// </summary>
		/// <returns>DataTable lameness batches</returns>
		public DataTable BatchLamenessAlertsLastWeeks(long pHerdId, DateTime pStartDate, DateTime pEndDate)
		{
			DataTable dataTable = new DataTable();
			SqlConnection sqlConnection = new SqlConnection(connectionString);
			SqlCommand sqlCommand = new SqlCommand("BatchLamenessAlerts", sqlConnection); 
			sqlCommand.CommandType = CommandType.StoredProcedure;
			sqlCommand.Parameters.AddWithValue("@herdID ", pHerdId);
			sqlCommand.Parameters.AddWithValue("@startDate ", pStartDate);
			sqlCommand.Parameters.AddWithValue("@endDate ", pEndDate);
			sqlConnection.Open();
			dataTable.Load(sqlCommand.ExecuteReader());
			sqlConnection.Close();
			return dataTable;
		}

		/// <summary>
		/// Load last subgroup report data
		/// </summary>
		/// <returns>DataTable with subgroup report data</returns>
		public DataTable LoadSubGroupReport(long herdID)
		{
			DataTable dataTable = new DataTable();
			SqlConnection sqlConnection = new SqlConnection(connectionString);
			SqlCommand sqlCommand = new SqlCommand("SubGroupReport", sqlConnection);
			sqlCommand.CommandType = CommandType.StoredProcedure;
			sqlCommand.Parameters.AddWithValue("@InternalHerdId", herdID);
			sqlConnection.Open();
			dataTable.Load(sqlCommand.ExecuteReader());
			sqlConnection.Close();
			return dataTable;
		}

		public void SetFlockMobility(long herId, long userId, long fieldSize, DateTime date, int noOfAnimals,
			int pastureType, int pastureLength, int animalId, int scoreZero, int scoreOne, int scoreTwo,
			int scoreThree, int scoreFour, int scoreFive, string notes, string typeOfScore = null)
		{
			SqlConnection sqlConnection = new SqlConnection(connectionString);
			// Same connection handling as the other stored-procedure calls; exceptions propagate
			// to the caller.
			SqlCommand sqlCommand = new SqlCommand("AddHerdScore", sqlConnection) { CommandType = CommandType.StoredProcedure };
			// Mark the Command as a SPROC, Add Parameters to SPROC
			sqlCommand.Parameters.AddWithValue("@herdId ", herId);
			sqlCommand.Parameters.AddWithValue("@userId", userId);
			// The fieldSize argument is sent as @fieldId.
			sqlCommand.Parameters.AddWithValue("@fieldId", fieldSize);
			sqlCommand.Parameters.AddWithValue("@noOfAnimals ", noOfAnimals);
			// A null typeOfScore is sent as the text "empty", so the procedure never receives NULL
			// here.
			sqlCommand.Parameters.AddWithValue("@TypeOfScore ", typeOfScore ?? "empty");
			sqlCommand.Parameters.AddWithValue("@pastureType ", pastureType);
			sqlCommand.Parameters.AddWithValue("@pastureLength ", pastureLength);
			sqlCommand.Parameters.AddWithValue("@animalId ", animalId);
			sqlCommand.Parameters.AddWithValue("@scoreZero", scoreZero);
			sqlCommand.Parameters.AddWithValue("@scoreOne ", scoreOne);
			sqlCommand.Parameters.AddWithValue("@scoreTwo   ", scoreTwo);
			sqlCommand.Parameters.AddWithValue("@scoreThree ", scoreThree);
			sqlCommand.Parameters.AddWithValue("@scoreFour  ", scoreFour);
			sqlCommand.Parameters.AddWithValue("@scoreFive  ", scoreFive);
			sqlCommand.Parameters.AddWithValue("@doneDate  ", date);
			// A null notes is sent as a parameter with no value, as in SetBatchLameness.
			sqlCommand.Parameters.AddWithValue("@notes ", notes);
			sqlConnection.Open();
			sqlCommand.ExecuteNonQuery();
			sqlConnection.Close();
		}


		/// <summary>
		/// A method to populate an object with a specific row number
		/// For a standard query retrieving a row, populate an object with the index variables
		/// </summary>
		/// <param name="classToPopulate">
		/// The class object to have populated with data, variable name must equal database field name
		/// </param>
		/// <param name="rowNumber">
		/// The row number to extract the data from into a variable from
		/// </param>
		public void PopulateVariables(object classToPopulate, int rowNumber)
		{

            string dummyString = "";
			object rowData = null;
			DateTime anEmptyDate = new DateTime();

			// Same matching as the one-row overload. A row outside the table, a missing column or
			// a failed conversion is logged for each property, and the loop carries on.
			foreach (PropertyInfo itemPropInfo in classToPopulate.GetType().GetProperties())
			{
				// Only set properties with public setters
				if (itemPropInfo.CanWrite)
				{
					try
					{
						// rowNumber is zero-based. A value past the last row fails here for every
						// property.
						rowData = ds.Tables[0].Rows[rowNumber][itemPropInfo.Name];
						//Trim strings coming back from the database
						if (itemPropInfo.PropertyType == dummyString.GetType())
						{
							// Unlike the one-row overload, there is no NULL check first, so a NULL
							// string column sets the property to an empty string.
							dummyString = rowData.ToString().Trim();
							rowData = dummyString;
						}
						//Trigger 61 returns 1899-30-12 00:00:00, Return an empty date rather
						if ((itemPropInfo.PropertyType == anEmptyDate.GetType()) && (rowData.ToString() == "")) continue;
						itemPropInfo.SetValue(classToPopulate, rowData, null);
					}
					catch (Exception ee)
					{
						string debug = string.Format("Problem setting property {0} to value {1}, row number {2}", itemPropInfo.Name, rowData, rowNumber.ToString());

						new Utilities.ErrorLog(ee, debug);
					}
				}
			}
		}

		/// <summary>
		/// Update an existing row in the datatable and add a binary item, open and close connection as needed
		/// </summary>
		/// <param name="pTable">The table to update</param>
		/// <param name="pIDColumn">The column to specify the ID</param>
		/// <param name="pIDColumnValue">The value of the column to identify specific row</param>
		/// <param name="pBinaryColumn">The binary column identifier</param>
		/// <param name="pByteArray">The binary item to insert</param>
		/// <param name="pTransaction">Whether in a transaction or not</param>
		public void AddBinary(string pTable, string pIDColumn, long pIDColumnValue, string pBinaryColumn, byte[] pByteArray, bool pTransaction)
		{
			// An empty pAddWhere leaves the SELECT with only the ID test.
			AddBinary(pTable, pIDColumn, pIDColumnValue, pBinaryColumn, pByteArray, pTransaction, "");
		}
		/// <summary>
		/// Update an existing row in the datatable and add a binary item, open and close connection as needed
		/// </summary>
		/// <param name="pTable">The table to update</param>
		/// <param name="pIDColumn">The column to specify the ID</param>
		/// <param name="pIDColumnValue">The value of the column to identify specific row</param>
		/// <param name="pBinaryColumn">The binary column identifier</param>
		/// <param name="pByteArray">The binary item to insert</param>
		/// <param name="pTransaction">Whether in a transaction or not</param>
		/// <param name="pAddWhere">Additional where string</param>
		public void AddBinary(string pTable, string pIDColumn, long pIDColumnValue, string pBinaryColumn, byte[] pByteArray, bool pTransaction, string pAddWhere)
		{
			// A mismatch is only logged. The call still proceeds as pTransaction says.
			if (transactionStarted != pTransaction)
			{
				ErrorLog LogError = new ErrorLog(new Exception(), "Update Row called wrongly");
			}

			// The value is quoted and compared as text, e.g. "Select * from T where ID = '42' ".
			// pAddWhere follows after a space, so it must be empty or start with a connective such
			// as AND.
			string debug = string.Format("Select * from {0} where {1} = '{2}' {3}",
				pTable, pIDColumn, pIDColumnValue, pAddWhere);

			try
			{
				if (!pTransaction)
				{
					// Outside a transaction, dbConnection is replaced by a fresh connection.
					// Inside one, it must still be the connection opened by StartTransaction, so
					// no non-transactional write may run on this instance while a transaction is
					// open.
					dbConnection = new SqlConnection(connectionString);
				}
				sqlAdapt = new SqlDataAdapter(debug, (SqlConnection)dbConnection);
				if (pTransaction)
				{
					// As in UpdateTable, the select must carry the open transaction or SqlClient
					// rejects it on the transaction's connection.
					sqlAdapt.SelectCommand.Transaction = (SqlTransaction)daTransaction;
				}
				// The builder derives the UPDATE from this SELECT. pTable must therefore be a
				// single table whose key or unique column is among the selected ones, which Select
				// * covers.
				SqlCommandBuilder sqlcb = new SqlCommandBuilder(sqlAdapt);
				if (!pTransaction)
				{
					// Opened here only in the non-transactional case; the transaction's connection
					// is already open.
					dbConnection.Open();
				}
				// This local ds hides the field, so the binary update leaves the object's query
				// results untouched.
				DataSet ds = new DataSet();
				sqlAdapt.Fill(ds, pTable);

				DataTable dt = ds.Tables[pTable];
				// More than one match is logged but not stopped; only the first row gets the
				// bytes.
				if (dt.Rows.Count > 1)
				{
					ErrorLog LogError = new ErrorLog(new Exception(), "More that one row for Binary update, string is " + debug);
				}
				// With no matching row this throws and ends in the catch. pBinaryColumn must name
				// a column of pTable.
				dt.Rows[0][pBinaryColumn] = pByteArray;
				// Update sends only the row changed above.
				sqlAdapt.Update(ds, pTable);
			}
			catch (Exception e)
			{
				if (pTransaction)
				{
					// Any failure rolls back the whole transaction of the caller, not just this
					// binary update.
					RollbackTransaction();
				}
				string debug1 = string.Format("Problem Updating row binary item with string {0}", debug);
				ErrorLog LogError = new ErrorLog(e, debug1);
			}
			finally
			{
				if (!pTransaction)
				{
					dbConnection.Close();
				}
			}
		}

		/// <summary>
		/// Commence a transaction on the Database
		/// </summary>
		public void StartTransaction()
		{
			try
			{
				// Each call opens a new connection and overwrites dbConnection and daTransaction.
				// Calling it twice without a commit or rollback loses hold of the first pair.
				dbConnection = new SqlConnection(connectionString);
				dbConnection.Open();
				// BeginTransaction without arguments uses ReadCommitted isolation.
				daTransaction = dbConnection.BeginTransaction();
			}
			catch (Exception e)
			{
				string debug = string.Format("Problem Commencing Transaction");
				ErrorLog LogError = new ErrorLog(e, debug);
			}
			// This is set after the try whatever happened there, so a failed start still marks a
			// transaction as open.
			transactionStarted = true;
		}

		/// <summary>
		/// Reset Transactions Flag.
		/// Commit the current Database transaction.
		/// </summary>
		public bool CommitTransaction()
		{
			// A call without an open transaction is logged, and the commit is still attempted.
			if (transactionStarted != true)
			{
				Exception a = new Exception();
				string debug = string.Format("CommitTransaction called wrongly");
				ErrorLog LogError = new ErrorLog(a, debug);
			}
			try
			{
				daTransaction.Commit();
				dbConnection.Close();
			}
			catch (Exception e)
			{
				string debug = string.Format("Problem Committing a transaction");
				ErrorLog LogError = new ErrorLog(e, debug);
			}
			transactionStarted = false;
			// Always true. A failed commit shows up only in the log, and the flag is cleared
			// either way.
			return true;
		}

		/// <summary>
		/// Reset Transactions Flag.
		/// Roll back the current Database transaction.
		/// </summary>
		public bool RollbackTransaction()
		{
			// As with commit, a call without an open transaction is logged and the rollback is
			// still attempted.
			if (transactionStarted != true)
			{
				Exception a = new Exception();
				string debug = string.Format("RollbackTransaction called wrongly");
				ErrorLog LogError = new ErrorLog(a, debug);
			}
			try
			{
				daTransaction.Rollback();
				dbConnection.Close();
			}
			catch (Exception e)
			{
				string debug = string.Format("Problem Rolling back a transaction");
				ErrorLog LogError = new ErrorLog(e, debug);
			}
			transactionStarted = false;
			// Always true, and the flag is cleared even if the rollback itself failed.
			return true;
		}
		/// <summary>
		/// Clear Out specific Table (index id)
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		public void ClearDatabaseTable(string pColumnName, long pColumnValue, string pDatabaseTable)
		{
			string updateString;
			// For table T, column ID and value 42 this gives DELETE FROM T WHERE ([T].[ID] =
			// '42'). The table name is also wrapped in brackets as a qualifier, so it must be a
			// bare name without schema or brackets.
			updateString = string.Format("DELETE FROM {0} WHERE ([{0}].[{1}] = '{2}')", pDatabaseTable, pColumnName, pColumnValue);
			// pOneOnly is false, so deleting no rows or many rows is not reported.
			UpdateTable(updateString, false, false);
		}

		/// <summary>
		/// Clear Out specific Table (index id)
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		/// <param name="pWhere"></param>
		public void ClearDatabaseTable(string pColumnName, long pColumnValue, string pDatabaseTable, string pWhere)
		{
			string updateString;
			// pWhere is joined with AND inside the same parentheses. A condition with a top-level
			// OR must carry its own parentheses, or it binds as (ID test AND a) OR b.
			updateString = string.Format("DELETE FROM {0} WHERE ([{0}].[{1}] = '{2}' AND {3})", pDatabaseTable, pColumnName, pColumnValue, pWhere);
			UpdateTable(updateString, false, false);
		}
		/// <summary>
		/// Clear Out specific Table (index id) when in a transaction
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		public void ClearDatabaseTableTransaction(string pColumnName, long pColumnValue, string pDatabaseTable)
		{
			string updateString;
			// Without an open transaction this is only logged; UpdateTable then runs with
			// pTransaction true regardless.
			if (transactionStarted != true)
			{
				Exception a = new Exception();
				string debug = string.Format("ClearDatabaseTableTansaction called wrongly");
				ErrorLog LogError = new ErrorLog(a, debug);
			}
			updateString = string.Format("DELETE FROM {0} WHERE ([{0}].[{1}] = '{2}')", pDatabaseTable, pColumnName, pColumnValue);
			UpdateTable(updateString, true, false);
		}

		/// <summary>
		/// Clear Out specific Table (index id) when in a transaction
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		/// <param name="pWhere"></param>
		public void ClearDatabaseTableTransaction(string pColumnName, long pColumnValue, string pDatabaseTable, string pWhere)
		{
			string updateString;
			if (transactionStarted != true)
			{
				Exception a = new Exception();
				string debug = string.Format("ClearDatabaseTableTansaction called wrongly");
				ErrorLog LogError = new ErrorLog(a, debug);
			}
			updateString = string.Format("DELETE FROM {0} WHERE ([{0}].[{1}] = '{2}' AND {3})", pDatabaseTable, pColumnName, pColumnValue, pWhere);
			UpdateTable(updateString, true, false);
		}

		/// <summary>
		///  Delete A Single Row from Database Table
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		public void DeleteSingleRow(string pColumnName, string pColumnValue, string pDatabaseTable)
		{
			string updateString;
			// The text value goes through escape, so a quote in it stays part of the literal.
			updateString = string.Format("DELETE FROM {0} WHERE ([{0}].[{1}] = '{2}')", pDatabaseTable, pColumnName, escape(pColumnValue));
			// pOneOnly is true, so any count other than one is logged. Outside a transaction the
			// rows are already deleted by the time the count is checked.
			UpdateTable(updateString, false, true);
		}

		/// <summary>
		///  Delete A Single Row from Database Table
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		public void DeleteSingleRowTransaction(string pColumnName, string pColumnValue, string pDatabaseTable)
		{
			string updateString;
			updateString = string.Format("DELETE FROM {0} WHERE ([{0}].[{1}] = '{2}')", pDatabaseTable, pColumnName, escape(pColumnValue));
			UpdateTable(updateString, true, true);
		}

		/// <summary>
		///  Delete A Single Row from Database Table
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		public void DeleteSingleRowTransaction(string pColumnName, long pColumnValue, string pDatabaseTable)
		{
			string updateString;
			// Here the table is bracketed in FROM as well as in the qualifier.
			updateString = string.Format("DELETE FROM [{0}] WHERE ([{0}].[{1}] = '{2}')", pDatabaseTable, pColumnName, pColumnValue.ToString());
			UpdateTable(updateString, true, true);
		}

		/// <summary>
		///  Delete A Single Row from Database Table
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		public void DeleteSingleRowTransaction(string pColumnName, string pColumnValue, string pDatabaseTable, string pWhereString)
		{
			string updateString;
			// With no parentheses around the whole condition, a top-level OR in pWhereString makes
			// its second branch independent of the ID test.
			updateString = string.Format("DELETE FROM {0} WHERE [{0}].[{1}] = '{2}' and {3}", pDatabaseTable, pColumnName, escape(pColumnValue), pWhereString);
			UpdateTable(updateString, true, true);
		}

		/// <summary>
		///  Delete A Single Row from Database Table
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		public void DeleteSingleRow(string pColumnName, long pColumnValue, string pDatabaseTable)
		{
			string updateString;
			updateString = string.Format("DELETE FROM {0} WHERE ([{0}].[{1}] = '{2}')", pDatabaseTable, pColumnName, pColumnValue);
			UpdateTable(updateString, false, true);
		}

		/// <summary>
		///  Delete A Single Row from Database Table
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		public void DeleteSingleRow(string pColumnName, long pColumnValue, string pDatabaseTable, string pWhereString)
		{
			string updateString;
			updateString = string.Format("DELETE FROM {0} WHERE ([{0}].[{1}] = '{2}' and {3})", pDatabaseTable, pColumnName, pColumnValue, pWhereString);
			UpdateTable(updateString, false, true);
		}

		/// <summary>
		/// Update single row on Database Table, checking Transaction Flag
		/// </summary>
		/// <param name="pUpdateString"></param>
		/// <param name="pTransaction"></param>
		/// <param name="pOneOnly"></param>
		public void UpdateTable(string pUpdateString, bool pTransaction, bool pOneOnly)
		{
			// A mismatch between the flag and pTransaction is logged only; the statement still
			// runs.
			if (transactionStarted != pTransaction)
			{
				ErrorLog LogError = new ErrorLog(new Exception(), "Update Row called wrongly");
			}

			int rowsAffected = 0;
			IDbCommand affected = new SqlCommand();

			//create command & connection
			affected.CommandText = pUpdateString;
			if (pTransaction)
			{
				// SqlClient refuses to run a command on a connection holding an open transaction
				// unless the command's Transaction is that transaction.
				affected.Transaction = daTransaction;
			}
			else
			{
				// Every non-transactional call opens its own connection and stores it in
				// dbConnection, replacing whatever was there, including a transaction's
				// connection.
				dbConnection = new SqlConnection(connectionString);
				dbConnection.Open();
			}
			
			affected.Connection = dbConnection;
			// 90 seconds, against 120 for runQuery and the 30-second SqlCommand default that
			// InsertRow keeps.
			affected.CommandTimeout = 90;
			try
			{
				rowsAffected = affected.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				if (pTransaction)
				{
					// A failed statement rolls back everything done since StartTransaction, not
					// just this statement.
					RollbackTransaction();
				}
				string debug = string.Format("Problem Updating row with string {0}", pUpdateString);
				ErrorLog LogError = new ErrorLog(e, debug);
			}
			finally
			{
				if (!pTransaction)
				{
					dbConnection.Close();
				}
			}


			if (pOneOnly)
			{
				// After a failed statement rowsAffected is still 0, so with pOneOnly a second log
				// entry follows the one from the catch.
				if (rowsAffected != 1)
				{
					if (pTransaction)
					{
						RollbackTransaction();
					}
					Exception e = new Exception();
					string debug = string.Format("Other than 1 row affected by update {0}, rows {1}", pUpdateString, rowsAffected);
					ErrorLog LogError = new ErrorLog(e, debug);
				}
			}
		}


		/// <summary>
		/// Insert a Database record, checking Transaction Flag 
		/// </summary>
		/// <param name="pInsertString"></param>
		/// <param name="pTransaction"></param>
		/// <returns></returns>
		public bool InsertRow(string pInsertString, bool pTransaction)
		{
			int numAffected = 0;
			IDbCommand cmdInsert;

			// As in UpdateTable, a mismatch is only logged and the insert still runs.
			if (transactionStarted != pTransaction)
			{
				Exception e = new Exception();
				string debug = string.Format("Insert Row called wrongly string is: {0}", pInsertString);
				ErrorLog LogError = new ErrorLog(e, debug);
			}
			//create command & connection
			cmdInsert = new SqlCommand();
			cmdInsert.CommandText = pInsertString;
			if (pTransaction)
			{
				cmdInsert.Transaction = daTransaction;
			}
			else
			{
				dbConnection = new SqlConnection(connectionString);
				dbConnection.Open();
			}

			cmdInsert.Connection = dbConnection;
			try
			{
				// No CommandTimeout is set, so the 30-second default applies.
				numAffected = cmdInsert.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				if (pTransaction)
				{
					RollbackTransaction();
				}

				string debug = string.Format("Failed on insert row: {0}", pInsertString);
				
				ErrorLog LogError = new ErrorLog(e, debug);
			}
			finally
			{
				if (!pTransaction)
				{
					dbConnection.Close();
				}
			}

			// Every count other than 1 takes this branch, including 0 after a failed insert.
			if (numAffected != 1)
			{
				if (pTransaction)
				{
					RollbackTransaction();
				}
				Exception e = new Exception();
				string debug = string.Format("More than one row inserted {0}", pInsertString);
				ErrorLog LogError = new ErrorLog(e, debug);
			}
			// Always true; failures appear only in the log.
			return true;
		}

		/// <summary>
		/// Confirm only one row returned by the latest Database query
		/// </summary>
		/// <param name="pDebug"></param>
		public void CheckSingleRow(string pDebug)
		{
			// Because runQuery appends to ds.Tables[0], rows left over from an earlier query on
			// this instance are counted too.
			if (ds.Tables.Count != 1 || ds.Tables[0].Rows.Count != 1)
			{
				if (transactionStarted == true)
				{
					RollbackTransaction();
				}
				Exception e = new Exception();
				// The count falls back to 0 when no table was filled at all.
				string debug = string.Format("Problem with multiple row returned for lookup {0} Number of rows {1}", pDebug, ds.Tables.Count > 0 ? ds.Tables[0].Rows.Count : 0);
				ErrorLog LogError = new ErrorLog(e, debug);
			}
		}

		#region LoadDatabaseTable Methods

        public void LoadDatabaseTable(string columnName, long columnNumericValue, string whereClause, string DatabaseTable)
        {
            // whereClause is prefixed with the table, so it must start with one of that table's
            // columns: "Active = 1" becomes "[T].Active = 1".
            string queryString = string.Format("SELECT [{0}].* FROM  [{0}] where [{0}].{1} = '{2}' and [{0}].{3}",
             DatabaseTable, columnName, columnNumericValue, whereClause);

            runQuery(queryString);
        }

		/// <summary>
		/// Pull in latest dates for a given herd
		/// </summary>
		/// <param name="pHealthCode"></param>
		/// <param name="pInternalHerdID"></param>
		public DataTable LoadDatabaseTable(string pHealthCode, long pInternalHerdID)
		{
			DataTable dataTable = new DataTable();
			SqlConnection sqlConnection = new SqlConnection(connectionString);
			SqlCommand sqlCommand = new SqlCommand("GetLastRecordedDate", sqlConnection);
			sqlCommand.CommandType = CommandType.StoredProcedure;
			// Unlike the other LoadDatabaseTable overloads, this one returns a new DataTable and
			// leaves ds alone.
			sqlCommand.Parameters.AddWithValue("@internalHerdID ", pInternalHerdID);
			sqlCommand.Parameters.AddWithValue("@healthCode ", pHealthCode);
			sqlConnection.Open();
			dataTable.Load(sqlCommand.ExecuteReader());
			sqlConnection.Close();
			return dataTable;
		}

		public void LoadWhereDatabaseTable(string columnName, long columnNumericValue, string whereClause, string DatabaseTable)
		{
			// Here whereClause is inserted as given, so it may name columns of any table or be a
			// full condition.
			string queryString = string.Format("SELECT [{0}].* FROM  [{0}] where [{0}].{1} = '{2}' and {3}",
			DatabaseTable, columnName, columnNumericValue, whereClause);

			runQuery(queryString);
		}

		/// <summary>
		/// Load Data from specified database table into dataset
		/// </summary>
		/// <param name="columnName"></param>
		/// <param name="columnNumericValue"></param>
		/// <param name="whereClause"></param>
		/// <param name="DatabaseTable"></param>
		public void LoadDatabaseTable(string columnName, int columnNumericValue, string whereClause, string DatabaseTable)
		{
			string queryString = string.Format("SELECT [{0}].* FROM  [{0}] where [{0}].{1} = '{2}' and [{0}].{3}",
			DatabaseTable, columnName, columnNumericValue, whereClause);
			runQuery(queryString);
		}
		/// <summary>
		/// Load Data from specified database table into dataset
		/// </summary>
		/// <param name="columnName"></param>
		/// <param name="columnNumericValue"></param>
		/// <param name="DatabaseTable"></param>
		public void LoadDatabaseTable(string columnName, int columnNumericValue, string DatabaseTable)
		{
			string queryString = string.Format("SELECT [{0}].* FROM  [{0}] where [{0}].{1} = '{2}'",
				DatabaseTable, columnName, columnNumericValue);

			runQuery(queryString);
		}

		/// <summary>
		/// Load Data from specified database table into dataset
		/// </summary>
		/// <param name="columnName"></param>
		/// <param name="columnNumericValue"></param>
		/// <param name="DatabaseTable"></param>
		public void LoadDatabaseTable(string columnName, long columnNumericValue, string DatabaseTable)
		{
			string queryString = string.Format("SELECT [{0}].* FROM  [{0}] where [{0}].{1} = '{2}'",
				DatabaseTable, columnName, columnNumericValue);

			runQuery(queryString);
		}

		/// <summary>
		/// Load Data from specified database table into dataset
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		public void LoadDatabaseTable(string pColumnName, string pColumnValue, string pDatabaseTable)
		{
			// The N prefix makes the literal Unicode, and escape keeps quotes inside it. The
			// four-argument overload below builds a non-Unicode literal.
			string queryString = string.Format("SELECT [{0}].* FROM  [{0}] where [{0}].{1} = N'{2}'",
			pDatabaseTable, pColumnName, escape(pColumnValue));
			runQuery(queryString);
		}

		/// <summary>
		/// Load Data from specified database table into dataset
		/// </summary>
		/// <param name="pColumnName"></param>
		/// <param name="pColumnValue"></param>
		/// <param name="pDatabaseTable"></param>
		/// <param name="pWhereString"></param>
		public void LoadDatabaseTable(string pColumnName, string pColumnValue, string pDatabaseTable, string pWhereString)
		{
			string queryString = string.Format("SELECT [{0}].* FROM  [{0}] where [{0}].{1} = '{2}' and {3}",
			pDatabaseTable, pColumnName, escape(pColumnValue), pWhereString);
			runQuery(queryString);
		}

		/// <summary>
		/// Join Two Database tables together, in order to access data
		/// </summary>
		/// <param name="pJoinColumn"></param>
		/// <param name="pQueryColumnName"></param>
		/// <param name="pColumnNumericValue"></param>
		/// <param name="pDatabaseTable1"></param>
		/// <param name="pDatabaseTable2"></param>
		/// <param name="pAddWhereString"></param>
		public void LoadJoinDatabaseTable(string pJoinColumn, string pQueryColumnName, int pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString)
		{
			// pAddWhereString follows the value test directly and must be empty or start with AND
			// or OR. A.* and B.* both contain the join column; when the DataSet is filled, the
			// second copy gets a numeric suffix, such as ID and ID1.
			string queryString = string.Format("SELECT A.*, B.* FROM [{3}] A, [{4}] B where A.{0} = B.{0} and {1} = '{2}' {5} ",
					pJoinColumn, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pAddWhereString);

			runQuery(queryString);
		}

		/// <summary>
		/// Load Data from Joining and using a string variable in the where
		/// Used for pedigree code etc
		/// </summary>
		/// <param name="pJoinColumn"></param>
		/// <param name="pQueryColumnName"></param>
		/// <param name="pColumnNumericValue"></param>
		/// <param name="pDatabaseTable1"></param>
		/// <param name="pDatabaseTable2"></param>
		/// <param name="pAddWhereString"></param>
		public void LoadJoinDatabaseTable(string pJoinColumn, string pQueryColumnName, string pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString)
		{
			string queryString = string.Format("SELECT A.*, B.* FROM [{3}] A, [{4}] B where A.{0} = B.{0} and {1} = '{2}' {5} ",
					pJoinColumn, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pAddWhereString);

			runQuery(queryString);
		}

        public void LoadOuterJoinDatabaseTable(string pJoinColumn, string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString)
        {
            // LEFT OUTER JOIN keeps every row of the first table, with the second table's columns
            // NULL where nothing matches. The table names are bracketed in FROM but not in ON.
            string queryString = string.Format("SELECT * FROM [{3}] LEFT OUTER JOIN [{4}] ON {3}.{0} = {4}.{0} where {1} = '{2}' {5} ",
                    pJoinColumn, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pAddWhereString);

            runQuery(queryString);
        }
		/// <summary>
		/// Load Data from two different database tables joined together
		/// Specific join columns
		/// NOT the same as above!!
		/// </summary>
		/// <param name="pJoinColumn1"></param>
		/// <param name="pJoinColumn2"></param>
		/// <param name="pQueryColumnName"></param>
		/// <param name="pColumnNumericValue"></param>
		/// <param name="pDatabaseTable1"></param>
		/// <param name="pDatabaseTable2"></param>
		/// <param name="pAddWhereString"></param>
        public void LoadOuterJoinDatabaseTable(string pJoinColumn1, string pJoinColumn2, string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString)
        {
            // Unlike the other join loads, the value is not quoted here: WHERE col = 42.
            string queryString = string.Format("SELECT * FROM [{4}] LEFT OUTER JOIN [{5}] ON {4}.{0} = {5}.{1} where {2} = {3} {6} ",
                    pJoinColumn1, pJoinColumn2, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pAddWhereString);

            runQuery(queryString);
        }

		/// <summary>
		/// Join 2 database tables together
		/// </summary>
		/// <param name="pJoinColumn"></param>
		/// <param name="pQueryColumnName"></param>
		/// <param name="pColumnNumericValue"></param>
		/// <param name="pDatabaseTable1"></param>
		/// <param name="pDatabaseTable2"></param>
		/// <param name="pAddWhereString"></param>
		public void LoadJoinDatabaseTable(string pJoinColumn, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString)
		{
			string queryString = string.Format("SELECT A.*, B.* FROM [{3}] A, [{4}] B where A.{0} = B.{0} and {1} = '{2}' {5} ",
					pJoinColumn, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pAddWhereString);

			runQuery(queryString);
		}
	
		/// <summary>
		/// Builds the same text as the join above but throws it as the exception message; nothing
		/// is sent to the database.
		/// </summary>
		public void LoadJoinDatabaseTableException(string pJoinColumn, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString)
		{
			throw new Exception(string.Format("SELECT A.*, B.* FROM [{3}] A, [{4}] B where A.{0} = B.{0} and {1} = '{2}' {5} ",
							    pJoinColumn, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pAddWhereString));

		}

        /// <summary>
        /// Runs a Store Procedure checking by date range and score type called from database
        /// </summary>
        /// <param name="pFromDate">From Date</param>
        /// <param name="pToDate">To Date</param>
        /// <param name="pHerdID">Herd ID</param>
        /// <param name="pScoreType">Score Type</param>
        /// <param name="pStoredProceedure">Store Procedure to Run</param>
        public DataTable LoadDateRangeScoreStoredProcedure(DateTime pFromDate, DateTime pToDate, long pHerdID, string pScoreType, string pStoredProceedure)
        {
            DataTable dataTable = new DataTable();
            SqlConnection sqlConnection = new SqlConnection(connectionString);
            // The procedure name comes from the caller, and that procedure must declare the
            // parameter names added below.
            SqlCommand sqlCommand = new SqlCommand(pStoredProceedure, sqlConnection);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Parameters.AddWithValue("@fromDate", pFromDate);
            sqlCommand.Parameters.AddWithValue("@toDate", pToDate);
            sqlCommand.Parameters.AddWithValue("@herdID", pHerdID);
            sqlCommand.Parameters.AddWithValue("@scoreType", pScoreType);
            sqlConnection.Open();
            dataTable.Load(sqlCommand.ExecuteReader());
            sqlConnection.Close();
            return dataTable;
        }

        /// <summary>
        /// Runs a Store Procedure returning the user alerts for a plugin
        /// </summary>
        /// <param name="pPlugin">Plugin</param>
        /// <param name="pStoredProcedure">Store Procedure to Run</param>
        public DataTable LoadUserAlerts(int pPlugin, string pStoredProcedure)
        {
            DataTable dataTable = new DataTable();
            SqlConnection sqlConnection = new SqlConnection(connectionString);
            SqlCommand sqlCommand = new SqlCommand(pStoredProcedure, sqlConnection);
            sqlCommand.CommandType = CommandType.StoredProcedure;
            sqlCommand.Parameters.AddWithValue("@plugin", pPlugin);
            sqlConnection.Open();
            dataTable.Load(sqlCommand.ExecuteReader());
            sqlConnection.Close();
            return dataTable;
        }

		/// <summary>
		/// Runs a Store Procedure checking by date range called from database
		/// </summary>
		/// <param name="pFromDate">From Date</param>
		/// <param name="pToDate">To Date</param>
		/// <param name="pStoredProceedure">Store Procedure to Run</param>
		public DataTable LoadDateRangeStoredProcedures(DateTime pFromDate, DateTime pToDate, long pherdID, string pStoredProceedure)
		{
			DataTable dataTable = new DataTable();
			SqlConnection sqlConnection = new SqlConnection(connectionString);
			SqlCommand sqlCommand = new SqlCommand(pStoredProceedure, sqlConnection);
			sqlCommand.CommandType = CommandType.StoredProcedure;
			sqlCommand.Parameters.AddWithValue("@fromDate", pFromDate);
			sqlCommand.Parameters.AddWithValue("@toDate", pToDate);
			sqlCommand.Parameters.AddWithValue("@herdID", pherdID);
			sqlConnection.Open();
			dataTable.Load(sqlCommand.ExecuteReader());
			sqlConnection.Close();
			return dataTable;
		}

		/// <summary>
		/// Runs a Store Procedure checking by footrot type or date range called from database
		/// </summary>
		/// <param name="pFromDate">From Date</param>
		/// <param name="pToDate">To Date</param>
		/// <param name="pLesionID">Lesion ID</param>
		/// <param name="pStoredProceedure">Store Procedure to Run</param>
		public DataTable LoadFootrotStoredProcedures(DateTime pFromDate, DateTime pToDate, int pLesionID, long pHerdID, string pStoredProceedure)
		{
			DataTable dataTable = new DataTable();
			SqlConnection sqlConnection = new SqlConnection(connectionString);
			SqlCommand sqlCommand = new SqlCommand(pStoredProceedure, sqlConnection);
			sqlCommand.CommandType = CommandType.StoredProcedure;
			sqlCommand.Parameters.AddWithValue("@fromDate", pFromDate);
			sqlCommand.Parameters.AddWithValue("@toDate", pToDate);
			sqlCommand.Parameters.AddWithValue("@lesionID", pLesionID);
			sqlCommand.Parameters.AddWithValue("@herdID", pHerdID);

			sqlConnection.Open();
			dataTable.Load(sqlCommand.ExecuteReader());
			sqlConnection.Close();
			return dataTable;
		}

		/// <summary>
		/// Runs a Store Procedure checking by date range and event type called from database
		/// </summary>
		/// <param name="pHerdID">Herd ID</param>
		/// <param name="pStartDate">startDate</param>
		/// <param name="pEndDate">endDate</param>
		/// <param name="pEventType">Event Type</param>
		/// <param name="pEnterpriseID">enterpriseID</param>
		/// <param name="pStoredProcedure">Store Procedure to Run</param>
		public DataTable LoadCalfRecord(long pHerdID, DateTime pStartDate, DateTime pEndDate, int pEventType, long pEnterpriseID, string pStoredProcedure)
		{
			DataTable dataTable = new DataTable();
			SqlConnection sqlConnection = new SqlConnection(connectionString);
			SqlCommand sqlCommand = new SqlCommand(pStoredProcedure, sqlConnection);
			sqlCommand.CommandType = CommandType.StoredProcedure;
			sqlCommand.Parameters.AddWithValue("@startDate", pStartDate);
			sqlCommand.Parameters.AddWithValue("@endDate", pEndDate);
			sqlCommand.Parameters.AddWithValue("@herdId", pHerdID);
			sqlCommand.Parameters.AddWithValue("@eventType", pEventType);
			sqlCommand.Parameters.AddWithValue("@enterpriseID", pEnterpriseID);
			sqlConnection.Open();
			dataTable.Load(sqlCommand.ExecuteReader());
			sqlConnection.Close();
			return dataTable;
		}

		public void LoadJoinDatabaseTable(string pJoinColumn, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString, string pData1, string pData2)
		{
			// Only the two named columns of A are selected, plus every column of B.
			string queryString = string.Format("SELECT A.{6},A.{7}, B.* FROM [{3}] A, [{4}] B where A.{0} = B.{0} and {1} = '{2}' {5} ",
					pJoinColumn, pQueryColumnName, pColumnNumericValue, pDatabaseTable1,
					pDatabaseTable2, pAddWhereString, pData1, pData2);
			runQuery(queryString);
		}


		public void LoadJoinDatabaseTable(string pJoinColumn, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString, string pData1, string pData2, string pData3)
		{
			string queryString = string.Format("SELECT A.{6},A.{7},A.{8}, B.* FROM [{3}] A, [{4}] B where A.{0} = B.{0} and {1} = '{2}' {5} ",
				pJoinColumn, pQueryColumnName, pColumnNumericValue, pDatabaseTable1,
				pDatabaseTable2, pAddWhereString, pData1, pData2, pData3);
			runQuery(queryString);

		}

		public void LoadJoinDatabaseTable(string pJoinColumn, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString, string pSingleColumn)
		{
			string queryString = string.Format("SELECT A.{6}, B.* FROM [{3}] A, [{4}] B where A.{0} = B.{0} and {1} = '{2}' {5} ",
				  pJoinColumn, pQueryColumnName, pColumnNumericValue, pDatabaseTable1,
				  pDatabaseTable2, pAddWhereString, pSingleColumn);

			runQuery(queryString);
		}

		public void LoadJoinDatabaseTable(string pJoinColumn1, string pJoinColumn2, string pQueryColumnName, int pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString)
		{
			// The join columns differ by table: A.{0} is matched to B.{1}.
			string queryString = string.Format("SELECT A.*, B.* FROM [{4}] A, [{5}] B where A.{0} = B.{1} and {2} = '{3}' {6} ",
		 pJoinColumn1, pJoinColumn2, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadJoinDatabaseTable(string pJoinColumn1, string pJoinColumn2, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString)
		{
			string queryString = string.Format("SELECT A.*, B.* FROM [{4}] A, [{5}] B where A.{0} = B.{1} and {2} = '{3}' {6} ",
					pJoinColumn1, pJoinColumn2, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pAddWhereString);

			runQuery(queryString);
		}

		/// <summary>
		/// Join the Example Tables together
		/// </summary>
		/// <param name="pJoinColumn"></param>
		/// <param name="pDatabaseTable1"></param>
		/// <param name="pDatabaseTable2"></param>
		public void LoadJoinDatabaseTable(string pJoinColumn, string pDatabaseTable1, string pDatabaseTable2, string pAddWhereString)
		{
			// pAddWhereString sits in its own parentheses after AND, so here it must be a complete
			// condition with no leading connective.
			string queryString = string.Format("SELECT A.*, B.* FROM [{1}] A, [{2}] B where (A.{0} = B.{0}) AND ({3})",
					pJoinColumn, pDatabaseTable1, pDatabaseTable2, pAddWhereString);

			runQuery(queryString);
		}

		public void LoadJoinDatabaseTable(string pJoinColumn, string pDatabaseTable1, string pDatabaseTable2)
		{
			// No WHERE clause: every joined pair of rows is loaded.
			string queryString = string.Format("SELECT A.*, B.* FROM [{1}] A, [{2}] B where (A.{0} = B.{0})",
					pJoinColumn, pDatabaseTable1, pDatabaseTable2);

			runQuery(queryString);
		}

		public void LoadDatabaseTable(string columnName, string DatabaseTable)
		{
			// Selects a single column from every row of the table.
			string queryString = string.Format("SELECT [{1}].{0} FROM  [{1}] ", columnName, DatabaseTable);
			runQuery(queryString);

		}

		public void LoadWhereDatabaseTable(string pWhereClause, string pDatabaseTable)
		{
			// Neither name is bracketed, so pDatabaseTable may be any FROM expression and
			// pWhereClause is the whole condition.
			string queryString = string.Format("SELECT * FROM  {0} WHERE {1}", pDatabaseTable, pWhereClause);

			runQuery(queryString);
		}

		public void LoadDatabaseTable(string DatabaseTable)
		{
			// No WHERE clause: the whole table is loaded into ds.
			string queryString = string.Format("SELECT * FROM  {0}", DatabaseTable);
			runQuery(queryString);
		}

		#endregion

		/// <summary>
		/// Update Single table, update one field with any value
		/// </summary>
		/// <param name="pDatabaseTable"></param>
		/// <param name="pDatabaseColumn"></param>
		/// <param name="pNewID"></param>
		public void UpdateDatabaseTable(string pDatabaseTable, string pDatabaseColumn, long pNewID)
		{
			string updateString;

			// The UPDATE has no WHERE, so it sets the column on every row. With pOneOnly set, the
			// call logs unless the table holds exactly one row.
			updateString = string.Format("UPDATE {0} SET {0}.{1} = {2} ",
							pDatabaseTable, pDatabaseColumn, pNewID);

			UpdateTable(updateString, false, true);
		}

		public void UpdateDoubleJoinDatabaseTableTransaction(string pDatabaseColumn, long pNewID,
			string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
			string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString)
		{
			string updateString;

			// {6} is pDatabaseTable3, the table updated; {8} is the column and {9} the new value.
			// Tables 1 and 2 only narrow the rows through the joins. SQL Server's UPDATE ... FROM
			// needs the target to appear in the join, which it does as {6}.
			updateString = string.Format("UPDATE {6} SET {6}.{8} = {9} FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
				pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pAddWhereString, pDatabaseColumn, pNewID);

			// Runs in the open transaction with pOneOnly false, so any row count is accepted.
			UpdateTable(updateString, true, false);
		}

        /// <summary>
        /// Load two specific columns of the first table joined to two further tables
        /// </summary>
        /// <param name="pJoin1Column"></param>
        /// <param name="pJoin2Column"></param>
        /// <param name="pQueryColumnName"></param>
        /// <param name="pColumnNumericValue"></param>
        /// <param name="pDatabaseTable1"></param>
        /// <param name="pDatabaseTable2"></param>
        /// <param name="pDatabaseTable3"></param>
        /// <param name="pAddWhereString"></param>
        /// <param name="pData1"></param>
        /// <param name="pData2"></param>
        public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1, string pData2)
        {
            // Two columns of the first table are selected, plus every column of the second and
            // third.
            string queryString = string.Format("SELECT {4}.{8},{4}.{9}, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
                    pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
                    pDatabaseTable3, pAddWhereString, pData1, pData2);
            runQuery(queryString);
        }

        public void LoadDoubleJoinSpecificColumnDatabaseTable(string pJoin1Column, string pJoin2Column,
            string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
            string pColumn1, string pColumn2)
        {
            // The two columns are unqualified, so each must exist in only one of the three tables
            // or SQL Server rejects it as ambiguous.
            string queryString = string.Format("SELECT {7},{8} FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}'",
                    pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
                    pDatabaseTable3, pColumn1, pColumn2);
            runQuery(queryString);
        }

        public void LoadDoubleJoinSpecificColumnDatabaseTableWhere(string pJoin1Column, string pJoin2Column,
            string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
            string pColumn1, string pColumn2, string pAddWhere)
        {
            // The arguments are out of positional order: {7} is pColumn1, {9} is pColumn2 and {8}
            // is pAddWhere, giving SELECT c1,c2 ... WHERE q = '42' followed by pAddWhere.
            string queryString = string.Format("SELECT {7},{9} FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {8}",
                    pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
                    pDatabaseTable3, pColumn1, pAddWhere, pColumn2);
            runQuery(queryString);
        }

        public void LoadDoubleJoinSpecificColumnDatabaseTableWhere(string pJoin1Column, string pJoin2Column,
            string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
            string pColumn1, string pAddWhere)
        {
            string queryString = string.Format("SELECT {7} FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {8}",
                    pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
                    pDatabaseTable3, pColumn1, pAddWhere);
            runQuery(queryString);
        }

        public void LoadDoubleJoinSpecificColumnDatabaseTableWhere(string pJoin1Column, string pJoin2Column,
            string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
            string pColumn1, string pColumn2, string pColumn3, string pColumn4, string pAddWhere)
        {
            string queryString = string.Format("SELECT {7},{8},{9},{10} FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {11}",
                    pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
                    pDatabaseTable3, pColumn1, pColumn2, pColumn3, pColumn4, pAddWhere);
            runQuery(queryString);
        }

        public void LoadDoubleJoinSpecificColumnDatabaseTable(string pJoin1Column, string pJoin2Column,
            string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
            string pColumn1)
        {
            string queryString = string.Format("SELECT {7} FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}'",
                    pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
                    pDatabaseTable3, pColumn1);
            runQuery(queryString);
        }

        public void LoadDoubleJoinSpecificColumnDatabaseTable(string pJoin1Column, string pJoin2Column,
            string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
            string pColumn1, string pColumn2, string pColumn3, string pColumn4, string pColumn5)
        {
            string queryString = string.Format("SELECT {7},{8},{9},{10},{11} FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}'",
                    pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
                    pDatabaseTable3, pColumn1, pColumn2, pColumn3, pColumn4, pColumn5);
            runQuery(queryString);
        }

        public void LoadDoubleJoinSpecificColumnDatabaseTable(string pJoin1Column, string pJoin2Column,
            string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
            string pColumn1, string pColumn2, string pColumn3, string pColumn4)
        {
            string queryString = string.Format("SELECT {7},{8},{9},{10} FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}'",
                    pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
                    pDatabaseTable3, pColumn1, pColumn2, pColumn3, pColumn4);
            runQuery(queryString);
        }

        public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString)
        {
            string queryString = string.Format("SELECT {4}.*, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
                    pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
                    pDatabaseTable3, pAddWhereString);
            runQuery(queryString);
        }

        public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
            string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, ArrayList pColList)
        {
            string pSpecificColumns = "";
            for (int index = 0; index < pColList.Count; index++){
                // Each column is written with a trailing comma, which the following "{5}.*"
                // completes: [a, b] gives "T1.a,T1.b, T2.*, T3.*". An empty list leaves only the
                // second and third tables' columns.
                pSpecificColumns = pSpecificColumns + pDatabaseTable1 + "." + pColList[index] + ",";
            }
            string queryString = string.Format("SELECT {8} {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pSpecificColumns);
			runQuery(queryString);
		}

		public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, string pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString)
		{
			string queryString = string.Format("SELECT {4}.*, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1, string pData2, string pData3)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10}, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pData1, pData2, pData3);
			runQuery(queryString);

		}

		public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11}, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
				pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
				pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4);
			runQuery(queryString);
		}

		public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12}, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
				pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
				pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5);
			runQuery(queryString);
		}

		public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5, string pData6, string pData7)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14}, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
				pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
				pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7);
			runQuery(queryString);
		}

		public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5, string pData6, string pData7, string pData8)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14},{4}.{15}, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8);
			runQuery(queryString);
		}

		public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5, string pData6, string pData7, string pData8,
		  string pData9, string pData10, string pData11, string pData12, string pData13, string pData14, string pData15,
		  string pData16, string pData17, string pData18, string pData19, string pData20, string pData21, string pData22)
		{
			// Twenty-two columns of the first table fill {8} through {29}.
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14},{4}.{15},"
			+ "{4}.{16},{4}.{17},{4}.{18},{4}.{19},{4}.{20},{4}.{21},{4}.{22},{4}.{23},{4}.{24},{4}.{25},"
			+ "{4}.{26},{4}.{27},{4}.{28},{4}.{29}, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
							pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
							pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8, pData9, pData10, pData11, pData12, pData13, pData14, pData15,
							pData16, pData17, pData18, pData19, pData20, pData21, pData22);
			runQuery(queryString);

		}

		public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5, string pData6, string pData7, string pData8,
		  string pData9, string pData10, string pData11, string pData12, string pData13, string pData14, string pData15, string pData16,
		  string pData17, string pData18, string pData19, string pData20, string pData21, string pData22, string pData23,
		  string pData24, string pData25)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14},{4}.{15},"
			+ "{4}.{16},{4}.{17},{4}.{18},{4}.{19},{4}.{20},{4}.{21},{4}.{22},{4}.{23},{4}.{24},{4}.{25},"
			+ "{4}.{26},{4}.{27},{4}.{28},{4}.{29},{4}.{30},{4}.{31},{4}.{32}, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
				pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
				pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8, pData9, pData10, pData11, pData12, pData13, pData14, pData15,
				pData16, pData17, pData18, pData19, pData20, pData21, pData22, pData23, pData24, pData25);
			runQuery(queryString);
		}

		public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5, string pData6, string pData7, string pData8,
		  string pData9, string pData10, string pData11, string pData12, string pData13, string pData14, string pData15, string pData16,
		  string pData17, string pData18, string pData19, string pData20, string pData21, string pData22, string pData23,
		  string pData24, string pData25, string pData26)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14},{4}.{15},"
			+ "{4}.{16},{4}.{17},{4}.{18},{4}.{19},{4}.{20},{4}.{21},{4}.{22},{4}.{23},{4}.{24},{4}.{25},"
			+ "{4}.{26},{4}.{27},{4}.{28},{4}.{29},{4}.{30},{4}.{31},{4}.{32},{4}.{33}, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
				pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
				pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8, pData9, pData10, pData11, pData12, pData13, pData14, pData15,
				pData16, pData17, pData18, pData19, pData20, pData21, pData22, pData23, pData24, pData25, pData26);
			runQuery(queryString);
		}

		public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pDatabaseTable1, string pDatabaseTable2,
		  string pDatabaseTable3)
		{
			// No WHERE clause: every row that survives both inner joins is loaded.
			string queryString = string.Format("SELECT {2}.*, {3}.*, {4}.* FROM ({2} INNER JOIN {3} ON {2}.{0} = {3}.{0}) INNER JOIN {4} ON {3}.{1} = {4}.{1}",
					pJoin1Column, pJoin2Column, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3);
			runQuery(queryString);
		}

		public void LoadDoubleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5, string pData6)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13}, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6);
			runQuery(queryString);
		}

		public void LoadDoubleJoinDatabaseTableWithSpecificColumns(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
			string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
			string pData2, string pData3, string pData4, string pData5, string pData6, string pData7, string pData8)
		{
			string queryString = string.Format("SELECT {8},{9},{10},{11},{12},{13},{14},{15} FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) INNER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8);
			runQuery(queryString);
		}

		public void LoadDoubleOuterJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString)
		{
			// Both joins are LEFT OUTER, so first-table rows come back even with no match in table
			// 2 or table 3.
			string queryString = string.Format("SELECT {4}.*, {5}.*, {6}.* FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadDoubleInnerOuterJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString)
		{
			// The first join is inner, so first-table rows without a match in table 2 are dropped;
			// table 3 is optional.
			string queryString = string.Format("SELECT {4}.*, {5}.*, {6}.* FROM ({4} INNER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadDoubleOuterJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string[] pColList)
		{
			string pSpecificColumns = "";
			for (int index = 0; index < pColList.Length; index++){
				// Same trailing-comma pattern as the ArrayList version: the last entry's comma is
				// completed by "{5}.*".
				pSpecificColumns = pSpecificColumns + pDatabaseTable1 + "." + pColList[index] + ",";
			}
			string queryString = string.Format("SELECT {8} {5}.*, {6}.* FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pSpecificColumns);
			runQuery(queryString);
		}

		public void LoadDoubleOuterJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1, string pData2,
		  string pData3, string pData4)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11}, {5}.*, {6}.* FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4);
			runQuery(queryString);
		}

		public void LoadDoubleOuterJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		   string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		   string pData2, string pData3, string pData4, string pData5, string pData6, string pData7, string pData8, string pData9)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14},{4}.{15},{4}.{16}, {5}.*, {6}.* FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8, pData9);
			runQuery(queryString);
		}

		public void LoadQuinOuterJoinDatabaseTableWithSpecificColumns(string pJoin1Column, string pJoin2Column,
			string pJoin3Column, string pJoin4Column,
			string pQueryColumnName, long pColumnNumericValue,
			string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
			string pDatabaseTable4, string pDatabaseTable5, string pAddWhereString,
			string pData1, string pData2, string pData3, string pData4,	string pData5)
		{
			// SQL Server resolves the nested ON clauses from the inside out: [{7}] joins [{8}] on
			// pJoin1Column first, then [{6}] joins that result on pJoin2Column against [{8}].
			string queryString = string.Format("SELECT {12},{13},{14},{15},{16} FROM "
				+ "[{6}] INNER JOIN [{7}] INNER JOIN [{8}] ON [{7}].{0} = [{8}].{0} ON [{6}].{1} = [{8}].{1} "
				+ "LEFT OUTER JOIN {9} ON {7}.{2} = {9}.{2} LEFT OUTER JOIN {10} ON {10}.{3} = {9}.{3} WHERE {4} = '{5}' {11}",
					pJoin1Column, pJoin2Column, pJoin3Column, pJoin4Column,
					pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pDatabaseTable4,
					pDatabaseTable5, pAddWhereString, pData1, pData2, pData3, pData4, pData5);
			runQuery(queryString);
		}

		public void LoadQuinOuterJoinDatabaseTableWithSpecificColumns(string pJoin1Column, string pJoin2Column,
		string pJoin3Column, string pJoin4Column,
		string pQueryColumnName, long pColumnNumericValue,
		string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
		string pDatabaseTable4, string pDatabaseTable5, string pAddWhereString,
		ArrayList pSpecificColList)
		{
			string pSpecificColumns = "";
			for (int index = 0; index < pSpecificColList.Count; index++)
			{
				pSpecificColumns = pSpecificColumns + pSpecificColList[index];
				// Commas go only between entries, because nothing follows in the select list. An
				// empty list leaves nothing between SELECT and FROM.
				if (index < pSpecificColList.Count -1 ) {
					pSpecificColumns = pSpecificColumns + ",";
				}
			}
			// Unlike the overload above, the inner joins here are chained: table1 to table2 on
			// pJoin1Column, then table2 to table3 on pJoin2Column.
			string queryString = string.Format("SELECT {12} FROM "
				+ "[{6}] INNER JOIN [{7}] ON [{6}].{0} = [{7}].{0} INNER JOIN [{8}]  ON [{7}].{1} = [{8}].{1} "
				+ "LEFT OUTER JOIN {9} ON {8}.{2} = {9}.{2} LEFT OUTER JOIN {10} ON {10}.{3} = {9}.{3} WHERE {4} = '{5}' {11}",
					pJoin1Column, pJoin2Column, pJoin3Column, pJoin4Column,
					pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pDatabaseTable4,
					pDatabaseTable5, pAddWhereString, pSpecificColumns);
			runQuery(queryString);
		}

		public void LoadDoubleOuterJoinDatabaseTableWithSpecificColumns(string pJoin1Column, string pJoin2Column,
			string pQueryColumnName, long pColumnNumericValue,
			string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString,
			string pData1, string pData2, string pData3, string pData4, string pData5)
		{
			string queryString = string.Format("SELECT {8},{9},{10},{11},{12} FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5);
			runQuery(queryString);
		}

		public void LoadDoubleOuterJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName,  long pColumnNumericValue,
		 string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1, string pData2,
		 string pData3, string pData4, string pData5, string pData6, string pData7,	string pData8, string pData9, string pData10)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14},{4}.{15},"
				+ "{4}.{16},{4}.{17}, {5}.*, {6}.* FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
				pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
				pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8, pData9, pData10);
			runQuery(queryString);
		}

		public void LoadDoubleOuterJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5, string pData6, string pData7, string pData8,
		  string pData9, string pData10, string pData11, string pData12)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14},{4}.{15}," +
				"{4}.{16},{4}.{17},{4}.{18},{4}.{19}, {5}.*, {6}.* FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) " +
				"LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
				pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
				pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8,
				pData9, pData10, pData11, pData12);

			runQuery(queryString);
		}

		public void LoadDoubleOuterJoinDatabaseTableException(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5, string pData6, string pData7, string pData8,
		  string pData9, string pData10, string pData11, string pData12, string pData13, string pData14, string pData15,
		  string pData16, string pData17, string pData18, string pData19, string pData20, string pData21, string pData22,
		  string pData23, string pData24, string pData25)
		{
			// Throws the assembled query as the exception message; nothing runs against the
			// database.
			throw new Exception(string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14},{4}.{15},"
					+ "{4}.{16},{4}.{17},{4}.{18},{4}.{19},{4}.{20},{4}.{21},{4}.{22},{4}.{23},{4}.{24},{4}.{25},"
					+ "{4}.{26},{4}.{27},{4}.{28},{4}.{29},{4}.{30},{4}.{31},{4}.{32}, {5}.*, {6}.* FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8, pData9, pData10,
					pData11, pData12, pData13, pData14, pData15, pData16, pData17, pData18, pData19, pData20, pData21, pData22,
					pData23, pData24, pData25));
		}

		public void LoadDoubleOuterJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5, string pData6, string pData7, string pData8,
		  string pData9, string pData10, string pData11, string pData12, string pData13, string pData14, string pData15,
		  string pData16, string pData17, string pData18, string pData19, string pData20, string pData21, string pData22,
		  string pData23, string pData24, string pData25, string pData26 = "")
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14},{4}.{15},"
					+ "{4}.{16},{4}.{17},{4}.{18},{4}.{19},{4}.{20},{4}.{21},{4}.{22},{4}.{23},{4}.{24},{4}.{25},"
					+ "{4}.{26},{4}.{27},{4}.{28},{4}.{29},{4}.{30},{4}.{31},{4}.{32},{4}.{33}, {5}.*, {6}.* FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8, pData9, pData10,
					pData11, pData12, pData13, pData14, pData15, pData16, pData17, pData18, pData19, pData20, pData21, pData22,
					pData23, pData24, pData25, pData26);
			runQuery(queryString);
		}

		public void LoadDoubleOuterJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		string pData2, string pData3, string pData4, string pData5, string pData6, string pData7, string pData8,
		string pData9, string pData10, string pData11, string pData12, string pData13, string pData14, string pData15,
		string pData16, string pData17, string pData18, string pData19)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14},{4}.{15},"
					+ "{4}.{16},{4}.{17},{4}.{18},{4}.{19},{4}.{20},{4}.{21},{4}.{22},{4}.{23},{4}.{24},{4}.{25},"
					+ "{4}.{26}, {5}.*, {6}.* FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8, pData9, pData10,
					pData11, pData12, pData13, pData14, pData15, pData16, pData17, pData18, pData19);
			runQuery(queryString);
		}

		public void LoadDoubleOuterJoinDatabaseTableException(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5, string pData6, string pData7, string pData8,
		  string pData9, string pData10, string pData11, string pData12, string pData13, string pData14, string pData15,
		  string pData16, string pData17, string pData18, string pData19)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13},{4}.{14},{4}.{15},"
					  + "{4}.{16},{4}.{17},{4}.{18},{4}.{19},{4}.{20},{4}.{21},{4}.{22},{4}.{23},{4}.{24},{4}.{25},"
					  + "{4}.{26}, {5}.*, {6}.* FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					  pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					  pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8, pData9, pData10,
					  pData11, pData12, pData13, pData14, pData15, pData16, pData17, pData18, pData19);
			// The query text is thrown, not run.
			throw new Exception(queryString);
		}

		public void LoadDoubleOuterJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string pData1,
		  string pData2, string pData3, string pData4, string pData5, string pData6)
		{
			string queryString = string.Format("SELECT {4}.{8},{4}.{9},{4}.{10},{4}.{11},{4}.{12},{4}.{13}, {5}.*, {6}.* FROM ({4} LEFT OUTER JOIN {5} ON {4}.{0} = {5}.{0}) LEFT OUTER JOIN {6} ON {5}.{1} = {6}.{1} WHERE {2} = '{3}' {7}",
					pJoin1Column, pJoin2Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2,
					pDatabaseTable3, pAddWhereString, pData1, pData2, pData3, pData4, pData5, pData6);
			runQuery(queryString);
		}

		/// <summary>
		/// LoadDoubleOuterJoinDatabaseTable - Load data from multiple database tables into 1 dataset.  Two conditions for data to be loaded.
		/// e.g. select * from tableA left outer join tableB on tableA.conditionColumn1 = tableB.conditionColumn1 left outer join tableC on
		/// tableB.conditionColumn2 = tableC.conditionColumn2
		/// </summary>
		/// <param name="pJoin1Column">Column from first table to join to second table</param>
		/// <param name="pJoin2Column">Column from second table to join to the third table</param>
		/// <param name="pQueryColumnName">Column from first table that provides the where condition for returned data</param>
		/// <param name="pColumnNumericValue">Value from first table that provides the where condition for returned data</param>
		/// <param name="pDatabaseTable1">The first table for the join - columns must have all unique names in query</param>
		/// <param name="pDatabaseTable2">The second table for the join - columns must have all unique names in query</param>
		/// <param name="pDatabaseTable3">The third table for the join - columns must have all unique names in query</param>
		/// <param name="pAddWhereString">Additional where clause for query</param>
		/// <param name="pData">Specific columns to be returned</param>
		public void LoadDoubleOuterJoinDatabaseTableSpecificColumns(string pJoin1Column, string pJoin2Column, string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pAddWhereString, string[] pData)
		{
			string queryString;
			string dataString = "";
			foreach (string data in pData) {
				dataString = dataString + data + ",";
			}
			// TrimEnd drops the last comma, along with any trailing commas in the final entry. An
			// empty pData leaves nothing between SELECT and FROM.
			queryString = "SELECT " + dataString.TrimEnd(',') + " FROM (" + pDatabaseTable1 + " LEFT OUTER JOIN "
				+ pDatabaseTable2 + " ON " + pDatabaseTable1 + "." + pJoin1Column + " = " + pDatabaseTable2 + "." + pJoin1Column + ") LEFT OUTER JOIN "
				+ pDatabaseTable3 + " ON " + pDatabaseTable2 + "." + pJoin2Column + " = " + pDatabaseTable3 + "." + pJoin2Column + " WHERE "
				+ pQueryColumnName + " = '" + pColumnNumericValue + "' " + pAddWhereString;
			runQuery(queryString);
		}

		public void LoadTripleOuterJoinDatabaseTableSpecificColumns(string pJoin1Column, string pJoin2Column,
			string pJoin3Column,
			string pQueryColumnName, long pColumnNumericValue,
			string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
			string pDatabaseTable4, string pAddWhereString,
			string pData1, string pData2, string pData3, string pData4, string pData5, string pData6,
			string pData7, string pData8, string pData9, string pData10, string pData11, string pData12,
			string pData13, string pData14, string pData15, string pData16, string pData17, string pData18,
			string pData19, string pData20, string pData21, string pData22, string pData23,
			string pData24, string pData25, string pData26, string pData27, string pData28, string pData29,
			string pData30, string pData31, string pData32, string pData33, string pData34,
			string pData35, string pData36, string pData37, string pData38, string pData39, string pData40,
			string pData41, string pData42, string pData43, string pData44, string pData45,
			string pData46, string pData47)
		{
			// pData1 to pData47 fill {10} to {56}, and the value is not quoted: WHERE col = 42.
			// Table4 is inner joined to table1 on pJoin3Column before the two outer joins.
			string queryString = string.Format("SELECT {10},{11},{12},{13},{14},{15},{16},{17},{18},{19},{20}," +
			"{21},{22},{23},{24},{25},{26},{27},{28},{29},{30},{31},{32},{33},{34},{35},{36},{37},{38},{39},{40}," +
			"{41},{42},{43},{44},{45},{46},{47},{48},{49},{50},{51},{52},{53},{54},{55},{56} FROM " +
				"{5} INNER JOIN {8} ON {8}.{2} = {5}.{2} LEFT OUTER JOIN {6} ON {5}.{0} = {6}.{0} LEFT OUTER JOIN {7} ON {6}.{1} = {7}.{1} " +
				"WHERE {3} = {4} {9}",
					pJoin1Column, pJoin2Column, pJoin3Column, pQueryColumnName, pColumnNumericValue, pDatabaseTable1,
					pDatabaseTable2, pDatabaseTable3, pDatabaseTable4, pAddWhereString,
					pData1, pData2, pData3, pData4, pData5, pData6, pData7, pData8, pData9, pData10,
					pData11, pData12, pData13, pData14, pData15, pData16, pData17, pData18, pData19, pData20,
					pData21, pData22, pData23, pData24, pData25, pData26, pData27, pData28, pData29, pData30,
					pData31, pData32, pData33, pData34, pData35, pData36, pData37, pData38, pData39, pData40,
					pData41, pData42, pData43, pData44, pData45, pData46, pData47);
			runQuery(queryString);
		}

		public void LoadTripleAllOuterJoinDatabaseTableSpecificColumns(string pJoin1Column, string pJoin2Column,
		  string pJoin3Column,
		  string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
		  string pDatabaseTable4, string pAddWhereString, string[] pData)
		{
			string queryString;
			string dataString = "";
			foreach (string data in pData)
			{
				dataString = dataString + data + ",";
			}
			// The column list becomes part of the format string before string.Format runs, so a
			// brace in any entry is read as a format item.
			queryString = "SELECT " + dataString.TrimEnd(',') + " FROM {5} LEFT OUTER JOIN {8} ON {8}.{2} = {5}.{2}" +
				" LEFT OUTER JOIN {6} ON {5}.{0} = {6}.{0}" +
				" LEFT OUTER JOIN {7} ON {6}.{1} = {7}.{1} WHERE {3} = {4} {9}";
			queryString = string.Format(queryString, pJoin1Column, pJoin2Column, pJoin3Column,
			  pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pDatabaseTable3,
				pDatabaseTable4, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadTripleOuterJoinDatabaseTableSpecificColumns(string pJoin1Column, string pJoin2Column,
			 string pJoin3Column,
			 string pQueryColumnName, long pColumnNumericValue,
			 string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
			 string pDatabaseTable4, string pAddWhereString, string[] pData)
		{
			string queryString;
			string dataString = "";
			foreach (string data in pData)
			{
				dataString = dataString + data + ",";
			}
			// Table1 to table2 and table2 to table3 are inner joins; only table4 is optional.
			queryString = "SELECT " + dataString.TrimEnd(',') + " FROM {5} INNER JOIN {6} ON {5}.{0} = {6}.{0}" +
				" INNER JOIN {7} ON {6}.{1} = {7}.{1}" +
				" LEFT OUTER JOIN {8} ON {7}.{2} = {8}.{2} WHERE {3} = {4} {9}";
			queryString = string.Format(queryString, pJoin1Column, pJoin2Column, pJoin3Column,
			  pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pDatabaseTable3,
				pDatabaseTable4, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadTripleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pJoin3Column,
		  string pQueryColumnName, int pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pDatabaseTable4, string pAddWhereString)
		{
			string queryString = string.Format("SELECT [{5}].*, [{6}].*, [{7}].*, [{8}].* FROM "
				+ "([{5}] INNER JOIN [{6}] ON [{5}].{0} = [{6}].{0}) INNER JOIN "
				+ "[{7}] ON [{6}].{1} = [{7}].{1} INNER JOIN [{8}] ON [{7}].{2} = [{8}].{2} WHERE {3} = '{4}' {9}",
					pJoin1Column, pJoin2Column, pJoin3Column, pQueryColumnName, pColumnNumericValue,
					pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pDatabaseTable4, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadTripleJoin2DatabaseTable(string pJoin1Column, string pJoin2Column, string pJoin3Column,
		  string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pDatabaseTable4, string pAddWhereString)
		{
			// Table4 joins to table1 on pJoin3Column, where the int overload above joins it to
			// table3.
			string queryString = string.Format("SELECT [{5}].*, [{6}].*, [{7}].*, [{8}].* FROM "
			+ "([{5}] INNER JOIN [{6}] ON [{5}].{0} = [{6}].{0}) INNER JOIN "
			+ "[{7}] ON [{6}].{1} = [{7}].{1} INNER JOIN [{8}] ON [{5}].{2} = [{8}].{2} WHERE {3} = '{4}' {9}",
					pJoin1Column, pJoin2Column, pJoin3Column, pQueryColumnName, pColumnNumericValue,
					pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pDatabaseTable4, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadTripleJoin3DatabaseTable(string pJoin1Column, string pJoin2Column, string pJoin3Column,
		  string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pDatabaseTable4, string pAddWhereString)
		{
			// Here table4 joins to table2.
			string queryString = string.Format("SELECT [{5}].*, [{6}].*, [{7}].*, [{8}].* FROM "
			+ "([{5}] INNER JOIN [{6}] ON [{5}].{0} = [{6}].{0}) INNER JOIN "
			+ "[{7}] ON [{6}].{1} = [{7}].{1} INNER JOIN [{8}] ON [{6}].{2} = [{8}].{2} WHERE {3} = '{4}' {9}",
					pJoin1Column, pJoin2Column, pJoin3Column, pQueryColumnName, pColumnNumericValue,
					pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pDatabaseTable4, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadTripleOuterJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pJoin3Column,
			string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pDatabaseTable4, string pAddWhereString)
		{
			string queryString = string.Format("SELECT [{5}].*, [{6}].*, [{7}].*, [{8}].* FROM "
			+ "([{5}] LEFT OUTER JOIN [{6}] ON [{5}].{0} = [{6}].{0}) LEFT OUTER JOIN "
			+ "[{7}] ON [{6}].{1} = [{7}].{1} LEFT OUTER JOIN [{8}] ON [{7}].{2} = [{8}].{2} WHERE {3} = '{4}' {9}",
					pJoin1Column, pJoin2Column, pJoin3Column, pQueryColumnName, pColumnNumericValue,
					pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pDatabaseTable4, pAddWhereString);

			runQuery(queryString);
		}

		/// <summary>
		/// Load specific columns from six tables, three inner joined and three outer joined
		/// </summary> 
		/// <param name="pJoin1Column"></param>
		/// <param name="pJoin2Column"></param>
		/// <param name="pJoin3Column"></param>
		/// <param name="pJoin4Column"></param>
		/// <param name="pJoin5Column"></param>
		/// <param name="pQueryColumnName"></param>
		/// <param name="pColumnNumericValue"></param>
		/// <param name="pDatabaseTable1"></param>
		/// <param name="pDatabaseTable2"></param>
		/// <param name="pDatabaseTable3"></param>
		/// <param name="pDatabaseTable4"></param>
		/// <param name="pDatabaseTable5"></param>
		/// <param name="pDatabaseTable6"></param>
		/// <param name="pAddWhereString"></param>
		/// <param name="pData"></param>
		public void LoadSextetOuterJoinDatabaseTableSpecificColumns(string pJoin1Column, string pJoin2Column,
		 string pJoin3Column, string pJoin4Column, string pJoin5Column,
		 string pQueryColumnName, long pColumnNumericValue,
		 string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3,
		 string pDatabaseTable4, string pDatabaseTable5, string pDatabaseTable6, string pAddWhereString, string[] pData)
		{
			string queryString;
			string dataString = "";
			foreach (string data in pData)
			{
				dataString = dataString + data + ",";
			}
			// Nested ON clauses again: [{8}] joins [{9}] on pJoin1Column, then [{7}] joins that
			// result on pJoin2Column, and the three outer joins follow.
			queryString = "SELECT " + dataString.TrimEnd(',') + " FROM [{7}] INNER JOIN [{8}] INNER JOIN [{9}] "
				+ "ON [{8}].{0} = [{9}].{0} ON [{7}].{1} = [{9}].{1} LEFT OUTER JOIN [{12}] on [{12}].{4} = {8}.{4}"
				+ " LEFT OUTER JOIN [{11}] ON [{8}].{3} = [{11}].{3}"
				+ " LEFT OUTER JOIN [{10}] ON [{10}].{2} = [{11}].{2}"
				+ " WHERE {5} = '{6}' {13}";

			queryString = string.Format(queryString, pJoin1Column, pJoin2Column, pJoin3Column, pJoin4Column, pJoin5Column,
			  pQueryColumnName, pColumnNumericValue, pDatabaseTable1, pDatabaseTable2, pDatabaseTable3,
				pDatabaseTable4, pDatabaseTable5, pDatabaseTable6, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadTripleOuterJoinDatabaseTable(string pJoin1aColumn, string pJoin1bColumn, string pJoin2Column, string pJoin3Column,
		  string pQueryColumnName, int pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pDatabaseTable4, string pAddWhereString)
		{
			// {10} is pJoin1bColumn, placed last in the arguments: table1's pJoin1aColumn is
			// matched to table2's pJoin1bColumn.
			string queryString = string.Format("SELECT [{5}].*, [{6}].*, [{7}].*, [{8}].* FROM "
			+ "([{5}] LEFT OUTER JOIN [{6}] ON [{5}].{0} = [{6}].{10}) LEFT OUTER JOIN "
			+ "[{7}] ON [{6}].{1} = [{7}].{1} LEFT OUTER JOIN [{8}] ON [{7}].{2} = [{8}].{2} WHERE {3} = '{4}' {9}",
					pJoin1aColumn, pJoin2Column, pJoin3Column, pQueryColumnName, pColumnNumericValue,
					pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pDatabaseTable4, pAddWhereString, pJoin1bColumn);
			runQuery(queryString);
		}

		public void LoadTripleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pJoin3Column,
		  string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pDatabaseTable4, string pAddWhereString)
		{
			string queryString = string.Format("SELECT [{5}].*, [{6}].*, [{7}].*, [{8}].* FROM "
			+ "([{5}] INNER JOIN [{6}] ON [{5}].{0} = [{6}].{0}) INNER JOIN "
			+ "[{7}] ON [{6}].{1} = [{7}].{1} INNER JOIN [{8}] ON [{7}].{2} = [{8}].{2} WHERE {3} = '{4}' {9}",
					pJoin1Column, pJoin2Column, pJoin3Column, pQueryColumnName, pColumnNumericValue,
					pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pDatabaseTable4, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadTripleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pJoin3Column,
		  string pQueryColumnName, string pColumnStringValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pDatabaseTable4, string pAddWhereString)
		{

			// The string value is placed in quotes as given.
			string queryString = string.Format("SELECT [{5}].*, [{6}].*, [{7}].*, [{8}].* FROM "
			+ "([{5}] INNER JOIN [{6}] ON [{5}].{0} = [{6}].{0}) INNER JOIN "
			+ "[{7}] ON [{6}].{1} = [{7}].{1} INNER JOIN [{8}] ON [{7}].{2} = [{8}].{2} WHERE {3} = '{4}' {9}",
					pJoin1Column, pJoin2Column, pJoin3Column, pQueryColumnName, pColumnStringValue,
					pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pDatabaseTable4, pAddWhereString);
			runQuery(queryString);
		}

		public void LoadQuadrupleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pJoin3Column, string pJoin4Column,
		  string pQueryColumnName, int pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pDatabaseTable4, string pDatabaseTable5,
		  string pAddWhereString)
		{
			// Four chained inner joins, so a row needs a match in all five tables.
			string queryString = string.Format("SELECT {6}.*, {7}.*, {8}.*, {9}.*, {10}.* FROM "
			+ "({6} INNER JOIN {7} ON {6}.{0} = {7}.{0}) INNER JOIN "
			+ "{8} ON {7}.{1} = {8}.{1} INNER JOIN {9} ON {8}.{2} = {9}.{2} INNER JOIN {10} ON {9}.{3} = {10}.{3} WHERE {4} = '{5}' {11}",
					pJoin1Column, pJoin2Column, pJoin3Column, pJoin4Column,
					pQueryColumnName, pColumnNumericValue,
					pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pDatabaseTable4, pDatabaseTable5,
					pAddWhereString);
			runQuery(queryString);
		}

		public void LoadQuadrupleJoinDatabaseTable(string pJoin1Column, string pJoin2Column, string pJoin3Column, string pJoin4Column,
		  string pQueryColumnName, long pColumnNumericValue,
		  string pDatabaseTable1, string pDatabaseTable2, string pDatabaseTable3, string pDatabaseTable4, string pDatabaseTable5,
		  string pAddWhereString)
		{
			string queryString = string.Format("SELECT {6}.*, {7}.*, {8}.*, {9}.*, {10}.* FROM "
			+ "({6} INNER JOIN {7} ON {6}.{0} = {7}.{0}) INNER JOIN "
			+ "{8} ON {7}.{1} = {8}.{1} INNER JOIN {9} ON {8}.{2} = {9}.{2} INNER JOIN {10} ON {9}.{3} = {10}.{3} WHERE {4} = '{5}' {11}",
					pJoin1Column, pJoin2Column, pJoin3Column, pJoin4Column,
					pQueryColumnName, pColumnNumericValue,
					pDatabaseTable1, pDatabaseTable2, pDatabaseTable3, pDatabaseTable4, pDatabaseTable5,
					pAddWhereString);
			runQuery(queryString);
		}

		#region Query Execution (runQuery)

		/// <summary>
		/// Every Load method sends its SQL through here. Failures never reach the caller: they are
		/// logged and ds keeps whatever it held before, so an empty or stale ds is the only sign
		/// that a query failed.
		/// </summary>
		private void runQuery(string queryString)
		{
			try
			{
				// A new adapter is built per query and stored in sqlAdapt, the same field
				// AddBinary uses, so the field only ever holds the most recent adapter.
				sqlAdapt = new SqlDataAdapter(queryString, sqlConnect);
				//default = 30 seconds
                sqlAdapt.SelectCommand.CommandTimeout = 120;
				// The query runs on sqlConnect, not on the transaction's connection, so it is not
				// part of daTransaction even while one is open.
				sqlConnect.Open();
				// Fill without a table name writes into the table called "Table". On a second
				// query through the same instance that table already exists, so the new rows are
				// appended to ds.Tables[0] after the old ones instead of replacing them. ds must
				// be replaced or cleared between lookups for Rows[0] and CheckSingleRow to see
				// only the new result.
				sqlAdapt.Fill(ds);
				sqlConnect.Close();
			}
			catch (Exception e)
			{
				// A failed read still ends any open transaction. Later transactional calls then
				// find transactionStarted false and log that they were called wrongly.
				if (transactionStarted)
				{
					RollbackTransaction();
				}
				// Close is allowed on a connection that is already closed, so this covers a
				// failure in Open as well as in Fill.
				sqlConnect.Close();
				string debug = string.Format("Failed on query {0}", queryString);
				ErrorLog LogError = new ErrorLog(e, debug);
			}
		}

		#endregion
	}
}
