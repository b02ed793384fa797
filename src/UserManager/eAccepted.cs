/*
 * Acceptance as a stored number: No is 0 and Yes is 1.
 */
namespace UserManager
{
    public enum eAccepted
    {
        No = 0,
        Yes = 1
    }
}
