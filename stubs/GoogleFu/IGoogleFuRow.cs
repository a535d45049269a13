// Stand-in for GoogleFu's IGoogleFuRow: the interface the generated table rows implement (nothing is called on it).
namespace GoogleFu
{
	public interface IGoogleFuRow
	{
	}
}
