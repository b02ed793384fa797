/*
 * Urgency runs from Low (1) to High (3), so comparing the numbers follows urgency order.
 */
namespace UserManager
{
    public enum eOrganiserEventUrgency
    {
        Low = 1,
        Medium = 2,
        High = 3
    }
}
