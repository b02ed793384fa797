#region Class Documetation
/// <summary>
/// Summary description for Event.
/// </summary>
/// <remarks>
/// <para>FileName: AuditEvent.cs</para>
/// <para>Version: 1.3</para>
/// </remarks>
#endregion
using System;
using System.Data;
using System.Data.SqlClient;
namespace AuditManager
{
	/// <summary>
	/// Represents one scored audit event keyed by entity type, audit type, entity ID, audit item ID
	/// and done date. The constructor stores the key and, when a matching AuditEvent row already
	/// exists, loads its score and user ID and sets Exists. SetScore changes those two values, and
	/// the Add or Update methods then write every column through writeToDatabase as an insert or as
	/// an update matched on the same five keys. The parameterless Add and Update methods run in
	/// their own transaction, while the Transaction variants join one the caller has already
	/// started.
	/// </summary>
	public class AuditEvent
	{
		#region declarations
		private int entityType;
		private int auditType;
		private long entityID;
		private long auditItemID;
		private DateTime doneDate;
		public long internalUserID;
		private double score;
		private DateTime dateLastUpdated;
		public bool Exists;
		#endregion

		#region constructor
		public AuditEvent(eAuditType pAuditType, eAuditEntityType pEntityType, DateTime pDoneDate, long pEntityID, long pAuditItemID)
		{
			this.entityType = (int)pEntityType;
			this.auditType = (int)pAuditType;
			this.entityID = pEntityID;
			this.doneDate = pDoneDate;
			this.auditItemID = pAuditItemID;
			DataRow lRow = null;
			// Pass the details in so the collection can override them .
			if (checkForExisting(out lRow))
			{
				// These casts need non-null values of those column types, because a DBNull value
				// here throws InvalidCastException.
				score = (Double)lRow["Score"];
				internalUserID = (Int64)lRow["InternalUserID"];
				Exists = true;
			}
		}
		#endregion//constructor

		#region public functions
		public void SetScore(double pScore, long pUserID)
		{
			score = pScore;
			this.internalUserID = pUserID;
		}
		private bool checkForExisting(out DataRow pRow)
		{
			pRow = null;
			string msg;
			// A zero in any of these four key values is logged, but the lookup below still goes
			// ahead.
			if (this.entityType == 0 || auditType == 0 || entityID == 0 || this.auditItemID == 0)
			{
				Exception ex = new Exception();
				msg = string.Format("No types or entity  ID set " + entityType +"-"+auditType+"-"+ entityID+"-"+this.auditItemID, "");
				new Utilities.ErrorLog(ex, msg);
			}
			DatabaseInteraction.DataAccess lDao = new DatabaseInteraction.DataAccess();
			// The date is formatted with the same culture constant as in the update's WHERE
			// clause, so the lookup and the update match the same stored value.
			string lWhere = string.Format("EntityType = {0} and DoneDate = '{1}' and AuditType = {2} and AuditItemID = {3}",
			                              entityType, doneDate.ToString(Utilities.SystemConstants.CULTURE), auditType,
			                              auditItemID);
			lDao.LoadWhereDatabaseTable("EntityID", entityID, lWhere, "AuditEvent");
			if (lDao.ds.Tables[0].Rows.Count == 0)
				return false;
				
			// This message goes to CheckSingleRow for the case where more than one row shares the
			// key, and the first row is used afterwards.
			msg = string.Format("Problem with unique Audit events with Type {0} TimeStamp {1} EntityID {2} EntityID {3} Number of rows {4}",
			                    auditType,doneDate.ToShortDateString(),entityID, entityType, lDao.ds.Tables[0].Rows.Count);
			lDao.CheckSingleRow(msg);
			pRow = lDao.ds.Tables[0].Rows[0];
					return true;

		}

		public void AddToDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
		{
			writeToDatabase(pDa,true, true);
		}
		public void AddToDatabase()
		{
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
			// The commit only runs if the write returns without throwing.
			lDa.StartTransaction();
			this.AddToDatabaseTransaction(lDa);
			lDa.CommitTransaction();
		}
		public void UpdateDatabaseTransaction(DatabaseInteraction.DataAccess pDa)
		{
			writeToDatabase(pDa,true, false);
		}
		public void UpdateDatabase()
		{
			DatabaseInteraction.DataAccess lDa = new DatabaseInteraction.DataAccess();
			lDa.StartTransaction();
			this.UpdateDatabaseTransaction(lDa);
			lDa.CommitTransaction();
		}
		#endregion //public functions

		#region private functions
		private void writeToDatabase(DatabaseInteraction.DataAccess pDa, bool pTransaction, bool pNewEntry)
		{
			// Each write, whether insert or update, stamps the current local time as the
			// last-updated value.
			dateLastUpdated = DateTime.Now;
			DatabaseInteraction.SqlStringBuilder lSqlBuilder;
			if (pNewEntry)
				lSqlBuilder = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Insert);
			else 
				lSqlBuilder = new DatabaseInteraction.SqlStringBuilder(DatabaseInteraction.eSqlStringType.Update);
			lSqlBuilder.AddNameValue("EntityID",entityID);
			lSqlBuilder.AddNameValue("EntityType",entityType);
			lSqlBuilder.AddNameValue("AuditType",auditType);
			lSqlBuilder.AddNameValue("Score",score);
			lSqlBuilder.AddNameValue("AuditItemID",auditItemID);
			lSqlBuilder.AddNameValue("DoneDate",doneDate);
			lSqlBuilder.AddNameValue("DateLastUpdated",dateLastUpdated);
			lSqlBuilder.LastNameValue("InternalUserID",internalUserID);
			string lSql;
			if(pNewEntry)
			{
				lSql = string.Format("INSERT INTO [AuditEvent] ({0}) VALUES ({1})",lSqlBuilder.Columns,lSqlBuilder.Values);
				pDa.InsertRow(lSql,pTransaction);
			}
			else
			{
				// The key columns are also in the SET list, so an update rewrites them with their
				// unchanged values.
				lSql = string.Format("UPDATE [AuditEvent] SET {0} WHERE AuditType = {1} and DoneDate = '{2}' and EntityID = {3} and EntityType = {4} and AuditItemID = {5}",
				                     lSqlBuilder.SetString,auditType,doneDate.ToString(Utilities.SystemConstants.CULTURE),entityID, entityType, auditItemID);
				pDa.UpdateTable(lSql,pTransaction,true);
			}
		}
		#endregion
	}
}
