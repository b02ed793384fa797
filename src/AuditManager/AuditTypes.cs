/*
 * Numeric codes for audit kinds, audit item states and audited entities; where it appears, none is
 * 0, the default.
 */
namespace AuditManager
{
    public enum eAuditType
    {
        DairyWalkThrough = 1,
        EvreroAudit = 2,
        none = 0
    }

    public enum eAuditItemState
    {
        Live = 1,
        Depracated = 2
    }

    public enum eAuditEntityType
    {
        Animal = 1,
        Herd = 2,
        none = 0
    }
}
