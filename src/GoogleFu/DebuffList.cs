namespace GoogleFu
{
	/// <summary>
	/// Debuff rules, one row per Debuff.E_Debuff name.
	/// </summary>
	public class DebuffList : GoogleFuTable<DebuffListRow>
	{
	}
}
