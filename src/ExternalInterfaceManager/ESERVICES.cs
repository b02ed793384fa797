/*
 * Keeps an in-memory table of animal and movement records, keyed by national ID, and turns those
 * rows into herd animals in the database. The constructor builds the table and reads the herd's
 * identifiers and password from the herd record. InitialDownload calls loadHerd and
 * getAnimalDetails, which fills exit, dam and source details into existing rows. It then converts
 * each row into an Animal and writes the whole herd. Synchronise reads rows through GetMovements,
 * queues new entries and recorded exits, and writes both in one database transaction. The
 * authentication and cache flags are only checked to log errors; they never stop a call.
 */
using System;
using System.Collections;
using System.Data;

using AnimalManager;
using Utilities;
using DatabaseInteraction;
using IDManagement;

namespace ExternalInterfaceManager
{
    public class ESERVICES
    {
        /// <summary>
        /// Herd key used to load the herd record, stamped on every Animal built from a row, and
        /// used to scope the in-herd checks in Synchronise.
        /// </summary>
        private long internalHerdID;

        /// <summary>
        /// One table shared by every loader and reader. Because NationalID is its primary key,
        /// Rows.Find works on it and adding a second row with the same ID throws.
        /// </summary>
        private DataTable eServicesDt;

        /// <summary>
        /// Trimmed copies of the herd record's columns; a DBNull column becomes an empty string
        /// through ToString.
        /// </summary>
        private String password;
        private String ppsn;
        private String cro;
        private String pac;
        private String vat;
        private String ministryHerdNumber;

        /// <summary>
        /// Starts false in the constructor and is exposed read-only; checks that see it false log
        /// an error and carry on.
        /// </summary>
        private bool isAuthenticated;
        private bool herdLoadedInCache;

        /// <summary>
        /// Row cap for the loaders; going over it logs an error but parsing continues.
        /// </summary>
        private const int MAX_ESERVICES_COUNT = 8000;

        /// <summary>
        /// Marks where the dam's tag starts inside a movement detail string; parseCell reads from
        /// there up to the next double quote.
        /// </summary>
        private const string TAG_NUMBER_LINK = "tagNumber=";
        /// <summary>
        /// A move-in token equal to this literal means there is no move-in date, so the date of
        /// birth is used instead.
        /// </summary>
        private const string ESERV_NULL = "null";

        private const string ESERV_DATE_FORMAT = "dd/MM/yy";

        public bool IsAuthenticated
        {
            get
            {
                return this.isAuthenticated;
            }
        }

        /// <summary>
        /// Builds the table before touching the database so GetMovements always has a table to
        /// return, even when the herd lookup throws afterwards.
        /// </summary>
        public ESERVICES(long pInternalHerdID)
        {

            this.internalHerdID = pInternalHerdID;
            makeESERVICESTable();

            this.isAuthenticated = false;
            this.herdLoadedInCache = false;

            Herd herd = new Herd(this.internalHerdID);
            DataRow herdData = herd.ViewHerd();

            this.ppsn = herdData["Ppsn"].ToString().Trim();
            this.cro = herdData["Cro"].ToString().Trim();
            this.vat = herdData["Vat"].ToString().Trim();
            this.pac = herdData["Pac"].ToString().Trim();
            this.password = herdData["GovPassword"].ToString().Trim();
            this.ministryHerdNumber = herdData["MinistryHerdNumber"].ToString().Trim();
        }

