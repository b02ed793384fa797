/*
 * Stores one enterprise's login and producer code for a beef processor, keyed by EnterpriseID, and
 * moves that record to and from the AbattoirDetails table. SetValues fills the fields.
 * AddToDatabase, AddToDatabaseTransaction and UpdateDatabase all pass through writeToDatabase,
 * which builds the column list with SqlStringBuilder. LoadFromDatabase reads the row back and sets
 * EntryExists when a row exists.
 */
using System;

using Utilities;
using DatabaseInteraction;

namespace ExternalInterfaceManager
{
	public class AbattoirDetails
	{
		private long enterpriseID;
		/// <summary>
		/// Holds the eBeefProcessorType value cast to int by SetValues, and that int is the value
		/// written to the ProcessorName column.
		/// </summary>
		private int processorName;
		private string username;
		private string password;
		private string producerCode;
		/// <summary>
		/// Only LoadFromDatabase sets this, and only to true when a row is found; otherwise it
		/// keeps the default false.
		/// </summary>
		public bool EntryExists;

		public long EnterpriseID
		{
			get {return enterpriseID;}
			set {enterpriseID = value;}
		}
		public int ProcessorName
		{
			get {return processorName;}
			set {processorName = value;}
		}
		public string Username
		{
			get {return username;}
			set {username = value;}
		}
		public string Password
		{
			get {return password;}
			set {password = value;}
		}
		public string ProducerCode
		{
			get {return producerCode;}
			set {producerCode = value;}
		}

		public AbattoirDetails(long pEnterpriseID)	:base()
		{
			enterpriseID = pEnterpriseID;
		}
		public void SetValues(eBeefProcessorType pProcessorName,
			string pUsername, string pPassword, string pProducerCode)
		{
			processorName = (int)pProcessorName;
			username = pUsername;
			password = pPassword;
			producerCode = pProducerCode;
		}

		/// <summary>
		/// Writes the insert on the caller's DataAccess with the transaction flag true. The caller
		/// owns that DataAccess, while the two methods below each create their own and pass false.
		/// </summary>
		public void AddToDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(true, pDa, true);
		}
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

		/// <summary>
		/// pNewEntry picks INSERT or UPDATE. The same five name/value pairs feed both, and
		/// LastNameValue marks the final pair.
		/// </summary>
		private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
		{
			SqlStringBuilder sqlBuild;
			if (pNewEntry)
			{
				sqlBuild = new SqlStringBuilder(eSqlStringType.Insert);
			}
			else
			{
				sqlBuild = new SqlStringBuilder(eSqlStringType.Update);
			}
			sqlBuild.AddNameValue("EnterpriseID", enterpriseID);
			sqlBuild.AddNameValue("ProcessorName", processorName);
			sqlBuild.AddNameValue("Username", username);
			sqlBuild.AddNameValue("Password", password);
			sqlBuild.LastNameValue("ProducerCode", producerCode);

			string sql;
			if (pNewEntry)
			{
				sql = String.Format("INSERT INTO [AbattoirDetails] ({0}) VALUES ({1})",
					sqlBuild.Columns, sqlBuild.Values);
				pDa.InsertRow(sql, pTransaction);
			}
			else
			{
				// Every column, EnterpriseID included, goes into the SET clause, and the row is
				// matched on the current enterpriseID.
				sql = String.Format("UPDATE [AbattoirDetails] SET {0} WHERE EnterpriseID = '{1}'",
					sqlBuild.SetString, enterpriseID);
				pDa.UpdateTable(sql, pTransaction, true);
			}
		}

		public void LoadFromDatabase()
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("EnterpriseID", enterpriseID, "AbattoirDetails");
			// With no matching row the method returns early, leaving the fields as they were and
			// EntryExists false.
			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return;
			}
			EntryExists = true;
			// The message passed to CheckSingleRow names this enterprise. PopulateVariables then
			// copies the loaded columns into this object's fields.
			da.CheckSingleRow(String.Format("Viewing Abattoir details enterprise {0}", enterpriseID));
			da.PopulateVariables(this);
		}
	}
}
