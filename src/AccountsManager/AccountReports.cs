/*
 * Builds reports over the enterprise's bills and invoices between the dates fixed at construction.
 * Vat100 sums net amounts and the VAT on them for purchases and sales. PAndLTable groups bills
 * into expense lines and invoices into income lines by description. Both read their data through
 * BillsInvoices.ListBills and ListInvoices, which return only rows with a positive Amount.
 */
using System;
using System.Data;
using EnterpriseManager;
using DatabaseInteraction;
using AnimalManager;

namespace AccountsManager
{
	/// <summary>
	/// Summary description for AccountReports.
	/// </summary>
	public class AccountReports
	{
		private long enterpriseID;
        private DateTime fromDate;
        private DateTime toDate;

        public AccountReports(long pEnterpriseID, DateTime pFromDate, DateTime pToDate)
		{
			this.enterpriseID = pEnterpriseID;
            this.fromDate = pFromDate;
            this.toDate = pToDate;
		}


        /// <summary>
        /// Every output starts at zero. Purchases come from bills and sales from invoices, with VAT
        /// worked out from each row's net Amount.
        /// </summary>
        public void Vat100(out double pSalesVat, out double pSalesTotal, out double pPurchasesVat,
                                   out double pPurchasesTotal, out double pECPurchasesVat, out double pECPurchasesTotal, out double pECSalesTotal)
		{
			pSalesVat = 0;
			pSalesTotal = 0;
			pPurchasesVat = 0;
			pPurchasesTotal = 0;
            pECPurchasesVat = 0;
            pECPurchasesTotal = 0;
            pECSalesTotal = 0;

			BillsInvoices bi = new BillsInvoices( this.enterpriseID );
            DataView dvIn = bi.ListBills(this.fromDate, this.toDate);
			for( int i = 0 ; i < dvIn.Count ; i ++ )
			{
				pPurchasesTotal += (double)dvIn[i]["Amount"];
				// For example, a bill of 200 at 20% adds 200 to the total and 40 to the VAT.
				pPurchasesVat += (double)dvIn[i]["Amount"] * (double)dvIn[i]["VatPercentage"] / 100.0;


			}
            DataView dvOut = bi.ListInvoices(this.fromDate, this.toDate);
			for( int i = 0 ; i < dvOut.Count ; i ++ )
			{
				pSalesTotal += (double)dvOut[i]["Amount"];
				pSalesVat += (double)dvOut[i]["Amount"] * (double)dvOut[i]["VatPercentage"] / 100.0;
			}
		}


        /// <summary>
        /// Returns an expense table, which also carries a CostType column, and an income table,
        /// each with one row per distinct trimmed description.
        /// </summary>
        public void PAndLTable(out DataTable pExpense, out DataTable pIncome)
        {
            pExpense = new DataTable();
            pExpense.Columns.Add("Description", typeof(string));
            pExpense.Columns.Add("Amount", typeof(double));
            pExpense.Columns.Add("CostType", typeof(int));

            pIncome = new DataTable();
            pIncome.Columns.Add("Description", typeof(string));
            pIncome.Columns.Add("Amount", typeof(double));


            BillsInvoices bi = new BillsInvoices(this.enterpriseID);
            DataView dvExpense = new DataView();
            dvExpense = bi.ListBills(this.fromDate, this.toDate);
            // Sorting brings rows with equal descriptions next to each other, which the grouping
            // below relies on.
            dvExpense.Sort = "Description";

            double total = 0;
            for (int i = 0; i < dvExpense.Count; i++)
            {
                total += (double)dvExpense[i]["Amount"];
                // A group closes on the last row, or when the next row's trimmed description
                // differs. For example, Feed 10, Feed 15, Vet 5 gives Feed 25 and Vet 5.
                if (i + 1 == dvExpense.Count || 
                    dvExpense[i + 1]["Description"].ToString().Trim() != dvExpense[i]["Description"].ToString().Trim())
                {
                    DataRow dr = pExpense.NewRow();
                    dr["Description"] = dvExpense[i]["Description"].ToString().Trim();
                    dr["Amount"] = total;
                    // The CostType recorded for a group is taken from the group's last row.
                    dr["CostType"] = (int)dvExpense[i]["CostType"];
                    pExpense.Rows.Add(dr);
                    total = 0;
                }
            }


            // total was reset when the last expense group closed, so income sums start from zero.
            DataView dvIncome = bi.ListInvoices(this.fromDate, this.toDate);
            dvIncome.Sort = "Description";
            for (int i = 0; i < dvIncome.Count; i++)
            {
                total += (double)dvIncome[i]["Amount"];
                if (i + 1 == dvIncome.Count || dvIncome[i + 1]["Description"].ToString().Trim() != dvIncome[i]["Description"].ToString().Trim())
                {
                    DataRow dr = pIncome.NewRow();
                    dr["Description"] = dvIncome[i]["Description"].ToString().Trim();
                    dr["Amount"] = total;
                    pIncome.Rows.Add(dr);
                    total = 0;
                }
            }



        }


    }
}
