namespace GoogleFu
{
	/// <summary>
	/// Album pictures, shown once their achievement is cleared.
	/// </summary>
	public class AlbumList : GoogleFuTable<AlbumListRow>
	{
	}
}
