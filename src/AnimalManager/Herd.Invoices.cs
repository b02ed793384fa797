/*
 * Builds PDF animal invoices with iTextSharp, produces a stock-take report table, and provides
 * several herd lookups and load/save helpers. PrintAnimalInvoice loads the herd's Animal rows for
 * one date, groups them by counterparty name, and adds one table from printSingleInvoice per
 * group, each followed by a page break. PrintAggregatedAnimalInvoice builds a single table from
 * animal and cost views the caller supplies. Both PDF methods create a per-enterprise subfolder,
 * write to the path from GenerateFullInvoiceFileName, and return that path. StockTakeResultsReport
 * makes three passes over the same event table, each sorted differently.
 */
using System;
using DatabaseInteraction;
using System.Data;
using System.Collections;
using Utilities;

namespace AnimalManager
{
	public partial class Herd
	{
        /// <summary>
        /// Returns the full path of the PDF it writes, or an empty string when no animal matches
        /// the date and filters; in that case no file is created.
        /// </summary>
        public String PrintAnimalInvoice(DateTime pDate, string pDestination, eAnimalInvoiceType pInvoiceType, bool pIncGrade)
        {
            // Stays empty until a file name is generated, so the early return below hands back "".
            String retStr = "";
            string searchColumn = "MarketPersonBought";
            ArrayList allNamesList = new ArrayList();
            string displayColumn = "Purchaser";
            // These defaults serve any invoice type other than Sale and Rejected: rows moved on
            // the date, grouped by MarketPersonBought. The date is formatted with
            // SystemConstants.CULTURE so the filter text matches what the data layer expects.
            string restriction = String.Format("DateOfMovement = '{0}' and Superceded = 0", 
                                                pDate.ToString(SystemConstants.CULTURE));
            // Sale invoices select animals by JoinDate and group them by PurchasedFrom, labelling
            // the counterparty "Vendor".
            if (pInvoiceType == eAnimalInvoiceType.Sale)
            {
                displayColumn = "Vendor";
                searchColumn = "PurchasedFrom";
                restriction = String.Format("JoinDate = '{0}' and Superceded = 0",
                                    pDate.ToString(SystemConstants.CULTURE));
            }
            else if (pInvoiceType == eAnimalInvoiceType.Rejected)
            {
                //we are looking for previous transactions based on the arrival date of the animals
                searchColumn = "PurchasedFrom";
                // Rejected invoices keep the "Purchaser" label and also require state value 2 and
                // a movement no later than 14 days after the join date. For example, a join date
                // of 1 March allows movements up to and including 15 March.
                restriction = String.Format("JoinDate = '{0}' and Superceded = 0 and State = {1} and DateOfMovement <= '{2}'",
                                    pDate.ToString(SystemConstants.CULTURE), 2, 
                                    pDate.AddDays(14).ToString(SystemConstants.CULTURE));
            }

            // An empty destination means every counterparty. A null destination passes this test
            // and becomes "", so it limits the invoice to rows whose name column is blank. Single
            // quotes are doubled so the name stays inside the SQL literal.
            if (pDestination != "")
            {
                restriction += String.Format(" and {0} = '{1}'", searchColumn, (pDestination ?? "").Replace("'", "''"));
            }
           
            DataAccess animalDb = new DataAccess();
                    
            // Loads only this herd's Animal rows that meet the built restriction. The table is
            // reused below for both the name list and the per-name filtered views.
            animalDb.LoadDatabaseTable("InternalHerdID", internalHerdID, restriction, "Animal");
            DataTable t = animalDb.ds.Tables[0];
            DataView v = new DataView(t);
            
            // Returning here happens before any folder or file work, so empty dates leave nothing
            // on disk.
            if (v.Count == 0)
            {
                //nothing to do
                return retStr;
            }

            // Get the list of sold to/bought from
            v.Sort = searchColumn;
            
            // Because the view is sorted by the name column, the trimmed names are collected in
            // sorted order with duplicates skipped. That order sets the page order in the PDF.
            for (int i = 0; i < v.Count; i++)
            {
                if (!allNamesList.Contains(v[i][searchColumn].ToString().Trim()))
                {
                    allNamesList.Add(v[i][searchColumn].ToString().Trim());
                }
            }

            // All invoices go under a fixed folder on drive C, in a subfolder named after the
            // enterprise ID. CreateSubdirectory has no effect when the subfolder already exists.
            System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(@"C:\Pdf");

            //Create a sub-directory
            dInfo.CreateSubdirectory(enterpriseID.ToString());

            // The returned file name is also this method's return value, so callers receive the
            // path of the file written here.
            retStr = AccountsManager.BillsInvoices.GenerateFullInvoiceFileName(enterpriseID, internalHerdID,
                                                        pDate, pInvoiceType);
            // A4 page with a 50-point top margin and 5-point margins on the other sides.
            iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, 5f, 5f, 50, 5f );

