/*
 * Statuses 1 to 5 with aliases: Submitted equals Requested, and both Approved and eStatusActive
 * equal Accepted.
 */
namespace UserManager
{
    public enum eRegistrationStatus
    {
        Requested = 1,
        Accepted = 2,
        Rejected = 3,
        Suspended = 4,
        PreRegistered = 5,
        Submitted = 1,
        Approved = 2,
        eStatusActive = 2
    }
}
