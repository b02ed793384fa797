namespace DatabaseInteraction
{
	/// <summary>
	/// Table names
	/// </summary>
	public class DatabaseTable
	{
		public const string AccountLedger = "AccountLedger";
	}
}
