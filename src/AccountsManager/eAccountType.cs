/*
 * Numeric codes for account types, running 1 to 6 with no zero member.
 */
namespace AccountsManager
{
    public enum eAccountType
    { Bank = 1, AccountsReceivable = 2, AccountsPayable = 3, Income = 4, Expense = 5, CurrentLiability = 6 }
}
