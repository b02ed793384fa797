/*
 * Defines organiser event kinds as integer keys starting at one.
 */
namespace UserManager
{
    public enum eOrganiserEventType
    {
        Appointment = 1,
        ToDo = 2,
        Todo = 2
    }
}