            // The writer has to be attached before doc.Open, or the content has nowhere to go.
            // FileMode.Create overwrites an earlier invoice with the same name.
            iTextSharp.text.pdf.PdfWriter.GetInstance(doc, new System.IO.FileStream(retStr, System.IO.FileMode.Create));

            doc.Open();


            //Get the preferred set of animal breeds
            IDManagement.ListManager breedList = new IDManagement.ListManager("AnimalBreeds");

            // The herd's type picks the breed list that turns breed codes into names in
            // printSingleInvoice. Goat and sheep herds get their own lists, and every other type
            // keeps AnimalBreeds.
            DataRow herdRow = ViewHerd();

            if ((eAnimalType)herdRow["HerdType"] == eAnimalType.Goat)
            {
                breedList = new IDManagement.ListManager("GoatBreeds");
            }
            else if ((eAnimalType)herdRow["HerdType"] == eAnimalType.Sheep)
            {
                breedList = new IDManagement.ListManager("SheepBreeds");
            }

            // One table and one page break per distinct counterparty name.
            for (int i=0;i<allNamesList.Count;i++)
            {
                v = new DataView(t);
                // A fresh view of the full table is filtered to the current name, with quotes
                // doubled so names containing apostrophes still match.
                v.RowFilter=String.Format("{0} = '{1}'", searchColumn, allNamesList[i].ToString().Replace("'", "''"));
                
                string destination = allNamesList[i].ToString();

                // Default reference when no enterprise match is found: the name, a dash, the short
                // date, then the invoice type name with no separator.
                string docRef = destination+"-"+pDate.ToShortDateString()+pInvoiceType.ToString();

                // Only the first row of the group is checked for a linked enterprise. A blank or
                // "0" ID means no link, and the raw name and default reference are kept.
                if (pInvoiceType == eAnimalInvoiceType.Sale)
                {
                    // For a sale the counterparty is taken from BuyerEnterpriseID. A usable ID
                    // replaces the name with the details from fillInvoiceDetails and the reference
                    // with a generated one.
                    if (v[0]["BuyerEnterpriseID"].ToString().Trim() != "" &&
                        v[0]["BuyerEnterpriseID"].ToString().Trim() != "0")
                    {
                        destination = fillInvoiceDetails((long)v[0]["BuyerEnterpriseID"], displayColumn);
                        docRef = AccountsManager.BillsInvoices.GenerateReferenceNo((long)v[0]["BuyerEnterpriseID"],
                                                 pDate, pInvoiceType);
                    }
                    else
                    {
                        //Ok we may not have a buyer match, this maybe a store animal
                        AdminManager.Consultant consultant = new AdminManager.Consultant(enterpriseID);
                        // With no buyer ID, the group name is compared with the ministry herd
                        // numbers of the consultant's in-use herds. A match supplies the
                        // enterprise ID for details and reference.
                        DataTable herdTable = consultant.ListInUseHerds();

                        if (herdTable.Rows.Count > 0)
                        {
                            DataView herdView = new DataView(herdTable);
                            // Quotes are doubled here as well, because the name comes from data
                            // and is placed inside a RowFilter literal.
                            herdView.RowFilter = String.Format("MinistryHerdNumber = '{0}'", destination.Replace("'", "''"));
                            if (herdView.Count > 0)
                            {
                                destination = fillInvoiceDetails((long)herdView[0]["EnterpriseID"], displayColumn);
                                docRef = AccountsManager.BillsInvoices.GenerateReferenceNo((long)herdView[0]["EnterpriseID"],
                                                             pDate, pInvoiceType);
                            }
                        }
                    }
                    
                }
                else
                {
                    // Every non-sale type checks SupplierEnterpriseID in the same way. There is no
                    // herd-number fallback for these types.
                    if (v[0]["SupplierEnterpriseID"].ToString().Trim() != "" &&
                        v[0]["SupplierEnterpriseID"].ToString().Trim() != "0")
                    {
                        destination = fillInvoiceDetails((long)v[0]["SupplierEnterpriseID"], displayColumn);
                        docRef = AccountsManager.BillsInvoices.GenerateReferenceNo((long)v[0]["SupplierEnterpriseID"],
                                                pDate, pInvoiceType);
                    }
                }                

                // printSingleInvoice gets the filtered view, so its totals and animal count cover
                // only this counterparty.
                iTextSharp.text.Table t1 = printSingleInvoice(v, destination, pDate, breedList, pIncGrade, pInvoiceType,docRef);
                
                // Every table is followed by Chunk.Nextpage, including the last one, so each
                // counterparty starts on a new page.
                doc.Add(t1);

                //We need to add a page
                doc.Add(iTextSharp.text.Chunk.Nextpage);
            }
            // step 5: we close the document
            doc.Close();

