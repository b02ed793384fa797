/*
 * Builds one small set of books for a business and checks what the account lists, the bill and
 * invoice lists, the VAT return, the profit and loss and the bank ledger make of them. books opens
 * the five accounts and then records a bill, an invoice and a payment. The bill must be written
 * before ListBills can give its ledger entry ID to pay against. Each test calls books for a new
 * business.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using AccountsManager;
using EnterpriseManager;
using Xunit;

namespace JaldeZo.Tests
{
    /// <summary>
    /// AccountsManager's books on bills, invoices and payments recorded through the library.
    /// </summary>
    [Collection("database")]
    public class AccountsJobTests
    {
        /// <summary>
        /// Every entry falls on or after 1 May 2025, and the reports run to 60 days later, 30 June.
        /// </summary>
        private static readonly DateTime may = new DateTime(2025, 5, 1);

        public AccountsJobTests()
        {
            // Sets British culture before each test for culture-dependent dates and numbers.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>
        /// A business with its five accounts opened as the accounts page opens them, a bill
        /// of 200 + 20% VAT from its merchant and an invoice of 500 + 0% to its buyer, the bill paid in full.
        /// </summary>
        private static long books()
        {
            long enterpriseID = HerdStockTests.business("Book Farm").EnterpriseID;
            long merchantID = HerdStockTests.business("Agri Merchant").EnterpriseID;
            foreach (eAccountType type in new[] { eAccountType.Bank, eAccountType.AccountsReceivable, eAccountType.AccountsPayable, eAccountType.Income, eAccountType.Expense })
            {
                Account account = new Account(enterpriseID, type, type.ToString());
                account.AddToDatabase();
            }
            BillsInvoices bill = new BillsInvoices(enterpriseID);
            bill.AddBill(may, may.AddDays(30), merchantID, "Fertiliser", 200, 20, "F1", 0);
            bill.Write();
            BillsInvoices invoice = new BillsInvoices(enterpriseID);
            invoice.AddInvoice(may.AddDays(2), may.AddDays(32), merchantID, "Calves", 500, 0, "C1", 0);
            invoice.Write();
            // The bill's ledger entry ID; a BillsInvoices built with that ID takes the payment
            // against the bill.
            long billID = (long)new BillsInvoices(enterpriseID).ListBills(may, may.AddDays(60))[0]["LedgerEntryID"];
            BillsInvoices payment = new BillsInvoices(enterpriseID, billID);
            // 240 is the bill's 200 plus 20% VAT, so the bill is paid in full on 11 May.
            payment.AddPayment(240, "000123", may.AddDays(10));
            payment.Write();
            return enterpriseID;
        }

        [Fact]
        public void BalancesFollowTheBillsInvoicesAndPayments()
        {
            long enterpriseID = books();
            // Balances as of 30 June, after every entry.
            DataTable accounts = new AccountLists(enterpriseID).ListMyAccounts(may.AddDays(60));
            // the bill of 240 paid from the bank, the invoice of 500 still owed to the business
            Assert.Equal(new[] { "Bank -240.00", "AccountsReceivable 500.00", "AccountsPayable 0.00", "Income 500.00", "Expense 200.00" },
                accounts.Rows.Cast<DataRow>().Select(r => r["TypeText"] + " " + ((double)r["CurrentBalance"]).ToString("f2")));
            DataRowView bill = new BillsInvoices(enterpriseID).ListBills(may, may.AddDays(60)).Cast<DataRowView>().Single();
            // Balance 0 because the payment covered the bill in full.
            Assert.Equal(new[] { "Agri Merchant", "240.00", "0" }, new[] { "CustomerSupplier", "AmountIncVat", "Balance" }.Select(c => bill[c].ToString()));
            Assert.Equal("500.00", new BillsInvoices(enterpriseID).ListInvoices(may, may.AddDays(60))[0]["Balance"].ToString());
            // before the payment the bank had not moved
            Assert.Equal(0, Account.GetBalance(new Account(enterpriseID).GetAccountID(eAccountType.Bank), may.AddDays(5)));
            // No current-liability account was opened, and Throws demands exactly Exception, not a
            // subclass.
            Assert.Throws<Exception>(() => new Account(enterpriseID).GetAccountID(eAccountType.CurrentLiability));
        }

        [Fact]
        public void TheVatReturnProfitAndLossAndBankLedgerAreDrawnFromTheBooks()
        {
            long enterpriseID = books();
            double salesVat, sales, purchasesVat, purchases, ecPurchasesVat, ecPurchases, ecSales;
            new AccountReports(enterpriseID, may, may.AddDays(60)).Vat100(out salesVat, out sales, out purchasesVat, out purchases, out ecPurchasesVat, out ecPurchases, out ecSales);
            // Sales VAT is 0 because the invoice is at 0%, and purchase VAT is 40, 20% of 200; the
            // EC figures are not checked.
            Assert.Equal(new[] { 0.0, 500.0, 40.0, 200.0 }, new[] { salesVat, sales, purchasesVat, purchases });

            DataTable expense, income;
            new AccountReports(enterpriseID, may, may.AddDays(60)).PAndLTable(out expense, out income);
            Assert.Equal("Fertiliser 200", expense.Rows.Cast<DataRow>().Select(r => r["Description"] + " " + r["Amount"]).Single());
            Assert.Equal("Calves 500", income.Rows.Cast<DataRow>().Select(r => r["Description"] + " " + r["Amount"]).Single());

            long bankID = new Account(enterpriseID).GetAccountID(eAccountType.Bank);
            // The bank ledger holds one transaction: the payment.
            DataRow paid = new AccountLedgerLists(bankID).ListTransactions(may, may.AddDays(60), true).Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { "Payment-Fertiliser", "000123", "-240" }, new[] { "Description", "ChequeNumber", "Amount" }.Select(c => paid[c].ToString()));
        }
    }
}
