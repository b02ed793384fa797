/*
 * Holds herd-level event data such as field size, pasture and scores zero to five, and reads score
 * records back for display. The long constructor does not fill the properties: it passes its
 * arguments directly to DataAccess.SetFlockMobility. ListScores reads records through a stored
 * procedure and adds a sheep-category text column. HerdTreatment builds on these properties.
 */
using System;
using System.Data;
using IDManagement;
using DatabaseInteraction;
using Utilities;

namespace AnimalManager
{
    public class HerdEvent
    {
        public Int64 HerdId { get; set; }
        public Int64 UserId { get; set; }
        public Int64 FieldSize { get; set; }
        public DateTime Date { get; set; }
        public Int32 NoOfAnimals { get; set; }

        public Int32 NoOfEwes { get; set; }
        public Int32 NoOfLambs { get; set; }

        public Int32 PastureType { get; set; }
        public Int32 PastureLength { get; set; }
       
        public Int32 AnimalId { get; set; }

        public Int32 ScoreZero { get; set; }

        public Int32 ScoreOne { get; set; }

        public Int32 ScoreTwo { get; set; }

        public Int32 ScoreThree { get; set; }

        public Int32 ScoreFour { get; set; }

        public Int32 ScoreFive { get; set; }
        public String TypeofScore { get; set; }
        public String Notes { get; set; }

        public HerdEvent()
        {
        }

        public HerdEvent(Int64 pInternalHerdID)
        {
            this.HerdId = pInternalHerdID;
        }

        /// <summary>
        /// The arguments are written through SetFlockMobility but are not copied into this object's
        /// properties, which keep their defaults; typeofScore is optional and passed through as
        /// given.
        /// </summary>
        public HerdEvent(Int64 herId, Int64 userId, Int64 fieldSize, DateTime date, Int32 noOfAnimals, Int32 pastureType,
                        Int32 pastureLength, Int32 animalId, Int32 scoreZero, Int32 scoreOne, Int32 scoreTwo, Int32 scoreThree, Int32 scoreFour,
                        Int32 scoreFive, String notes, String typeofScore = null)
        {
            DataAccess dataAccess = new DataAccess();
            dataAccess.SetFlockMobility(herId, userId, fieldSize, date, noOfAnimals, pastureType,
                        pastureLength, animalId, scoreZero, scoreOne, scoreTwo, scoreThree, scoreFour, scoreFive, notes, typeofScore);
        }

        /// <summary>
        /// List all Scores
        /// </summary>
        public DataTable ListScores(DateTime pFromDate, DateTime pToDate, Int64 herdID, string pType)
        {

            DataAccess da = new DataAccess();
            // The pType argument and the date range go with herdID to the "GetHerdScoreRecords"
            // procedure.
            DataTable dt = da.LoadDateRangeScoreStoredProcedure(pFromDate, pToDate, herdID, pType, "GetHerdScoreRecords");
           formatForDisplay(ref dt);
            return dt;
        }

        /// <summary>
        /// Adds SheepCategoriesText to each row, looking up SheepCategoryID in the
        /// "FlockSheepCategory" list; the result must contain a SheepCategoryID column.
        /// </summary>
        private void formatForDisplay(ref DataTable pDt)
        {

            ListManager lm = new ListManager("FlockSheepCategory");
            pDt.Columns.Add("SheepCategoriesText", typeof(string));
            for(int i=0; i < pDt.Rows.Count; i++)
            {
                pDt.Rows[i]["SheepCategoriesText"] = lm.GetName(pDt.Rows[i]["SheepCategoryID"].ToString());
            }
        }
    }
}
