/*
 * Records and lists lameness treatments for a herd, reusing HerdEvent's properties. The detailed
 * constructor copies its arguments into properties and saves them at once through
 * DataAccess.SetBatchLameness. ListTreatments reads a date range through a stored procedure and
 * adds readable text columns for treatment type, lameness cause, sheep category and done date.
 */
using System;
using System.Data;
using DatabaseInteraction;
using IDManagement;

namespace AnimalManager
{
	public class HerdTreatment : HerdEvent
	{
        public Int64 InternalHerdEventID { get; set; }
        public Int32 LamenessCause { get; set; }
        public Int32 TreatmentType { get; set; }
      
        public bool NewPasture { get; set; }
        public HerdTreatment(Int64 pInternalHerdID)
        {
            this.HerdId = pInternalHerdID;
        }

        /// <summary>
        /// Construction saves the record: a HerdTreatment built this way is stored through
        /// SetBatchLameness as soon as it is created.
        /// </summary>
        public HerdTreatment(Int32 pNoOfAnimals, Int32 pNoOfEwes, Int32 pNoOfLambs, Int32 pSheepCategory, Int64 pHerdID, Int64 pUserID, DateTime pDoneDate, String pNotes, Int32 pLamenessCause, Int32 pTreatmentType, Boolean pNewPasture)
        {
            this.NoOfAnimals = pNoOfAnimals;
            this.NoOfEwes = pNoOfEwes;
            this.NoOfLambs = pNoOfLambs;
            // The sheep category goes into the inherited AnimalId property and is passed in that
            // argument position.
            this.AnimalId = pSheepCategory;
            this.HerdId = pHerdID;
            this.UserId = pUserID;
            this.Date = pDoneDate;
            this.Notes = pNotes;
            this.LamenessCause = pLamenessCause;
            this.TreatmentType = pTreatmentType;
            this.NewPasture = pNewPasture;
            DataAccess dataAccess = new DataAccess();
            dataAccess.SetBatchLameness(NoOfAnimals, NoOfEwes, NoOfLambs, AnimalId, HerdId, UserId, Date, Notes, LamenessCause, TreatmentType, NewPasture);
        }

        /// <summary>
        /// List all treatments between 2 dates
        /// </summary>
        public DataTable ListTreatments(DateTime pFromDate, DateTime pToDate, Int64 herdID)
        {
            
            DataAccess da = new DataAccess( );
            // Unlike ListScores, this call takes no type filter, only the date range and herdID.
            DataTable dt = da.LoadDateRangeStoredProcedures(pFromDate, pToDate, herdID, "GetHerdTreatmentRecords");
            formatForDisplay(ref dt);
            return dt;
        }

        /// <summary>
        /// Its own private helper, separate from HerdEvent's; it uses the "SheepCategories" list,
        /// not "FlockSheepCategory".
        /// </summary>
        private void formatForDisplay(ref DataTable pDt)
        {
           
            ListManager typeLm = new ListManager("TreatmentType");
            ListManager lamenessLm = new ListManager("LamenessCause");
            ListManager sheepCatLm = new ListManager("SheepCategories");
            pDt.Columns.Add("TreatmentTypeText", typeof(string));
            pDt.Columns.Add("LamenessCauseText",typeof(string));
            pDt.Columns.Add("SheepCategoriesText", typeof(string));
            pDt.Columns.Add("DoneDateText", typeof(string));
            for (var i = 0; i < pDt.Rows.Count; i++)
            {
                pDt.Rows[i]["TreatmentTypeText"] = typeLm.GetName(pDt.Rows[i]["TreatmentTypeID"].ToString());
                pDt.Rows[i]["LamenessCauseText"] = lamenessLm.GetName(pDt.Rows[i]["LamenessCauseID"].ToString());
                pDt.Rows[i]["SheepCategoriesText"] = sheepCatLm.GetName(pDt.Rows[i]["SheepCategoryID"].ToString());
                // The cast needs a DateTime in DoneDate; a DBNull value throws
                // InvalidCastException.
                pDt.Rows[i]["DoneDateText"] = ((DateTime)pDt.Rows[i]["DoneDate"]).ToShortDateString();
            }
        }
        
 	}
}
