/*
 * Numeric codes for admin batch jobs, call progress and batch run state; OPEN and ACTIVE reuse the
 * values of New and InProgress.
 */
using DatabaseInteraction;
using System.Web.SessionState;

namespace AdminManager
{
    public enum eBatchProcess
    {
        EmailTest = 1,
        RegisterWithAphis = 2
    }

    public enum eCallStatus
    {
        New = 1,
        InProgress = 2,
        Complete = 3,
        Rejected = 4,
        OPEN = 1,
        ACTIVE = 2
    }

    public enum eBatchState
    {
        eBatchRunning = 1,
        eBatchStop = 2
    }
}
