/*
 * Alert kinds and alert states, where Unhandled shares 1 with New, so the two states compare
 * equal.
 */
namespace PrecisionManager
{
    public enum ePrecisionAlertType
    {
        Management = 1,
        HighTemperature = 2,
        LowTemperature = 3
    }
    public enum eAlertState
    {
        New = 1,
        Notified = 2,
        Clear = 3,
        Unhandled = 1
    }
}
