/*
 * Reads and writes a herd's records through DataAccess: listing its animals and bulls, inserting
 * or updating the herd row, and queuing animals with AddToHerd until WriteToDatabase stores them
 * in one transaction. ClearData deletes the herd's animals with their lifecycle records and event
 * rows, and LoadFromAPHIS then fills the herd again from a government download. doMoves turns
 * joined animal and movement rows into one flock register line per movement.
 */
using System;
using System.Collections;
using System.Data;
using DatabaseInteraction;
using Utilities;

namespace AnimalManager
{
	public partial class Herd
	{
		/// <summary>
		/// Every animal the herd has held, whatever its state
		/// </summary>
		public DataSet ListAllHerd()
		{
			DataAccess da = new DataAccess();
			// Only rows whose Superceded column is '0' are loaded.
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, "Superceded = '0'", "Animal");
			DataTable dt = da.ds.Tables[0];
			FormatForDisplay(ref dt);
			return da.ds;
		}

		/// <summary>
		/// The bulls of the herd with their tags
		/// </summary>
		public DataTable ListTableBullEarTags()
		{
			// The sex is matched by the enum's integer value written as text.
			string where = string.Format("Superceded = '0' AND Sex = '{0}'", (int)eAnimalSex.Bull);
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, where, "Animal");
			return da.ds.Tables[0];
		}

		/// <summary>
		/// Write the herd row, and for a new herd its breeding settings
		/// </summary>
		public void WriteHerdToDatabase(DataAccess pDa, bool pTransaction, bool pNewHerd)
		{
			// An insert names InternalHerdID as a column, while an update uses it only in the
			// WHERE clause.
			SqlStringBuilder ssb = new SqlStringBuilder(pNewHerd ? eSqlStringType.Insert : eSqlStringType.Update);
			if (pNewHerd)
			{
				ssb.AddNameValue("InternalHerdID", internalHerdID);
			}
			ssb.AddNameValue("EnterpriseID", enterpriseID);
			ssb.AddNameValue("MinistryHerdNumber", ministryHerdNumber);
			ssb.AddNameValue("ClientRefNo", clientRefNo);
			ssb.AddNameValue("FriendlyName", friendlyName);
			ssb.AddNameValue("BTDeviceName", bTDeviceName);
			ssb.AddNameValue("BTWeigherDeviceName", bTWeigherDeviceName);
			ssb.AddNameValue("BTWeigherDeviceType", bTWeigherDeviceType);
			ssb.AddNameValue("BTReaderDeviceType", bTReaderDeviceType);
			ssb.AddNameValue("GovUsername", govUsername);
			ssb.AddNameValue("GovPassword", govPassword);
			ssb.AddNameValue("GovGatewayUsername", govGatewayUsername);
			ssb.AddNameValue("GovGatewayPassword", govGatewayPassword);
			ssb.AddNameValue("BcmsLocID", bcmsLocID);
			ssb.AddNameValue("Ppsn", ppsn);
			ssb.AddNameValue("Vat", vat);
			ssb.AddNameValue("Cro", cro);
			ssb.AddNameValue("Pac", pac);
			ssb.AddNameValue("HerdType", herdType);
			ssb.AddNameValue("GovType", govType);
			// LastNameValue must be the final pair added, so any new column goes above it.
			ssb.LastNameValue("Capacity", capacity);

			if (pNewHerd)
			{
				pDa.InsertRow(string.Format("INSERT INTO [Herd] ({0}) VALUES ({1})", ssb.Columns, ssb.Values), pTransaction);
				// Breed settings go through the same DataAccess as the herd row, and only for a
				// new herd whose breedInfo is set.
				if (breedInfo != null)
				{
					breedInfo.AddToDatabaseTransaction(pDa);
				}
			}
			else
			{
				pDa.UpdateTable(string.Format("UPDATE [Herd] SET {0} WHERE InternalHerdID = '{1}'", ssb.SetString, internalHerdID), pTransaction, true);
			}
		}

		/// <summary>
		/// Add an animal to those waiting to be written with WriteToDatabase
		/// </summary>
		public void AddToHerd(Animal pAnimal)
		{
			herdArray.Add(pAnimal);
		}

		/// <summary>
		/// Write the animals added with AddToHerd, in one transaction
		/// </summary>
		public void WriteToDatabase()
		{
			DataAccess da = new DataAccess();
			// Every queued animal joins the one transaction, and the queue is cleared only after
			// the commit. If an animal's write or the commit throws, the animals stay queued.
			da.StartTransaction();
			for (int i = 0; i < herdArray.Count; i++)
			{
				((Animal)herdArray[i]).AddToDatabaseTransaction(da);
			}
			da.CommitTransaction();
			herdArray.Clear();
		}

		/// <summary>
		/// Remove the herd's animals and their events, before the herd is loaded again from the government database
		/// </summary>
		public void ClearData()
		{
			DataAccess da = new DataAccess();
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, "Animal");
			DataTable animals = da.ds.Tables[0];

			// Reads use their own DataAccess objects, while every delete goes through this one
			// transaction. Rows are removed in this order: each event's treatment, breeding and
			// beef rows, then the animal's lifecycle records, then all of the herd's animals, and
			// they are committed together.
			DataAccess daDelete = new DataAccess();
			daDelete.StartTransaction();
			for (int i = 0; i < animals.Rows.Count; i++)
			{
				// The cast needs InternalAnimalID to come back as a 64-bit integer.
				long internalAnimalID = (long)animals.Rows[i]["InternalAnimalID"];
				DataAccess daEvents = new DataAccess();
				daEvents.LoadDatabaseTable("InternalAnimalID", internalAnimalID, "LifecycleRecord");
				for (int j = 0; j < daEvents.ds.Tables[0].Rows.Count; j++)
				{
					long lifecycleEventID = (long)daEvents.ds.Tables[0].Rows[j]["LifecycleEventID"];
					daDelete.ClearDatabaseTableTransaction("LifecycleEventID", lifecycleEventID, "VetinaryTreatment");
					daDelete.ClearDatabaseTableTransaction("LifecycleEventID", lifecycleEventID, "BreedingEvent");
					daDelete.ClearDatabaseTableTransaction("LifecycleEventID", lifecycleEventID, "BeefEvent");
				}
				daDelete.ClearDatabaseTableTransaction("InternalAnimalID", internalAnimalID, "LifecycleRecord");
			}
			daDelete.ClearDatabaseTableTransaction("InternalHerdID", internalHerdID, "Animal");
			daDelete.CommitTransaction();
		}

		/// <summary>
		/// Create the herd's animals from its APHIS herd list
		/// </summary>
		public void LoadFromAPHIS(string pUsername, string pPassword, string pMinistryHerdNumber)
		{
			ExternalInterfaceManager.APHIS aphis = new ExternalInterfaceManager.APHIS(pMinistryHerdNumber);
			aphis.Authenticate(pUsername, pPassword);
			// If authentication fails, nothing is downloaded and no error is raised here.
			if (aphis.IsAuthenticated)
			{
				aphis.InitialDownload(internalHerdID, pMinistryHerdNumber, false);
			}
		}

		/// <summary>
		/// Add a row for each movement of individually tagged animals of the type given to the flock register's move table
		/// </summary>
		private void doMoves(eSheepMovementType pMoveType, ref DataTable pMoveTable, string pWhere, ref int pMoveOn, ref int pMoveOff)
		{
			// The join key column depends on the movement direction.
			string uniqueKey = pMoveType == eSheepMovementType.In ? "MovementInID" : "MovementOutID";
			string where = string.Format("{0} AND B.MoveType = '{1}' AND A.Superceded = '0'", pWhere, (int)pMoveType);

			DataAccess da = new DataAccess();
			da.LoadJoinDatabaseTable(uniqueKey, "MovementID", "A.InternalHerdID", internalHerdID, "Animal", "SheepMovement", where);
			DataView dv = new DataView(da.ds.Tables[0]);
			// Sorting puts the rows of one movement next to each other with their tags in
			// ascending order, so the first and last rows of a group give its tag range.
			dv.Sort = "MovementID, NationalID";

			int i = 0;
			while (i < dv.Count)
			{
				long movementID = (long)dv[i]["MovementID"];
				int first = i;
				while (i < dv.Count && (long)dv[i]["MovementID"] == movementID)
				{
					i++;
				}
				// For example, rows for movement 5 with tags A, B, C and movement 7 with tag D
				// give two lines: Number 3 with range "A - C", then Number 1 with range "D - D".
				int number = i - first;

				DataRow row = pMoveTable.NewRow();
				row["Date"] = dv[first]["MoveDate"];
				row["Type"] = pMoveType;
				row["Number"] = number;
				row["TagRange"] = dv[first]["NationalID"].ToString().Trim() + " - " + dv[i - 1]["NationalID"].ToString().Trim();
				string movement = dv[first]["DestinationSource"].ToString().Trim() + " " + dv[first]["MoveDocumentNumber"].ToString().Trim();
				// The counters are added to and never reset, so they keep totals across calls for
				// both directions.
				if (pMoveType == eSheepMovementType.In)
				{
					pMoveOn += number;
					row["MovementOn"] = movement;
				}
				else
				{
					pMoveOff += number;
					row["MovementOff"] = movement;
				}
				pMoveTable.Rows.Add(row);
			}
		}
	}
}
