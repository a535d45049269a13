namespace GoogleFu
{
	/// <summary>
	/// Fetched by DBRoader only; no columns are read.
	/// </summary>
	public class AutoChangeCostume : GoogleFuTable<AutoChangeCostumeRow>
	{
	}
}