        /// <summary>
        /// The out counts are the numbers of animals queued and written: exits first, then new
        /// entries, all in one transaction.
        /// </summary>
        public void Synchronise(int pNoMonths, out int pMovesOut, out int pMovesIn)
        {
            int i = 0;
            ArrayList movesInAnimal = new ArrayList();
            ArrayList movesOutAnimals = new ArrayList();
            // The window runs from pNoMonths months before now up to now; for example, 3 covers
            // the last three months.
            DataTable inHerdData = GetMovements(true, System.DateTime.Now.AddMonths(-pNoMonths), System.DateTime.Now);
            while (i < inHerdData.Rows.Count)
            {
                // Only animals never recorded in this herd become new records, so an animal that
                // is already known is not added twice.
                if (!AnimalManager.Animal.EverInHerd(inHerdData.Rows[i]["NationalID"].ToString().Trim(), this.internalHerdID))
                {
                    Animal newAnimal = createAnimalFromRow(inHerdData.Rows[i]);
                    movesInAnimal.Add(newAnimal);
                }
                i++;
            }
            i = 0;
            DataTable outHerdData = GetMovements(false, System.DateTime.Now.AddMonths(-pNoMonths), System.DateTime.Now);
            Animal outAnimal;
            while (i < outHerdData.Rows.Count)
            {
                String animalNatId = outHerdData.Rows[i]["NationalID"].ToString().Trim();
                String exitDate = outHerdData.Rows[i]["ExitDate"].ToString().Trim();
                // Exits are applied only where IsInHerdBeforeDate holds for this herd and the
                // row's exit date; other rows are skipped.
                if (AnimalManager.Animal.IsInHerdBeforeDate(animalNatId, this.internalHerdID, Conversion.StringToDate(exitDate)))
                {
                    String movedTo = outHerdData.Rows[i]["MovedTo"].ToString().Trim();
                    // A blank destination falls back to the Via column; for example, MovedTo ""
                    // with Via "Mart" stores "Mart".
                    if (movedTo == "")
                    {
                        movedTo = outHerdData.Rows[i]["Via"].ToString().Trim();
                    }
                    DateTime exitDateDT = Conversion.StringToDate(exitDate);
                    // The internal record is chosen by both national ID and exit date, then marked
                    // as exited by move with the exit date and destination.
                    outAnimal = new Animal(AnimalManager.Animal.GetInternalIDForExitDate(animalNatId, this.internalHerdID, exitDateDT));
                    

                    outAnimal.DateOfMovement = exitDateDT;
                    outAnimal.State = (int)eAnimalState.ExitedByMove;
                    outAnimal.MarketPersonBought = movedTo;

                    movesOutAnimals.Add(outAnimal);
                }
                i++;
            }

            DataAccess db = new DataAccess();

            // All updates and inserts share db's transaction, and the commit is reached only after
            // every write has returned.
            db.StartTransaction();

            for (int j = 0; j < movesOutAnimals.Count; j++)
            {
                ((Animal)movesOutAnimals[j]).UpdateDatabaseTransaction(db);
            }

            for (int j = 0; j < movesInAnimal.Count; j++)
            {
                ((Animal)movesInAnimal[j]).AddToDatabaseTransaction(db);
            }

            db.CommitTransaction();

            pMovesOut = movesOutAnimals.Count;
            pMovesIn = movesInAnimal.Count;
        }

        /// <summary>
        /// Returns false when loadHerd fails, or when the herd already has animals and pOverWrite
        /// is false. With overwrite, the existing data is cleared before the converted herd is
        /// written. getAnimalDetails runs before the count check, so it fills the rows even when
        /// the method then returns false.
        /// </summary>
        public bool InitialDownload(bool pOverWrite)
        {
            if (!loadHerd())
            {
                return false;
            }
            getAnimalDetails();

            Herd convertedHerd;
            
            Herd checkForCurrentAnimals = new Herd(internalHerdID);
            if (checkForCurrentAnimals.CountHerd() > 0)
            {
                if (!pOverWrite)
                {
                    return false;
                }
                else
                {
                    checkForCurrentAnimals.ClearData();
                }

            }

            convertToFwHerd(internalHerdID, out convertedHerd);
            convertedHerd.WriteToDatabase();
            return true;
        }

        /// <summary>
        /// The breed comes from the "AnimalBreeds" list by BCMS code. The sex comes from the
        /// eAphisAnimalSex name, or a numeric string, through Enum.Parse. If parsing fails, the
        /// error is logged and the sex stays 0. The era is always passed as an empty string.
        /// </summary>
        private Animal createAnimalFromRow(DataRow pRow)
        {
            ListManager breedManager = new ListManager("AnimalBreeds");
            int sex = 0;
            DateTime dob, moveIn;
            int breed = 0;
            String era = "";
            String natIdCalf;
            String from = "";
            breed = breedManager.GetItemIDFromBcms(pRow["Breed"].ToString().Trim());

            try
            {
                sex = (int)Enum.Parse(typeof(eAphisAnimalSex), pRow["Sex"].ToString().Trim());
            }
            catch(Exception ex)
            {
                String err = String.Format("Error when converting APHIS sex {0} to enum  ", pRow["Sex"]) + ":" + pRow["Breed"];
                new Utilities.ErrorLog(ex, err);
            }

            natIdCalf = pRow["NationalID"].ToString().Trim();
            String natIdDam = pRow["DamNationalID"].ToString().Trim();

            // Date columns are stored as text and converted here through Conversion.StringToDate.
            dob = Conversion.StringToDate(pRow["DateOfBirth"].ToString().Trim());
            moveIn = Conversion.StringToDate(pRow["MoveInDate"].ToString().Trim());
            from = pRow["From"].ToString().Trim();

            return new Animal(natIdDam, natIdCalf, sex, era, breed, this.internalHerdID,
                                   dob, moveIn, from);
        }

