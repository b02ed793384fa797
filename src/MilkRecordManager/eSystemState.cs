/*
 * System state with one value, Current, stored as the number 1.
 */
namespace MilkRecordManager
{
    public enum eSystemState
    {
        Current = 1
    }
}
