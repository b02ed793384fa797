/*
 * Role codes 1 to 10 are consecutive rather than flags, so one value holds exactly one role.
 */
namespace UserManager
{
    public enum eRoles
    {
        Administrator = 1,
        RegisteredUser = 2,
        LegalAgreement = 3,
        Visitor = 4,
        Managed = 5,
        NoGovAccess = 6,
        ReadOnly = 7,
        RentalixOutputOnly = 8,
        CoopOutputOnly = 9,
        MQOutputOnly = 10
    }
}