        /// <summary>
        /// Builds one Animal per table row in row order. The state check only logs, so conversion
        /// still runs when it fails.
        /// </summary>
        private void convertToFwHerd(long pInternalHerdID, out Herd convertedHerd)
        {
            DataTable dt = this.eServicesDt;
            convertedHerd = new Herd(pInternalHerdID);

            if (!this.IsAuthenticated || !this.herdLoadedInCache)
            {
                new Utilities.ErrorLog(new Exception(), "Invalid attempt to convert herd");
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow animalRow = dt.Rows[i];

                Animal animal = createAnimalFromRow(animalRow);
                convertedHerd.AddToHerd(animal);
            }

        }

        /// <summary>
        /// Both checks only log, and the method returns true in every case, so InitialDownload
        /// always carries on past this call.
        /// </summary>
        private bool loadHerd()
        {
            if (!this.isAuthenticated)
            {
                new Utilities.ErrorLog(new Exception(), "Unauthenticated attempt to get free tag list");
            }

            if (this.herdLoadedInCache)
            {
                new Utilities.ErrorLog(new Exception(), "Attempt to load cache again");
            }

            return true;
        }

        /// <summary>
        /// Returns the shared table itself, so changes a caller makes to the returned rows show up
        /// in eServicesDt.
        /// </summary>
        public DataTable GetMovements(bool pInHerd, DateTime pFrom, DateTime pTo)
        {
            if (!this.isAuthenticated)
            {
                new Utilities.ErrorLog(new Exception(), "Unauthenticated attempt to get E Services movements");
            }

            return this.eServicesDt;
        }

        /// <summary>
        /// Every column except the key is a string; dates stay as text until createAnimalFromRow or
        /// Synchronise converts them.
        /// </summary>
        private void makeESERVICESTable()
        {
            this.eServicesDt = new DataTable();

            DataColumn nationalIDCol = new DataColumn("NationalID");

            this.eServicesDt.Columns.Add(nationalIDCol);
            this.eServicesDt.PrimaryKey = new DataColumn[] { nationalIDCol };

            this.eServicesDt.Columns.Add("Colour", typeof(string));
            this.eServicesDt.Columns.Add("Breed", typeof(string));
            this.eServicesDt.Columns.Add("Sex", typeof(string));
            this.eServicesDt.Columns.Add("DateOfBirth", typeof(string));
            this.eServicesDt.Columns.Add("MoveInDate", typeof(string));
            this.eServicesDt.Columns.Add("ExitDate", typeof(string));
            this.eServicesDt.Columns.Add("DamNationalID", typeof(string));
            this.eServicesDt.Columns.Add("From", typeof(string));
            this.eServicesDt.Columns.Add("MovedTo", typeof(string));
            this.eServicesDt.Columns.Add("Via", typeof(string));
            this.eServicesDt.Columns.Add("MoveType", typeof(string));
        }

