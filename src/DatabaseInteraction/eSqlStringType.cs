/*
 * Selects whether SqlStringBuilder prepares an INSERT or an UPDATE statement.
 */
namespace DatabaseInteraction
{
    public enum eSqlStringType
    {
        Insert = 1,
        Update = 2
    }
}
