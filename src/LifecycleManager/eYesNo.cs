/*
 * Yes and no as stored numbers: No is 0 and Yes is 1.
 */
namespace LifecycleManager
{
    public enum eYesNo
    {
        No = 0,
        Yes = 1
    }
}