        /// <summary>
        /// Cells are comma-separated, with four cells per animal starting at index 4. A cell ending
        /// in a space-separated tag carries the next animal's ID after its first token.
        /// </summary>
        private void loadHerdDataSet(ArrayList pHerd)
        {
            String delim1 = ",";
            String delim2 = " ";

            char[] delims1 = delim1.ToCharArray();
            char[] delims2 = delim2.ToCharArray();

            ArrayList values1 = new ArrayList("".Split(delims1));

            int animalCount = 0;
            DataRow dataRow = this.eServicesDt.NewRow();

            String row1Cell2 = values1[4].ToString().Trim();
            ArrayList row1Cell2Detail = new ArrayList(row1Cell2.Split(delims2));


            int i = 4;
            // The first animal's tag is the last space-separated word of cell 4.
            String currentTagNumber = row1Cell2Detail[row1Cell2Detail.Count - 1].ToString().Trim();
            String nextCell;
            while (i < values1.Count)
            {
                dataRow = this.eServicesDt.NewRow();
                if (animalCount > MAX_ESERVICES_COUNT)
                {
                    new Utilities.ErrorLog(new Exception(), "Over max number of ESERVICES rows: " + animalCount);
                }
                // Cell i+4 holds this animal's move-in token, followed by a space and the next
                // animal's tag.
                nextCell = values1[i + 4].ToString().Trim();
                ArrayList row2Cell2Detail = new ArrayList(nextCell.Split(delims2));

                dataRow["NationalID"] = currentTagNumber;
                dataRow["DateOfBirth"] = values1[i + 1].ToString().Trim();
                dataRow["Sex"] = values1[i + 2].ToString().Trim();
                dataRow["Breed"] = values1[i + 3];

                String moveIn = row2Cell2Detail[0].ToString().Trim();

                if (moveIn != ESERV_NULL)
                {
                    dataRow["MoveInDate"] = moveIn;
                }
                else
                {
                    // When the move-in token is the null literal, the date-of-birth text is copied
                    // as the move-in date.
                    dataRow["MoveInDate"] = dataRow["DateOfBirth"];
                }

                this.eServicesDt.Rows.Add(dataRow);


                animalCount++;
                i += 4;

                // A cell with no space-separated tail means there is no next animal, so the loop
                // stops after this row.
                if (row2Cell2Detail.Count <= 1)
                {
                    break;
                }
                // The next tag is the text after the move-in token and one space; for example,
                // "12/03/20 IE123" gives moveIn "12/03/20" and next tag "IE123".
                currentTagNumber = nextCell.Substring(moveIn.Length + 1);
            }
        }

        /// <summary>
        /// Movement rows are eight cells wide starting at index 9: exit date, move type, national
        /// ID, sex, date of birth, moved to, via, then breed as the first token of the eighth cell.
        /// </summary>
        private void loadMovementDataSet(ArrayList pHerd)
        {
            String delim1 = ",";
            String delim2 = " ";

            char[] delims1 = delim1.ToCharArray();
            char[] delims2 = delim2.ToCharArray();

            ArrayList values1 = new ArrayList("".Split(delims1));

            int animalCount = 0;
            DataRow dataRow = this.eServicesDt.NewRow();

            String row1Cell2 = values1[8].ToString().Trim();
            ArrayList row1Cell2Detail = new ArrayList(row1Cell2.Split(delims2));

            int i = 9;
            String currentTagNumber = row1Cell2Detail[row1Cell2Detail.Count - 1].ToString().Trim();
            String nextCell;
            while (i < values1.Count)
            {
                dataRow = this.eServicesDt.NewRow();
                if (animalCount > MAX_ESERVICES_COUNT)
                {
                    new Utilities.ErrorLog(new Exception(), "Over max number of ESERVICES rows: " + animalCount);
                }
                nextCell = values1[i + 7].ToString().Trim();
                row1Cell2Detail = new ArrayList(nextCell.Split(delims2));


                dataRow["MoveInDate"] = currentTagNumber;
                dataRow["ExitDate"] = values1[i].ToString().Trim();
                dataRow["MoveType"] = values1[i + 1].ToString().Trim();
                dataRow["NationalID"] = values1[i + 2].ToString().Trim();
                dataRow["Sex"] = values1[i + 3].ToString().Trim();
                dataRow["DateOfBirth"] = values1[i + 4].ToString().Trim();
                dataRow["MovedTo"] = values1[i + 5].ToString().Trim();
                dataRow["Via"] = values1[i + 6].ToString().Trim();
                dataRow["Breed"] = row1Cell2Detail[0].ToString().Trim();
                // A failed Add, such as a repeated NationalID, is rethrown with the cell index i
                // as its message.
                try
                {
                    this.eServicesDt.Rows.Add(dataRow);
                }
                catch
                {
                    throw new Exception(i.ToString());
                }
                animalCount++;
                i += 8;

                // When the eighth cell has only one token, currentTagNumber keeps its previous
                // value.
                if (row1Cell2Detail.Count > 1)
                {
                    currentTagNumber = nextCell.Substring(row1Cell2Detail[0].ToString().Length + 1);
                }
            }
        }

        public void RegisterCalves(long pInternalHerdID, DataTable pDt) {
            
        }
        
        public void ProcessMovementTable(ref DataTable pDt, bool pIn, string pLocID, bool pSearchMarket, int pMaxMoves) {

            
        }
        
        public bool GetFreeTags(out ArrayList pFreeEarTags)
        {
            pFreeEarTags = new ArrayList();
            return true;
        }

