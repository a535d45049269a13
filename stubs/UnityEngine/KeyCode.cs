// Stand-in for Unity's KeyCode (Unity does not run here): Unity's names and values for the keys the game and the example use.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Tab = 9,
		Escape = 27,
		Space = 32,
		A = 97,
		B = 98,
		D = 100,
		E = 101,
		F = 102,
		M = 109,
		N = 110,
		Q = 113,
		R = 114,
		S = 115,
		V = 118,
		W = 119,
		X = 120,
		Z = 122,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		LeftShift = 304,
		Mouse0 = 323
	}
}