            // Close flushes the document to the file stream opened above before the path is
            // returned.
            return retStr;
        }

        /// <summary>
        /// Designed to be printed with PrintAnimalInvoice
        /// </summary>
        public string PrintAggregatedAnimalInvoice(string pDate, long pBuyerEnterpriseID, long pSellerEnterpriseID,
                                    DataView pAnimalList, string poNumber, System.Globalization.CultureInfo pDateFormat,
                                    DataView pCostList)
        {
            // Unlike PrintAnimalInvoice, this method always writes a file, even when both views
            // are empty.
            string retStr = "";
            int tableFontSize = 8;
            System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(@"C:\Pdf");

            //Create a sub-directory
            dInfo.CreateSubdirectory(enterpriseID.ToString());

            // The file name uses herd ID 0 and the Sale type. pDate is parsed with pDateFormat, so
            // its text must match that culture or DateTime.Parse throws.
            retStr = AccountsManager.BillsInvoices.GenerateFullInvoiceFileName(enterpriseID, 0,
                                                        DateTime.Parse(pDate, pDateFormat), eAnimalInvoiceType.Sale);
            iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, 5f, 5f, 50, 5f);

            iTextSharp.text.pdf.PdfWriter.GetInstance(doc, new System.IO.FileStream(retStr, System.IO.FileMode.Create));

            doc.Open();

            //Get the preferred set of animal breeds
            IDManagement.ListManager breedList = new IDManagement.ListManager("AnimalBreeds");

            // Both parties come from fillInvoiceDetails. They fill the two halves of the second
            // row: buyer across 3 columns and seller across 4.
            string destination = fillInvoiceDetails(pBuyerEnterpriseID, "Buyer");
            
            string vendor = fillInvoiceDetails(pSellerEnterpriseID, "Seller");

            // Seven columns. Every row below adds up to seven through its column spans: 7; 3+4;
            // seven single cells; 2+1+2+2; 5+2.
            iTextSharp.text.Table t1 = new iTextSharp.text.Table(7);
            t1.Padding = 1;
            t1.Spacing = 1;

            // The count comes from the whole animal view, and pDate is printed exactly as passed
            // in, not re-formatted.
            string statement = String.Format("The following " + pAnimalList.Count + " animals were sold on {0}:", pDate);

            //we need a footer on the invoice and we cant use the doc.Add methodology, its no good
            iTextSharp.text.Cell c1;

