/*
 * Builds a multi-page landscape PDF affidavit for animals moved to a finisher; every page repeats
 * the title, the producer details, up to seven animal rows, the eligibility questions and the
 * signature block. The constructor fixes the twelve animal columns, picks a UK or US date culture
 * for the herd and fills the question list. Callers answer the questions through
 * AffidavitQuestions before calling BuildGrassFedAffadavitByList. That method opens the output
 * file and calls BuildAffidavitDataByList, which turns each animal ID into one row from animal
 * records and beef weighing events, and then lays the rows out page by page.
 * GenerateAffadavitFileName is public, so the output path can be recomputed from the same herd,
 * destination and date.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Utilities;

namespace AnimalManager
{
    public class ComplianceManagement
    {
        /// <summary>
        /// Enterprise whose contact details fill the producer block and the farm names on every
        /// page.
        /// </summary>
        private long enterpriseID;
        /// <summary>
        /// Herd the affidavit is for. It chooses the date culture, names the output subfolder, and
        /// is the herd left out when looking for an animal's record in another aggregator herd.
        /// </summary>
        private long internalHerdID;
        /// <summary>
        /// Holds one row per animal. BuildAffidavitDataByList only ever appends rows, so the table
        /// keeps every animal from every build run on this instance. Column order matters because
        /// pages print cells by column index under a fixed heading row.
        /// </summary>
        private DataTable affidavitTable;
        /// <summary>
        /// Holds the questions, grouped by heading. The Yes? column starts empty and must hold an
        /// integer in every row before a build: 0 prints No, and any other value prints Yes.
        /// </summary>
        public DataTable AffidavitQuestions;
        /// <summary>
        /// Formats each date printed on the PDF: date of birth, haul date and signing date.
        /// </summary>
        private IFormatProvider dateFormat;
        /// <summary>
        /// Weaning weight is the first weighing from day 30 to day 100 after birth, with both ends
        /// included.
        /// </summary>
        private const int WEANING_AGE_MIN = 30, WEANING_AGE_MAX = 100;

        public ComplianceManagement(long pEnterpriseID, long pInternalHerdID)
        {
            enterpriseID = pEnterpriseID;
            internalHerdID = pInternalHerdID;

            // The weight and price columns are typed double, so event values are stored as
            // numbers. A column never set stays DBNull and prints as an empty cell.
            affidavitTable = new DataTable();
            affidavitTable.Columns.Add("CowCalfFarm");
            affidavitTable.Columns.Add("Eartag");
            affidavitTable.Columns.Add("DOB");
            affidavitTable.Columns.Add("Breed");
            affidavitTable.Columns.Add("Sex");
            affidavitTable.Columns.Add("WeaningWeight", typeof(double));
            affidavitTable.Columns.Add("CCTransferWeight", typeof(double));
            affidavitTable.Columns.Add("TransferPrice", typeof(double));
            affidavitTable.Columns.Add("FinishingFarm");
            affidavitTable.Columns.Add("TransferWeight", typeof(double));
            affidavitTable.Columns.Add("FinishWeight", typeof(double));
            affidavitTable.Columns.Add("SlaughterLocation");

            // en-GB prints short dates day first. It is replaced by en-US (month first) for herds
            // that Conversion.IsUSA reports as US.
            dateFormat = new CultureInfo("en-GB", true);
            if (Conversion.IsUSA(pInternalHerdID))
            {
                dateFormat = new CultureInfo("en-US", true);
            }

            // The group text is repeated on each row. A heading prints whenever the group differs
            // from the previous row's, so rows of one group must stay next to each other.
            AffidavitQuestions = new DataTable();
            AffidavitQuestions.Columns.Add("Group");
            AffidavitQuestions.Columns.Add("Question");
            AffidavitQuestions.Columns.Add("Yes?", typeof(Int32));

            string group = "1.0 Animal History";
            DataRow dr = AffidavitQuestions.NewRow();
            dr["Group"] = group;
            dr["Question"] = "1.1 Were these animals born on your property?";
            AffidavitQuestions.Rows.Add(dr);
            dr = AffidavitQuestions.NewRow();
            dr["Group"] = group;
            dr["Question"] = "1.2 If 1.1 is \"No\", do you know their original origin? If \"No\" THESE ANIMALS ARE NOT ELIGIBLE!";
            AffidavitQuestions.Rows.Add(dr);

            group = "2.0 Animal Treatment";
            dr = AffidavitQuestions.NewRow();
            dr["Group"] = group;
            dr["Question"] = "2.1 Have any of these Animals been administered an antibiotic? If \"Yes\", THESE ANIMALS ARE NOT ELIGIBLE!";
            AffidavitQuestions.Rows.Add(dr);

            group = "3.0 Animal Feeding and Production";
            dr = AffidavitQuestions.NewRow();
            dr["Group"] = group;
            dr["Question"] = "3.1 Have any of these animals been fed animal by-products, food wasters or received a ration containing an ionophore at any point during their lives? If \"Yes\", THESE ANIMALS ARE NOT ELIGIBLE!";
            AffidavitQuestions.Rows.Add(dr);
            dr = AffidavitQuestions.NewRow();
            dr["Group"] = group;
            dr["Question"] = "3.2 Have any of these animals been treated with Hormanal Growth Promotants during their lives? If \"Yes\", THESE ANIMALS ARE NOT ELIGIBLE!";
            AffidavitQuestions.Rows.Add(dr);
            dr = AffidavitQuestions.NewRow();
            dr["Group"] = group;
            dr["Question"] = "3.3 Have any of these animals been fed anything besides Grass or Hay? If \"Yes\", THESE ANIMALS ARE NOT ELIGIBLE!";
            AffidavitQuestions.Rows.Add(dr);

        }

        public static string GenerateAffadavitFileName(string pInternalHerdID, string pDestEnterpriseID, DateTime pMoveDate)
        {
            string path = @"C:\pdf/" + pInternalHerdID + "/" + pDestEnterpriseID + pMoveDate.Date.ToFileTimeUtc() + "Affidavit.pdf";
            return path;
        }

        /// <summary>
        /// Appends one affidavitTable row per animal ID. pAggEnterpriseID selects the herds
        /// searched for the animal's cow/calf origin, pCurrentFarmName fills the finishing farm,
        /// and pMoveDate anchors the finish weight. Each ID must parse as a long, or long.Parse
        /// throws after earlier rows have already been added.
        /// </summary>
        private void BuildAffidavitDataByList(string[] pAniList, long pAggEnterpriseID, string pSlaughterLocation, DateTime pMoveDate, string pCurrentFarmName)
        {
            // Turns the stored breed code into its display name for the Breed column.
            IDManagement.ListManager lm = new IDManagement.ListManager("AnimalBreeds");
            AdminManager.Consultant consultant = new AdminManager.Consultant(pAggEnterpriseID);
            DataTable herds = consultant.ListInUseHerds();
            // When no herds are found, the problem is only logged, and the code below still runs.
            if (herds.Rows.Count == 0)
            {
                new ErrorLog(new Exception(), "No herds found for aggregator " + pAggEnterpriseID);
            }

            // For herds 5 and 9, the clause becomes " AND ((Animal.InternalHerdID = 5)  OR
            // (Animal.InternalHerdID = 9) ) AND (Animal.Superceded = '0')". It is built once and
            // shared by every animal in the loop.
            string animalWhere = " AND (";
            for (int i = 0; i < herds.Rows.Count; i++)
            {
                animalWhere += string.Format("(Animal.InternalHerdID = {0}) ", herds.Rows[i]["InternalHerdID"]);
                if (i < herds.Rows.Count - 1)
                {
                    animalWhere += " OR ";
                }
            }
            animalWhere += ") AND (Animal.Superceded = '0')";

            for (int i = 0; i < pAniList.Length; i++)
            {
                long aniId = long.Parse(pAniList[i].ToString());

                Animal animal = new Animal(aniId);
                DatabaseInteraction.DataAccess db = new DatabaseInteraction.DataAccess();
                DataRow dr = affidavitTable.NewRow();

                dr["Eartag"] = animal.NationalID;
                dr["DOB"] = animal.DateOfBirth.ToString("d", dateFormat);
                dr["Breed"] = lm.GetName(animal.Breed.ToString());
                dr["Sex"] = ((eAnimalSex)animal.Sex).ToString();

                LifecycleManager.BeefEvent beefEvent = new LifecycleManager.BeefEvent();
                LifecycleManager.BeefEvent beefEvent2 = new LifecycleManager.BeefEvent();

                dr["SlaughterLocation"] = pSlaughterLocation;

                // Matches records with this animal's national ID in the aggregator's herds whose
                // movement date equals this animal's join date.
                string movementWhere = animalWhere + " AND (DateOfMovement = '" + animal.JoinDate.ToString(SystemConstants.CULTURE) + "')";
                db.LoadDoubleJoinDatabaseTable("InternalHerdID", "EnterpriseID", "NationalID", animal.NationalID,
                    "Animal", "Herd", "Enterprise", movementWhere);

                DataView dv = new DataView(db.ds.Tables[0]);
                // Rows from this herd are filtered out, so any remaining row is the same animal's
                // record in another aggregator herd. The first such row names the cow/calf farm.
                dv.RowFilter = "InternalHerdID <> " + internalHerdID;
                if (dv.Count > 0)
                {
                    dr["CowCalfFarm"] = dv[0]["CompanyName"].ToString().Trim();
                    // The other herd's internal animal ID is used instead of aniId, so the weaning
                    // and cow/calf transfer weights come from that herd's weighings.
                    long internalAniId = (long) dv[0]["InternalAnimalID"];
                    DataTable evTable = beefEvent2.ListAnimalBeefEvents(internalAniId);
                    DataView beefEvView = new DataView(evTable);
                    // For an animal born on day 0, this keeps events dated from day 30 to day 100.
                    // The first match in the event list's order is taken.
                    beefEvView.RowFilter = string.Format("DoneDate >= '{0}' and DoneDate <= '{1}'",
                        animal.DateOfBirth.AddDays(WEANING_AGE_MIN),
                        animal.DateOfBirth.AddDays(WEANING_AGE_MAX));
                    if (beefEvView.Count > 0)
                    {
                        dr["WeaningWeight"] = beefEvView[0]["Weight"];
                    }

                    beefEvView = new DataView(evTable);
                    // The cow/calf herd's weighing on the join date becomes the Yearling /
                    // Transfer Weight column.
                    beefEvView.RowFilter = string.Format("DoneDate = '{0}'",
                        animal.JoinDate.ToShortDateString());
                    if (beefEvView.Count > 0)
                    {
                        dr["CCTransferWeight"] = beefEvView[0]["Weight"];
                    }
                }

                // This animal's own events supply the remaining columns in every case.
                DataTable beefEvents = beefEvent2.ListAnimalBeefEvents(aniId);
                // When no other herd matched, the animal counts as bred here. Both farm columns
                // name the current farm, the weaning weight comes from its own events, and
                // CCTransferWeight stays empty.
                if (dv.Count == 0)
                {
                    DataView beefEvView = new DataView(beefEvents);
                    beefEvView.RowFilter = string.Format("DoneDate >= '{0}' and DoneDate <= '{1}'",
                        animal.DateOfBirth.AddDays(WEANING_AGE_MIN),
                        animal.DateOfBirth.AddDays(WEANING_AGE_MAX));
                    if (beefEvView.Count > 0)
                    {
                        dr["WeaningWeight"] = beefEvView[0]["Weight"];
                    }
                    dr["CowCalfFarm"] = pCurrentFarmName;
                }
                dr["FinishingFarm"] = pCurrentFarmName;

                DataView dvEvents = new DataView(beefEvents);
                // Weight > 0 skips join-date events that carry no weighing, so TransferWeight
                // takes the first real weighing on that day.
                dvEvents.RowFilter = string.Format("DoneDate = '{0}' and Weight > 0", animal.JoinDate.Date.ToShortDateString());
                if (dvEvents.Count > 0)
                {
                    dr["TransferWeight"] = (double)dvEvents[0]["Weight"];
                }

                dvEvents = new DataView(beefEvents);
                // Price > 0 selects the first priced event on the join date; an animal with no
                // priced event leaves the price cell empty.
                dvEvents.RowFilter = string.Format("DoneDate = '{0}' and Price > 0", animal.JoinDate.Date.ToShortDateString());
                if (dvEvents.Count > 0)
                {
                    dr["TransferPrice"] = (double)dvEvents[0]["Price"];
                }

                DataView dvFinalWeight = new DataView(beefEvents);
                // Takes the first weighed event on or after three days before the move. A move on
                // day 10 accepts weighings from day 7 onward, including any dated after the move.
                dvFinalWeight.RowFilter = string.Format("DoneDate >= '{0}' and Weight > 0", pMoveDate.AddDays(-3).ToShortDateString());
                if (dvFinalWeight.Count > 0)
                {
                    dr["FinishWeight"] = (double)dvFinalWeight[0]["Weight"];
                }

                affidavitTable.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Writes the affidavit PDF and returns its path. pMoveTo is printed as the slaughter
        /// location, pRetailer beside the title and pSignatory in the signature cell. The
        /// aggregator's contacts go in the footer, and the aggregator's herds are searched for each
        /// animal's origin.
        /// </summary>
        public string BuildGrassFedAffadavitByList(string pDestEnterpriseID, string[] pAniList, DateTime pMoveDate,
            string pMoveTo, long pAggregatorEnterpriseID, string pRetailer, string pSignatory)
        {
            int fontSize = 9;
            Herd herd = new Herd(internalHerdID);
            herd.LoadFromDatabase();

            // Both contact lookups must return a row with these columns. Every value is trimmed
            // before it is printed.
            DataRow aggContacts = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(pAggregatorEnterpriseID);
            string aggCompanyName = aggContacts["CompanyName"].ToString().Trim();
            string aggContactName = aggContacts["ContactName"].ToString().Trim();
            string aggEmail = aggContacts["EmailAddress"].ToString().Trim();
            string aggTelephone = aggContacts["TelephoneNo"].ToString().Trim();

            DataRow infoContacts = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(enterpriseID);
            string infoContactName = infoContacts["ContactName"].ToString().Trim();
            string infoCompanyName = infoContacts["CompanyName"].ToString().Trim();
            string infoEmail = infoContacts["EmailAddress"].ToString().Trim();
            string infoTelephone = infoContacts["TelephoneNo"].ToString().Trim();
            string infoFax = infoContacts["FaxNo"].ToString().Trim();
            string infoAddress = infoContacts["AddressLine1"].ToString().Trim() + " " +
                                 infoContacts["AddressLine2"].ToString().Trim();

            Phrase phCompanyName = new Phrase(aggCompanyName + " Finished Animal Affidavit",
                FontFactory.GetFont("Helvetica", fontSize + 2, Font.BOLD));
            Phrase phRetailer = new Phrase(pRetailer,
                FontFactory.GetFont("Helvetica", fontSize + 2, Font.BOLD));

            // Makes sure the herd subfolder exists, so the FileStream can open the path from
            // GenerateAffadavitFileName. FileMode.Create replaces any existing file at that path.
            DirectoryInfo di = new DirectoryInfo("C:\\pdf");
            di.CreateSubdirectory(internalHerdID.ToString());
            string file = GenerateAffadavitFileName(internalHerdID.ToString(), pDestEnterpriseID, pMoveDate);
            // A4 turned to landscape, with margins left 5, right 5, top 50 and bottom 5 points.
            Document doc = new Document(PageSize.A4.Rotate(), 5, 5, 50, 5);
            PdfWriter writer = PdfWriter.GetInstance(doc, new FileStream(file, FileMode.Create));
            // The document must be open before any table is added.
            doc.Open();

            BuildAffidavitDataByList(pAniList, pAggregatorEnterpriseID, pMoveTo, pMoveDate, infoCompanyName);

            // Pages are filled seven animals at a time. With 15 rows, 15 / 7 = 2, plus one gives 3
            // pages.
            int numPages = affidavitTable.Rows.Count / 7;
            numPages++; // add a page for the remaining animals
            for (int pages = 0; pages < numPages; pages++)
            {
                // The title and retailer heading is rebuilt and added at the top of each page.
                Table headingTable = new Table(2);
                headingTable.Cellpadding = 3;
                headingTable.Cellspacing = 3;
                headingTable.Border = 0;
                Cell aCell;
                aCell = new Cell(phCompanyName);
                headingTable.AddCell(aCell);
                aCell = new Cell(phRetailer);
                headingTable.AddCell(aCell);
                doc.Add(headingTable);

                // Producer block in four columns at widths 2:2:1:1. Farm Name spans two columns,
                // so the first row holds producer, farm name and haul date, and the second holds
                // address, email, phone and fax.
                Table table1 = new Table(4);
                int[] headWidths = { 2, 2, 1, 1 };
                table1.SetWidths(headWidths);
                table1.Cellpadding = 1;
                table1.Cellspacing = 1;

                aCell = new Cell(new Phrase("Producer: " + infoContactName, FontFactory.GetFont("Helvetica", fontSize)));
                aCell.Border = 0;
                table1.AddCell(aCell);
                aCell = new Cell(new Phrase("Farm Name: " + infoCompanyName, FontFactory.GetFont("Helvetica", fontSize)));
                aCell.Colspan = 2;
                aCell.Border = 0;
                table1.AddCell(aCell);

                aCell = new Cell(new Phrase("Haul Date: " + pMoveDate.ToString("d", dateFormat), FontFactory.GetFont("Helvetica", fontSize)));
                aCell.Border = 0;
                table1.AddCell(aCell);

                aCell = new Cell(new Phrase("Address: " + infoAddress, FontFactory.GetFont("Helvetica", fontSize)));
                aCell.Border = 0;
                table1.AddCell(aCell);
                aCell = new Cell(new Phrase("Email: " + infoEmail, FontFactory.GetFont("Helvetica", fontSize)));
                aCell.Border = 0;
                table1.AddCell(aCell);
                aCell = new Cell(new Phrase("Phone: " + infoTelephone, FontFactory.GetFont("Helvetica", fontSize)));
                aCell.Border = 0;
                table1.AddCell(aCell);
                aCell = new Cell(new Phrase("Fax: " + infoFax, FontFactory.GetFont("Helvetica", fontSize)));
                aCell.Border = 0;
                table1.AddCell(aCell);

                doc.Add(table1);

                // These twelve headings must stay in the same order as the affidavitTable columns,
                // because the rows below are printed by column index.
                Table table2 = new Table(12);
                table2.Padding = 1;
                table2.Spacing = 1;
                int[] aniWidths = { 3, 2, 2, 2, 1, 1, 1, 1, 2, 1, 1, 1 };
                table2.SetWidths(aniWidths);
                aCell = new Cell(new Phrase("Cow/Calf Farm", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);
                aCell = new Cell(new Phrase("Ear tag #", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);
                aCell = new Cell(new Phrase("DOB", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);
                aCell = new Cell(new Phrase("Breed", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);
                aCell = new Cell(new Phrase("Sex", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);
                aCell = new Cell(new Phrase("Wean Weight", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);
                aCell = new Cell(new Phrase("Yearling / Transfer Weight", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);
                aCell = new Cell(new Phrase("Transfer $", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);
                aCell = new Cell(new Phrase("Finishing Farm", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);
                aCell = new Cell(new Phrase("Transfer Weight", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);
                aCell = new Cell(new Phrase("Finish Weight", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);
                aCell = new Cell(new Phrase("Slaughter Location", FontFactory.GetFont("Helvetica", fontSize - 1, Font.BOLD)));
                table2.AddCell(aCell);

                // This page's slice of rows. For page 2 of 15 rows, start is 14 and end 21 is
                // clipped to 15, giving one animal.
                int startPos = pages * 7;
                int endPos = startPos + 7;
                if (endPos > affidavitTable.Rows.Count)
                {
                    endPos = affidavitTable.Rows.Count;
                }
                for (int i = startPos; i < endPos; i++)
                {
                    DataRow dr = affidavitTable.Rows[i];
                    for (int c = 0; c < affidavitTable.Columns.Count; c++)
                    {
                        // DBNull prints as an empty string. Numbers use their default ToString
                        // form.
                        aCell = new Cell(new Phrase(dr[c].ToString().Trim(), FontFactory.GetFont("Helvetica", fontSize)));
                        table2.AddCell(aCell);
                    }
                }
                doc.Add(table2);

                // Question text takes ten parts of the width, and the Yes and No boxes take one
                // part each.
                Table questionTable = new Table(3);
                int[] questWidths = { 10, 1, 1 };
                questionTable.SetWidths(questWidths);
                questionTable.Cellpadding = 1;
                string group = "";
                for (int i = 0; i < AffidavitQuestions.Rows.Count; i++)
                {
                    if (group != AffidavitQuestions.Rows[i]["Group"].ToString().Trim())
                    {
                        group = AffidavitQuestions.Rows[i]["Group"].ToString().Trim();
                        aCell = new Cell(new Phrase(group,
                                                    FontFactory.GetFont("Helvetica", fontSize + 1, Font.BOLD)));
                        aCell.Border = 0;
                        // The first heading spans only one column, so the "Check one:" cell added
                        // next can sit over the Yes and No columns. Later headings span the full
                        // row.
                        if (i > 0)
                        {
                            aCell.Colspan = 3;
                        }
                        questionTable.AddCell(aCell);
                        if (i == 0)
                        {
                            aCell = new Cell(new Phrase("Check one:", FontFactory.GetFont("Helvetica", fontSize, Font.BOLD)));
                            aCell.Colspan = 2;
                            aCell.Border = 0;
                            questionTable.AddCell(aCell);
                        }
                    }
                    aCell = new Cell(new Phrase(AffidavitQuestions.Rows[i]["Question"].ToString(),
                                                FontFactory.GetFont("Helvetica", fontSize, Font.BOLD)));
                    aCell.Border = 0;
                    questionTable.AddCell(aCell);
                    string yes = " X";
                    string no = "";
                    // The stored answer is read back through its string form. 0 puts the X in the
                    // No cell, and anything else puts it in the Yes cell.
                    if (int.Parse(AffidavitQuestions.Rows[i]["Yes?"].ToString()) == 0)
                    {
                        yes = "";
                        no = " X";
                    }
                    aCell = new Cell(new Phrase("Yes" + yes, FontFactory.GetFont("Helvetica", fontSize, Font.BOLD)));
                    questionTable.AddCell(aCell);
                    aCell = new Cell(new Phrase("No" + no, FontFactory.GetFont("Helvetica", fontSize, Font.BOLD)));
                    questionTable.AddCell(aCell);
                }

                // The footer cell names the aggregator's contact person, telephone and email.
                aCell =
                    new Cell(
                        new Phrase(
                            "All questions on this affidavit must be completed and the form sent with the animals to the processor. For questions or to report a problem contact :" +
                            aggContactName + " " + aggTelephone + " or " + aggEmail, FontFactory.GetFont("Helvetica", fontSize)));
                aCell.Colspan = 3;
                questionTable.AddCell(aCell);
                aCell =
                    new Cell(
                        new Phrase("I declare that the information in this affidavit is true and accurate under penalty of perjury",
                                   FontFactory.GetFont("Helvetica", fontSize)));
                aCell.Border = 0;
                aCell.Colspan = 3;
                questionTable.AddCell(aCell);
                aCell = new Cell(new Phrase("Digitally Signed By:   " + pSignatory,
                    FontFactory.GetFont("Helvetica", fontSize + 2, Font.BOLD)));
                aCell.Colspan = 1;
                questionTable.AddCell(aCell);
                // The signing date is the time the PDF is generated, not the move date.
                aCell = new Cell(new Phrase("Date: " + DateTime.Now.ToString("d", dateFormat),
                    FontFactory.GetFont("Helvetica", fontSize + 2, Font.BOLD)));
                aCell.Colspan = 2;
                questionTable.AddCell(aCell);
                doc.Add(questionTable);

                // A page break follows each page's content, the last page included.
                doc.Add(Chunk.Nextpage);
            }
            // The document is closed before the writer, so the PDF is completed before the stream
            // is released.
            doc.Close();
            writer.Close();
            return file;
        }
    }
}