        /// <summary>
        /// Finds pStartTag from pInIndex and returns the trimmed text up to the next pEndTag.
        /// pOutIndex is the position just after the start tag, so the next call finds the following
        /// cell. For example, "&lt;td&gt;A&lt;/td&gt;&lt;td&gt;B&lt;/td&gt;" from 0 gives "A" with
        /// pOutIndex 4; a call from 4 gives "B" with pOutIndex 14. A failure at any step is logged,
        /// and a failed Substring leaves the result as an empty string.
        /// </summary>
        private String parseCell(int pInIndex, out int pOutIndex, String pMovement, String pStartTag, String pEndTag)
        {
            String result = "";

            int outIndex = pInIndex;
            int endIndex = 0;

            try
            {
                outIndex = pMovement.IndexOf(pStartTag, outIndex);
            }
            catch (Exception ex)
            {
                new Utilities.ErrorLog(ex, "Failed e1 : " + pMovement);
            }

            outIndex += pStartTag.Length;

            try
            {
                endIndex = pMovement.IndexOf(pEndTag, outIndex);
            }
            catch (Exception ex)
            {
                new Utilities.ErrorLog(ex, "Failed e2 : " + pMovement);
            }
            try
            {
                result = pMovement.Substring(outIndex, endIndex - outIndex).Trim();
            }
            catch (Exception ex)
            {
                new Utilities.ErrorLog(ex, "Failed e3 : " + pMovement);
            }

            pOutIndex = outIndex;

            return result;
        }
    

        /// <summary>
        /// For each non-null detail string, reads cells 1, 5 and 7 as national ID, exit date and
        /// source, then reads the dam tag from the text after the eighth cell. These values are
        /// written into the matching table row.
        /// </summary>
        private void getAnimalDetails()
        {
            int j = 0; int ii = 0;
            String sCurrentAnimal = "";
            String allTagString = "";
            // Sized to the current row count; entries left null are skipped by the loop below.
            string[] movementDetails = new string[this.eServicesDt.Rows.Count];

            for (int y = 0; y < this.eServicesDt.Rows.Count; y++)
            {
                allTagString += this.eServicesDt.Rows[y]["NationalID"].ToString().Trim() + ",";
            }

            int inIndex = 0, outIndex = 0;
            try
            {
                for (j = 0; (j < movementDetails.Length); j++)
                {
                    sCurrentAnimal = "";
                    ii = 0;
                    ArrayList animalParsed = new ArrayList();
                    if (movementDetails[j] != null)
			        {
                        String movementDetail = movementDetails[j];
                        inIndex = 0;

                        String natID = "";
                        String exitDate = ""; 
                        String from = "";
                        String damNatID = "";

                        // Each call starts where the previous one left off, so the unassigned
                        // calls only move past cells 2–4, 6 and 8.
                        natID = parseCell(inIndex, out inIndex, movementDetail, TAGS.CELL_START_TAG, TAGS.CELL_END_TAG);
                        parseCell(inIndex, out inIndex, movementDetail, TAGS.CELL_START_TAG, TAGS.CELL_END_TAG);
                        parseCell(inIndex, out inIndex, movementDetail, TAGS.CELL_START_TAG, TAGS.CELL_END_TAG);
                        parseCell(inIndex, out inIndex, movementDetail, TAGS.CELL_START_TAG, TAGS.CELL_END_TAG);
                        exitDate = parseCell(inIndex, out inIndex, movementDetail, TAGS.CELL_START_TAG, TAGS.CELL_END_TAG);
                        parseCell(inIndex, out inIndex, movementDetail, TAGS.CELL_START_TAG, TAGS.CELL_END_TAG);
                        from = parseCell(inIndex, out inIndex, movementDetail, TAGS.CELL_START_TAG, TAGS.CELL_END_TAG);
                        parseCell(inIndex, out inIndex, movementDetail, TAGS.CELL_START_TAG, TAGS.CELL_END_TAG);
                        damNatID = parseCell(inIndex, out inIndex, movementDetail, TAG_NUMBER_LINK, "\"");

                        // Find uses the NationalID primary key, so natID must match a row already
                        // in the table.
                        DataRow outRow = this.eServicesDt.Rows.Find(natID);

                        outRow["ExitDate"] = exitDate;
                        outRow["DamNationalID"] = damNatID;
                        outRow["From"] = from;
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure with the index, counter, current animal and detail string
                // joined by "::", keeping the original as the inner exception.
                throw new Exception(j + "::" + ii + "::" + sCurrentAnimal + "::" + movementDetails[j], ex);
            }
        
        }
       
    }
}