            // The title row prints today's date in pDateFormat, then the PO number on its own
            // line, on a grey background across all seven columns.
            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(String.Format("Invoice Detail Report Printed:" + DateTime.Now.ToString("d", pDateFormat) + "\nPO Number {0}\n", poNumber), iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
            c1.BackgroundColor = new iTextSharp.text.BaseColor(192, 192, 192);
            c1.Colspan = 7;
            c1.HorizontalAlignment = 1;
            c1.Border = 0;
            t1.AddCell(c1);
            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(destination, iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
            c1.Colspan = 3;
            t1.AddCell(c1);
            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(vendor, iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
            c1.Colspan = 4;
            t1.AddCell(c1);


            // Declared outside the animal block because the cost rows below add to it even when
            // there are no animals.
            double totalValue = 0;

            // With no animals, the statement, column headings, animal rows and the weight/value
            // row are all left out. Only the party rows, the cost breakdown and the total remain.
            if (pAnimalList.Count > 0)
            {
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(statement, iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
                c1.Colspan = 7;
                t1.AddCell(c1);

                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("ID", iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
                t1.AddCell(c1);
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Breed", iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
                t1.AddCell(c1);
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Sex", iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
                t1.AddCell(c1);
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Live Weight", iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
                t1.AddCell(c1);
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Hanging Weight", iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
                t1.AddCell(c1);
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("DOB", iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
                t1.AddCell(c1);
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Price", iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
                t1.AddCell(c1);

                double totalWeight = 0;

                // Each animal adds seven cells and adds its non-blank sale price and hanging
                // weight to the running totals.
                for (int i = 0; i < pAnimalList.Count; i++)
                {
                    //Calculate the totals used later.
                    if (pAnimalList[i]["SalePrice"].ToString().Trim() != "")
                    {
                        // double.Parse uses the current culture. A non-numeric SalePrice throws
                        // and stops the PDF part way through.
                        totalValue += double.Parse(pAnimalList[i]["SalePrice"].ToString().Trim());
                    }

                    if (pAnimalList[i]["DeadWeight"].ToString().Trim() != "")
                    {
                        // The weight total adds up DeadWeight, shown under "Hanging Weight", not
                        // the live SaleWeight column.
                        totalWeight += double.Parse(pAnimalList[i]["DeadWeight"].ToString().Trim());
                    }

                    c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(pAnimalList[i]["NationalID"].ToString().Trim(), iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                    t1.AddCell(c1);
                    c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(pAnimalList[i]["Breed"].ToString().Trim(), iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                    t1.AddCell(c1);
                    c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(pAnimalList[i]["Sex"].ToString().Trim(), iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                    t1.AddCell(c1);
                    c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(pAnimalList[i]["SaleWeight"].ToString().Trim(), iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                    t1.AddCell(c1);
                    c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(pAnimalList[i]["DeadWeight"].ToString().Trim(), iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                    t1.AddCell(c1);
                    c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(pAnimalList[i]["DateOfBirthText"].ToString().Trim(), iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                    t1.AddCell(c1);
                    // The price cell is one point larger than the other cells in the row (9
                    // instead of 8) and shows the raw text, not a formatted amount.
                    c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(pAnimalList[i]["SalePrice"].ToString().Trim(), iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize + 1)));
                    t1.AddCell(c1);
                }
                // Summary row: 2+1+2+2 spans. For example, prices 100.5 and 200 with dead weights
                // 250 and 260.25 print 510.25 and 300.50.
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Animal Weight", iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
                c1.Colspan = 2;
                t1.AddCell(c1);
                
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(String.Format("{0:F2}",totalWeight), iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
                c1.Colspan = 1;
                t1.AddCell(c1);
                
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Animal Value", iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
                c1.Colspan = 2;
                t1.AddCell(c1);
               
                c1=new iTextSharp.text.Cell(new iTextSharp.text.Phrase(String.Format("{0:F2}",totalValue), iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
                c1.Colspan = 2;
                t1.AddCell(c1);
            }


             // The cost breakdown heading is always added, even when pCostList is empty.
             c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Cost Breakdown", iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
             c1.Colspan = 7;
             t1.AddCell(c1);

            // Each cost adds a 5-column description and a 2-column amount. Its AmountValue, which
            // must be stored as a double for the cast, is added to totalValue. With the animals
            // above and one cost of 25, Total Value prints 325.50.
            for (int i = 0; i < pCostList.Count; i++)
            {
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(pCostList[i]["Type"].ToString().Trim(),
                            iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                c1.Colspan = 5;
                t1.AddCell(c1);

                // And to the total value
                totalValue += (double)pCostList[i]["AmountValue"];

                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(String.Format("{0:F2}",
                            pCostList[i]["AmountValue"]), iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                c1.Colspan = 2;
                t1.AddCell(c1);                
            }

            // The grand total is the animal sale prices plus every cost amount, formatted to two
            // decimals.
            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Total Value", iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
            c1.Colspan = 5;
            t1.AddCell(c1);

            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(String.Format("{0:F2}", 
                            totalValue), iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
            c1.Colspan = 2;
            t1.AddCell(c1);

            // The whole invoice is one table, and the next-page chunk after it ends that table's
            // page.
            doc.Add(t1);

            //We need to add a page
            doc.Add(iTextSharp.text.Chunk.Nextpage);
            
            // step 5: we close the document
            doc.Close();

            return retStr;
        }

        /// <summary>
        /// Builds the six-column table for one counterparty from the rows in pDv. It looks up each
        /// animal's price and weight events for pDate and adds up the prices into a closing total
        /// row.
        /// </summary>
        private iTextSharp.text.Table printSingleInvoice(DataView pDv, string pDestination, DateTime pDate,
                                                IDManagement.ListManager pBreedList, bool pIncGrade,
                                                eAnimalInvoiceType pType, string pReference)
        {
            int tableFontSize = 8;

            // Sale keeps "sold"/"Vendor". Every other type reads "bought"/"Purchaser" in the
            // statement and the right-hand block.
            string transactionVerb = "sold";
            string direction = "Vendor";
            if (pType != eAnimalInvoiceType.Sale)
            {
                transactionVerb = "bought";
                direction = "Purchaser";
            }

            iTextSharp.text.Table t1;
            // Six columns. The header rows use 3+3 or a single 6 span, and the total row uses 5+1.
            t1 = new iTextSharp.text.Table(6);
            t1.Padding = 1;
            t1.Spacing = 1;

            string dateStr = pDate.ToShortDateString();
            string leftTitleBlock = pDestination;
            string statement = String.Format("The following " + pDv.Count + " animals were " + 
                                                transactionVerb + " on {0}:", dateStr);

            //Get the address details
            DataRow farmDetailsRow = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails(enterpriseID);
            string farmName = farmDetailsRow["CompanyName"].ToString().Trim();
            // Farm address block: four address lines, then the VAT number, each trimmed. An empty
            // line still keeps its place in the block.
            string farmAddress = String.Format("{0}\n{1}\n{2}\n{3}\nVAT REG {4}",
                                        farmDetailsRow["AddressLine1"].ToString().Trim(),
                                        farmDetailsRow["AddressLine2"].ToString().Trim(),
                                        farmDetailsRow["Town"].ToString().Trim(),
                                        farmDetailsRow["PostCode"].ToString().Trim(),
                                        farmDetailsRow["VatNumber"].ToString().Trim());

            // The right block shows the direction label first, then the farm name, then the
            // address.
            string rightTitleBlock = String.Format("{2}\n{0}\n{1}", farmName, farmAddress, direction);

            // When grades are included, the weight heading reads "Weight/Grade", matching the
            // grade text added to each weight cell.
            string gradeLabel = "";
            if (pIncGrade)
            {
                gradeLabel = "/Grade";
            }

            iTextSharp.text.Cell c1 = new iTextSharp.text.Cell();

            //PayCalf reports for this enterprise need a 'Calf Payment Report' title and removing header/footer
            if (enterpriseID == 8162)
            {
                // For this one enterprise, the header is a centred title across 3 columns plus a
                // 40% scaled image across the other 3, instead of the grey banner.
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Calf Payment Report", iTextSharp.text.FontFactory.GetFont("Helvetica", 13f, 1)));
                c1.HorizontalAlignment = 1;		//0=Left, 1=Centre, 2=Right
                c1.Colspan = 3;
                c1.Border = 0;
                t1.AddCell(c1);

                // The image is loaded from a fixed path on drive C, so the file has to exist there
                // when this enterprise prints.
                iTextSharp.text.Image pic = iTextSharp.text.Image.GetInstance("C:\\pdf\\RennoNo.jpg");
                pic.ScalePercent(40);

                c1 = new iTextSharp.text.Cell(pic);
                c1.Border = 0;
                c1.Colspan = 3;
            }
            else
            {
                // Banner text: the current time in default formatting, the invoice reference, and
                // two blank lines, spread across all six columns.
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Invoice Detail Report Printed:" + 
                                                DateTime.Now.ToString() + " No: " + pReference + "\n\n",
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", 11f, 1)));
                c1.BackgroundColor = new iTextSharp.text.BaseColor(192, 192, 192);
                c1.Colspan = 6;
            }
            // These settings apply to whichever cell the branch above built: the image cell in the
            // special case, the banner otherwise.
            c1.HorizontalAlignment = 1;
            c1.Border = 0;
            t1.AddCell(c1);
            // The left half holds the counterparty text passed in. For an enterprise match that is
            // the fillInvoiceDetails output, otherwise the raw name.
            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(leftTitleBlock, 
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
            c1.Colspan = 3;
            t1.AddCell(c1);

            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(rightTitleBlock, 
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
            c1.Colspan = 3;
            t1.AddCell(c1);

            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(statement, 
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
            c1.Colspan = 6;
            t1.AddCell(c1);

            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("ID", 
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
            t1.AddCell(c1);
            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Breed",
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
            t1.AddCell(c1);
            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Sex",
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
            t1.AddCell(c1);
            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Weight" + gradeLabel,
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
            t1.AddCell(c1);
            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("DOB", 
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
            t1.AddCell(c1);
            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Price",
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize, 1)));
            t1.AddCell(c1);

            // totalWeight is summed along with totalValue, but only totalValue is printed in the
            // closing row.
            double totalValue = 0, totalWeight = 0;

            // Each animal adds exactly six cells, one per column, in heading order.
            for (int j = 0; j < pDv.Count; j++)	// go through the table
            {
                // Calculate the price fetched for the particular animal

                long internalAnimalID = (long)pDv[j]["InternalAnimalID"];
                string nationalID = pDv[j]["NationalID"].ToString().Trim();
                string isWeight = "";
                double isPrice = 0;
                string sexStr = "";
                // Sex is shown as its enum name. If the stored value cannot be cast, the catch
                // leaves the cell blank instead of stopping the invoice.
                if (pDv[j]["Sex"].ToString().Trim() != "")
                {
                    try
                    {
                        sexStr = ((eAphisAnimalSex)pDv[j]["Sex"]).ToString().Trim();
                    }
                    catch { };
                }
                // The breed code is turned into a name through the list chosen from the herd type.
                string breed = pBreedList.GetName(pDv[j]["Breed"].ToString().Trim());
                string grade = " ";
                // A grade is shown only when requested and when the stored value is neither blank
                // nor "0". Which enum names it depends on whether the enterprise has the plug-in
                // checked below.
                if (pIncGrade && pDv[j]["Grade"].ToString().Trim() != "" && pDv[j]["Grade"].ToString().Trim() != "0")
                {
                    if (UserManager.UserPlugIn.CheckForPlugIn(enterpriseID, UserManager.ePlugIns.Mirotia))
                    {
                        grade = " " + ((eMirotiaGrade)pDv[j]["Grade"]).ToString();
                    }
                    else
                    {
                        //We just assume the national system
                        grade = " " + ((eBeefGradeType)pDv[j]["Grade"]).ToString();
                    }
                }

                // Only the PayCalf report needs this
                // Fill them in anyway !!

                string dob="" ;
                // A null or non-date DateOfBirth fails the cast, and the catch leaves the DOB cell
                // empty.
                try
                {
                   dob = ( (DateTime)pDv[j]["DateOfBirth"]).ToShortDateString();
                }
                catch { };

                // The price is the Price event recorded for this animal on the invoice date. With
                // no such event, the price cell shows 0.00 and adds nothing to the total.
                LifecycleManager.BeefEvent price_record = new LifecycleManager.BeefEvent(internalAnimalID, pDate,
                    LifecycleManager.eBeefEventType.Price);
                if (price_record.Exists)
                {
                    isPrice = price_record.Price;
                    totalValue += isPrice;
                }

                // The weight likewise comes from the Weigh event on the invoice date. With none,
                // the weight text stays blank, and only the grade, if any, appears in that cell.
                LifecycleManager.BeefEvent weighRec = new LifecycleManager.BeefEvent(internalAnimalID, pDate,
                    LifecycleManager.eBeefEventType.Weigh);
                if (weighRec.Exists)
                {
                    isWeight = weighRec.Weight.ToString();
                    totalWeight += weighRec.Weight;
                }
                
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(nationalID, 
                                                        iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                t1.AddCell(c1);
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(breed, 
                                                        iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                t1.AddCell(c1);
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(sexStr, 
                                                        iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                t1.AddCell(c1);
                // The grade text starts with a space, so weight 450 with grade " X" shows "450 X".
                // With no grade, the cell is the weight followed by one space.
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(isWeight + grade, 
                                                        iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                t1.AddCell(c1);
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(dob, 
                                                        iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize)));
                t1.AddCell(c1);
                c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0:F2}",isPrice), 
                                                        iTextSharp.text.FontFactory.GetFont("Helvetica", tableFontSize + 1)));
                t1.AddCell(c1);
            }
            // Closing row: a 5-column label and a 1-column total, both in 12-point bold.
            c1 = new iTextSharp.text.Cell(new iTextSharp.text.Phrase("Total Value", 
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
            c1.Colspan = 5;
            t1.AddCell(c1);
  
            c1=new iTextSharp.text.Cell(new iTextSharp.text.Phrase(string.Format("{0:F2}",totalValue),
                                                iTextSharp.text.FontFactory.GetFont("Helvetica", 12f, 1)));
            c1.Colspan = 1;
            t1.AddCell(c1);

            return t1;
        }		
        
        // Load database recordset based on key
        public void LoadFromDatabase()
        {
            //Check we have a key
            if (internalHerdID == 0)
            {
                // A zero herd ID is logged through ErrorLog, but the load below still runs with ID
                // 0.
                Exception e = new Exception();
                string err = string.Format("No herdID set for loadFromDatabase");

                ErrorLog el = new ErrorLog(e, err);
            }

            // Loads the Herd rows whose InternalHerdID matches this object's ID.
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, "Herd");
            // The message includes the ID and the row count that was found, for the single-row
            // check that follows.
            string errStr = String.Format("Problem with unique herd entries with single ID {0} Number of rows {1}",
                        internalHerdID, da.ds.Tables[0].Rows.Count);
            da.CheckSingleRow(errStr);
            // Fills this object's fields from the loaded row, so it must come after the load and
            // the row check.
            da.PopulateVariables(this);
        }


        /// <summary>
        /// Saves the herd through its own new DataAccess, passing false for both flags of
        /// WriteHerdToDatabase.
        /// </summary>
        public void UpdateDatabase()
        {
            DataAccess da = new DataAccess();
            WriteHerdToDatabase(da, false, false);
        }

        /// <summary>
        /// Saves through the caller's DataAccess instead of a new one, with WriteHerdToDatabase's
        /// first flag set to true.
        /// </summary>
        public void UpdateDatabaseTransaction(DataAccess pDa)
        {
            WriteHerdToDatabase(pDa, true, false);
        }

        /// <summary>
        /// Returns one row per animal that has events of pType in the date range, with a date and
        /// notes column pair for each distinct event day. For StockTake events, pSummaryStr also
        /// gets one line per date; for other types it stays empty.
        /// </summary>
        public DataTable StockTakeResultsReport(DateTime pFromDate, DateTime pToDate, 
                                                    LifecycleManager.eLifeCycleEventType pType,
                                                    out string pSummaryStr)
        {
            // First go through the datatable for counts
            DataTable t = LifecycleManager.LifecycleRecord.ListEvents(internalHerdID, pType, pFromDate, pToDate);
                        
                        // First pass: sorted by date, then animal, so each date's events are
                        // adjacent.
                        DataView v = new DataView(t);
            v.Sort = "DoneDate, InternalAnimalID";
            int count = 0;
            pSummaryStr = "";
            ArrayList seen = new ArrayList();
            ArrayList idSeen = new ArrayList();

            // A key joins the animal ID and the short date, so several events for one animal on
            // one day count once.
            if (pType == LifecycleManager.eLifeCycleEventType.StockTake)
            {
                // The animals are by date of stock take.
                for (int i = 0; i < v.Count; i++)
                {
                    DateTime stockTakeDate = (DateTime)v[i]["DoneDate"];
                    string key = v[i]["InternalAnimalID"].ToString() + stockTakeDate.ToShortDateString();
                    if (!seen.Contains(key))
                    {
                        count++;
                        seen.Add(key);

                        //Save the uid
                        idSeen.Add(v[i]["InternalAnimalID"].ToString());
                    }
                    // A date group ends at the last row or when the next DoneDate differs,
                    // comparing the full DateTime including time. For example, animals A, A and B
                    // on one date and A on the next give "2 animals recorded" and then "1 animals
                    // recorded".
                    if ((i + 1) == v.Count || (DateTime)v[i + 1]["DoneDate"] != stockTakeDate)
                    {
                        DataTable animalTable = ListHerd(stockTakeDate, false);
                        pSummaryStr = pSummaryStr + String.Format("</br>{0} animals recorded on {1}. </br>", count,
                                            stockTakeDate.ToShortDateString());
                        idSeen.Clear();
                        count = 0;
                    }
                }
                // Cleared so the width pass below counts keys from scratch.
                seen.Clear();
            }

            // Second pass: sorted by animal, then date, to find the largest number of distinct
            // event days for any single animal.
            v = new DataView(t);
            v.Sort = "InternalAnimalID, DoneDate";
            int maxCount = 0;
            count = 0;

            for (int i = 0; i < v.Count; i++)
            {
                long animalID = (long)v[i]["InternalAnimalID"];
                DateTime stockTakeDate = (DateTime)v[i]["DoneDate"];
                string key = v[i]["InternalAnimalID"].ToString() + stockTakeDate.ToShortDateString();
                if (!seen.Contains(key))
                {
                    count++;
                    seen.Add(key);
                }
                // At the end of each animal's group, its day count is compared with the running
                // maximum. For example, A on two days and B on one gives maxCount 2.
                if ((i + 1) == v.Count || (long)v[i + 1]["InternalAnimalID"] != animalID)
                {
                    if (count > maxCount)
                    {
                        maxCount = count;
                    }
                    count = 0;
                }
            }
            // Reset again so the fill pass below sees every key as new.
            count = 0;
            seen.Clear();
            //Make a new table. 
            DataTable reportTable = new DataTable();
            // Four fixed columns, then numbered pairs "DoneDate 1", "Notes 1" and so on, up to
            // maxCount.
            reportTable.Columns.Add("FreezeBrand", typeof(string));
            reportTable.Columns.Add("NationalID", typeof(string));
            reportTable.Columns.Add("CurrentGroup", typeof(string));
            reportTable.Columns.Add("Notes", typeof(string));
            for (int i = 0; i < maxCount; i++)
            {
                int j = i + 1;
                reportTable.Columns.Add("DoneDate " + j, typeof(string));
                reportTable.Columns.Add("Notes " + j, typeof(string));
            }
            // Per-animal buffers, one slot per numbered column pair. They are filled in date order
            // because the view is still sorted by animal, then date.
            string[] date = new string[maxCount];
            string[] notes = new string[maxCount];

            for (int i = 0; i < v.Count; i++)
            {
                long animalID = (long)v[i]["InternalAnimalID"];
                DateTime stockTakeDate = (DateTime)v[i]["DoneDate"];
                string key = v[i]["InternalAnimalID"].ToString() + stockTakeDate.ToShortDateString();
                // Only the first event of each animal-day fills a slot, so its Notes are the ones
                // shown for that day.
                if (!seen.Contains(key))
                {
                    seen.Add(key);
                    date[count] = ((DateTime)v[i]["DoneDate"]).ToShortDateString();
                    notes[count] = v[i]["Notes"].ToString().Trim();
                    count++;
                }
                // At the end of an animal's group, its row is written. The fixed columns come from
                // the group's last event row, and unused slots stay null, as for B's "DoneDate 2"
                // in the example above.
                if ((i + 1) == v.Count || (long)v[i + 1]["InternalAnimalID"] != animalID)
                {
                    DataRow row = reportTable.NewRow();
                    row["FreezeBrand"] = v[i]["FreezeBrand"].ToString().Trim();
                    row["NationalID"] = v[i]["NationalID"].ToString().Trim();
                    row["CurrentGroup"] = v[i]["Group"].ToString().Trim();
                    for (int j = 0; j < maxCount; j++)
                    {
                        int k = j + 1;
                        row["DoneDate " + k] = date[j];
                        row["Notes " + k] = notes[j];
                    }
                    // New arrays and a zero count start the next animal's slots from the first
                    // column pair.
                    date = new string[maxCount];
                    notes = new string[maxCount];
                    reportTable.Rows.Add(row);
                    count = 0;
                }
            }
            return reportTable;
        }


        // Get Herd index
        public int GetIndex(long pEnterpriseID)
        {
           // Loads every herd of the given enterprise and sorts them by InternalHerdID to get a
           // stable order.
           DataAccess da = new DataAccess();
           da.LoadDatabaseTable("EnterpriseID", pEnterpriseID, "Herd");
           DataView dv = new DataView(da.ds.Tables[0]);
           dv.Sort="InternalHerdID";
            
           //Loop until we find our herd
           int i=0;
           // Returns this herd's position in that sorted list. For example, with herd IDs 5, 9 and
           // 12, herd 9 gives 1.
           for (i = 0; i < dv.Count;i++ )
           {
                if(internalHerdID==(long)dv[i]["InternalHerdID"])
                    break;
           }

           //ended without a match
           if (i==dv.Count)
           {
               // With no match, the error is logged, and the returned index equals the number of
               // herds, one past the last position.
               new ErrorLog(new Exception(),"Cannot find herd "+internalHerdID);
           }

           return i;
        }


        //A handy function to get the ID if you have the number
        public static long GetInternalHerdID(string pMinistryNo)
        {
            // Looks the herd up by ministry number and returns 0 when no herd has that number.
            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("MinistryHerdNumber", pMinistryNo, "Herd");
            if (da.ds.Tables[0].Rows.Count == 0)
            {
                return 0;
            }
            
            // With one or more matches, the rows go through the single-row check before the first
            // row's ID is read.
            string errStr = "Wrong no of herd entries for " + pMinistryNo;
            da.CheckSingleRow(errStr);

            // The ID is taken from the first loaded row.
            return (long)da.ds.Tables[0].Rows[0]["InternalHerdID"];
        }

        // Get a string which is a non-unique list of breeds
        // including blank entries. 
        // Used by the load animal to determine breed and grade
        // for local slaughterings
        public ArrayList GetRecentHerdBreeds()
        {
            // Contrary to the note above, the list holds distinct, non-blank breed names only, in
            // the order they are first met.
            ArrayList results = new ArrayList();
            
            string restriction=
                        "DateOfBirth > '{0}'";

            // Only animals born within the last 90 days, counted from now, are considered.
            DateTime from = DateTime.Now;
            from = from.AddDays(-90);
            restriction = string.Format(restriction, from.ToString(SystemConstants.CULTURE));


            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, restriction, "Animal");
            DataTable t =da.ds.Tables[0];
            // The table is passed through FormatForDisplay before BreedText is read from its rows.
            FormatForDisplay(ref t);

            for (int i = 0; i < t.Rows.Count; i++)
            {
                // Breed is unboxed as an int. Rows with breed ID 0 or below, or with an empty
                // name, are skipped.
                int breedID = (int)t.Rows[i]["Breed"];
                string breedName = t.Rows[i]["BreedText"].ToString().Trim();
                if (breedName != "" && breedID > 0)
                {
                    if (!results.Contains(breedName))
                    {
                        results.Add(breedName);
                    }
                }
            }
            return results;
        }

        // Find out the Freeze Brand
        // Not all ministries record it
        public string GetFreezeBrand(string pNationalID)
        {
            // The lookup is limited to this herd and to rows whose FreezeBrand is not empty. The
            // national ID is quoted with doubled apostrophes, and null is treated as "".
            string restriction =
                        string.Format("NationalID = '{0}' and FreezeBrand <> ''", (pNationalID ?? "").Replace("'", "''"));
            

            DataAccess da = new DataAccess();
            da.LoadDatabaseTable("InternalHerdID", internalHerdID, restriction, "Animal");

            // Both an unknown animal and an animal without a freeze brand return "".
            if (da.ds.Tables[0].Rows.Count == 0)
            {
                //It doesnt exist, or has no freeze brand
                return "";
            }
            else
            {
                // If more than one row matches, the first row's trimmed brand is returned.
                return da.ds.Tables[0].Rows[0]["FreezeBrand"].ToString().Trim();
            }
        }

      
	}
}
