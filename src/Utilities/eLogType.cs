/*
 * Log outcomes run from Success (1) to CriticalFail (5), so a higher number means a worse result.
 */
namespace Utilities
{
    public enum eLogType
    {
        Success = 1,
        Information = 2,
        MinorFail = 3,
        MajorFail = 4,
        CriticalFail = 5
    }
}
