// Stand-in for GoogleFu's builtin namespace: a placeholder so "using GoogleFu.builtin;" compiles (nothing from it is used).
namespace GoogleFu.builtin
{
	public static class BuiltinPlaceholder
	{
	}
}
